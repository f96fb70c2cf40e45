/*
 * Drives the notes sidebar and editor. It lists folders from the local root directory or from the
 * cloud, and loads the notes of whichever folder, encrypted area or recycle bin is selected. It
 * then shows the chosen note in the view's RichTextBox. The selection setters keep those three
 * choices mutually exclusive, and each change reloads Notes. Switching notes, closing the main
 * window and batch upload all save the open note to disk first. Per-note Uploaded flags follow the
 * editor's undo history and are logged per folder.
 */
using Microsoft.VisualBasic.FileIO;
using Notepad.Models;
using Notepad.Views;
using NetPowerHelpers.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MelreTix;
using FlowDirection = System.Windows.FlowDirection;

namespace Notepad.ViewModels
{
    internal class NavigationBarViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from the view in Loaded, so it must be set before any note switch. SwitchNote puts
        /// documents into it and UpdateUploadedState reads its undo history.
        /// </summary>
        private RichTextBox RichTextBox;

        public NavigationBarViewModel()
        {
            CreateNewFolderCommand = new RelayCommand(CreateNewLocalFolder);
            CreateNewNoteCommand = new RelayCommand(CreateNewLocalNote);
            // Hooked on the main window, which must already exist when this view model is built.
            // The open note and the upload flags are written even if the user closes without
            // switching notes.
            System.Windows.Application.Current.MainWindow.Closing += (sender, e) =>
            {
                //保存笔记
                SaveNote(selectedNote);
                //保存上传状态
                SaveUploadedState();
            };
        }

        public RelayCommand CreateNewFolderCommand { get; }
        public RelayCommand CreateNewNoteCommand { get; }

        /// <summary>
        /// Starts true without running the setter, so the first folder list comes from Loaded.
        /// </summary>
        private bool isLocal = true;
        public bool IsLocal
        {
            get => isLocal;
            // Switching source clears all three selections, and each of those reloads Notes to an
            // empty list because no directory name is left. Only then is Folders rebuilt from the
            // new source.
            set
            {
                isLocal = value;
                // Cloud mode never allows new notes. Local mode leaves CanCreateNewNote unchanged
                // until a folder or the encrypted area is picked.
                if (value == false)
                {
                    CanCreateNewNote = false;
                }
                RaisePropertyChanged(nameof(IsLocal));
                SelectedFolder = null;
                SelectedEncryption = false;
                SelectedRecycleBin = false;
                if (value == true)
                {
                    LoadLocalFolders();
                }
                else
                {
                    LoadCloudFolder();
                }
            }
        }

        private ObservableCollection<FolderItemViewModel> folders;
        public ObservableCollection<FolderItemViewModel> Folders
        {
            get => folders;
            set
            {
                folders = value;
                RaisePropertyChanged(nameof(Folders));
            }
        }

        private FolderItemViewModel selectedFolder;
        public FolderItemViewModel SelectedFolder
        {
            get => selectedFolder;
            set
            {
                selectedFolder = value;
                // The other two selections are cleared through their fields, not their setters, so
                // no extra reload or password prompt runs. The three notifications below refresh
                // the UI for all of them. Setting null leaves CanCreateNewNote unchanged.
                if (value != null)
                {
                    this.selectedEncryption = false;
                    this.selectedRecycleBin = false;
                    this.CanCreateNewNote = this.IsLocal;
                }
                RaisePropertyChanged(nameof(SelectedFolder));
                RaisePropertyChanged(nameof(SelectedEncryption));
                RaisePropertyChanged(nameof(SelectedRecycleBin));
                LoadNotes();
            }
        }

        private bool selectedEncryption = false;
        public bool SelectedEncryption
        {
            get => selectedEncryption;
            set
            {
                // Turning the encrypted area on requires the password check; if it fails, nothing
                // changes and no notification is raised.
                if (value == true && !CanOpenEncryption())
                {
                    return;
                }
                this.selectedEncryption = value;
                if (value == true)
                {
                    this.selectedFolder = null;
                    this.selectedRecycleBin = false;
                    this.CanCreateNewNote = this.IsLocal;
                }
                RaisePropertyChanged(nameof(SelectedFolder));
                RaisePropertyChanged(nameof(SelectedEncryption));
                RaisePropertyChanged(nameof(SelectedRecycleBin));
                LoadNotes();
            }
        }

        private bool selectedRecycleBin = false;
        public bool SelectedRecycleBin
        {
            get => selectedRecycleBin;
            set
            {
                this.selectedRecycleBin = value;
                if (value == true)
                {
                    this.selectedFolder = null;
                    this.selectedEncryption = false;
                    this.CanCreateNewNote = false;
                }
                RaisePropertyChanged(nameof(SelectedFolder));
                RaisePropertyChanged(nameof(SelectedEncryption));
                RaisePropertyChanged(nameof(SelectedRecycleBin));
                LoadNotes();
            }
        }

