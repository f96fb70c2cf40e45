/*
 * Wires up usage and crash telemetry when the app starts. StartAnalysis reports the launch to
 * NetPowAnalysisManager and initializes AnalysisServices. It then subscribes to the WPF
 * dispatcher, unobserved-task, AppDomain and PayManager events, and calls AnalysisServices.Start
 * last. Every exception path funnels into ReportException, which flattens the text to one line and
 * either shows it under a debugger or sends it to both services. Each call to StartAnalysis adds
 * another set of handlers, so calling it twice would report every exception twice.
 */
using MelreTix.Models;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using NetPowAnalysisUnite;
using MelreTix;
using System.ComponentModel;
using System.Threading.Tasks;
using NetPowAnalysisUnite.MsgModels;
using GoogleAnalysis.Shared;
using static NetPowAnalysisUnite.MsgModels.PurchaseEventParamModel;
using RalreVo.Models;

namespace Notepad.Models
{
    class AnalysisHelper
    {
        #region APP信息
        private const string AnalysisAppName = "便签记事本";
        public static readonly PackageChannel PayPlatform = PackageChannel.Tencent;
        public static readonly NetPowAnalysisUnite.DataServicesPlatform NetPowerPlatform = NetPowAnalysisUnite.DataServicesPlatform.Microsoft;
        public static readonly GoogleAnalysis.Shared.DataServicesPlatform GooglePlatform = GoogleAnalysis.Shared.DataServicesPlatform.Tencent;
        private const string NetPowerAnalysisDBFolderName = "Notepad";
        private const string GoogleAnalysisTld = "YOUR_GA_TRACKING_ID";
        #endregion

        public static void StartAnalysis()
        {
            // 上传统计信息
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            var baseDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The application folder's creation time serves as the first-install time and its last
            // write time as the latest update. Both become Unix milliseconds, which count from the
            // UTC epoch whatever the local offset is.
            var firstInstallTime = new DateTimeOffset(baseDir.CreationTime).ToUnixTimeMilliseconds();
            var latestUpdateTime = new DateTimeOffset(baseDir.LastWriteTime).ToUnixTimeMilliseconds();
            NetPowAnalysisManager.ReportAppLaunch(AnalysisAppName, version, NetPowerPlatform, firstInstallTime, latestUpdateTime, NetPowerAnalysisDBFolderName, false);

            // 初始化GA
            AnalysisServices.Init(GoogleAnalysisTld, AnalysisAppName, version, GooglePlatform);

            // 异常记录
            Application.Current.DispatcherUnhandledException += (sender, e) =>
            {
                ReportException(e.Exception, $"捕获线程内未处理异常");
                // Marking the exception handled keeps WPF from shutting the app down after the
                // report.
                e.Handled = true;
            };

            // task异常
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                ReportException(e.Exception, $"捕获Task线程内未处理异常");
                // SetObserved stops the runtime from treating the faulted task's exception as
                // unobserved and escalating it.
                e.SetObserved();
            };

            // 非UI线程未捕获的异常处理事件
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                string info = "捕获非UI线程未处理异常";
                if (e.IsTerminating)
                    info += "\r\n程序发生致命错误，将终止";
                if (e.ExceptionObject is Exception exception)
                {
                    // This is an exact type match: a Win32Exception is dropped without a report,
                    // but a subclass of it is still reported.
                    if (exception.GetType() == typeof(Win32Exception))
                        return;
                    ReportException(exception, info);
                }
                else
                    ReportException(new Exception(e.ExceptionObject?.ToString()), info);
            };

            // 支付模块报告异常
            PayManager.ReportExcetionAction += (ex) =>
            {
                ReportException(ex, $"捕获支付模块内异常");
            };
            // 支付成功事件
            PayManager.ReportPayResultAction += (result) =>
            {
                // A VipType with no case below leaves category at the enum's zero value, and the
                // purchase is still reported with that value.
                PurchaseCategory category = default;
                switch (result.VipType)
                {
                    case VipType.WeekCard:
                        category = PurchaseCategory.EggPaper_VipWeek;
                        break;
                    case VipType.MonthCard:
                        category = PurchaseCategory.EggPaper_VipMonth;
                        break;
                    case VipType.OneYearCard:
                        category = PurchaseCategory.EggPaper_VipYear;
                        break;
                    case VipType.ForeverCard:
                        category = PurchaseCategory.EggPaper_VipForever;
                        break;
                    case VipType.DiscountForeverCard:
                        category = PurchaseCategory.EggPaper_VipForeverDiscount;
                        break;
                }
                // If Price is fractional, the int cast truncates it, so 9.9 is reported as 9.
                NetPowAnalysisManager.ReportPurchase(category, (int)result.Price, result.Unit, result.ChannelCode, result.OrderNo, true, result.PayWay.ToString());
            };

            AnalysisServices.Start();
        }

        private static void ReportException(Exception exception, string info = null)
        {
            // With info "Sync" the text becomes "Sync------System.Exception: msg------   at ...".
            // CRLF is replaced before lone LF because the reverse order would leave a stray
            // carriage return before each marker. A null info leaves just a leading marker.
            string str = info + "\r\n" + exception;
            str = str.Replace("\r\n", "------").Replace("\n", "------");

            // Under a debugger the text is only printed and shown in a blocking message box;
            // nothing is sent to either service.
            if (Debugger.IsAttached)
            {
                Console.WriteLine(str);
                MessageBox.Show(str);
            }
            else
            {
                AnalysisServices.SendExceptionTrack(str, false);
                NetPowAnalysisManager.ReportException(exception);
            }
        }
    }
}
