/*
 * Holds the data of one pattern entry: the constructor sets word, and the other fields start as
 * false, empty strings, an empty list or -1 for callers to fill.
 */
using System.Collections.Generic;

namespace LanguageDetection
{
    internal class HyphenationPattern
    {
        internal bool isCompound;
        internal bool isNoSuggest;
        internal bool isSpecial;
        internal string word = "";
        internal string normalizedWord = "";
        internal List<int> positions = new List<int>();
        internal string affix = "";
        internal string replacement = "";
        internal int lastIndex = -1;
        internal int rootIndex = -1;
        
        internal HyphenationPattern(string strElement)
        {
            word = strElement;
        }
    }
}
