/*
 * Backs the settings menu with two commands. One passes its string parameter straight to
 * LanguageHelper.SwitchTo to change the interface language, and the other opens the about window
 * as a modal dialog.
 */
using Notepad.Models;
using Notepad.Views;
using NetPowerHelpers.Mvvm;
using MelreTix;
using System.Resources;
using System.Windows;

namespace Notepad.ViewModels
{
    /// <summary>
    /// SettingsMenu的视图模型。
    /// </summary>
    internal class SettingsMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public SettingsMenuViewModel()
            : base()
        {
            this.SwitchLanguageCommand = new RelayCommand<string>(LanguageHelper.SwitchTo);
            this.ShowAboutUsCommand = new RelayCommand(ShowAboutUs);
        }

        /// <summary>
        /// 切换界面语言。
        /// </summary>
        public RelayCommand<string> SwitchLanguageCommand { get; }
        /// <summary>
        /// 查看关于我们。
        /// </summary>
        public RelayCommand ShowAboutUsCommand { get; }

        /// <summary>
        /// 显示关于我们的实现。
        /// </summary>
        private void ShowAboutUs()
        {
            // ShowDialog blocks until the about window closes, and its result is ignored.
            new AboutUsView().ShowDialog();
        }
    }
}
