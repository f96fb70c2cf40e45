/*
 * Holds the app-wide state that the views and helpers share: contact constants, the SQLite
 * connection string, version and file times, the shared language dictionary and the current
 * package record. The static constructor picks the language from the current UI culture on first
 * use of any member. Initialize must run before anything reads CurrentPackage.
 * IsAgreePotocolAndPolicy relies on that record to decide whether to show the protocol dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using RalreVo.Models;
using RalreVo.Properties;
using RalreVo.Views;
using NetPowerHelpers.Web;
using Newtonsoft.Json;
using Application = System.Windows.Forms.Application;

namespace RalreVo
{
    public static class CommonHelper
    {
        /// <summary>
        /// 获取当前开发者名称
        /// </summary>
        public const string DeveloperName = "Example Software Studio";
        /// <summary>
        /// 官网
        /// </summary>
        public const string OfficialWebsite = "https://www.sampleapps.example";
        /// <summary>
        /// 官方邮箱
        /// </summary>
        public const string OfficialEmail = "windows-support@sampleapps.example";

        public static string DBConnection = $"Data Source={Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\LantanexApps.db")}";

        /// <summary>
        /// 获取当前软件版本号
        /// </summary>
        public static readonly string CurrentVersion = Application.ProductVersion;

        /// <summary>
        /// 计算首次安装时间
        /// </summary>
        public static readonly DateTime FirstInstallTime = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).CreationTime;

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public static readonly DateTime LastUpdateTime = new FileInfo(Application.ExecutablePath).LastWriteTime;

        // Static initial
        static CommonHelper()
        {
            // The dictionary must exist before SwitchLanguage sets its Source. The views merge
            // this one instance, so a later switch changes what they all read.
            LanguageDic = new ResourceDictionary();
            SwitchLanguage(CultureInfo.CurrentUICulture.Name);
        }

        /// <summary>
        /// 应用包信息，使用时需先调用<see cref="CommonHelper.Initialize"/>方法。
        /// </summary>
        public static PackageInfo CurrentPackage { get; private set; }

        /// <summary>
        /// 应用包渠道号，使用时需先调用<see cref="CommonHelper.Initialize"/>方法。
        /// </summary>
        public static PackageChannel CurrentChannel { get; set; }

        internal static ResourceDictionary LanguageDic { get; }

        /// <summary>
        /// After type initialization this holds one of the listed culture names. BasePackageInfo
        /// keys its text dictionaries by the first two characters of this name.
        /// </summary>
        public static string LanguageName { get; internal set; }

        /// <summary>
        /// 初始化应用包信息。
        /// </summary>
        /// <param name="appName">为应用名称</param>
        public static void Initialize(string appName, PackageChannel channel)
        {
            // The channel is stored even when no row matches, because PackageInfo.VipPriceIDs
            // reads it later.
            CurrentChannel = channel;
            using (var connection = new SQLiteConnection(DBConnection))
            using (var command = new SQLiteCommand(connection))
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                command.CommandText = "SELECT * FROM AppInfo WHERE AppName = @appName";
                command.Parameters.AddWithValue("@appName", appName);
                using (var adapter = new SQLiteDataAdapter(command))
                using (var table = new DataTable())
                {
                    adapter.Fill(table);
                    // Zero or duplicate matching rows leave CurrentPackage unchanged, so it stays
                    // null if this is the first call.
                    if (table.Rows.Count == 1)
                    {
                        // Json.NET writes the table as an array of objects keyed by column name,
                        // so reading it back maps each column to the PackageInfo property of the
                        // same name. With NullValueHandling.Ignore, null cells are skipped and
                        // those properties keep their defaults.
                        var json = JsonConvert.SerializeObject(table, Formatting.Indented);
                        var jsonSettings = new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                        };
                        CurrentPackage = JsonConvert.DeserializeObject<List<PackageInfo>>(json, jsonSettings)[0];
                        
                        // Keys are column names and values are comma-separated IDs; for example, a
                        // column "Official" holding "a,b" becomes Official → ["a","b"]. Keys that
                        // do not parse as a PackageChannel are dropped.
                        var dic = PackageHelper.GetAppInfoDicFromTable("VipPriceID", appName);
                        CurrentPackage.VipPriceIDDic = new Dictionary<PackageChannel, string[]>();
                        foreach (var item in dic)
                        {
                            if (Enum.TryParse<PackageChannel>(item.Key, out var c))
                            {
                                CurrentPackage.VipPriceIDDic.Add(c, item.Value?.Split(','));
                            }
                        }
                    }
                }
            }
        }

        public static void SwitchLanguage(string languageName)
        {
            // The Contains match below is case-sensitive: "US" also yields "en-US", while "en-us"
            // falls back to zh-CN.
            var languageList = new List<string>
            {
                "de-DE",
                "en-US",
                "es-ES",
                "fr-FR",
                "ja-JP",
                "ko-KR",
                "pt-PT",
                "ru-RU",
                "th-TH",
                "vi-VN",
                "zh-CN",
            };
            // Partial names match the first entry that contains them, e.g. "en" gives "en-US". A
            // blank name or one not in the list falls back to zh-CN.
            languageName = languageList.FirstOrDefault(name => !string.IsNullOrEmpty(languageName) && name.Contains(languageName));

            if (string.IsNullOrEmpty(languageName))
            {
                languageName = "zh-CN";
            }

            var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // This is a relative pack URI to a XAML file compiled into this assembly; setting
            // Source replaces the dictionary's contents.
            LanguageDic.Source = new Uri($"/{assemblyName};component/Resources/Languages/{languageName}.xaml", UriKind.Relative);

            LanguageName = languageName;
        }

        /// <summary>
        /// 检查用户是否同意协议和隐私政策，未同意或已变化时弹出协议窗口
        /// </summary>
        /// <returns>返回true表示已同意</returns>
        public static Task<bool> IsAgreePotocolAndPolicy()
        {
            // The work runs on the thread pool so the downloads in IsProtocolOrPolicyChanged do
            // not block the UI. Dispatcher.Invoke blocks this worker until the modal dialog
            // closes.
            return Task.Run(() =>
            {
                // When agreement was never given, the || skips the change check and its downloads.
                // Otherwise the check runs and may clear the stored agreement.
                if (!Settings.Default.AgreeProtocolAndPolicy || PackageHelper.IsProtocolOrPolicyChanged())
                {
                    var agreed = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() => agreed = new ProtocolView().ShowDialog() == true);
                    return agreed;
                }

                return true;
            });
        }
    }
}
