/*
 * Swaps its first merged dictionary for the shared language dictionary and forwards Loaded to its
 * view model.
 */
using System.Windows.Controls;

namespace RalreVo.Views
{
    public partial class AboutUsView : UserControl
    {
        public AboutUsView()
        {
            InitializeComponent();
            Resources.MergedDictionaries[0] = CommonHelper.LanguageDic;
            Loaded += ((NetPowerHelpers.Mvvm.ViewModelBase)DataContext).Loaded;
        }
    }
}
