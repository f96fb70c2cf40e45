/*
 * Provides static helpers used by the view models: launching URLs and store pages, detecting
 * changes to the online protocol and policy documents by hash, and reading one app's row from a
 * named table. Methods that read CommonHelper.CurrentPackage need Initialize to have run first.
 * The change check writes the settings that CommonHelper.IsAgreePotocolAndPolicy reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using NetPowerHelpers.Web;
using RalreVo.Properties;

namespace RalreVo.Models
{
    public class PackageHelper
    {
        public static void OpenUrl(string url)
        {
            // Null, empty or whitespace URLs do nothing, for example when a URL column was empty.
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(url);
                process.Start();
            }
        }

        public static void OpenProtocol()
        {
            OpenUrl(CommonHelper.CurrentPackage.ProtocolUrl);
        }

        public static void OpenPolicy()
        {
            OpenUrl(CommonHelper.CurrentPackage.PolicyUrl);
        }

        /// <summary>
        /// 打开官网页面
        /// </summary>
        public static void OpenOfficialWebsite()
        {
            OpenUrl(CommonHelper.OfficialWebsite);
        }

        /// <summary>
        /// 打开官方邮箱
        /// </summary>
        public static void OpenOfficialEmail()
        {
            OpenUrl(@"mailto:" + CommonHelper.OfficialEmail);
        }

        /// <summary>
        /// 打开开发者页面
        /// </summary>
        public static void OpenDeveloperPage()
        {
            OpenUrl(@"ms-windows-store://publisher/?name=" + CommonHelper.DeveloperName);
        }

        /// <summary>
        /// 打开应用商店应用页
        /// </summary>
        /// <param name="productID">应用ID</param>
        public static void OpenAppPageInStore(string productID)
        {
            OpenUrl(@"ms-windows-store://pdp/?productid=" + productID);
        }

        /// <summary>
        /// 打开应用商店应用评价页
        /// </summary>
        public static void OpenEvalutePageInStore()
        {
            OpenUrl("ms-windows-store://review/?productid=" + CommonHelper.CurrentPackage.MSProductID);
        }

        /// <summary>
        /// 检查协议或隐私政策变化
        /// </summary>
        /// <returns>返回true表示变化了</returns>
        public static bool IsProtocolOrPolicyChanged()
        {
            // Both URLs depend on the current language. If either is empty, the method reports no
            // change and leaves the stored hashes and agreement untouched.
            if (string.IsNullOrEmpty(CommonHelper.CurrentPackage.PolicyUrl)
                || string.IsNullOrEmpty(CommonHelper.CurrentPackage.ProtocolUrl))
            {
                return false;
            }

            var settings = Settings.Default;
            var policyMd5 = settings.PolicyHash;
            var protocolMd5 = settings.ProtocolHash;

            using (var webClient = new NetPowerWebClient())
            using (var md5 = HashAlgorithm.Create())
            {
                var policyBytes = webClient.DownloadData(CommonHelper.CurrentPackage.PolicyUrl);
                var protocolBytes = webClient.DownloadData(CommonHelper.CurrentPackage.ProtocolUrl);
                // BitConverter.ToString gives uppercase hex pairs joined by hyphens, such as
                // "0A-1B-…"; this is the form stored in the settings and compared below.
                var policyString = BitConverter.ToString(md5.ComputeHash(policyBytes));
                var protocolString = BitConverter.ToString(md5.ComputeHash(protocolBytes));
                // A difference in either document counts as a change. On first run the stored
                // hashes are the empty default, so the first check always reports a change.
                var isChange = !(string.Equals(policyMd5, policyString)
                    && string.Equals(protocolMd5, protocolString));
                if (isChange)
                {
                    // This only ever clears the agreement; setting it to true is left to the
                    // protocol dialog.
                    settings.AgreeProtocolAndPolicy = false;
                }
                // The new hashes are saved whether or not anything changed, so a repeated call
                // reports no change; the cleared flag is what keeps the dialog appearing until the
                // user agrees. A failed download throws before this point and saves nothing.
                settings.PolicyHash = policyString;
                settings.ProtocolHash = protocolString;
                settings.Save();
                return isChange;
            }
        }

        /// <summary>
        /// 根据表名得到应用在该表下的内容
        /// </summary>
        public static Dictionary<string, string> GetAppInfoDicFromTable(string tableName, string appName)
        {
            var dic = new Dictionary<string, string>();
            using (var connection = new SQLiteConnection(CommonHelper.DBConnection))
            using (var command = new SQLiteCommand(connection))
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                // Table names cannot be bound as parameters, so the name goes into the SQL text
                // and only the app name is parameterized.
                command.CommandText = $"SELECT * FROM {tableName} WHERE AppName = @appName";
                command.Parameters.AddWithValue("@appName", appName);
                using (var adapter = new SQLiteDataAdapter(command))
                using (var table = new DataTable())
                {
                    adapter.Fill(table);
                    // Column 0 is removed and the loop then starts at index 1, so the first two
                    // columns are left out: for columns (A, B, C, D) the result holds C and D.
                    table.Columns.RemoveAt(0);
                    // Zero or several matching rows return an empty dictionary.
                    if (table.Rows != null && table.Rows.Count == 1)
                    {
                        for (var i = 1; i < table.Columns.Count; i++)
                        {
                            var col = table.Columns[i];
                            // Cells that are not strings, including database nulls, become null
                            // values.
                            dic.Add(col.ColumnName, table.Rows[0][col] as string);
                        }
                    }
                }
            }

            return dic;
        }
    }

}
