/*
 * Backs the upload prompt dialog. NotPromptUpload saves to settings on every change, and Close
 * reports false through CloseAction. Upload reports true and then starts
 * TitleBarViewModel.BatchUpload, which uploads only for VIP users.
 */
using NetPowerHelpers.Mvvm;
using Notepad.Properties;

namespace Notepad.ViewModels
{
    class UploadPromptViewModel : ViewModelBase
    {
        #region 命令
        public RelayCommand CloseCommand { get; }
        public RelayCommand UploadCommand { get; }
        #endregion

        #region 属性
        public bool NotPromptUpload
        {
            get => Settings.Default.NotPromptUpload;
            set
            {
                Settings.Default.NotPromptUpload = value;
                Settings.Default.Save();
                RaisePropertyChanged();
            }
        }
        #endregion

        #region 构造函数
        public UploadPromptViewModel()
        {
            CloseCommand = new RelayCommand(Close);
            UploadCommand = new RelayCommand(Upload);
        }
        private void Close() => CloseAction?.Invoke(false);

        #endregion

        #region 触发方法
        private void Upload()
        {
            // Closing with true comes first; BatchUpload then runs on its own as async void, so
            // Upload returns without waiting for it.
            CloseAction?.Invoke(true);
            TitleBarViewModel.BatchUpload();
        }
        #endregion
    }
}
