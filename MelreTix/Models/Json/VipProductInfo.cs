/*
 * Holds one VIP product's JSON data as plain public fields, with no logic of its own.
 */
namespace MelreTix.Models.Json
{
    /// <summary>
    ///     会员商品json信息
    /// </summary>
    public class VipProductInfo
    {
        public string purchasingType;

        public string functionId;

        public int buyCount;

        public double price;

        //当前商品标题
        public string subject;

        //当前商品折扣
        public double discount;

        /// <summary>
        /// Stored as text rather than as a true/false flag.
        /// </summary>
        public string recommended;
    }
}
