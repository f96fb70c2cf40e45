/*
 * Shows the agreement dialog with the shared language strings and forwards Loaded to its view
 * model. The XAML must supply a merged dictionary and a ViewModelBase DataContext.
 */
using System.Windows;
using System.Windows.Input;

namespace RalreVo.Views
{
    public partial class ProtocolView : Window
    {
        public ProtocolView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Resources.MergedDictionaries[0] = CommonHelper.LanguageDic;
            Loaded += ((NetPowerHelpers.Mvvm.ViewModelBase)DataContext).Loaded;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //在控件上按下鼠标左键拖动移动窗体
                DragMove();
            }
        }
    }
}
