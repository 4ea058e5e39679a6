/*
 * Records a word's text, its start inside a numbered paragraph and an ignore flag; instances sort
 * by paragraph, then by start.
 */
namespace App.SpellCheckUi
{
    using System;    
    using System.Reflection;

    class WordSpan : IComparable<WordSpan>
    {
        internal Int32 ParagraphIndex;
        internal Int32 Start;
        internal Boolean IsIgnored;
        internal String Text;

        internal WordSpan(Int32 nParagraphIndex, Int32 nStart, String stString)
        {
            this.ParagraphIndex = nParagraphIndex;
            this.Start = nStart;
            this.Text = stString;
        }

        [Obfuscation(Exclude = true)]
        public Int32 CompareTo(WordSpan other)
        {
            // Paragraph index decides first, and start breaks ties.
            Int32 n = this.ParagraphIndex.CompareTo(other.ParagraphIndex);

            if(n==0)
                return this.Start.CompareTo(other.Start);
            else
                return n;
        }
    }
}
