/*
 * Maps a Unity SystemLanguage to a two-letter country code string through a fixed table, used as
 * an extension method on the language value. Several languages share one code; for example,
 * English, Basque and Unknown all give US.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Util
{
    public static class SystemLanguageExtension
    {
        /// <summary>
        /// Each language may appear only once, because the collection initializer calls Add, which
        /// throws on a repeated key when the type initializes. The Unknown entry is also the
        /// fallback for every language missing from the table, so it must stay. Without it,
        /// GetCountryOrigin would throw KeyNotFoundException for those languages.
        /// </summary>
        private static readonly Dictionary<SystemLanguage, string> COUNTRY_CODES
            = new Dictionary<SystemLanguage, string>
            {
                {SystemLanguage.Afrikaans, "ZA"},
                {SystemLanguage.Arabic, "SA"},
                {SystemLanguage.Basque, "US"},
                {SystemLanguage.Belarusian, "BY"},
                {SystemLanguage.Bulgarian, "BJ"},
                {SystemLanguage.Catalan, "ES"},
                {SystemLanguage.Chinese, "CN"},
                {SystemLanguage.Czech, "HK"},
                {SystemLanguage.Danish, "DK"},
                {SystemLanguage.Dutch, "BE"},
                {SystemLanguage.English, "US"},
                {SystemLanguage.Estonian, "EE"},
                {SystemLanguage.Faroese, "FU"},
                {SystemLanguage.Finnish, "FI"},
                {SystemLanguage.French, "FR"},
                {SystemLanguage.German, "DE"},
                {SystemLanguage.Greek, "JR"},
                {SystemLanguage.Hebrew, "IL"},
                {SystemLanguage.Hungarian, "HU"},
                {SystemLanguage.Icelandic, "IS"},
                {SystemLanguage.Indonesian, "ID"},
                {SystemLanguage.Italian, "IT"},
                {SystemLanguage.Japanese, "JP"},
                {SystemLanguage.Korean, "KR"},
                {SystemLanguage.Latvian, "LV"},
                {SystemLanguage.Lithuanian, "LT"},
                {SystemLanguage.Norwegian, "NO"},
                {SystemLanguage.Polish, "PL"},
                {SystemLanguage.Portuguese, "PT"},
                {SystemLanguage.Romanian, "RO"},
                {SystemLanguage.Russian, "RU"},
                {SystemLanguage.SerboCroatian, "SP"},
                {SystemLanguage.Slovak, "SK"},
                {SystemLanguage.Slovenian, "SI"},
                {SystemLanguage.Spanish, "ES"},
                {SystemLanguage.Swedish, "SE"},
                {SystemLanguage.Thai, "TH"},
                {SystemLanguage.Turkish, "TR"},
                {SystemLanguage.Ukrainian, "UA"},
                {SystemLanguage.Vietnamese, "VN"},
                {SystemLanguage.ChineseSimplified, "CN"},
                {SystemLanguage.ChineseTraditional, "CN"},
                {SystemLanguage.Unknown, "US"}
            };

        /// <summary>
        /// Looks the language up once with TryGetValue. For example, Spanish gives ES and
        /// ChineseTraditional gives CN, while a language absent from the table gives the Unknown
        /// entry's US.
        /// </summary>
        public static string GetCountryOrigin(this SystemLanguage language)
        {
            string countryCode;
            return COUNTRY_CODES.TryGetValue(language, out countryCode)
                       ? countryCode
                       : COUNTRY_CODES[SystemLanguage.Unknown];
        }
    }
}
