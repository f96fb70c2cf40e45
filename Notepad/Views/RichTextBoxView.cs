using System.Windows.Controls;

namespace Notepad.Views
{
    /// <summary>
    /// 便签编辑器，由主窗口交给工具栏和导航栏
    /// </summary>
    public class RichTextBoxView : RichTextBox
    {
    }
}
