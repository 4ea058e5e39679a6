/*
 * Holds one character of the text being resolved: its position, its direction kind and the flags
 * set while it is resolved. Each node sits in two doubly linked chains: one in text order
 * (sequenceNext/sequencePrevious), and one walked by next/previous while runs are resolved.
 */
using NorvoZo.Proofing;

#pragma warning disable CS0419

namespace LanguageDetection
{
    #region class BidiChar
    internal class BidiChar
    {
        internal BracketPair bracketPair;

        internal ElementKind bidiType;

        internal int index;

        internal char character;


        internal BidiChar next;


        internal BidiChar previous;

        internal BidiChar sequenceNext;

        internal BidiChar sequencePrevious;

        internal bool isTerminator;
        internal bool isInvertedPunctuation;
        internal bool isLowLevel;
        internal bool isResolved;
        internal bool isNewline;
        internal bool isNested;
        internal bool isStartOfRun;
        internal bool isEndOfRun;

        /// <summary>
        /// The resolver creates its head sentinel with index -1, so real characters start at index
        /// 0.
        /// </summary>
        internal BidiChar(int index, char chr, ElementKind charState)
        {
            this.index = index;
            this.character = chr;
            this.bidiType = charState;
        }        
    }
    #endregion
}
