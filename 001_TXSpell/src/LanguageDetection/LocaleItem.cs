/*
 * Wraps a CultureInfo and computes its display text once in the constructor with
 * Helper.GetLocaleString, so ToString returns that stored string without recomputing it.
 */
using System.Globalization;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    internal class LocaleItem
    {
        private CultureInfo m_language;
        private string m_localeString = null;

        internal LocaleItem(CultureInfo lang)
        {
            m_language = lang;
            m_localeString = Helper.GetLocaleString(m_language);
        }

        public override string ToString()
        {
            return m_localeString;
        }
        
        internal CultureInfo Culture
        {
            get { return m_language; }
        }
    }
}
