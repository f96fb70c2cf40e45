// Stand-in for the Qiniu cloud storage SDK and its service (not served by any registry). One local folder
// holds the objects, a key being a path relative to it: the folder named by the environment variable
// QINIU_STUB_DIR, read at each call, else a Qiniu folder under LocalApplicationData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Qiniu.Http;
using Qiniu.Util;

namespace Qiniu.Storage
{
    public class Zone
    {
        public static readonly Zone ZONE_CN_North = new Zone();
    }

    public class Config
    {
        public Zone Zone { get; set; }

        public bool UseCdnDomains { get; set; }
    }

    public class PutPolicy
    {
        public string Scope { get; set; }

        public string CallbackBodyType { get; set; }

        public string ToJsonString() => JsonConvert.SerializeObject(this);
    }

    public class ListItem
    {
        public string Key { get; set; }
    }

    public class ListInfo
    {
        public List<ListItem> Items { get; set; }
    }

    public class ListResult : HttpResult
    {
        public ListInfo Result { get; set; }
    }

    internal static class LocalBucket
    {
        // Qiniu's codes for a missing source and a taken target.
        internal const int NoSuchFile = 612;
        internal const int FileExists = 614;

        internal static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("QINIU_STUB_DIR");
                return string.IsNullOrEmpty(root)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Qiniu")
                    : root;
            }
        }

        internal static string PathOf(string key) => Path.Combine(Root, key.Replace('/', Path.DirectorySeparatorChar));
    }

    public class FormUploader
    {
        public FormUploader(Config config)
        {
        }

        public HttpResult UploadFile(string localFile, string key, string token, object extra)
        {
            var path = LocalBucket.PathOf(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(localFile, path, true);
            return new HttpResult { Code = 200 };
        }
    }

    public class BucketManager
    {
        public BucketManager(Mac mac, Config config)
        {
        }

        /// <summary>
        /// Keys that start with the prefix, at most limit of them; marker and delimiter are not used.
        /// </summary>
        public ListResult ListFiles(string bucket, string prefix, string marker, int limit, string delimiter)
        {
            var root = LocalBucket.Root;
            var items = new List<ListItem>();
            if (Directory.Exists(root))
            {
                items = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'))
                    .Where(k => k.StartsWith(prefix, StringComparison.Ordinal))
                    .Take(limit)
                    .Select(k => new ListItem { Key = k })
                    .ToList();
            }
            return new ListResult { Code = 200, Result = new ListInfo { Items = items } };
        }

        public HttpResult Move(string srcBucket, string srcKey, string destBucket, string destKey, bool force)
        {
            var src = LocalBucket.PathOf(srcKey);
            var dest = LocalBucket.PathOf(destKey);
            if (!File.Exists(src))
            {
                return new HttpResult { Code = LocalBucket.NoSuchFile };
            }
            if (File.Exists(dest))
            {
                if (!force)
                {
                    return new HttpResult { Code = LocalBucket.FileExists };
                }
                File.Delete(dest);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Move(src, dest);
            return new HttpResult { Code = 200 };
        }

        /// <summary>
        /// One move for <see cref="Batch"/>, its parts on separate lines.
        /// </summary>
        public string MoveOp(string srcBucket, string srcKey, string destBucket, string destKey, bool force)
        {
            return string.Join("\n", srcBucket, srcKey, destBucket, destKey, force);
        }

        /// <summary>
        /// Runs every move; 200 when all of them succeed, else 298 as Qiniu answers a partial batch.
        /// </summary>
        public HttpResult Batch(List<string> ops)
        {
            var allDone = true;
            foreach (var op in ops)
            {
                var parts = op.Split('\n');
                allDone &= Move(parts[0], parts[1], parts[2], parts[3], bool.Parse(parts[4])).Code == 200;
            }
            return new HttpResult { Code = allDone ? 200 : 298 };
        }

        public HttpResult Delete(string bucket, string key)
        {
            var path = LocalBucket.PathOf(key);
            if (!File.Exists(path))
            {
                return new HttpResult { Code = LocalBucket.NoSuchFile };
            }
            File.Delete(path);
            return new HttpResult { Code = 200 };
        }
    }

    public static class DownloadManager
    {
        /// <summary>
        /// A file URI of the stored object; the local folder needs no token, so the domain, key pair and expiry
        /// are not used.
        /// </summary>
        public static string CreatePrivateUrl(Mac mac, string domain, string key, int expireInSeconds = 3600) => new Uri(LocalBucket.PathOf(key)).AbsoluteUri;
    }
}
