/*
 * Reads and writes a folder's Uploaded.log, one note name per line; reading gives an empty list
 * when the log does not exist, and each write overwrites it with the whole list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Notepad.Models
{
    /// <summary>
    /// 已上传便签名的记录，每个文件夹一份，每行一个便签名
    /// </summary>
    class UploadedLogger
    {
        private const string FileName = "Uploaded.log";

        public static List<string> ReadUploadedInfo(string dirPath)
        {
            string path = Path.Combine(dirPath, FileName);
            return File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
        }

        public static void WriteUploadedInfo(string dirPath, List<string> noteNames)
        {
            File.WriteAllLines(Path.Combine(dirPath, FileName), noteNames);
        }
    }
}
