/*
 * Backs the context menu shown on a note in a ListBox, with delete, rename, pin, upload, download
 * and move-to-folder actions on the selected note. When the menu loads, Loaded takes the ListBox
 * from the menu's placement target and builds the list of folders the note may move to. Every
 * command then reads that ListBox's SelectedItem, so Loaded must have run first. Most actions
 * branch on whether the note is local, handled through LocalHelper and file operations, or in the
 * cloud, handled through CloudHelper. Several actions first await a VIP check from PayManager.
 */
using Notepad.Models;
using Notepad.Views;
using NetPowerHelpers.Mvvm;
using NetPowerHelpers.Tools;
using MelreTix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Notepad.ViewModels
{
    internal class NoteMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// 菜单所属的ListBox。
        /// </summary>
        private ListBox ListBox = null;
        /// <summary>
        /// 所移至的便签集合。
        /// </summary>
        private ObservableCollection<string> moveToItems;
        /// <summary>
        /// Mirrors whether MoveToItems is non-empty, so bindings can tell whether any destination
        /// exists without inspecting the collection.
        /// </summary>
        private bool hasMoveToItems;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public NoteMenuViewModel()
            : base()
        {
            this.DeleteCommand = new RelayCommand(Delete);
            this.RenameCommand = new RelayCommand(Rename);
            this.TopMostCommand = new RelayCommand(TopMost);
            this.UploadCommand = new RelayCommand(Upload);
            this.DownloadCommand = new RelayCommand(Download);
            // Unlike the others, this command takes the destination folder name as its parameter.
            // MoveNote uses it as a folder under LocalHelper.RootDirPath for local notes, or as a
            // cloud folder name.
            this.MoveNoteCommand = new RelayCommand<string>(MoveNote);
        }

        /// <summary>
        /// 删除便签。
        /// </summary>
        public RelayCommand DeleteCommand { get; }
        /// <summary>
        /// 重命名便签。
        /// </summary>
        public RelayCommand RenameCommand { get; }
        /// <summary>
        /// 便签置顶。
        /// </summary>
        public RelayCommand TopMostCommand { get; }
        /// <summary>
        /// 上传便签至云端。
        /// </summary>
        public RelayCommand UploadCommand { get; }
        /// <summary>
        /// 下载便签至本地。
        /// </summary>
        public RelayCommand DownloadCommand { get; }
        /// <summary>
        /// 便签移至指定的文件夹中。
        /// </summary>
        public RelayCommand<string> MoveNoteCommand { get; }
        /// <summary>
        /// 获取或设置所移至的便签集合。
        /// </summary>
        public ObservableCollection<string> MoveToItems
        {
            get { return this.moveToItems; }
            // The whole collection is replaced each time the menu loads, so the setter must raise
            // the change notification for bindings to pick up the new instance.
            set { this.moveToItems = value; RaisePropertyChanged("MoveToItems"); }
        }
        /// <summary>
        /// 获取或设置一个值，标识当前所移至的便签集合中，是否还有可用项。
        /// </summary>
        public bool HasMoveToItems
        {
            get { return this.hasMoveToItems; }
            set { this.hasMoveToItems = value;RaisePropertyChanged("HasMoveToItems"); }
        }

        /// <summary>
        /// 删除便签的实现。
        /// </summary>
        private async void Delete()
        {
            //首先获取当前便签。
            object obj = this.ListBox.SelectedItem;
            // The selection is read when the command runs; an empty selection or a non-note item
            // makes the command do nothing.
            NoteItemViewModel note = obj as NoteItemViewModel;
            if (note != null)
            {
                //然后进行提醒。
                bool isDeleteNote = note.DirName.Equals(".RecycleBin", StringComparison.OrdinalIgnoreCase);
                // The dialog gets opposite flags. A note already in .RecycleBin (compared
                // case-insensitively) is offered for permanent deletion, and any other note for
                // removal to the bin. ShowDialog blocks until the user answers, and only a true
                // result proceeds.
                bool? isSured = new DeleteMessageView()
                {
                    IsRemoveNote = !isDeleteNote,
                    IsDeleteNote = isDeleteNote
                }.ShowDialog();
                //接下来进行删除的实现。
                if ((isSured != null) && (isSured == true))
                {
                    ((ObservableCollection<NoteItemViewModel>)(this.ListBox.ItemsSource)).Remove(note);
                    if (note.IsLocal)
                    {
                        if (!isDeleteNote)
                        {
                            //本地便签移动至回收站中。
                            LocalHelper.RemoveNote(note.LocalFilePath, note.NoteName);
                        }
                        else
                        {
                            //从回收站中彻底删除便签。
                            LocalHelper.DeleteNote(note.LocalFilePath);
                        }
                    }
                    else
                    {
                        isDeleteNote = !isDeleteNote;
                        //检查是否用户VIP。
                        if (isDeleteNote)
                        {
                            isDeleteNote = await PayManager.IsVipNowAsync(true, true);
                        }
                        if (isDeleteNote)
                        {
                            //云端便签移动至回收站中。
                            CloudHelper.MoveNote(note.DirName, note.NoteName,
                                ".RecycleBin", note.NoteName);
                        }
                        else
                        {
                            //从回收站中彻底删除便签。
                            CloudHelper.DeleteNote(note.DirName, note.NoteName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重命名便签的实现。
        /// </summary>
        private async void Rename()
        {
            //首先获取当前便签。
            object obj = this.ListBox.SelectedItem;
            NoteItemViewModel note = obj as NoteItemViewModel;
            if (note != null)
            {
                //检查是否用户VIP。
                if (!note.IsLocal)
                {
                    // A cloud note can be renamed only after PayManager confirms VIP status, and a
                    // false result leaves the note untouched. Local notes skip the check.
                    if (!(await PayManager.IsVipNowAsync(true, true)))
                    {
                        return;
                    }
                }
                //然后启动内置编辑器。
                note.Renaming = true;
            }
        }

        /// <summary>
        /// 便签置顶的实现。
        /// </summary>
        private void TopMost()
        {
            NoteItemViewModel note = this.ListBox.SelectedItem as NoteItemViewModel;
            if (note != null)
            {
                // The pin flag is flipped first, so the sort and the saved list below already
                // reflect the new state.
                note.TopMost = !note.TopMost;
                // The navigation bar is found by walking the main window's visual tree. Its view
                // model owns the Notes list that SortNoteByTopMost re-sorts.
                NavigationBarView navigationBar = UIChildFinder.FindVisualChild<NavigationBarView>(Application.Current.MainWindow);
                NavigationBarViewModel navigationBarVM = navigationBar.DataContext as NavigationBarViewModel;
                navigationBarVM.SortNoteByTopMost();
                //保存置顶标记到指定的配置文件中。
                string dirPath = Path.GetDirectoryName(note.LocalFilePath);
                // Every pinned note in the navigation bar's Notes list is gathered, not just the
                // toggled one, so the file for the note's directory holds the full current set.
                // Example: pinning B while A is already pinned writes A and B.
                List<string> topMostNames = new List<string>();
                foreach (NoteItemViewModel t_note in navigationBarVM.Notes)
                {
                    if (t_note.TopMost)
                    {
                        topMostNames.Add(t_note.NoteName);
                    }
                }
                TopMostLogger.WriteTopMostInfo(dirPath, topMostNames);
            }
        }

        /// <summary>
        /// 上传便签的实现。
        /// </summary>
        private async void Upload()
        {
            object obj = this.ListBox.SelectedItem;
            NoteItemViewModel note = obj as NoteItemViewModel;
            if (note != null)
            {
                // Upload requires VIP for both local and cloud notes. A false result returns
                // before anything is saved or sent.
                if (!(await PayManager.IsVipNowAsync(true, true)))
                {
                    return;
                }
                // The file on disk is uploaded, so the open note's edits are saved first.
                if (note.IsLocal)
                {
                    LocalHelper.SaveXamlDocument(note.Document, note.LocalFilePath);
                }
                // IsLoading stays true while Task.Run executes CloudHelper.UploadNote on a
                // thread-pool thread, which keeps the UI thread free. The await resumes on the UI
                // thread before the result is stored in Uploaded and the flag is cleared.
                note.IsLoading = true;
                note.Uploaded = await Task.Run<bool>(() => { return CloudHelper.UploadNote(note.LocalFilePath); });
                note.IsLoading = false;
            }
        }

        /// <summary>
        /// 下载便签的实现。
        /// </summary>
        private async void Download()
        {
            object obj = this.ListBox.SelectedItem;
            NoteItemViewModel note = obj as NoteItemViewModel;
            if (note != null)
            {
                if (!(await PayManager.IsVipNowAsync(true, true)))
                {
                    return;
                }
                LocalHelper.SaveXamlDocument(note.Document, note.LocalFilePath);
            }
        }

        /// <summary>
        /// 将便签移动至指定的文件夹的实现。
        /// </summary>
        /// <param name="dirName">目标文件夹的名称。</param>
        private void MoveNote(string dirName)
        {
            NoteItemViewModel note = this.ListBox.SelectedItem as NoteItemViewModel;
            if (note != null)
            {
                //移动便签到指定文件夹中。
                ((ObservableCollection<NoteItemViewModel>)(this.ListBox.ItemsSource)).Remove(note);
                if (note.IsLocal)
                {
                    //查看可用名称。
                    string destFile;
                    // This loop probes for a free file name in the target folder. Index 0 gives
                    // the plain name, and each later pass appends the index before the extension.
                    // Example: if Note.xaml and Note1.xaml already exist, the loop tries
                    // Note.xaml, then Note1.xaml, and settles on Note2.xaml.
                    int index = 0;
                    do
                    {
                        destFile = Path.Combine(LocalHelper.RootDirPath, dirName, note.NoteName);
                        if (index > 0)
                        {
                            destFile += index.ToString();
                        }
                        destFile += ".xaml";
                        // The index is bumped after the path is built, so the next pass tries the
                        // following number.
                        ++index;
                    }
                    while (File.Exists(destFile));
                    //移动到指定的文件夹中。
                    File.Move(note.LocalFilePath, destFile);
                }
                else
                {
                    // Cloud notes are moved by folder name and keep their note name, with no
                    // free-name probing.
                    CloudHelper.MoveNote(note.DirName, note.NoteName, dirName, note.NoteName);
                }
            }
        }

        /// <summary>
        /// 加载所移至的便签集合，获取可移动到的便签数量。
        /// </summary>
        private void LoadMoveToItemsData()
        {
            // A new collection is created on every call, so entries from a previously selected
            // note never carry over. With no selected note the list stays empty and HasMoveToItems
            // ends false.
            this.MoveToItems = new ObservableCollection<string>();
            List<string> dirNames = new List<string>();
            NoteItemViewModel note = this.ListBox.SelectedItem as NoteItemViewModel;
            if (note != null)
            {
                if (note.IsLocal)
                {
                    //加载本地便签所在的文件夹集合。
                    DirectoryInfo rootDir = new DirectoryInfo(LocalHelper.RootDirPath);
                    // Local destinations are the immediate subfolders of the root, oldest-created
                    // first.
                    rootDir.GetDirectories().OrderBy(d => d.CreationTime).ToList().
                        ForEach(dir => dirNames.Add(dir.Name));
                }
                else
                {
                    //加载云端便签所在的文件夹集合。
                    dirNames = CloudHelper.LoadFolderNames();
                }
                foreach (string dirName in dirNames)
                {
                    // The note's own folder and the two special folders are dropped, all compared
                    // case-insensitively. Example: with folders Work, Home and .RecycleBin and a
                    // note in work, only Home remains.
                    if ((!dirName.Equals(note.DirName, StringComparison.OrdinalIgnoreCase))
                        && (!dirName.Equals(".Encryption", StringComparison.OrdinalIgnoreCase))
                        && (!dirName.Equals(".RecycleBin", StringComparison.OrdinalIgnoreCase)))
                    {
                        this.MoveToItems.Add(dirName);
                    }
                }
            }
            //设置可用标记。
            this.HasMoveToItems = this.MoveToItems.Count > 0;
        }

        /// <summary>
        /// 加载完成域中的菜单后执行。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件参数。</param>
        public override void Loaded(object sender, RoutedEventArgs e)
        {
            // The ListBox is the ContextMenu's PlacementTarget. Every command reads its
            // SelectedItem, so this must run before any command executes, and the folder list is
            // rebuilt for whichever note is selected each time the menu loads.
            base.Loaded(sender, e);
            //获取域中的菜单。
            ContextMenu menu = sender as ContextMenu;
            //获取菜单所属的ListBox。
            this.ListBox = menu.PlacementTarget as ListBox;
            //加载MoveToItems数据。
            this.LoadMoveToItemsData();
        }
    }
}
