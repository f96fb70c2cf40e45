namespace MelreTix.Models
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public enum PayWay
    {
        WeChat,
        Alipay
    }
}
