/*
 * Lists the membership lengths: week, month, year, forever, and discounted forever.
 */
namespace MelreTix.Models
{
    /// <summary>
    /// 会员类型
    /// </summary>
    public enum VipType
    {
        WeekCard,
        MonthCard,
        OneYearCard,
        ForeverCard,
        DiscountForeverCard
    }
}
