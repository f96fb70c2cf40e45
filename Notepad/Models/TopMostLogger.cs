/*
 * Reads and writes a folder's TopMost.log, one note name per line; a missing log reads as an empty
 * list, and a write replaces the whole log with the given names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Notepad.Models
{
    /// <summary>
    /// 置顶便签名的记录，每个文件夹一份，每行一个便签名
    /// </summary>
    class TopMostLogger
    {
        private const string FileName = "TopMost.log";

        public static List<string> ReadTopMostInfo(string dirPath)
        {
            string path = Path.Combine(dirPath, FileName);
            return File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
        }

        public static void WriteTopMostInfo(string dirPath, List<string> noteNames)
        {
            File.WriteAllLines(Path.Combine(dirPath, FileName), noteNames);
        }
    }
}
