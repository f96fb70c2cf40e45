/*
 * Checks LocalHelper's naming and file moves on the real file system. New folder and note paths
 * are created on disk and get the next free name by appending a number. Removing a note moves it
 * into .RecycleBin and renames it on a clash. Dispose deletes the whole data home, which the
 * constructor only names.
 */
using Notepad.Models;
using System;
using System.IO;
using Xunit;

namespace Notepad.Tests
{
    /// <summary>
    /// Each test gets its own LocalApplicationData (XDG_DATA_HOME, which Mono reads at each call), so
    /// LocalHelper.RootDirPath lies in a folder of its own.
    /// </summary>
    public class LocalHelperTests : IDisposable
    {
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "NotepadTests-" + Guid.NewGuid().ToString("N"));

        public LocalHelperTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public void Dispose()
        {
            Directory.Delete(dataHome, true);
        }

        [Fact]
        public void NewFolderAndNoteTakeTheNextFreeName()
        {
            var first = LocalHelper.CreateNewFolderPath();
            var second = LocalHelper.CreateNewFolderPath();
            // A clash appends 1: if the first folder is X, the second is X1.
            Assert.Equal(Path.GetFileName(first) + "1", Path.GetFileName(second));
            Assert.True(Directory.Exists(second));

            var folder = Path.GetFileName(first);
            var firstNote = LocalHelper.CreateNewNotePath(folder);
            var secondNote = LocalHelper.CreateNewNotePath(folder);
            // Notes are numbered before the extension, so X.xaml is followed by X1.xaml in the
            // same folder.
            Assert.Equal(Path.GetFileNameWithoutExtension(firstNote) + "1.xaml", Path.GetFileName(secondNote));
            Assert.Equal(Path.Combine(LocalHelper.RootDirPath, folder), Path.GetDirectoryName(secondNote));
            Assert.True(File.Exists(secondNote));
        }

        [Fact]
        public void RemovedNoteGoesToTheRecycleBinUnderAFreeNameAndDeletedNoteIsGone()
        {
            var note = LocalHelper.CreateNewNotePath("Work");
            var noteName = Path.GetFileNameWithoutExtension(note);
            var recycleBin = Path.Combine(LocalHelper.RootDirPath, ".RecycleBin");
            Directory.CreateDirectory(recycleBin);
            // Takes the note's own name in the recycle bin so RemoveNote has to choose another.
            File.WriteAllText(Path.Combine(recycleBin, noteName + ".xaml"), "taken");

            LocalHelper.RemoveNote(note, noteName);

            var removed = Path.Combine(recycleBin, noteName + "1.xaml");
            Assert.False(File.Exists(note));
            Assert.True(File.Exists(removed));
            // The clashing file keeps its content, so nothing was overwritten.
            Assert.Equal("taken", File.ReadAllText(Path.Combine(recycleBin, noteName + ".xaml")));

            LocalHelper.DeleteNote(removed);
            Assert.False(File.Exists(removed));
        }
    }
}
