/*
 * Lists the activity types, each with a Description attribute holding its display text.
 */
using System.ComponentModel;

namespace MelreTix.Enums
{
    public enum ActivityType
    {
        [Description("None")]
        None,
        [Description("半价")]
        DoubleEleven,

        [Description("十元优惠券")]
        TenCoupon
    }
}
