using NetPowerHelpers.Mvvm;
using System.Collections.ObjectModel;

namespace Notepad.ViewModels
{
    /// <summary>
    /// One sidebar folder entry; Notes holds its notes once the folder has been opened.
    /// </summary>
    internal class FolderItemViewModel : ViewModelBase
    {
        public string FolderName { get; set; }

        public string RenamingName { get; set; }

        public bool IsLocal { get; set; }

        public ObservableCollection<NoteItemViewModel> Notes { get; set; }
    }
}
