using System.Globalization;
using LanguageDetection;

namespace NorvoZo.Proofing
{
    internal static partial class Helper
    {
        #region Language Detection

        /// <summary>
        /// Returns the script of a language, given by its internal id (1..88) or by its lcid.
        /// </summary>
        internal static LanguageType GetLanguageType(int lcid)
        {
            // the earmarked languages: sr (87) and oc-FR (88)
            if (lcid == 87 || lcid == 31770)
                return LanguageType.Cyrillic;
            // Without the first check, both of its values would come out Latin through the default
            // case (31770 & 0x3FF = 26).
            if (lcid == 88 || lcid == 1154)
                return LanguageType.Latin;

            // Keeps the low ten bits, the primary language of an lcid: 0x0419 & 0x3FF = 0x19 = 25
            // (ru). Internal ids 1..88 are below 1024 and pass unchanged.
            switch (lcid & 0x3FF)
            {
                case 1:     // ar
                case 32:    // ur
                case 41:    // fa
                    return LanguageType.Arabic;
                case 13:    // he
                    return LanguageType.Hebrew;
                case 2:     // bg
                case 25:    // ru
                case 34:    // uk
                case 35:    // be
                    return LanguageType.Cyrillic;
                case 8:     // el
                    return LanguageType.Greek;
                case 43:    // hy
                    return LanguageType.Armenian;
                case 42:    // vi
                    return LanguageType.Vietnamese;
                // Every other language, including unknown ids, counts as Latin.
                default:
                    return LanguageType.Latin;
            }
        }

        /// <summary>
        /// Returns the language of the nearest scope before the given index that has the same script and a language.
        /// </summary>
        internal static LanguageEntry GetLastLanguageByType(LanguageType type, LanguageScopeCollection scopes, int index, int wordCharCount)
        {
            // Scans backwards from index - 1. Index 0 gives null; index must not exceed
            // scopes.Count.
            for (int i = index - 1; i >= 0; i--)
            {
                LanguageEntry language = GetScopeLanguage(scopes[i], type);
                if (language != null)
                    return language;
            }

            return null;
        }

        /// <summary>
        /// Returns the language of the nearest scope after the given index that has the same script as the scope and a language.
        /// </summary>
        internal static LanguageEntry GetNextLanguageByType(LanguageScope scope, LanguageScopeCollection scopes, int wordCharCount, int index)
        {
            // The last index gives null.
            for (int i = index + 1; i < scopes.Count; i++)
            {
                LanguageEntry language = GetScopeLanguage(scopes[i], scope.ScriptType);
                if (language != null)
                    return language;
            }

            return null;
        }

        /// <summary>
        /// Returns the language of the scope if it has one and its script matches (a neutral script matches all).
        /// </summary>
        private static LanguageEntry GetScopeLanguage(LanguageScope scope, LanguageType type)
        {
            // A neutral requested script accepts every scope.
            if (type != LanguageType.Neutral && scope.ScriptType != type)
                return null;

            // The segment's own language wins over the most used language.
            return scope.Segment.Language ?? scope.MostUsedLanguage;
        }

        /// <summary>
        /// Returns the display text of a culture.
        /// </summary>
        internal static string GetLocaleString(CultureInfo culture)
        {
            return culture.EnglishName + " (" + culture.Name + ")";
        }

        #endregion
    }
}
