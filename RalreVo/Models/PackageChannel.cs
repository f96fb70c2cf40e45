using System.ComponentModel;

namespace RalreVo.Models
{
    /// <summary>
    /// Member names are matched against VipPriceID column names through Enum.TryParse, so renaming
    /// a member drops that column's price IDs. TryParse also accepts numeric names, so changing a
    /// value changes which column it matches. Description holds the display label for each channel.
    /// </summary>
    public enum PackageChannel
    {
        /// <summary>
        /// 微软应用商店
        /// </summary>
        [Description("微软应用商店")]
        MicrosoftStore = 0,

        /// <summary>
        /// 华军软件园
        /// </summary>
        [Description("华军软件园")]
        Onlinedown = 1,

        /// <summary>
        /// 360软件管家
        /// </summary>
        [Description("360软件管家")]
        Qihu360 = 2,

        /// <summary>
        /// 腾讯软件中心
        /// </summary>
        [Description("腾讯软件中心")]
        Tencent = 3,

        /// <summary>
        /// 联想软件中心
        /// </summary>
        [Description("联想软件中心")]
        Lenovo = 4,

        /// <summary>
        /// 联想联运
        /// </summary>
        [Description("联想联运")]
        LenovoLY = 5,

        /// <summary>
        /// 官网
        /// </summary>
        [Description("官网")]
        Official = 6,

        /// <summary>
        /// 华为
        /// </summary>
        [Description("华为")]
        Huawei = 7,

        /// <summary>
        /// 投放
        /// </summary>
        [Description("投放")]
        Put = 8,

        /// <summary>
        /// 金山软件管家
        /// </summary>
        [Description("金山软件管家")]
        Kingsoft = 9,

        /// <summary>
        /// CNET
        /// </summary>
        [Description("CNET")]
        CNET = 10,

        /// <summary>
        /// 多特软件站
        /// </summary>
        [Description("多特软件站")]
        DuoTe = 11,

        /// <summary>
        /// 太平洋下载
        /// </summary>
        [Description("太平洋下载")]
        Pconline = 12,

        /// <summary>
        /// ZOL下载
        /// </summary>
        [Description("ZOL下载")]
        ZOL = 13,

        /// <summary>
        /// PC6下载
        /// </summary>
        [Description("PC6下载")]
        PC6 = 14,

        /// <summary>
        /// 非凡软件站
        /// </summary>
        [Description("非凡软件站")]
        Crsky = 15,

        /// <summary>
        /// Softpedia
        /// </summary>
        [Description("Softpedia")]
        Softpedia = 16,

        /// <summary>
        /// UptoDown
        /// </summary>
        [Description("UptoDown")]
        UptoDown = 17,

        /// <summary>
        /// Soft32
        /// </summary>
        [Description("Soft32")]
        Soft32 = 18,
        /// <summary>
        /// 测试专用
        /// </summary>
        [Description("测试专用")]
        SpecialTest = 19,
    }
}
