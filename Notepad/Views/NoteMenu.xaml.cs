/*
 * Context menu of the note list whose view model handles its Loaded event.
 */
using NetPowerHelpers.Mvvm;
using System.Windows.Controls;

namespace Notepad.Views
{
    /// <summary>
    /// 便签列表的右键菜单
    /// </summary>
    public partial class NoteMenu : ContextMenu
    {
        public NoteMenu()
        {
            InitializeComponent();
            Loaded += ((ViewModelBase)DataContext).Loaded;
        }
    }
}
