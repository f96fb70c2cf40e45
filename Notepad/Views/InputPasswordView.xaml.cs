/*
 * Checks an entered password against the one saved in settings; a mismatch shows a message and
 * keeps the window open, a match ends the dialog with true.
 */
using Notepad.Properties;
using System.Windows;

namespace Notepad.Views
{
    /// <summary>
    /// 输入加密文件夹的密码，与已存密码相同时DialogResult为true
    /// </summary>
    public partial class InputPasswordView : Window
    {
        public InputPasswordView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (passwordBox.Password != Settings.Default.EncryptionPassword)
            {
                MessageBox.Show((string)FindResource("PasswordWrong"));
                return;
            }
            DialogResult = true;
        }
    }
}
