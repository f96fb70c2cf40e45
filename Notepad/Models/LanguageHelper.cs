/*
 * Changes the UI language by pointing the first merged resource dictionary at a per-language xaml
 * file, informing PayManager and saving the code. InitLanguage uses the saved code, or maps the
 * system UI language to a supported one.
 */
using MelreTix;
using Notepad.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace Notepad.Models
{
    class LanguageHelper
    {
        /// <summary>
        /// Keys are the same region codes InitLanguage can produce; values are each language's own
        /// name.
        /// </summary>
        public static readonly Dictionary<string, string> Languages = new()
        {
            { "de-DE", "Deutsch" },
            { "en-US", "English" },
            { "es-ES", "Español" },
            { "fr-FR", "Français" },
            { "ja-JP", "日本語" },
            { "ko-KR", "한국어" },
            { "pt-PT", "Português" },
            { "ru-RU", "Русский" },
            { "th-TH", "ไทย" },
            { "vi-VN", "Tiếng Việt" },
            { "zh-CN", "简体中文" }
        };

        public static void SwitchTo(string regionCode)
        {
            var path = $"../Resources/Languages/{regionCode}.xaml";
            // Only MergedDictionaries[0] is swapped, so the language strings must live in the
            // first merged dictionary.
            Application.Current.Resources.MergedDictionaries[0].Source = new Uri(path, UriKind.Relative);
            PayManager.SwitchDefaultUILanguage(regionCode);

            Settings.Default.Language = regionCode;
            Settings.Default.Save();
        }

        public static void InitLanguage()
        {
            string code = Settings.Default.Language;
            if (string.IsNullOrWhiteSpace(code))
            {
                // Only the language part is used: fr-CA gives "fr" and then fr-FR, while an
                // unlisted language such as "it" falls back to en-US.
                code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                code = code switch
                {
                    "de" => "de-DE",
                    "en" => "en-US",
                    "es" => "es-ES",
                    "fr" => "fr-FR",
                    "ja" => "ja-JP",
                    "ko" => "ko-KR",
                    "pt" => "pt-PT",
                    "ru" => "ru-RU",
                    "th" => "th-TH",
                    "vi" => "vi-VN",
                    "zh" => "zh-CN",
                    _ => "en-US",
                };
            }
            SwitchTo(code);
        }
    }
}
