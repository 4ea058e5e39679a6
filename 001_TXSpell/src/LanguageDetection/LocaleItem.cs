using System.Globalization;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    internal class LocaleItem
    {
        private CultureInfo m_language;
        private string m_cb = null;

        internal LocaleItem(CultureInfo lang)
        {
            m_language = lang;
            m_cb = Helper.GetLocaleString(m_language);
        }

        public override string ToString()
        {
            return m_cb;
        }
        
        internal CultureInfo Culture
        {
            get { return m_language; }
        }
    }
}
