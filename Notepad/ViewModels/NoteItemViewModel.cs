/*
 * Holds one note's folder, name, in-memory document and upload, pin and rename flags for the list
 * UI. EndRename finishes an inline rename by cleaning the typed name and moving the note on disk
 * or in the cloud.
 */
using Microsoft.VisualBasic.FileIO;
using Notepad.Models;
using Notepad.Views;
using NetPowerHelpers.Mvvm;
using System;
using System.IO;

namespace Notepad.ViewModels
{
    internal class NoteItemViewModel : ViewModelBase
    {
        public NoteItemViewModel()
        {
            EndRenameCommand = new RelayCommand(EndRename);
        }
        
        /// <summary>
        /// Stays null until SwitchNote first opens the note, then is kept and reused.
        /// </summary>
        public System.Windows.Documents.FlowDocument Document { get; set; }
        public RelayCommand EndRenameCommand { get; }

        //Local only
        public string LocalFilePath
        {
            get => System.IO.Path.Combine(LocalHelper.RootDirPath, DirName, NoteName) + ".xaml";
        }

        public string DirName { get; set; }

        private string noteName;
        public string NoteName
        {
            get => noteName;
            set
            {
                noteName = value;
                RaisePropertyChanged(nameof(NoteName));
            }
        }

        private string renamingName;
        public string RenamingName
        {
            get => renamingName;
            set
            {
                renamingName = value;
                RaisePropertyChanged(nameof(RenamingName));
            }
        }

        private bool renaming;
        public bool Renaming
        {
            get => renaming;
            set
            {
                renaming = value;
                RaisePropertyChanged(nameof(Renaming));
            }
        }

        private bool uploaded;
        public bool Uploaded
        {
            get => uploaded;
            set
            {
                uploaded = value;
                RaisePropertyChanged(nameof(Uploaded));
            }
        }

        /// <summary>
        /// The upload state as of the last load or save. Uploaded is the live flag that edits can
        /// clear.
        /// </summary>
        private bool uploadedBefore;
        public bool UploadedBefore
        {
            get => uploadedBefore;
            set
            {
                uploadedBefore = value;
                RaisePropertyChanged(nameof(UploadedBefore));
            }
        }

        private bool topMost;
        public bool TopMost
        {
            get => topMost;
            set
            {
                this.topMost = value;
                RaisePropertyChanged(nameof(TopMost));
            }
        }

        private bool isLocal = false;
        public bool IsLocal
        {
            get => isLocal;
            set
            {
                this.isLocal = value;
                RaisePropertyChanged(nameof(IsLocal));
            }
        }

        private bool isLoading = false;
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                this.isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        private void EndRename()
        {
            this.Renaming = false;
            // Whitespace-only input renames nothing.
            if (!string.IsNullOrWhiteSpace(this.renamingName))
            {
                // Each invalid file-name character becomes "_", so "a:b" turns into "a_b". The
                // field is written directly, without a notification.
                this.renamingName = string.Join("_", this.renamingName.Split(Path.GetInvalidFileNameChars()));
                if (this.renamingName != this.NoteName)
                {
                    if (this.IsLocal)
                    {
                        string newFilePath = Path.Combine(LocalHelper.RootDirPath, DirName, this.renamingName) + ".xaml";
                        if (!File.Exists(newFilePath))
                        {
                            // Writes the latest edits to the old path before moving the file, so
                            // the renamed file has them. If the target name already exists,
                            // nothing is renamed.
                            LocalHelper.SaveXamlDocument(Document, LocalFilePath);
                            File.Move(LocalFilePath, newFilePath);
                            this.NoteName = this.renamingName;
                        }
                    }
                    else
                    {
                        // The note stays in its folder, and its name changes only when the cloud
                        // move reports success.
                        if (CloudHelper.MoveNote(DirName, NoteName, DirName, this.renamingName))
                        {
                            this.NoteName = this.renamingName;
                        }
                    }
                }
            }
            // Resets the edit box to the actual name, so a rejected rename shows the old name
            // again.
            this.RenamingName = this.NoteName;
        }
    }
}
