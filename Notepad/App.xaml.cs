/*
 * Starts the app: sets up the shared helper library under the name Notepad with the analytics
 * payment platform, loads the language, starts analytics, then shows the main window before asking
 * for agreement.
 */
using Notepad.Models;
using Notepad.Views;
using RalreVo;
using System.Windows;

namespace Notepad
{
    public partial class App : Application
    {
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            CommonHelper.Initialize("Notepad", AnalysisHelper.PayPlatform);
            LanguageHelper.InitLanguage();
            AnalysisHelper.StartAnalysis();
            new MainWindow().Show();
            // 未同意用户协议和隐私政策时退出
            if (!await CommonHelper.IsAgreePotocolAndPolicy())
            {
                Shutdown();
            }
        }
    }
}
