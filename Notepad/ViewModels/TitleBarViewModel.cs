/*
 * Backs the custom title bar: the window buttons act on Application.Current.MainWindow, and
 * IsMaximize follows that window through a SizeChanged handler attached in Loaded. Settings,
 * topmost and store review are handled here, while user info and VIP purchase go to PayManager.
 * BatchUpload is static so UploadPromptViewModel can call it. It checks VIP status first and then
 * forwards to the NavigationBarViewModel found in the main window's visual tree.
 */
using NetPowerHelpers.Mvvm;
using NetPowerHelpers.Tools;
using Notepad.Views;
using MelreTix;
using System;
using System.Diagnostics;
using System.Windows;

namespace Notepad.ViewModels
{
    class TitleBarViewModel : ViewModelBase
    {
        #region 属性

        bool isMaximize;
        /// <summary>
        /// The rating button is shown only for the store package channel.
        /// </summary>
        public bool ShowEvaluate => RalreVo.CommonHelper.CurrentChannel == RalreVo.Models.PackageChannel.MicrosoftStore;

        #endregion

        #region 命令
        public RelayCommand CloseCommand { get; }
        public RelayCommand MaximizeCommand { get; }
        public RelayCommand MinimizeCommand { get; }
        public RelayCommand EvaluateCommand { get; }
        public RelayCommand OpenSettingCommand { get; }
        public RelayCommand TopMostCommand { get; }
        public RelayCommand ShowUserInfoCommand { get; }
        public RelayCommand ShowBuyVipCommand { get; }
        public RelayCommand BatchUploadCommand { get; }
        #endregion

        #region 构造函数
        public TitleBarViewModel()
        {
            CloseCommand = new RelayCommand(Close);
            MaximizeCommand = new RelayCommand(Maximize);
            MinimizeCommand = new RelayCommand(Minimize);
            EvaluateCommand = new RelayCommand(Evalute);
            OpenSettingCommand = new RelayCommand(OpenSetting);
            TopMostCommand = new RelayCommand(SetTopMost);
            ShowUserInfoCommand = new RelayCommand(ShowUserInfo);
            ShowBuyVipCommand = new RelayCommand(ShowBuyVip);
            BatchUploadCommand = new RelayCommand(BatchUpload);
        }
        #endregion

        #region 窗体触发函数
        public bool IsMaximize
        {
            get => isMaximize;
            set
            {
                isMaximize = value;
                RaisePropertyChanged();
            }
        }
        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);

            var window = Application.Current.MainWindow;
            if (window == null)
                return;
            // Runs on every resize of the main window, whatever caused it; each Loaded call adds
            // one more handler.
            window.SizeChanged += (obj, args) =>
            {
                IsMaximize = window.WindowState == WindowState.Maximized;
            };
        }
        #endregion

        #region 触发函数
        private void Close()
        {
            var main = Application.Current.MainWindow;
            main.Close();
        }
        private void Maximize()
        {
            var main = Application.Current.MainWindow;
            // While maximized the window is set to NoResize so its edges cannot be dragged.
            // Restoring always sets CanResize, whatever the mode was before.
            if (main.WindowState == WindowState.Maximized)
            {
                main.ResizeMode = ResizeMode.CanResize;
                main.WindowState = WindowState.Normal;
            }
            else
            {
                main.ResizeMode = ResizeMode.NoResize;
                main.WindowState = WindowState.Maximized;
            }
        }
        private void Minimize()
        {
            var main = Application.Current.MainWindow;
            main.WindowState = WindowState.Minimized;
        }
        private void Evalute()
        {
            using (Process process = new Process())
            {
                // UseShellExecute is needed to open a URI scheme. Disposing the Process object
                // afterwards does not close the opened app.
                process.StartInfo = new ProcessStartInfo("ms-windows-store://review/?productid=YOUR_PRODUCT_ID") { UseShellExecute = true };
                process.Start();
            }
        }
        private void OpenSetting()
        {
            // A new menu is created and opened on each click.
            var settings = new SettingsMenu();
            settings.IsOpen = true;
        }
        private void SetTopMost()
        {
            var main = Application.Current.MainWindow;
            main.Topmost = !main.Topmost;
        }
        /// <summary>
        /// Because this is async void, an exception from PayManager surfaces on the dispatcher,
        /// where a DispatcherUnhandledException handler such as AnalysisHelper's picks it up.
        /// </summary>
        private async void ShowUserInfo()
        {
            await PayManager.ShowUserInfoAsync();
        }
        private async void ShowBuyVip()
        {
            await PayManager.ShowBuyVipAsync(true);
        }
        public static async void BatchUpload()
        {
            if (await PayManager.IsVipNowAsync(true, true))
            {
                // Takes the first NavigationBarView in the main window's visual tree and uses its
                // DataContext as the navigation bar view model.
                var navigationBar = UIChildFinder
                    .FindVisualChild<NavigationBarView>(Application.Current.MainWindow)
                    .DataContext as NavigationBarViewModel;
                navigationBar.BatchUpload();
            }
        }
        #endregion
    }
}
