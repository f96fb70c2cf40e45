/*
 * Asks the user to confirm removing or deleting a note; the caller sets which question before
 * showing it, and OK ends the dialog with true.
 */
using System.Windows;

namespace Notepad.Views
{
    /// <summary>
    /// 删除便签前的确认，确定时DialogResult为true
    /// </summary>
    public partial class DeleteMessageView : Window
    {
        public DeleteMessageView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // 两个属性在ShowDialog之前设置，加载时决定显示哪条提示
            Loaded += (sender, e) =>
            {
                // Each flag controls its own text, so with both set both texts show, and with
                // neither set none shows.
                removeNoteText.Visibility = IsRemoveNote ? Visibility.Visible : Visibility.Collapsed;
                deleteNoteText.Visibility = IsDeleteNote ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        /// <summary>
        /// 询问是否将便签移至回收站
        /// </summary>
        public bool IsRemoveNote { get; set; }

        /// <summary>
        /// 询问是否彻底删除便签
        /// </summary>
        public bool IsDeleteNote { get; set; }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
