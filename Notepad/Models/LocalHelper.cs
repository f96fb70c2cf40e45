/*
 * Keeps notes on local disk under a Notepad folder in LocalApplicationData, which RootDirPath
 * creates on every read, so no setup call is needed first. New folders and empty notes take the
 * first unused name from GetFreePath, which appends a counter until neither a file nor a folder
 * holds the name. A note's rich text is saved and loaded as a XAML package through a TextRange
 * that spans the whole FlowDocument. Removing moves a note into a .RecycleBin folder under the
 * root under a free name, while deleting erases the file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;

namespace Notepad.Models
{
    /// <summary>
    /// 本地便签的存储：每个文件夹是根目录下的子目录，每条便签是其中的一个xaml文件。
    /// </summary>
    class LocalHelper
    {
        #region 变量
        private const string NewFolderName = "New Folder";
        private const string NewNoteName = "New Note";
        private const string NoteExtension = ".xaml";

        /// <summary>
        /// 本地便签根目录，不存在时创建
        /// </summary>
        public static string RootDirPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Notepad");
                // CreateDirectory does nothing when the folder already exists, so every read can
                // call it.
                Directory.CreateDirectory(path);
                return path;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 新建文件夹
        /// </summary>
        /// <returns>新文件夹路径</returns>
        public static string CreateNewFolderPath()
        {
            // An empty extension makes this a folder name, e.g. New Folder, then New Folder1 once
            // that is taken.
            string path = GetFreePath(RootDirPath, NewFolderName, "");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 在指定文件夹中新建空便签
        /// </summary>
        /// <param name="dirName">便签所在的子目录名</param>
        /// <returns>新便签路径</returns>
        public static string CreateNewNotePath(string dirName)
        {
            // The folder is created when missing, so a note can be made in a folder that does not
            // exist yet.
            string dirPath = Path.Combine(RootDirPath, dirName);
            Directory.CreateDirectory(dirPath);
            string path = GetFreePath(dirPath, NewNoteName, NoteExtension);
            // Creating and disposing at once leaves a zero-length file, which LoadXamlDocument
            // reads as an empty document.
            File.Create(path).Dispose();
            return path;
        }

        /// <summary>
        /// 保存便签，文件夹不存在时创建
        /// </summary>
        public static void SaveXamlDocument(FlowDocument document, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // FileMode.Create truncates an existing note, so the whole note is rewritten each
            // save.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                // The same XamlPackage format is used by LoadXamlDocument, so the two must change
                // together.
                new TextRange(document.ContentStart, document.ContentEnd).Save(stream, DataFormats.XamlPackage);
            }
        }

        /// <summary>
        /// 读取便签，文件不存在或为空时得到空文档
        /// </summary>
        public static FlowDocument LoadXamlDocument(string path)
        {
            var document = new FlowDocument();
            // A zero-length file, as CreateNewNotePath leaves, is not loaded and gives the empty
            // document.
            if (File.Exists(path) && new FileInfo(path).Length > 0)
            {
                using (var stream = File.OpenRead(path))
                {
                    new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.XamlPackage);
                }
            }
            return document;
        }

        /// <summary>
        /// 将便签移至回收站，重名时取下一个可用名称
        /// </summary>
        public static void RemoveNote(string path, string noteName)
        {
            string recycleBinPath = Path.Combine(RootDirPath, ".RecycleBin");
            Directory.CreateDirectory(recycleBinPath);
            File.Move(path, GetFreePath(recycleBinPath, noteName, NoteExtension));
        }

        /// <summary>
        /// 彻底删除便签
        /// </summary>
        public static void DeleteNote(string path)
        {
            // Unlike RemoveNote nothing is kept; File.Delete raises no error when the file is
            // already gone.
            File.Delete(path);
        }

        /// <summary>
        /// 依次尝试 Name、Name1、Name2……，返回第一个未被占用的路径
        /// </summary>
        private static string GetFreePath(string dirPath, string name, string extension)
        {
            string path;
            int index = 0;
            do
            {
                // Index 0 adds no digit, so with Note and .xaml the tries are Note.xaml,
                // Note1.xaml, Note2.xaml, the counter going before the extension.
                path = Path.Combine(dirPath, name) + (index > 0 ? index.ToString() : "") + extension;
                ++index;
            }
            while (File.Exists(path) || Directory.Exists(path));
            return path;
        }
        #endregion
    }
}
