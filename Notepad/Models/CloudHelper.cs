/*
 * Keeps notes as xaml package files in a Qiniu storage bucket, one object per note, under keys of
 * the form root/folder/note.xaml. The root segment comes from RootDirName, which reads
 * PayManager.UserInfo on every call, so all operations act on whichever user is signed in at that
 * moment. Uploads sign a token scoped to the exact key, and downloads go through a signed private
 * URL and load the bytes into a FlowDocument. The list methods derive folder and note names by
 * stripping key prefixes. Move, batch move and delete map straight onto the shared BucketManager
 * and, like upload, report success only for code 200.
 */
using NetPowerHelpers.Web;
using MelreTix;
using Notepad.Properties;
using Qiniu.Http;
using Qiniu.Storage;
using Qiniu.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Notepad.Models
{
    class CloudHelper
    {
        #region 变量
        static readonly string AccessKey = "YOUR_ACCESS_KEY";
        static readonly string SecretKey = "YOUR_SECRET_KEY";
        static readonly string Domain = "https://notepad-windows.example";
        static readonly string Bucket = "notepad-windows";
        static readonly string KeyFormat = "{0}/{1}/{2}.xaml";
        public static string RootDirName
        {
            // One login way uses UserID as the root folder and every other way uses DisplayName,
            // so a user's notes are found only while the same value keeps being returned.
            get
            {
                if (PayManager.UserInfo.LoginWay == MelreTix.Models.LoginWay.QQ)
                    return PayManager.UserInfo.UserID;
                else
                    return PayManager.UserInfo.DisplayName;
            }
        }

        /// <summary>
        /// The same credentials sign upload tokens, private download URLs and every bucket
        /// management request.
        /// </summary>
        static readonly Mac mac = new Mac(AccessKey, SecretKey);
        static readonly Config config = new Config()
        {
            Zone = Zone.ZONE_CN_North,
            UseCdnDomains = true
        };
        static readonly BucketManager bucketManager = new BucketManager(mac, config);
        #endregion

        #region 方法
        /// <summary>
        /// 上传便签到云端
        /// </summary>
        /// <param name="localFilePath">本地便签，xaml文件路径</param>
        /// <returns>是否上传成功</returns>
        public static bool UploadNote(string localFilePath)
        {
            if (!File.Exists(localFilePath))
                return false;

            string dirName = Path.GetFileName(Path.GetDirectoryName(localFilePath));
            string fileName = Path.GetFileNameWithoutExtension(localFilePath);
            string key = string.Format(KeyFormat, RootDirName, dirName, fileName);
            // Scoping the policy to bucket:key limits the upload token to this one object.
            PutPolicy putPolicy = new PutPolicy()
            {
                Scope = Bucket + ":" + key,
                CallbackBodyType = "application/json"
            };
            string upToken = Auth.CreateUploadToken(mac, putPolicy.ToJsonString());

            FormUploader target = new FormUploader(config);
            HttpResult result = target.UploadFile(localFilePath, key, upToken, null);
            if (result.Code == 200)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 下载便签
        /// </summary>
        /// <param name="cloudDirName">便签所在的子目录</param>
        /// <param name="noteName">云端便签名</param>
        public static FlowDocument DownloadNote(string cloudDirName, string noteName)
        {
            string srcKey = string.Format(KeyFormat, RootDirName, cloudDirName, noteName);
            // 私有空间的授权链接，其过期时间每秒不同，链接不会命中缓存
            string downloadUrl = DownloadManager.CreatePrivateUrl(mac, Domain, srcKey);

            // Any exception in the download or the XamlPackage parse yields a fresh empty
            // document, so callers see a failed fetch and an empty note the same way.
            FlowDocument noteFlowDocument = new FlowDocument();
            try
            {
                using var wc = new NetPowerWebClient();
                TextRange textRange = new TextRange(noteFlowDocument.ContentStart, noteFlowDocument.ContentEnd);
                using Stream rtn = new MemoryStream(wc.DownloadData(downloadUrl));
                // Load replaces the whole range of the still-empty document with the downloaded
                // content.
                textRange.Load(rtn, DataFormats.XamlPackage);
                return noteFlowDocument;
            }
            catch (Exception)
            {
                return new FlowDocument();
            }
        }

        /// <summary>
        /// 同步文件夹列表
        /// </summary>
        /// <returns>文件夹名列表</returns>
        public static List<string> LoadFolderNames()
        {
            List<string> folderNames = new List<string>();
            var prefix = RootDirName + "/";
            // 获取指定前缀的文件列表
            ListResult result = bucketManager.ListFiles(Bucket, prefix, "", 1000, "");
            if (result.Code == 200 && result.Result != null)
            {
                foreach (var fileItem in result.Result.Items)
                {
                    string fileKey = fileItem.Key.Substring(prefix.Length);
                    string folder = fileKey.Substring(0, fileKey.IndexOf("/"));
                    if (!folderNames.Contains(folder))
                        folderNames.Add(folder);
                }
            }
            return folderNames;
        }
        /// <summary>
        /// 同步便签列表
        /// </summary>
        /// <param name="dirName">便签所在的子目录名</param>
        /// <returns>便签名列表</returns>
        public static List<string> LoadNoteNames(string dirName)
        {
            List<string> noteNames = new List<string>();
            // The trailing slash keeps folder "Work" from also matching keys under "Work2".
            var prefix = RootDirName + "/" + dirName + "/";
            // 获取指定前缀的文件列表
            ListResult result = bucketManager.ListFiles(Bucket, prefix, "", 1000, "");
            if (result.Code == 200 && result.Result != null)
                foreach (var fileItem in result.Result.Items)
                {
                    // The last key segment minus its extension is the note name, matching what the
                    // other methods pass back into KeyFormat.
                    string noteName = Path.GetFileNameWithoutExtension(fileItem.Key);
                    noteNames.Add(noteName);
                }
            return noteNames;
        }
        /// <summary>
        /// 移动云端便签位置
        /// </summary>
        /// <param name="srcDirName">起始地子目录</param>
        /// <param name="srcNoteName">起始地便签名</param>
        /// <param name="destDirName">目的地子目录</param>
        /// <param name="destNoteName">目的地便签名</param>
        public static bool MoveNote(string srcDirName, string srcNoteName, string destDirName, string destNoteName)
        {
            var key = string.Format(KeyFormat, RootDirName, srcDirName, srcNoteName);
            var tKey = string.Format(KeyFormat, RootDirName, destDirName, destNoteName);
            // The final false is the overwrite flag, so an existing note at the destination key is
            // not replaced.
            var states = bucketManager.Move(Bucket, key, Bucket, tKey, false);
            if (states.Code == 200)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 批量移动云端便签位置
        /// </summary>
        /// <param name="srcDirName">起始地子目录</param>
        /// <param name="destDirName">目的地子目录</param>
        public static bool MoveNotes(string srcDirName, string destDirName, List<string> noteNames)
        {
            // Every note keeps its name and only changes folder. All move operations go out in one
            // batch request, and only the batch's overall code decides the result.
            var op = new List<string>();
            foreach (var noteName in noteNames)
            {
                var key = string.Format(KeyFormat, RootDirName, srcDirName, noteName);
                var tKey = string.Format(KeyFormat, RootDirName, destDirName, noteName);

                var opTemp = bucketManager.MoveOp(Bucket, key, Bucket, tKey, false);
                op.Add(opTemp);
            }
            var states = bucketManager.Batch(op);
            if (states.Code == 200)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 删除云端的便签
        /// </summary>
        /// <param name="cloudDirName">目标文件夹</param>
        /// <param name="noteName">目标便签</param>
        public static bool DeleteNote(string cloudDirName, string noteName)
        {
            var key = string.Format(KeyFormat, RootDirName, cloudDirName, noteName);
            var states = bucketManager.Delete(Bucket, key);
            if (states.Code == 200)
                return true;
            else
                return false;
        }
        #endregion
    }
}
