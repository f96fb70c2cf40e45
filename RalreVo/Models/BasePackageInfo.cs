/*
 * Describes one app for listing. DisplayName and Description look up the current language's
 * two-letter prefix (for example "ja-JP" → "ja") and return null when the dictionary is null.
 */
using System.Collections.Generic;

namespace RalreVo.Models
{
    public class BasePackageInfo
    {
        public string AppName { get; set; }

        public string AppIcon { get; set; }

        public string MSProductID { get; set; }

        public Dictionary<string, string> DisplayNames { get; set; }

        public Dictionary<string, string> Descriptions { get; set; }

        public string DisplayName => DisplayNames?[CommonHelper.LanguageName.Substring(0, 2)];

        public string Description => Descriptions?[CommonHelper.LanguageName.Substring(0,2)];
    }
}
