// Stand-in for the maker's NetPowAnalysisUnite analytics service (not served by any registry): each report
// is appended as a line to NetPowAnalysisUnite.log under LocalApplicationData; nothing is sent.
using System;
using System.IO;

namespace NetPowAnalysisUnite
{
    public enum DataServicesPlatform
    {
        Microsoft,
    }

    public static class NetPowAnalysisManager
    {
        public static void ReportAppLaunch(string appName, string version, DataServicesPlatform platform, long firstInstallTime, long latestUpdateTime, string dbFolderName, bool isDebug)
        {
            Log($"launch {appName} {version} {platform} {firstInstallTime} {latestUpdateTime} {dbFolderName} {isDebug}");
        }

        public static void ReportPurchase(MsgModels.PurchaseEventParamModel.PurchaseCategory category, int price, string unit, string channelCode, string orderNo, bool isSuccess, string payWay)
        {
            Log($"purchase {category} {price} {unit} {channelCode} {orderNo} {isSuccess} {payWay}");
        }

        public static void ReportException(Exception exception)
        {
            Log("exception " + exception.ToString().Replace(Environment.NewLine, " "));
        }

        private static void Log(string line)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NetPowAnalysisUnite.log");
            File.AppendAllText(path, $"{DateTime.Now:s} {line}{Environment.NewLine}");
        }
    }
}

namespace NetPowAnalysisUnite.MsgModels
{
    public class PurchaseEventParamModel
    {
        public enum PurchaseCategory
        {
            EggPaper_VipWeek,
            EggPaper_VipMonth,
            EggPaper_VipYear,
            EggPaper_VipForever,
            EggPaper_VipForeverDiscount,
        }
    }
}
