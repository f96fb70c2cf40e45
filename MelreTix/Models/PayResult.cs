/*
 * Holds the details of one purchase: membership type, price and its unit, channel code, order
 * number and payment way.
 */
namespace MelreTix.Models
{
    /// <summary>
    /// 支付结果
    /// </summary>
    public class PayResult
    {
        public VipType VipType { get; set; }

        public double Price { get; set; }

        public string Unit { get; set; }

        public string ChannelCode { get; set; }

        public string OrderNo { get; set; }

        public PayWay PayWay { get; set; }
    }
}
