using System.ComponentModel;
using System.Management;
using System.Security.Cryptography;
using System.Windows;

namespace GoogleAnalysis.Shared
{
    /// <summary>
    /// 广告ENUM
    /// </summary>
    public enum AdsEnum
    {
        /// <summary>
        /// 点击广告
        /// </summary>
        [Description("广告点击")]
        ClickLink,
        /// <summary>
        /// 广告刷新
        /// </summary>
        [Description("广告刷新")]
        ReFresh,
        /// <summary>
        /// 插屏广告
        /// </summary>
        [Description("插屏广告")]
        BannerAds,
        /// <summary>
        /// 全屏广告
        /// </summary>
        [Description("全屏广告")]
        InterstitialAd

    }
} 
