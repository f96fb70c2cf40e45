/*
 * Sets the main window as owner, so the loading notice stays above it and closes with it.
 */
using System.Windows;

namespace Notepad.Views
{
    /// <summary>
    /// 主窗口上方的加载提示，调用方在ContentRendered中完成工作后关闭
    /// </summary>
    public partial class LoadingView : Window
    {
        public LoadingView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
