/*
 * Round-trips the top-most and uploaded name lists through files in a fresh temporary folder. It
 * checks that a folder with nothing written reads back as empty and that order and non-ASCII names
 * survive. It also checks that neither logger writes a .xaml file.
 */
using Notepad.Models;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Notepad.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly string dirPath = Path.Combine(Path.GetTempPath(), "NotepadTests-" + Guid.NewGuid().ToString("N"));

        public LoggerTests()
        {
            Directory.CreateDirectory(dirPath);
        }

        public void Dispose()
        {
            Directory.Delete(dirPath, true);
        }

        [Fact]
        public void NamesWrittenForAFolderReadBackAndAreNotListedAsNotes()
        {
            // Nothing has been written yet, so both readers return empty lists rather than
            // failing.
            Assert.Empty(TopMostLogger.ReadTopMostInfo(dirPath));
            Assert.Empty(UploadedLogger.ReadUploadedInfo(dirPath));

            TopMostLogger.WriteTopMostInfo(dirPath, new List<string> { "Plan", "新建便签" });
            UploadedLogger.WriteUploadedInfo(dirPath, new List<string> { "Diary" });

            Assert.Equal(new[] { "Plan", "新建便签" }, TopMostLogger.ReadTopMostInfo(dirPath));
            Assert.Equal(new[] { "Diary" }, UploadedLogger.ReadUploadedInfo(dirPath));
            // NavigationBarViewModel lists every *.xaml file of a folder as a note.
            Assert.Empty(Directory.GetFiles(dirPath, "*.xaml"));
        }
    }
}
