namespace App.SpellCheckUi
{
    using System;    
    using System.Reflection;

    class WordSpan : IComparable<WordSpan>
    {
        internal Int32 Position;
        internal Int32 Sequence;
        internal Boolean IsMarked;
        internal String Text;

        internal WordSpan(Int32 nGlobalStart, Int32 nIgnoreLength, String stString)
        {
            this.Position = nGlobalStart;
            this.Sequence = nIgnoreLength;
            this.Text = stString;
        }

        [Obfuscation(Exclude = true)]
        public Int32 CompareTo(WordSpan other)
        {
            Int32 n = this.Position.CompareTo(other.Position);

            if(n==0)
                return this.Sequence.CompareTo(other.Sequence);
            else
                return n;
        }
    }
}
