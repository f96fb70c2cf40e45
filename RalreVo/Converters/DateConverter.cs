/*
 * Formats DateTime values in the long date pattern of the language named by
 * CommonHelper.LanguageName; other values pass through unchanged, and converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace RalreVo.Converters
{
    /// <summary>
    /// 将时间显示为 CommonHelper.LanguageName 语言下的日期，可直接写作 {converter:DateConverter}
    /// </summary>
    public class DateConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString("D", CultureInfo.GetCultureInfo(CommonHelper.LanguageName)) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter as a markup extension without declaring it
        /// as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
