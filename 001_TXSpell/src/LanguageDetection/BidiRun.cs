/*
 * Chains the characters of a run by their next and previous links, tracking the first, the last
 * and the count.
 */
using NorvoZo.Proofing;

namespace LanguageDetection
{
    #region class BidiRun
    /// <summary>
    /// A run of characters on one embedding level, linked through BidiChar.next/previous.
    /// </summary>
    internal class BidiRun
    {
        internal BidiChar FirstChar;

        internal BidiChar LastChar;

        internal int CharCount;

        internal ElementKind StartDirection;

        internal ElementKind EndDirection;

        internal void AddChar(BidiChar chr)
        {
            // The first character has no predecessor and becomes FirstChar.
            if (this.LastChar != null)
            {
                this.LastChar.next = chr;
                chr.previous = this.LastChar;
            }
            else
            {
                this.FirstChar = chr;
            }

            this.LastChar = chr;
            this.CharCount++;
        }
    }
    #endregion
}
