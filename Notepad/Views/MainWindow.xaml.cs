/*
 * Hosts the editor and both bars, hands the one editor to the toolbar and navigation bar, and lets
 * the user move the window by dragging with the left button.
 */
using System.Windows;
using System.Windows.Input;

namespace Notepad.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // 编辑器在工具栏和导航栏的Loaded之前交给它们
            toolBar.RichTextBox = richTextBox;
            navigationBar.RichTextBox = richTextBox;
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
