/*
 * Exercises CloudHelper against a fresh cloud folder for each test. Each test writes real .xaml
 * notes under a temporary local tree and uploads them, then checks both the files that land under
 * cloudPath and the folder and note names CloudHelper lists back. Before any test body runs, the
 * constructor points QINIU_STUB_DIR at that folder and loads user info. Dispose removes the whole
 * temporary tree.
 */
using MelreTix;
using Notepad.Models;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Notepad.Tests
{
    /// <summary>
    /// The cloud is the Qiniu stand-in's folder, QINIU_STUB_DIR, a new one for each test.
    /// </summary>
    public class CloudHelperTests : IDisposable
    {
        private readonly string tempPath = Path.Combine(Path.GetTempPath(), "NotepadTests-" + Guid.NewGuid().ToString("N"));
        private readonly string cloudPath;

        public CloudHelperTests()
        {
            cloudPath = Path.Combine(tempPath, "cloud");
            Environment.SetEnvironmentVariable("QINIU_STUB_DIR", cloudPath);
            // Blocks on the async load, and construction fails unless it reports true.
            Assert.True(PayManager.TryLoadUserInfoAsync().Result);
        }

        public void Dispose()
        {
            Directory.Delete(tempPath, true);
        }

        private string CreateLocalNote(string dirName, string noteName)
        {
            // The parent folder name becomes the cloud folder: ("Work", "Plan") uploads to
            // RootDirName/Work/Plan.xaml. The file's text is the note name, so uploads can be
            // checked by content.
            var path = Path.Combine(tempPath, "local", dirName, noteName + ".xaml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, noteName);
            return path;
        }

        [Fact]
        public void UploadedNoteIsListedMovedAndDeleted()
        {
            Assert.True(CloudHelper.UploadNote(CreateLocalNote("Work", "Plan")));
            Assert.Equal("Plan", File.ReadAllText(Path.Combine(cloudPath, CloudHelper.RootDirName, "Work", "Plan.xaml")));
            Assert.Equal(new[] { "Work" }, CloudHelper.LoadFolderNames());
            Assert.Equal(new[] { "Plan" }, CloudHelper.LoadNoteNames("Work"));

            Assert.True(CloudHelper.MoveNote("Work", "Plan", "Home", "Plan 2"));
            Assert.Empty(CloudHelper.LoadNoteNames("Work"));
            Assert.Equal(new[] { "Plan 2" }, CloudHelper.LoadNoteNames("Home"));

            CloudHelper.MoveNotes("Home", ".RecycleBin", new List<string> { "Plan 2" });
            // Work and Home now hold no notes, yet only .RecycleBin is listed, so folders left
            // empty are not reported.
            Assert.Equal(new[] { ".RecycleBin" }, CloudHelper.LoadFolderNames());
            Assert.Equal(new[] { "Plan 2" }, CloudHelper.LoadNoteNames(".RecycleBin"));

            Assert.True(CloudHelper.DeleteNote(".RecycleBin", "Plan 2"));
            // Deleting the last note leaves no folder listed at all.
            Assert.Empty(CloudHelper.LoadFolderNames());
        }

        [Fact]
        public void MissingNoteIsNotUploadedAndTakenNameIsNotMovedOnto()
        {
            Assert.False(CloudHelper.UploadNote(Path.Combine(tempPath, "local", "Work", "Missing.xaml")));
            Assert.Empty(CloudHelper.LoadFolderNames());

            CloudHelper.UploadNote(CreateLocalNote("Work", "Plan"));
            CloudHelper.UploadNote(CreateLocalNote("Home", "Plan"));
            // Home already holds Plan, so the move returns false, and both notes stay where they
            // were.
            Assert.False(CloudHelper.MoveNote("Work", "Plan", "Home", "Plan"));
            Assert.Equal(new[] { "Plan" }, CloudHelper.LoadNoteNames("Work"));
            Assert.Equal("Plan", File.ReadAllText(Path.Combine(cloudPath, CloudHelper.RootDirName, "Home", "Plan.xaml")));
        }
    }
}