        private bool canCreateNewNote;
        public bool CanCreateNewNote
        {
            set
            {
                this.canCreateNewNote = value;
                RaisePropertyChanged(nameof(CanCreateNewNote));
            }
            get => canCreateNewNote;
        }

        private ObservableCollection<NoteItemViewModel> notes;
        public ObservableCollection<NoteItemViewModel> Notes
        {
            get => notes;
            set
            {
                notes = value;
                RaisePropertyChanged(nameof(Notes));
            }
        }

        /// <summary>
        /// Changes only inside SwitchNote's loading callback, so the getter returns the old note
        /// until the new one is shown.
        /// </summary>
        private NoteItemViewModel selectedNote;

        public NoteItemViewModel SelectedNote
        {
            get => selectedNote;
            set => SwitchNote(selectedNote, value);
        }

        #region Folders

        private void LoadLocalFolders()
        {
            Folders = new ObservableCollection<FolderItemViewModel>();
            DirectoryInfo root = new DirectoryInfo(LocalHelper.RootDirPath);
            // Newest-created folder comes first. The encrypted area and recycle bin sit in the
            // same root but are skipped by name, in any letter case.
            var dirs = root.GetDirectories().OrderBy(d => d.CreationTime).Reverse();
            foreach (var d in dirs)
            {
                if (d.Name.Equals(".Encryption", StringComparison.OrdinalIgnoreCase) || d.Name.Equals(".RecycleBin", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                FolderItemViewModel folder = new FolderItemViewModel
                {
                    FolderName = d.Name,
                    RenamingName = d.Name,
                    IsLocal = true
                };
                this.Folders.Add(folder);
            }
        }

        private void LoadLocalNotes(string dirName)
        {
            string dirPath = Path.Combine(LocalHelper.RootDirPath, dirName);
            if (!Directory.Exists(dirPath))
            {
                return;
            }

            //Top most
            var topMostList = TopMostLogger.ReadTopMostInfo(dirPath);

            //Uploaded
            var uploadedList = UploadedLogger.ReadUploadedInfo(dirPath);
            // Newest-edited note comes first before SortNoteByTopMost moves pinned notes ahead of
            // the rest.
            var files = new DirectoryInfo(dirPath).GetFiles("*.xaml").OrderBy(f => f.LastWriteTime).Reverse();
            foreach (var file in files)
            {
                // A note counts as uploaded when its name is in the folder's log. Both flags start
                // equal so later edits can be compared against that saved state.
                string noteName = Path.GetFileNameWithoutExtension(file.Name);
                //Note
                NoteItemViewModel note = new NoteItemViewModel
                {
                    DirName = dirName,
                    NoteName = noteName,
                    RenamingName = noteName,
                    IsLocal = true,
                    TopMost = topMostList.Contains(noteName),
                    Uploaded = uploadedList.Contains(noteName),
                    UploadedBefore = uploadedList.Contains(noteName)
                };
                Notes.Add(note);
            }
            SortNoteByTopMost();

            // SelectedFolder.Notes becomes the very collection held in Notes, after sorting has
            // replaced it. Inserts from CreateNewLocalNote and the loops in SaveUploadedState and
            // BatchUpload therefore see the same notes. In the encrypted area or recycle bin no
            // folder is selected, so nothing is shared.
            if (SelectedFolder != null)
            {
                SelectedFolder.Notes = this.Notes;
            }
        }

        private bool EncrytionOpened = false;
        /// <summary>
        /// Prompts until one dialog succeeds. With no stored password the create-password dialog
        /// opens, otherwise the entry dialog. A true result is kept for this view model's lifetime,
        /// so later visits skip the prompt.
        /// </summary>
        private bool CanOpenEncryption()
        {
            if (this.EncrytionOpened)
            {
                return true;
            }

            bool result = false;
            if (string.IsNullOrEmpty(Notepad.Properties.Settings.Default.EncryptionPassword))
            {
                result = new CreatePasswordView().ShowDialog() == true;
            }
            else
            {
                result = new InputPasswordView().ShowDialog() == true;
            }
            this.EncrytionOpened = result;
            return result;
        }

        private void CreateNewLocalFolder()
        {
            // Only the last path segment becomes the folder name. The folder goes to the top,
            // matching LoadLocalFolders' newest-first order, and selecting it reloads Notes.
            string dirName = Path.GetFileName(LocalHelper.CreateNewFolderPath());
            FolderItemViewModel folder = new FolderItemViewModel
            {
                FolderName = dirName,
                RenamingName = dirName,
                IsLocal = true
            };
            Folders.Insert(0, folder);
            SelectedFolder = folder;
        }

        private void CreateNewLocalNote()
        {
            string dirName;
            if (this.SelectedEncryption)
            {
                dirName = ".Encryption";
            }
            else
            {
                dirName = this.SelectedFolder?.FolderName;
            }
            string noteName = Path.GetFileNameWithoutExtension(LocalHelper.CreateNewNotePath(dirName));
            NoteItemViewModel note = new NoteItemViewModel
            {
                DirName = dirName,
                NoteName = noteName,
                RenamingName = noteName,
                IsLocal = true
            };
            // Inserts right after the last pinned note. With pinned notes at 0 and 1,
            // FindLastIndex gives 1 and the note lands at 2; with none pinned it gives -1 and the
            // note lands at 0.
            int index = this.Notes.ToList().FindLastIndex(n => n.TopMost) + 1;
            Notes.Insert(index, note);
            // Selecting it runs SwitchNote, which loads the document from the note's file because
            // Document is still null.
            SelectedNote = note;
        }

        /// <summary>
        /// Runs when no local folder exists. It builds a folder and a note, then fills the note
        /// with the Welcome resource string, centred and enlarged, after ten leading line breaks.
        /// </summary>
        private void CreateWelcomeNote()
        {
            CreateNewLocalFolder();
            CreateNewLocalNote();
            string welcomeText = System.Windows.Application.Current.FindResource("Welcome") as string;
            for (int i = 0; i < 10; i++)
            {
                welcomeText = Environment.NewLine + welcomeText;
            }
            // SelectedNote is already set here, because SwitchNote's ShowDialog returns only after
            // its callback has assigned it. The text reaches disk later through SaveNote on the
            // next switch or on close.
            var document = this.SelectedNote.Document;
            document.TextAlignment = System.Windows.TextAlignment.Center;
            document.Foreground = System.Windows.Media.Brushes.DeepSkyBlue;
            document.FontSize = 20;
            document.Blocks.Add(new Paragraph(new Run(welcomeText)));
        }
        /// <summary>
        /// async void, so callers carry on before the folders arrive. Folders is emptied first so
        /// no local folders stay visible meanwhile.
        /// </summary>
        private async void LoadCloudFolder()
        {
            Folders = new ObservableCollection<FolderItemViewModel>();
            bool canLoadUserInfo = await MelreTix.PayManager.TryLoadUserInfoAsync();
            if (!canLoadUserInfo)
            {
                // Without user info the view falls back to local mode, and the IsLocal setter
                // reloads the local folders.
                this.IsLocal = true;
                return;
            }
            var dirNames = CloudHelper.LoadFolderNames();
            foreach (var d in dirNames)
            {
                if (d.Equals(".Encryption", StringComparison.OrdinalIgnoreCase) || d.Equals(".RecycleBin", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                FolderItemViewModel folder = new FolderItemViewModel
                {
                    FolderName = d,
                    RenamingName = d,
                    IsLocal = false
                };
                this.Folders.Add(folder);
            }
        }
        /// <summary>
        /// Cloud notes keep the order CloudHelper returns, with no pinning or sorting, and are
        /// marked uploaded. IsLocal false keeps SaveNote from writing them to disk.
        /// </summary>
        private void LoadCloudNotes(string dirName)
        {
            var noteNames = CloudHelper.LoadNoteNames(dirName);
            foreach (var n in noteNames)
            {
                NoteItemViewModel note = new NoteItemViewModel
                {
                    NoteName = n,
                    RenamingName = n,
                    DirName = dirName,
                    IsLocal = false,
                    Uploaded = true
                };
                this.Notes.Add(note);
            }
            if (SelectedFolder != null)
            {
                SelectedFolder.Notes = this.Notes;
            }
        }

        #endregion

        #region Notes

        private void LoadNotes()
        {
            Notes = new ObservableCollection<NoteItemViewModel>();
            string dirName;
            // Precedence is encrypted area, then recycle bin, then folder. With none selected,
            // Notes stays an empty collection.
            if (this.SelectedEncryption)
            {
                dirName = ".Encryption";
            }
            else if (this.SelectedRecycleBin)
            {
                dirName = ".RecycleBin";
            }
            else
            {
                dirName = this.SelectedFolder?.FolderName;
            }
            if (string.IsNullOrWhiteSpace(dirName))
            {
                return;
            }
            if (IsLocal)
            {
                this.LoadLocalNotes(dirName);
            }
            else
            {
                this.LoadCloudNotes(dirName);
            }
        }

        /// <summary>
        /// The work runs once the modal loading window has rendered, so the window stays visible
        /// during the save and load. Closing it lets ShowDialog return.
        /// </summary>
        private void SwitchNote(NoteItemViewModel oldSelectedNote, NoteItemViewModel newSelectedNote)
        {
            if (newSelectedNote == oldSelectedNote)
            {
                return;
            }
            var loadingView = new LoadingView();
            loadingView.ContentRendered += (sender, e) =>
                {
                    //Save old selected note
                    this.SaveNote(oldSelectedNote);
                    //Save uploaded state
                    this.SaveUploadedState();
                    //Show new selected note
                    if (newSelectedNote != null)
                    {
                        // A document is read from disk or downloaded only the first time its note
                        // opens, then kept on the note, so later switches reuse the in-memory
                        // copy.
                        var document = newSelectedNote.Document;
                        if (document == null)
                        {
                            if (IsLocal)
                            {
                                document = LocalHelper.LoadXamlDocument(newSelectedNote.LocalFilePath);
                            }
                            else
                            {
                                document = CloudHelper.DownloadNote(newSelectedNote.DirName, newSelectedNote.NoteName);
                            }
                        }
                        this.RichTextBox.IsEnabled = true;
                        this.RichTextBox.Document = newSelectedNote.Document = document;
                        this.RichTextBox.Focus();
                    }
                    else
                    {
                        this.RichTextBox.IsEnabled = false;
                        this.RichTextBox.Document = new FlowDocument();
                    }
                    this.selectedNote = newSelectedNote;
                    RaisePropertyChanged(nameof(SelectedNote));
                    loadingView.Close();
                };
            loadingView.ShowDialog();
        }

        private void SaveNote(NoteItemViewModel note)
        {
            // Cloud notes are never written locally. A local note's current document overwrites
            // the file at LocalFilePath.
            if (note == null || !note.IsLocal)
            {
                return;
            }
            LocalHelper.SaveXamlDocument(note.Document, note.LocalFilePath);
        }

        private void UpdateUploadedState()
        {
            if (this.SelectedNote != null && SelectedNote.IsLocal)
            {
                // Runs on every text change. The note stays marked uploaded only if it was
                // uploaded at the last save and the editor has nothing to undo. Typing clears the
                // flag; undoing all edits restores it.
                this.SelectedNote.Uploaded = this.SelectedNote.UploadedBefore && !RichTextBox.CanUndo;
            }
        }

        private void SaveUploadedState()
        {
            // Makes each note's current Uploaded flag the new baseline and logs the uploaded names
            // in the selected folder. Cloud folders and the special areas are skipped.
            if (SelectedFolder != null && SelectedFolder.IsLocal && SelectedFolder.Notes != null)
            {
                List<string> uploadedNotes = new List<string>();
                foreach (var note in SelectedFolder.Notes)
                {
                    note.UploadedBefore = note.Uploaded;
                    if (note.Uploaded)
                    {
                        uploadedNotes.Add(note.NoteName);
                    }
                }
                UploadedLogger.WriteUploadedInfo(Path.Combine(LocalHelper.RootDirPath, SelectedFolder.FolderName), uploadedNotes);
            }
        }

        #endregion

        public void BatchUpload()
        {
            // Only a selected local folder can be uploaded, and a failed upload leaves that note's
            // flags as they were.
            if (this.SelectedFolder == null || !this.SelectedFolder.IsLocal)
            {
                return;
            }
            var loadingView = new LoadingView();
            loadingView.ContentRendered += (sender, e) =>
            {
                // Each note is uploaded from its file on disk, so the open note's edits are saved
                // first; both flags are set on success so the next SaveUploadedState logs them.
                this.SaveNote(this.SelectedNote);
                foreach (var note in this.SelectedFolder.Notes)
                {
                    if (CloudHelper.UploadNote(note.LocalFilePath))
                    {
                        note.UploadedBefore = true;
                        note.Uploaded = true;
                    }
                }
                loadingView.Close();
            };
            loadingView.ShowDialog();
        }

        public void SortNoteByTopMost()
        {
            var notes = Notes.ToList();
            // Pinned notes first: n1 pinned and n2 not gives 0 - 1 = -1, so n1 comes first. List.Sort
            // is unstable, so ties keep their order in Notes by index.
            notes.Sort((n1, n2) => n1.TopMost != n2.TopMost ? Convert.ToInt32(n2.TopMost) - Convert.ToInt32(n1.TopMost) : Notes.IndexOf(n1) - Notes.IndexOf(n2));
            this.Notes = new ObservableCollection<NoteItemViewModel>(notes);
        }

        /// <summary>
        /// Takes the view's RichTextBox and starts upload tracking on its text changes. It then
        /// lists local folders and seeds a welcome note when there are none.
        /// </summary>
        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);

            var view = sender as NavigationBarView;
            RichTextBox = view.RichTextBox;
            if(RichTextBox != null)
            {
                RichTextBox.TextChanged += (obj, args) => UpdateUploadedState();
            }
            
            LoadLocalFolders();
            if (Folders.Count == 0)
            {
                CreateWelcomeNote();
            }
        }
    }
}
