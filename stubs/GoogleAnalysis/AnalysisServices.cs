// Stand-in for the GoogleAnalysis analytics service (not served by any registry): each report is appended
// as a line to GoogleAnalysis.log under LocalApplicationData; nothing is sent.
using System;
using System.IO;

namespace GoogleAnalysis.Shared
{
    public enum DataServicesPlatform
    {
        Tencent,
    }

    public static class AnalysisServices
    {
        public static void Init(string trackingId, string appName, string version, DataServicesPlatform platform)
        {
            Log($"init {trackingId} {appName} {version} {platform}");
        }

        public static void Start()
        {
            Log("start");
        }

        public static void SendExceptionTrack(string description, bool isFatal)
        {
            Log($"exception {isFatal} {description}");
        }

        private static void Log(string line)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GoogleAnalysis.log");
            File.AppendAllText(path, $"{DateTime.Now:s} {line}{Environment.NewLine}");
        }
    }
}
