/*
 * Settings context menu that passes its Loaded event to the view model InitializeComponent sets as
 * DataContext.
 */
using NetPowerHelpers.Mvvm;
using System.Windows.Controls;

namespace Notepad.Views
{
    /// <summary>
    /// 标题栏的设置菜单
    /// </summary>
    public partial class SettingsMenu : ContextMenu
    {
        public SettingsMenu()
        {
            InitializeComponent();
            Loaded += ((ViewModelBase)DataContext).Loaded;
        }
    }
}
