using System.Text;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// A word of the text: the characters from the first to the last one of the character sequence.
    /// </summary>
    internal class WordSpan
    {
        internal BidiChar First;
        internal BidiChar Last;
        internal LanguageScope Scope;
        internal int Length;

        internal WordSpan(BidiChar first, BidiChar last, LanguageScope scope, int length)
        {
            this.First = first;
            this.Last = last;
            this.Scope = scope;
            this.Length = length;
        }

        /// <summary>
        /// Gets the word in lower case.
        /// </summary>
        internal string Text
        {
            get
            {
                // Length only sizes the buffer; the text itself comes from walking the sequence.
                StringBuilder text = new StringBuilder(this.Length);
                // Follows sequenceNext from First and stops after Last; if Last is not on the
                // chain, the walk runs to the end of the chain.
                for (BidiChar c = this.First; c != null; c = c.sequenceNext)
                {
                    text.Append(char.ToLowerInvariant(c.character));
                    if (c == this.Last)
                        break;
                }
                return text.ToString();
            }
        }
    }
}
