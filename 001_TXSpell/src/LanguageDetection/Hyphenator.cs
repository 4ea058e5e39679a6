/*
 * Finds the positions where a word or a run of text may be broken across lines, combining compound
 * splits from the spell checker's secondary checker with digit-weighted letter patterns. The
 * loaders turn pattern lines into a trie of TrieNode objects, where each node keeps the patterns
 * whose letters spell its Prefix. They also register the advanced '/' patterns with the active
 * hyphenation list and widen two word regexes with any punctuation seen in patterns. HyphenateWord
 * scores every gap of a lowercased word by walking the active list's patternTree from each start
 * position; an odd score marks a break. Hyphenate splits compounds first and hyphenates inside the
 * parts, and GetBreakPoints maps those offsets back onto the whole text, adding hyphen and space
 * breaks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// One trie node; a pattern is stored at the node reached by its letters, with digits and dots
    /// skipped, so patterns with identical letters share one node's Patterns list.
    /// </summary>
    internal class TrieNode
    {
        internal Char Letter;
        internal List<HyphenationPattern> Patterns = new List<HyphenationPattern>();
        internal List<TrieNode> Children = new List<TrieNode>();
        /// <summary>
        /// Accumulated letters from the root to this node, set by newNodeNode; it is copied into a
        /// pattern's normalizedWord.
        /// </summary>
        internal string Prefix = "";

        internal TrieNode(char cChar)
        {
            this.Letter = cChar;
        }
    }

    /// <summary>
    /// Best score found for one gap, meaning the gap before the character with the same index, plus
    /// the advanced pattern that set it, if any.
    /// </summary>
    internal class PositionScore
    {
        internal int Score = 0;
        internal HyphenationPattern Pattern = null;
    }

    internal class Hyphenator
    {
        NorvoZo.Proofing.TXSpell m_objSpell;

        Regex regNumber = new Regex("\\d");
        /// <summary>
        /// Matches anything that is not an uppercase letter, '#' or '%'; the loaders use it on a
        /// line's first character, so lines starting with one of those are skipped.
        /// </summary>
        Regex regChar = new Regex("[^\\p{Lu}#%]");
        /// <summary>
        /// Matches any non-uppercase character; a string this does not match is all uppercase, or
        /// empty.
        /// </summary>
        Regex regWillBeName = new Regex("\\P{Lu}");

        string m_strKnownHyphenCharCodes = "";

        Regex regPunctuation = new Regex(@"\p{P}");				        // punctuation characters
        string m_strNotPunctuation = @"[^\p{P}\u00A0\u022f\ufeff\u2007\u180e]";	// any character except punctuation and the listed special space characters

        // regular expressions

        Regex regWord = new Regex(@"(\S|[\u00A0\u022f\ufeff\u2007\u180e])+"); // any kind of word
        Regex regUnpunctuatedWord = new Regex(@"[^\p{P}\u00A0\u022f\ufeff\u2007\u180e]+");
        /// <summary>
        /// The subtracted class keeps soft hyphen, hyphen-minus, hyphen, non-breaking hyphen, en
        /// dash and em dash out of the punctuation, so those chars do not make a word a compound.
        /// </summary>
        Regex regCompound = new Regex(@"[\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014]]+[\S-[\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014]]]"); // punctuation is always a compound word - if it is followed by a non-punctutation character
        Regex regHyphenChar = new Regex("[" + @"\u00ad\u002d\u2010\u2011\u2013\u2014" + "]");
        Regex regWhiteSpace = new Regex(@"[\p{Z}-[\u00A0\u022f\ufeff\u2007\u180e]]");
        /// <summary>
        /// A special space followed by a non-space, non-punctuation character, for example a
        /// no-break space inside a phrase.
        /// </summary>
        Regex regAcceptedCompound = new Regex("[\u00A0\u022f\ufeff\u2007\u180e]+[\\S-[" + @"\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014]" + "]]");

        internal Hyphenator(TXSpell objSpell)
        {
            this.m_objSpell = objSpell;
        }

        /// <summary>
        /// Used when the secondary checker returned a single part with Indices holding part
        /// lengths: the text "abcdef" with Indices [2,3] becomes parts "ab", "cde", "f". It writes
        /// the parts back onto the shared m_hyphen object and returns that object, so it reads
        /// whatever the last checker call left there. The lengths must not run past the text.
        /// </summary>
        private CompoundWord asConvertToHyphenationListResult()
        {
            // split the result word into its parts by the given part lengths

            WordPart[] objWords = new WordPart[m_objSpell.secondaryChecker.m_hyphen.Indices.Length + 1];
            int nOffset = 0;
            string strWord = m_objSpell.secondaryChecker.m_hyphen.m_strText;
            for (int i = 0; i < objWords.Length - 1; i++)
            {
                objWords[i] = new WordPart();
                int nLen = m_objSpell.secondaryChecker.m_hyphen.Indices[i];
                objWords[i].Text = strWord.Substring(nOffset, nLen);

                nOffset += nLen;
            }

            objWords[objWords.Length - 1] = new WordPart();
            objWords[objWords.Length - 1].Text = strWord.Substring(nOffset);

            m_objSpell.secondaryChecker.m_hyphen.Parts = objWords;

            return m_objSpell.secondaryChecker.m_hyphen;
        }

        /// <summary>
        /// Returns ascending break offsets in strText, starting at 0 and ending at strText.Length,
        /// with cbArray giving per offset whether a compound-level break is allowed there. For
        /// "ab-cd" with no pattern points the result is [0,3,5], with all three flags true.
        /// </summary>
        internal int[] GetBreakPoints(string strText, out bool[] cbArray)
        {
            // With uppercase hyphenation off, all-uppercase text (and the empty string) gets only
            // its two ends, as [0, Length].
            if (!m_objSpell.ActiveHyphenationList.m_bHyphenateUppercase && !regWillBeName.IsMatch(strText))
            {
                cbArray = new bool[] { true, true };
                return new int[] { 0, strText.Length };
            }

            string[] aCharArray;

            MatchCollection cHyphenationMatches = regHyphenChar.Matches(strText);
            MatchCollection cWhiteSpaceMatches = regWhiteSpace.Matches(strText);

            var wordMatches = regWord.Matches(strText);
            List<Match> compoundsList = new List<Match>();
            // Only words with no punctuation-then-letter sequence and no special-space-then-letter
            // sequence get pattern hyphenation; the others get breaks only from the hyphen and
            // space passes below.
            foreach (Match aw in wordMatches)
            {
                if (regCompound.IsMatch(aw.Value) == false && regAcceptedCompound.IsMatch(aw.Value) == false)
                {
                    compoundsList.Add(aw);
                }
            }

            // One flag per character of strText: true means a break is allowed before that
            // character.
            bool[] bcw = new bool[strText.Length];
            foreach (Match match in compoundsList)
            {
                MatchCollection hyphens = regHyphenChar.Matches(match.Value);

                string strWord = match.Value;
                if (hyphens.Count > 0)
                    strWord = regHyphenChar.Replace(match.Value, "");

                // Runs are found in the word with its hyphen characters removed, so each offset
                // has to be shifted back by the number of removed hyphens that lie before it.
                foreach (Match word in regUnpunctuatedWord.Matches(strWord))
                {
                    int nNumberOfHyphensUntilMatch = 0;
                    int nIndex = 0;

                    // Counts the hyphens whose original index does not exceed the run's start;
                    // nIndex keeps the count so the inner loop below resumes from there.
                    for (int i = nIndex; i < hyphens.Count; i++)
                    {
                        if (word.Index < hyphens[i].Index)
                            break;

                        nNumberOfHyphensUntilMatch++;
                        nIndex++;
                    }

                    // The start of every run is a break, mapped back to strText by adding the
                    // word's own index and the hyphen shift.
                    bcw[word.Index + match.Index + nNumberOfHyphensUntilMatch] = true;
                    // Offsets from Hyphenate are relative to the run; each one is shifted by the
                    // run start, the word start and the hyphens passed so far.
                    foreach (int nCharOffset in Hyphenate(word.Value, out aCharArray))
                    {
                        for (int i = nIndex; i < hyphens.Count; i++)
                        {
                            if (nCharOffset + nNumberOfHyphensUntilMatch < hyphens[i].Index)
                                break;

                            nNumberOfHyphensUntilMatch++;
                            nIndex++;
                        }

                        bcw[nCharOffset + word.Index + match.Index + nNumberOfHyphensUntilMatch] = true;
                    }
                }
            }

            bool[] compoundWordAllowed = new bool[strText.Length];
            // The character after a hyphen character is a break that also allows compound
            // breaking; a hyphen at the very end adds nothing.
            foreach (Match m in cHyphenationMatches)
            {
                if (m.Index + 1 < strText.Length)
                {
                    bcw[m.Index + 1] = true;
                    compoundWordAllowed[m.Index + 1] = true;
                }
            }

            // A whitespace character and the one after it are both breaks.
            foreach (Match m in cWhiteSpaceMatches)
            {
                bcw[m.Index] = true;
                compoundWordAllowed[m.Index] = true;
                if (m.Index + 1 < strText.Length)
                {
                    bcw[m.Index + 1] = true;
                    compoundWordAllowed[m.Index + 1] = true;
                }
            }
            List<bool> cbHyphen = new List<bool>();
            List<int> aHyph = new List<int>();

            // Offset 0 is always a break for non-empty text, which lets FindPreviousBreak fall
            // back to 0.
            if (compoundWordAllowed.Length != 0)
            {
                compoundWordAllowed[0] = true;
                bcw[0] = true;
            }

            for (int n = 0; n < bcw.Length; n++)
            {
                if (bcw[n] == true)
                {
                    aHyph.Add(n);
                    cbHyphen.Add(compoundWordAllowed[n]);
                }
            }

            // Only empty text produces no flags; it yields [0]. Otherwise the end offset is
            // appended with its flag set.
            if (cbHyphen.Count == 0)
            {
                aHyph.Add(0);
                cbHyphen.Add(true);
            }
            else
            {
                aHyph.Add(strText.Length);
                cbHyphen.Add(true);
            }


            cbArray = cbHyphen.ToArray();

            return aHyph.ToArray();

        }

        /// <summary>
        /// Returns break offsets within strText and, in aHyphenList, the matching word variants: a
        /// rewritten word from an advanced pattern, or null for a plain or compound break. The
        /// result is empty when no split or pattern point survives the filters.
        /// </summary>
        private int[] Hyphenate(string strText, out string[] aHyphenList)
        {
            List<int> aHyphenationPointList = new List<int>();
            List<string> aWordList = new List<string>();
            CompoundWord objResult = null;

            // Compound splitting is tried only when the active list names a language.
            var languageName = m_objSpell.ActiveHyphenationList.Language != null ? m_objSpell.ActiveHyphenationList.Language.Name : null;

            if (languageName != null)
            {
                foreach (Dictionary objDictionary in m_objSpell.Dictionaries)
                {
                    // The shared m_hyphen slot is cleared before each call so that a null
                    // afterwards means this dictionary gave no result.
                    m_objSpell.secondaryChecker.isCalledFromHyphenationList = true;
                    m_objSpell.secondaryChecker.m_hyphen = null;
                    m_objSpell.secondaryChecker.Hyphenate(strText, objDictionary);

                    // The checker runs before this test, but results from dictionaries that score
                    // zero for the language are ignored.
                    if (m_objSpell.ScoreLanguageMatch(languageName, objDictionary) == 0) continue;

                    if (m_objSpell.secondaryChecker.m_hyphen == null) continue;

                    // Among dictionaries, the split with the most parts wins; a later split with
                    // an equal count does not replace an earlier one.
                    if (m_objSpell.secondaryChecker.m_hyphen.Parts.Length > 1)
                    {
                        if (objResult != null)
                        {
                            if (m_objSpell.secondaryChecker.m_hyphen.Parts.Length > objResult.Parts.Length)
                                objResult = m_objSpell.secondaryChecker.m_hyphen;
                        }
                        else
                            objResult = m_objSpell.secondaryChecker.m_hyphen;
                    }

                    else if (m_objSpell.secondaryChecker.m_hyphen.Parts.Length == 1 && m_objSpell.secondaryChecker.m_hyphen.Indices != null)
                    {
                        // Here the part count is Indices.Length + 1, the number of parts the
                        // conversion will create.
                        if (objResult != null)
                        {
                            if (m_objSpell.secondaryChecker.m_hyphen.Indices.Length + 1 > objResult.Parts.Length)
                                objResult = asConvertToHyphenationListResult();
                        }
                        else
                            objResult = asConvertToHyphenationListResult();
                    }
                }
            }

            if (objResult != null)
            {
                if (objResult.Parts.Length > 1)
                {
                    // Turns the parts into cumulative end offsets: parts "ab", "cde" give [2, 5],
                    // so the last offset is always the full length.
                    int nOffset = 0;
                    for (int i = 0; i < objResult.Parts.Length; i++)
                    {
                        nOffset += objResult.Parts[i].Text.Length;
                        aHyphenationPointList.Add(nOffset);
                        aWordList.Add(objResult.Parts[i].Text);
                    }
                }
            }

            List<string> aWordsList = new List<string>();
            List<int> aHyphenationPoints = new List<int>();
            List<int> compoundWordsHyphenationPoints = new List<int>();
            int[] ahyp = new int[0];

            int nCompoundOffset = 0;

            // More than one offset means a real compound split; a single part falls through to
            // plain hyphenation.
            if (aHyphenationPointList.Count > 1)
            {
                for (int nWordIndex = 0; nWordIndex < aHyphenationPointList.Count; nWordIndex++)
                {
                    // When m_bCompound is set, only the compound boundaries are kept and no
                    // syllable points inside the parts are added.
                    if (m_objSpell.ActiveHyphenationList.m_bCompound == false)
                    {
                        string[] picc;
                        int[] aContainedHyphenationPoints = HyphenateWord(aWordList[nWordIndex], out picc);

                        for (int i = 0; i < picc.Length; i++)
                        {
                            // With four syllable pieces and both minimums 2, bCheck holds for i
                            // from 1 and bCheck2 for i up to 2; the first part skips bCheck and
                            // the last part skips bCheck2.
                            bool bCheck = (i + 1) >= m_objSpell.ActiveHyphenationList.MinSyllablesAfterCompoundHyphenationPoint;        // check for minimum syllables after the potential compound  hyphenation point
                            bool bCheck2 = i < (picc.Length - m_objSpell.ActiveHyphenationList.MinSyllablesBeforeCompoundHyphenationPoint + 1);    // check for minimum syllables before the potential compound hyphenation point

                            // A kept inner point is shifted by the start offset of its part.
                            if ((bCheck == true && bCheck2 == true) || (nWordIndex == 0 && bCheck2 == true) || (nWordIndex == (aHyphenationPointList.Count - 1) && bCheck == true))
                            {
                                aWordsList.Add(picc[i]);
                                aHyphenationPoints.Add(nCompoundOffset + aContainedHyphenationPoints[i]);
                            }
                        }
                    }
                    // Every boundary except the text end becomes a break with a null word;
                    // nCompoundOffset then serves as the start of the next part.
                    if (nWordIndex != (aHyphenationPointList.Count - 1))
                    {
                        nCompoundOffset = aHyphenationPointList[nWordIndex];
                        aHyphenationPoints.Add(nCompoundOffset);
                        aWordsList.Add(null);
                        compoundWordsHyphenationPoints.Add(nCompoundOffset);
                    }
                }

                ahyp = aHyphenationPoints.ToArray();
                aHyphenList = aWordsList.ToArray();

                aHyphenationPoints.Clear();
                aWordsList.Clear();

                // Points too close to either end are dropped: with length 10, MinCharsAtWordBegin
                // 2 and MinCharsAtWordEnd 3, only offsets 2 to 7 stay, and the word list is
                // filtered in step.
                for (int i = 0; i < ahyp.Length; i++)
                {
                    if (ahyp[i] >= m_objSpell.ActiveHyphenationList.MinCharsAtWordBegin && ahyp[i] <= (strText.Length - m_objSpell.ActiveHyphenationList.MinCharsAtWordEnd))
                    {
                        aHyphenationPoints.Add(ahyp[i]);
                        aWordsList.Add(aHyphenList[i]);
                    }
                }

                aHyphenList = aWordsList.ToArray();
                ahyp = aHyphenationPoints.ToArray();
            }
            else
            {
                // In compound-only mode an unsplit word gets no breaks at all.
                if (m_objSpell.ActiveHyphenationList.m_bCompound == true)
                {
                    aHyphenList = new string[0];
                    return ahyp;
                }

                int[] aData = HyphenateWord(strText, out aHyphenList);

                for (int i = 0; i < aData.Length; i++)
                {
                    if (aData[i] >= m_objSpell.ActiveHyphenationList.MinCharsAtWordBegin && aData[i] <= (strText.Length - m_objSpell.ActiveHyphenationList.MinCharsAtWordEnd))
                    {
                        aHyphenationPoints.Add(aData[i]);
                        aWordsList.Add(aHyphenList[i]);
                    }
                }

                aHyphenList = aWordsList.ToArray();
                ahyp = aHyphenationPoints.ToArray();
            }

            return ahyp;

        }

        /// <summary>
        /// Returns the last break at or before nCharOffset, with bCompound taken from the same
        /// GetBreakPoints flag; for breaks [0,3,5] and offset 4 it returns 3. An offset at or past
        /// the end returns the length with bCompound true.
        /// </summary>
        internal int FindPreviousBreak(string strWord, int nCharOffset, out bool bCompound)
        {
            bCompound = false;

            bool[] bcw;
            int[] aBreakPoints = GetBreakPoints(strWord, out bcw);

            int nResultIndex = 0;

            if (nCharOffset >= strWord.Length)
            {
                bCompound = true;
                return strWord.Length;
            }

            // Scanning backward, the first break not above the offset is the nearest one; if none
            // qualifies the result stays 0.
            for (int i = (aBreakPoints.Length - 1); i >= 0; i--)
            {
                if (aBreakPoints[i] <= nCharOffset)
                {
                    nResultIndex = aBreakPoints[i];
                    bCompound = bcw[i];
                    break;
                }
            }

            return nResultIndex;
        }

        /// <summary>
        /// Plain pattern hyphenation of one word: returns offsets where a break is allowed and, for
        /// each, either null or the rewritten word an advanced pattern gives. Throws when no
        /// hyphenation list is active.
        /// </summary>
        internal int[] HyphenateWord(string strWord, out string[] aHyphenatedWords)
        {

            List<string> aWords = new List<string>();
            List<int> aPoints = new List<int>();

            if (m_objSpell.ActiveHyphenationList == null)
                throw new ArgumentException("Current HyphenationList is null");

            // Patterns are matched in lowercase; the substrings below still come from the original
            // casing.
            string strText = strWord.ToLower();

            // calculate hyphenation
            PositionScore[] aHyphPoints = this.ComputeHyphenScores(strText);

            // identify hyphenation points
            for (int i = 2; i < aHyphPoints.Length - 1; i++)
            {
                // Only gaps 2 through Length - 2 are tested, so at least two characters stay on
                // each side; an odd best score allows the break, an even one forbids it.
                if (aHyphPoints[i].Score % 2 != 0)
                {
                    if (aHyphPoints[i].Pattern != null)
                    {
                        // For an advanced pattern, the break moves past the inserted affix, and
                        // the word variant replaces rootIndex characters at the gap with affix +
                        // replacement.
                        aPoints.Add(i + (aHyphPoints[i].Pattern.affix.Length));
                        var before = strWord.Substring(0, i);
                        var current = strWord.Substring(i, aHyphPoints[i].Pattern.rootIndex);
                        // If the replaced characters were all uppercase, the inserted text is
                        // uppercased too.
                        bool isCurrentNotALl = !regWillBeName.IsMatch(current);
                        current = aHyphPoints[i].Pattern.affix + aHyphPoints[i].Pattern.replacement;
                        if (isCurrentNotALl)
                        {
                            string st = "";
                            for (int n = 0; n < current.Length; n++)
                            {
                                st += current[n].ToString().ToUpper();
                            }
                            current = st;
                        }
                        string after = strWord.Substring((i + aHyphPoints[i].Pattern.rootIndex));
                        string word = before + (current) + after;
                        aWords.Add(word);
                    }
                    else
                    {
                        aPoints.Add(i);
                        aWords.Add(null);
                    }
                }
            }

            aHyphenatedWords = aWords.ToArray();

            return aPoints.ToArray();
        }

        /// <summary>
        /// Reads a pattern file whose first line names its charset. It reads the file as ISO8859-1
        /// first to get that line, then reads it again in the named encoding when that differs. If
        /// the encoding cannot be obtained, the exception is swallowed and the first reading is
        /// used.
        /// </summary>
        internal TrieNode LoadPatterns(string strFilePath)
        {
            System.Text.Encoding e = System.Text.Encoding.GetEncoding("ISO8859-1");
            string[] aLines = File.ReadAllLines(strFilePath, e);

            // These three names are rewritten to the lowercase form passed to
            // Encoding.GetEncoding; other names are passed as they are.
            var charset = aLines[0];
            switch (charset)
            {
                case "ISO8859-15":
                    charset = "iso-8859-15";
                    break;

                case "ISO8859-13":
                    charset = "iso-8859-13";
                    break;

                case "ISO8859-5":
                    charset = "iso-8859-5";
                    break;
            }

            try
            {

                if ((e = System.Text.Encoding.GetEncoding(charset)) != null)
                {
                    if (charset != "ISO8859-1")
                    {
                        aLines = File.ReadAllLines(strFilePath, encoding: e);
                    }
                }
            }
            catch { }

            TrieNode objRootNode = new TrieNode('\0');
            foreach (string strLine in aLines)
            {
                // skip empty strings
                if (strLine.Length > 0)
                {
                    // A line counts as a pattern only if its first character is not an uppercase
                    // letter, '#' or '%', which also skips a charset line such as the first one
                    // when it starts with an uppercase letter.
                    if (regChar.IsMatch(strLine[0].ToString()))
                    {
                        // an advanced pattern follows a '/'
                        int nCommentStart = strLine.IndexOf('/');

                        string strPattern = strLine;
                        bool bComment = (nCommentStart != -1);
                        if (bComment)
                            strPattern = strLine.Substring(0, nCommentStart);

                        HyphenationPattern objHyphenation = ParsePattern(strPattern);

                        // add the regular pattern to the tree
                        ConstructPattern(strPattern, objRootNode, objHyphenation);

                        if (bComment == false)
                            continue;

                        // generate advanced patterns
                        ConstructPattern(strLine, objHyphenation, nCommentStart);
                    }
                }
            }

            // Once patterns contain punctuation, both word regexes are rebuilt so that those
            // characters count as word characters and not as compound separators.
            if (m_strKnownHyphenCharCodes.Length > 0)
            {
                regUnpunctuatedWord = new Regex("(" + m_strNotPunctuation + "|[" + m_strKnownHyphenCharCodes + "])+");

                regCompound = new Regex(@"[\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014" + m_strKnownHyphenCharCodes + "]]+[\\S-[" + @"\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014" + m_strKnownHyphenCharCodes + "]]]"); // punctuation is always a compound word - if it is followed by a non-punctutation character
            }

            return objRootNode;
        }

        /// <summary>
        /// Same parsing as LoadPatterns for lines already in memory, with no charset line handling.
        /// </summary>
        internal TrieNode LoadPatternsFromLines(string[] aLines)
        {
            TrieNode objRootNode = new TrieNode('\0');
            foreach (string strLine in aLines)
            {
                if (strLine.Length > 0 && regChar.IsMatch(strLine[0].ToString()))
                {
                    int nCommentStart = strLine.IndexOf('/');

                    string strPattern = strLine;
                    bool bComment = (nCommentStart != -1);
                    if (bComment)
                        strPattern = strLine.Substring(0, nCommentStart);

                    HyphenationPattern objHyphenation = ParsePattern(strPattern);

                    ConstructPattern(strPattern, objRootNode, objHyphenation);

                    if (bComment)
                        ConstructPattern(strLine, objHyphenation, nCommentStart);
                }
            }

            if (m_strKnownHyphenCharCodes.Length > 0)
            {
                regUnpunctuatedWord = new Regex("(" + m_strNotPunctuation + "|[" + m_strKnownHyphenCharCodes + "])+");

                regCompound = new Regex(@"[\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014" + m_strKnownHyphenCharCodes + "]]+[\\S-[" + @"\p{P}-[\u00ad\u002d\u2010\u2011\u2013\u2014" + m_strKnownHyphenCharCodes + "]]]");
            }

            return objRootNode;
        }

        /// <summary>
        /// Turns a pattern into one score per gap: a digit gives the score before the next letter,
        /// and that letter is consumed with it. "a1b" gives [0,1,0] and "1ab" gives [1,0,0]. A
        /// trailing 0 is added for the gap after the last letter unless the pattern ended in a
        /// digit.
        /// </summary>
        private HyphenationPattern ParsePattern(string strPattern)
        {
            HyphenationPattern objHyphenation = new HyphenationPattern(strPattern);
            bool bNumber = false;

            for (int i = 0; i <= strPattern.Length; i++)
            {
                if (i == strPattern.Length)
                {
                    if (bNumber == false || i - 1 < 0 || strPattern[i - 1] != '.')
                    {
                        objHyphenation.positions.Add(0);
                    }
                }
                else
                {
                    bNumber = false;
                    if (strPattern[i] != '.')
                    {
                        string strNumber = strPattern[i].ToString();
                        bNumber = regNumber.IsMatch(strNumber);

                        // Skipping the letter after a digit keeps positions aligned with gaps, one
                        // entry per letter plus one at the end.
                        if (bNumber == true) // is number
                        {
                            i++;        // increment loop counter
                            objHyphenation.positions.Add(Convert.ToInt32(strNumber));
                        }
                        else        // is letter
                            objHyphenation.positions.Add(0);   // add default '0'
                    }
                    else
                    {
                        // A trailing '.' marks isSpecial, which applies only at the word end; a
                        // leading '.' marks isNoSuggest, which applies only at the word start.
                        if (i == strPattern.Length - 1)     // last character is '.'
                            objHyphenation.isSpecial = true;
                        else if (i == 0)                    // first character is '.'
                            objHyphenation.isNoSuggest = true;
                    }
                }
            }

            return objHyphenation;
        }

        /// <summary>
        /// Walks or extends the trie with the pattern's letters, ignoring dots and digits, and adds
        /// the pattern to the final node.
        /// </summary>
        private void ConstructPattern(string strPattern, TrieNode objRootNode, HyphenationPattern objHyphenation)
        {
            TrieNode objLastNode = objRootNode;

            for (int i = 0; i < strPattern.Length; i++)
            {
                if (strPattern[i] == '.' == false)
                {
                    if (regNumber.IsMatch(strPattern[i].ToString()) == false)
                    {
                        objLastNode = newNodeNode(strPattern[i], objLastNode);

                        var hex = String.Format(@"\u{0:x4}", (ushort)strPattern[i]);
                        if (regPunctuation.IsMatch(strPattern[i].ToString()) && !m_strKnownHyphenCharCodes.Contains(hex))
                            m_strKnownHyphenCharCodes += hex;
                    }
                }
            }

            // For a pattern with no letters this is the root, so its normalizedWord is empty.
            objHyphenation.normalizedWord = objLastNode.Prefix;
            objLastNode.Patterns.Add(objHyphenation);
        }

        /// <summary>
        /// Parses the text after '/' as affix '=' replacement ',' digits: "x=yz,1,3" gives affix
        /// "x", replacement "yz", lastIndex 1 and rootIndex 3. It needs both '=' and ',' and at
        /// least two digits.
        /// </summary>
        private void ConstructPattern(string strText, HyphenationPattern objHyphenation, int nHyphen)
        {
            // generate advanced patterns
            objHyphenation.isCompound = true;
            string strPattern = strText.Substring(nHyphen + 1);
            int nHyphenStart = strPattern.IndexOf('=');
            objHyphenation.affix = strPattern.Substring(0, nHyphenStart);

            int nHyphenEnd = strPattern.IndexOf(',');
            objHyphenation.replacement = strPattern.Substring(nHyphenStart + 1, nHyphenEnd - nHyphenStart - 1);
            // The first two digits found anywhere after the '/' are used, each as one digit, so
            // the affix and replacement must contain no digits.
            MatchCollection hMatches = regNumber.Matches(strPattern);
            objHyphenation.lastIndex = Convert.ToInt32(hMatches[0].Value);
            objHyphenation.rootIndex = Convert.ToInt32(hMatches[1].Value);

            // register the advanced pattern
            this.m_objSpell.ActiveHyphenationList.m_objCommonHyphenationList.Add(objHyphenation);
        }

        /// <summary>
        /// Find-or-create child lookup by letter, a linear scan of Children; new nodes inherit the
        /// parent's Prefix plus the letter.
        /// </summary>
        private TrieNode newNodeNode(char chtext, TrieNode objNode)
        {
            foreach (TrieNode n in objNode.Children)
            {
                if (n.Letter == chtext)
                    return n;
            }

            TrieNode objNodeNode = new TrieNode(chtext);

            objNodeNode.Prefix = objNode.Prefix + chtext;
            objNode.Children.Add(objNodeNode);
            return objNodeNode;
        }

        /// <summary>
        /// Lookup-only counterpart used while matching; null means the trie has no such path.
        /// </summary>
        private TrieNode findNodeChar(char chtext, TrieNode objNode)
        {
            foreach (TrieNode n in objNode.Children)
            {
                if (n.Letter == chtext)
                    return n;
            }

            return null;
        }

        /// <summary>
        /// Returns one entry per character, where entry k scores the gap before character k.
        /// Patterns are matched from every start i over text[i..], and each gap keeps the highest
        /// score found. Empty text gives an empty array.
        /// </summary>
        internal PositionScore[] ComputeHyphenScores(string text)
        {
            if (m_objSpell.ActiveHyphenationList == null)
                throw new ArgumentException("Current HyphenationList is null");

            PositionScore[] hp = new PositionScore[text.Length];
            var n = hp.Length;

            for (int i = 0; i < n; i++)
            {
                hp[i] = new PositionScore();
            }

            var l = text.Length;

            // Each start gets fresh scores so that one start's matches cannot lower another's;
            // only a strictly higher score replaces an entry.
            for (int i = 0; i < l; i++)
            {
                var pm = new PositionScore[text.Length - i];

                for (int j = 0; j < pm.Length; j++)
                {
                    pm[j] = new PositionScore();
                }

                // isFirst is true only for the match starting at index 0, so word-start patterns
                // apply only there.
                pm = this.findHyphenation(
                    text.Substring(i),
                    this.m_objSpell.ActiveHyphenationList.patternTree,
                    pm,
                    i == 0);

                for (int j = 0; j < pm.Length; j++)
                {
                    if (pm[j].Score > hp[j + i].Score)
                    {
                        hp[j + i] = pm[j];
                    }
                }
            }

            return hp;
        }

        /// <summary>
        /// Applies the patterns of every node along the path that spells a prefix of text,
        /// recursing one character at a time and stopping at a missing child or the end of text.
        /// </summary>
        private PositionScore[] findHyphenation(string text, TrieNode objNode, PositionScore[] hp, bool isFirst)
        {
            PositionScore[] hpp = applyNodePatterns(objNode, hp, isFirst, text);

            // The text passed on is what remains after the matched prefix, so an empty remainder
            // means the pattern reached the word end.
            if (text.Length > 0)
            {
                TrieNode n1 = findNodeChar(text[0], objNode);
                if (n1 == null)
                {
                    return hpp;
                }

                return this.findHyphenation(text.Substring(1), n1, hpp, isFirst);
            }
            return hpp;
        }

        /// <summary>
        /// Raises the scores in hp in place and returns the same array. A pattern marked isSpecial
        /// is skipped unless the word end was reached, and one marked isNoSuggest is skipped unless
        /// matching began at the word start.
        /// </summary>
        private PositionScore[] applyNodePatterns(TrieNode node, PositionScore[] hp, bool isFirst, string text)
        {
            PositionScore[] ret = hp;
            if (node.Patterns.Count > 0)
            {
                for (int i = 0; i < node.Patterns.Count; i++)
                {
                    if ((node.Patterns[i].isSpecial && text.Length != 0) == false &&
                        (node.Patterns[i].isNoSuggest && !isFirst) == false)
                    {
                        int[] ha = node.Patterns[i].positions.ToArray();

                        // Scores past the end of the remaining text are dropped, including the gap
                        // after the last character.
                        var n = Math.Min(ha.Length, ret.Length);
                        for (int j = 0; j < n; j++)
                        {
                            // Only a strictly higher score takes over a gap, along with its
                            // advanced pattern or null, so on a tie the pattern applied first
                            // stays.
                            if (ha[j] > ret[j].Score)
                            {
                                ret[j].Score = ha[j];
                                if (node.Patterns[i].isCompound == true)
                                {
                                    ret[j].Pattern = node.Patterns[i];
                                }
                                else
                                {
                                    ret[j].Pattern = null;
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }
    }
}
