/*
 * Toolbar that forwards Loaded to its view model and keeps the editor the main window hands it
 * before loading.
 */
using NetPowerHelpers.Mvvm;
using System.Windows.Controls;

namespace Notepad.Views
{
    public partial class ToolBarView : UserControl
    {
        public ToolBarView()
        {
            InitializeComponent();
            Loaded += ((ViewModelBase)DataContext).Loaded;
        }

        /// <summary>
        /// 工具栏所编辑的编辑器，由主窗口在Loaded之前设置
        /// </summary>
        public RichTextBoxView RichTextBox { get; set; }
    }
}
