/*
 * Takes a new folder password twice, checks that it is not empty and that both entries match, then
 * stores it in the user settings and saves them before ending the dialog with true.
 */
using Notepad.Properties;
using System.Windows;

namespace Notepad.Views
{
    /// <summary>
    /// 创建加密文件夹的密码，成功时DialogResult为true
    /// </summary>
    public partial class CreatePasswordView : Window
    {
        public CreatePasswordView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // 密码为空或两次输入不一致时提示，窗口保持打开
            if (string.IsNullOrEmpty(passwordBox.Password))
            {
                MessageBox.Show((string)FindResource("PasswordEmpty"));
                return;
            }
            if (passwordBox.Password != repeatPasswordBox.Password)
            {
                MessageBox.Show((string)FindResource("PasswordNotMatch"));
                return;
            }
            // This replaces any earlier password; InputPasswordView compares entries against this
            // stored value.
            Settings.Default.EncryptionPassword = passwordBox.Password;
            Settings.Default.Save();
            DialogResult = true;
        }
    }
}
