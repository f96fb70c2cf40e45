/*
 * Holds the full package record that CommonHelper.Initialize builds from the AppInfo row, with
 * per-channel price IDs added afterward. Its computed members read CommonHelper's current language
 * and channel on each access, so their results follow later language switches.
 */
using System.Collections.Generic;

namespace RalreVo.Models
{
    public class PackageInfo : BasePackageInfo
    {
        public string PackageName { get; set; }

        public string WechatAppID { get; set; }

        public string WechatPayID { get; set; }

        public string AlipayAppID { get; set; }

        public string WechatAuthKey { get; set; }

        public string LantanexAuthKey { get; set; }
        /// <summary>
        /// 会员价格ID字典
        /// <para>
        /// Value：当前渠道会员对应的会员ID
        /// </para>
        /// <para>
        /// Key：应用包渠道 <see cref="PackageChannel"/>
        /// </para>
        /// </summary>
        public Dictionary<PackageChannel, string[]> VipPriceIDDic { get; set; }

        /// <summary>
        /// Returns null when no dictionary is set; a channel without an entry makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public string[] VipPriceIDs => VipPriceIDDic?[CommonHelper.CurrentChannel];

        public string GoogleAnalysisTID { get; set; }

        public string GoogleAnalysisAppName { get; set; }

        public string TorlaVexAnalysisAppName { get; set; }

        public string TorlaVexAnalysisDBFolderName { get; set; }

        public string ProtocolUrl => CommonHelper.LanguageName == "zh-CN" ? ProtocolUrl_cn : ProtocolUrl_en;
        /// <summary>
        /// Any language other than "zh-CN" gets the English URL. Under "zh-CN", a non-empty
        /// channel-specific URL wins for its channel; otherwise the Chinese URL is returned.
        /// </summary>
        public string PolicyUrl
        {
            get
            {
                if (CommonHelper.LanguageName != "zh-CN")
                {
                    return PolicyUrl_en;
                }

                if (CommonHelper.CurrentChannel == PackageChannel.Huawei && !string.IsNullOrEmpty(PolicyUrl_Huawei))
                {
                    return PolicyUrl_Huawei;
                }

                return PolicyUrl_cn;
            }
        }

        public string ProtocolUrl_cn { get; set; }

        public string ProtocolUrl_en { get; set; }

        public string PolicyUrl_cn { get; set; }

        public string PolicyUrl_en { get; set; }

        public string PolicyUrl_Huawei { get; set; }
    }
}
