/*
 * Shows the folder and note list, passing its Loaded event to its view model and holding the
 * editor given by the main window. A rename box that becomes visible gets focus with its text
 * selected, and losing focus ends the rename through the note's command.
 */
using NetPowerHelpers.Mvvm;
using Notepad.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Notepad.Views
{
    public partial class NavigationBarView : UserControl
    {
        public NavigationBarView()
        {
            InitializeComponent();
            // The DataContext set by InitializeComponent must be a ViewModelBase, or this cast
            // fails while the view is built.
            Loaded += ((ViewModelBase)DataContext).Loaded;
        }

        /// <summary>
        /// 显示所选便签的编辑器，由主窗口在Loaded之前设置
        /// </summary>
        public RichTextBox RichTextBox { get; set; }

        /// <summary>
        /// 重命名框出现时获得焦点，以便直接输入新名称
        /// </summary>
        private void RenameBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var textBox = (TextBox)sender;
                // Focus is queued at Input priority rather than set at once, so it runs after the
                // visibility change has been handled.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }), DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// 重命名框失去焦点时结束重命名
        /// </summary>
        private void RenameBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ((NoteItemViewModel)((FrameworkElement)sender).DataContext).EndRenameCommand.Execute(null);
        }
    }
}
