/*
 * Opens the about window owned by the main window, so it stays above it.
 */
using System.Windows;

namespace Notepad.Views
{
    /// <summary>
    /// 关于我们窗口，内容为RalreVo的关于页
    /// </summary>
    public partial class AboutUsView : Window
    {
        public AboutUsView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
