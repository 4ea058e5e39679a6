/*
 * Turns a linked stream of bidi characters for one reading direction into text states, sentence
 * blocks, word elements and language scopes, then resolves them into a scope collection.
 * LanguageDetector calls ProcessToken once per character. It tracks whether a word is open, where
 * it began and its largest character code, and calls AnalyzeWord when the word ends; AnalyzeWord
 * looks up category tables for each supported lcid and counts the chosen language in the current
 * state. Terminators split the current scope at the next word character, newlines start a new text
 * state, and run boundaries move between sentence blocks. Build must come after every character
 * has been fed; it resolves each state and folds the states into the ScopeBuilder.
 */
using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// Builds the language scopes for one reading direction of a text.
    /// </summary>
    internal class DirectionScopeBuilder
    {
        /// <summary>
        /// Upper bounds searched in order by LookupCategories: the index of the first entry not
        /// below a word's largest character code selects the slot in Host.Data.Slots. For example,
        /// 300 selects index 7 (limit 301), and a code above the last entry finds no table.
        /// </summary>
        internal static readonly int[] TableLimits =
        {
            122, 246, 249, 250, 252, 253, 255, 301, 347, 380, 382, 432, 539,
            974, 1103, 1105, 1118, 1119, 1169, 1417, 1514, 1705, 1740, 1746, 7929
        };

        /// <summary>
        /// Shared with the parent detector; supplies the supported lcids and the data slots.
        /// </summary>
        internal LanguageRecognizer Host;

        private LanguageDetector _parent;
        /// <summary>
        /// Index of the sentence block inside the current text state; run boundaries move it up and
        /// down, and a new paragraph sets it back to zero.
        /// </summary>
        private int _currentSentence;
        private int _wordCount;
        private ElementKind _mode;
        /// <summary>
        /// First character of the word being read; null between words.
        /// </summary>
        private BidiChar m_WordStart;
        private bool _inWord;
        /// <summary>
        /// Set after a sentence-ending terminator; the next low-level character then closes the
        /// current scope and opens one that starts a sentence.
        /// </summary>
        private bool _hasDot;
        /// <summary>
        /// Set on a newline so that the next token first starts a new paragraph state.
        /// </summary>
        private bool _Restart;
        /// <summary>
        /// Largest character code in the current word; reset to zero after each word.
        /// </summary>
        private int _maxCharCode;
        private ScopeBuilder m_ScopeBuilder = new ScopeBuilder();
        private List<TextState> m_Sentences = new List<TextState>();
        private LanguageScopeCollection m_Scope = new LanguageScopeCollection();
        private int[] supportedLcids = new int[0];
        private LanguageResolver languageResolver = new LanguageResolver();
        /// <summary>
        /// Smallest character code since the last scope closed; int.MaxValue means none was seen,
        /// which GetScript maps to Unknown.
        /// </summary>
        private int _IndexFromEndOfLang = int.MaxValue;

        /// <summary>
        /// Constructor
        /// </summary>
        internal DirectionScopeBuilder(LanguageDetector detector, ElementKind mode)
        {
            Host = detector.Host;
            _parent = detector;
            _mode = mode;

            // Reset reads the lcids from Host, so Host has to be assigned before this call.
            Reset();
        }

        private TextState CurrentState
        {
            // Throws when no state exists yet, so callers either check the count or rely on
            // ProcessToken having created a state.
            get { return m_Sentences[m_Sentences.Count - 1]; }
        }

        internal void Reset()
        {
            m_ScopeBuilder.Reset();
            m_Sentences.Clear();
            _currentSentence = 0;
            _wordCount = 0;
            supportedLcids = Host.GetSupportedLcids();
        }

        /// <summary>
        /// Processes one character of the text and updates words, sentences and scopes.
        /// </summary>
        internal int ProcessToken(BidiChar c, int offset, int stateCount, out int newStateCount)
        {
            // When the detector asks for more states than exist (the first call, or after a
            // direction switch reported a pending paragraph), the missing states are created, each
            // with its own first block.
            if (stateCount > m_Sentences.Count)
            {
                TextState state = null;
                SentenceBlock block = null;
                _currentSentence = 0;
                for (int i = m_Sentences.Count; i < stateCount; i++)
                {
                    block = new SentenceBlock(_currentSentence);
                    state = new TextState(block, _mode, i);
                    block.State = state;
                    m_Sentences.Add(state);
                }
                _inWord = false;
                m_WordStart = null;
                // Only the last created state receives a starting element, which gives new scopes
                // in CurrentState a block item to attach to.
                AppendElement(state, new WordElement(c.index, block, (WordElement)null, _mode), _currentSentence);
            }

            if (_Restart)
            {
                // Deferred from the newline token so that the new paragraph begins at the
                // character after it.
                StartParagraph(c);
                _Restart = false;
            }

            // Low-level characters and inverted punctuation both count as word characters.
            if (c.isLowLevel || c.isInvertedPunctuation)
            {
                if (_hasDot)
                {
                    // A pending sentence end is applied here: the scope is closed at this index
                    // and a sentence-starting scope opens at it. Offset becomes the closed scope's
                    // length.
                    offset = c.index - CurrentState.CurrentScope.Start;
                    CloseScope(CurrentState.CurrentScope, offset);
                    AddLanguageScope(c, _mode, true);
                    _hasDot = false;
                }
                // Inverted punctuation joins the word but affects neither the largest nor the
                // smallest character code.
                if (!c.isInvertedPunctuation)
                {
                    _maxCharCode = _maxCharCode < c.character ? c.character : _maxCharCode;
                    _IndexFromEndOfLang = _IndexFromEndOfLang > c.character ? c.character : _IndexFromEndOfLang;
                }
                if (!_hasDot || c.isInvertedPunctuation)
                {
                    if (!_inWord)
                    {
                        m_WordStart = c;
                    }
                    else if (c.sequenceNext == null && !c.isInvertedPunctuation)
                    {
                        // A word that reaches the end of the sequence is analyzed here, because no
                        // later separator will end it.
                        AnalyzeWord(m_WordStart, c, _maxCharCode);
                        _maxCharCode = 0;
                    }
                    _inWord = true;
                }
            }
            else
            {
                // A separator ends the open word at the previous character; already-resolved
                // separators skip the analysis.
                if (_inWord && !c.isResolved)
                {
                    // A non-terminator always ends the word. A terminator ends it only when no
                    // low-level character follows and the word spans more than one character.
                    if (!c.isTerminator || (c.sequenceNext == null || !c.sequenceNext.isLowLevel) && c.sequencePrevious.index - m_WordStart.index != 0)
                    {
                        AnalyzeWord(m_WordStart, c.sequencePrevious, _maxCharCode);
                    }
                }
                if (c.isTerminator)
                {
                    // A terminator does not end the sentence when a low-level character follows
                    // it. A dot also does not end it when it comes right after a word spanning
                    // fewer than four index steps (e.g. word start 10, dot at 12) or after a
                    // resolved character.
                    if (_inWord && c.character == '.' && c.index - m_WordStart.index < 4 ||
                        (c.sequencePrevious != null && c.character == '.' && c.sequencePrevious.isResolved ||
                         c.sequenceNext != null && c.sequenceNext.isLowLevel))
                    {
                        c.isTerminator = false;
                        _hasDot = false;
                    }
                    else if (!c.isInvertedPunctuation)
                    {
                        // Marks the sentence end; the scope is split at the next word character.
                        _hasDot = true;
                    }
                    else
                    {
                        // Inverted punctuation never ends a sentence.
                        c.isTerminator = false;
                    }
                }
                _inWord = false;
                m_WordStart = null;
                _maxCharCode = 0;
                if (c.isNewline)
                {
                    // The paragraph switch happens at the next token through StartParagraph; a
                    // pending sentence end is dropped because the new state opens its own scope.
                    _Restart = true;
                    _hasDot = false;
                }
                else if (c.isEndOfRun || c.isStartOfRun)
                {
                    // Run boundaries move between the sentence blocks of the same state.
                    HandleRunBoundary(c);
                }
            }

            newStateCount = m_Sentences.Count;
            // Returned unchanged unless a sentence split rewrote it; the detector passes it back
            // in on the next call.
            return offset;
        }

        internal void AddLanguageScope(BidiChar c, ElementKind kind, bool startsSentence)
        {
            // Does nothing before the first state exists. The new scope attaches to the last word
            // element of the current block.
            if (m_Sentences.Count - 1 != -1)
            {
                TextState state = CurrentState;
                SentenceBlock block = state.Blocks[_currentSentence];
                LanguageScope scope = new LanguageScope(c.index, block.Items[block.Items.Count - 1], kind);
                scope.StartsSentence = startsSentence;
                state.AddScope(scope);
            }
        }

        /// <summary>
        /// Used by the detector at a direction switch: it closes the open scope at c. If a newline
        /// was pending, it reports one state more than exist, so the next ProcessToken creates that
        /// state.
        /// </summary>
        internal void CompleteWord(BidiChar c, out int stateCount)
        {
            if (m_Sentences.Count - 1 != -1)
            {
                int length = c.index - CurrentState.CurrentScope.Start;
                CloseScope(CurrentState.CurrentScope, length);
            }
            if (_Restart)
            {
                _Restart = false;
                stateCount = m_Sentences.Count + 1;
                return;
            }
            stateCount = m_Sentences.Count;
        }

        private void AppendElement(TextState state, WordElement element, int blockIndex)
        {
            state.Blocks[blockIndex].Items.Add(element);
            // The element's first segment is also registered in the state's statistics.
            state.Stats.Add(element.Segments[0]);
        }

        private void CloseScope(LanguageScope scope, int length)
        {
            // Must run before the reset on the next line, or the scope would always get Unknown.
            LanguageType language = GetScript(_IndexFromEndOfLang);
            scope.ScriptType = language;
            _IndexFromEndOfLang = int.MaxValue;
            scope.Length = length;
            LanguageScope closed;
            // A sentence-starting scope gets a fresh segment on its element; any other scope joins
            // the element's last segment.
            if (scope.StartsSentence)
            {
                Segment segment = new Segment(scope.Element);
                segment.AddScope(scope);
                scope.Element.Segments.Add(segment);
                CurrentState.Stats.Add(segment);
            }
            else
            {
                int last = scope.Element.Segments.Count - 1;
                scope.Element.Segments[last].AddScope(scope);
            }
            // A separate copy carrying the same script type goes into the state's Scopes list.
            closed = new LanguageScope(scope.Start, scope.Length, scope.Segment, scope.Direction);
            closed.ScriptType = language;
            CurrentState.Scopes.Add(closed);
        }

        private void HandleRunBoundary(BidiChar c)
        {
            // The offset is relative to the current scope's start. An end-of-run character moves
            // to the next block, and a start-of-run character moves back to the previous block.
            int offset = c.index - CurrentState.CurrentScope.Start;
            if (c.isEndOfRun)
            {
                EnterBlock(c, offset);
                return;
            }
            LeaveBlock(c, offset);
        }

        private void LeaveBlock(BidiChar c, int offset)
        {
            TextState state = CurrentState;
            // Closes the scope including this character, steps back one block and opens a scope
            // just after it. This requires the current block index to be above zero.
            CloseScope(state.CurrentScope, offset + 1);
            _currentSentence--;
            SentenceBlock block = state.Blocks[_currentSentence];
            WordElement element = block.Items[block.Items.Count - 1];
            LanguageScope scope = new LanguageScope(c.index + 1, element, _mode);
            state.AddScope(scope);
        }

        private void EnterBlock(BidiChar c, int offset)
        {
            TextState state = CurrentState;
            // When the boundary falls right at the start of a non-initial scope and not after a
            // newline, that empty scope is dropped and the previous pending scope becomes current
            // again, instead of closing it with length zero. This needs c.sequencePrevious to be
            // set.
            if (!c.sequencePrevious.isNewline && offset == 0 && state.CurrentScope.Start != 0)
            {
                state.PendingScopes.Remove(state.CurrentScope);
                state.CurrentScope = state.PendingScopes[state.PendingScopes.Count - 1];
            }
            else
            {
                CloseScope(state.CurrentScope, offset);
            }
            _currentSentence++;
            WordElement element;
            // A block is created only when moving past the last existing one; otherwise the
            // existing block is reused.
            if (_currentSentence == state.Blocks.Count)
            {
                SentenceBlock block = new SentenceBlock(_currentSentence);
                block.State = state;
                block.State.Blocks.Add(block);
            }
            // The new element is linked to the first element of block 0, and its first segment is
            // marked standalone.
            element = new WordElement(c.index, state.Blocks[_currentSentence], state.Blocks[0].Items[0]);
            element.Segments[0].IsStandalone = true;
            AppendElement(state, element, _currentSentence);
        }

        private void StartParagraph(BidiChar c)
        {
            // Closes the last state's scope just before c. For example, with scope start 10 and c
            // at 25, EndAt gets 24 and the length is 24 - 10 + 1 = 15.
            EndAt(c.index - 1, m_Sentences.Count - 1);
            _currentSentence = 0;
            SentenceBlock block = new SentenceBlock(_currentSentence);
            TextState state = new TextState(block, _mode, m_Sentences.Count);
            block.State = state;
            WordElement element = new WordElement(c.index, block, (WordElement)null);
            m_Sentences.Add(state);
            AppendElement(state, element, 0);
        }

        /// <summary>
        /// Determines the language of the word between the two characters and counts it.
        /// </summary>
        private void AnalyzeWord(BidiChar first, BidiChar last, int maxCharCode)
        {
            TextState state = CurrentState;
            int length = last.index - first.index + 1;
            // Words of two to four characters ending in an uppercase letter skip both lookups, so
            // only the script can classify them. The length comes from the indexes: 5 to 8 gives
            // 4.
            bool isShortCapital = length <= 4 && length > 1 && char.IsUpper(last.character);
            WordSpan span = new WordSpan(first, last, state.CurrentScope, length);
            LanguageEntry[] frequentMatches = isShortCapital ? new LanguageEntry[0] : Supporters.GetMostOftenWordsLanguage(span, Host.Data.Recognizer);
            List<Category[][]> tables;
            LanguageEntry[] matches;
            LanguageType language;
            if (isShortCapital)
            {
                tables = new List<Category[][]>();
            }
            else
            {
                tables = new List<Category[][]>();
                bool isUniversal = false;
                Category[][] fallback = null;
                // The loop stops at a universal table. Tables gathered before it are discarded, so
                // at most the universal one remains.
                for (int i = 0; i < supportedLcids.Length && !isUniversal; i++)
                {
                    Category[][] found = LookupCategories(maxCharCode, supportedLcids[i], span, out isUniversal, out fallback);
                    if (isUniversal)
                    {
                        tables.Clear();
                    }
                    if (found.Length != 0)
                    {
                        tables.Add(found);
                    }
                }
                // Fallback is table 0 of the last slot looked up; it is added only when no
                // universal table turned up.
                if (!isUniversal && fallback != null)
                {
                    tables.Add(fallback);
                }
            }
            matches = Supporters.GetLengthEndBeginLanguage(span, tables);
            // The script from the smallest character code is the default. It is overridden by the
            // first length/end/begin match, or otherwise by the first frequent-word match.
            language = GetScript(_IndexFromEndOfLang);
            if (matches.Length != 0 || frequentMatches.Length != 0)
            {
                language = matches.Length != 0 ? matches[0].languageType : frequentMatches[0].languageType;
                // Index 8 is incremented for every matched word alongside that language's own
                // entry, so it holds their sum; the same holds for Counts below.
                state.Totals[(int)language]++;
                state.Totals[8]++;
                state.CurrentScope.SetLanguages(frequentMatches, matches, Host.Data.LcidEnabled);
            }
            // Only words of up to 12 characters are counted. When nothing matched, they count
            // under the script language.
            if (length <= 12)
            {
                state.CurrentScope.Element.WordCount++;
                state.Counts[(int)language]++;
                state.Counts[8]++;
                _wordCount++;
            }
        }

        private Category[][] LookupCategories(int maxCharCode, int lcid, WordSpan span, out bool isUniversal, out Category[][] fallback)
        {
            isUniversal = false;
            int table = -1;
            fallback = null;
            // Selects the first limit at or above the largest character code. For example, 1110
            // passes 1105 and stops at 1118, which is index 16.
            for (int i = 0; i < TableLimits.Length; i++)
            {
                if (maxCharCode <= TableLimits[i])
                {
                    table = i;
                    break;
                }
            }
            if (table != -1)
            {
                return GetTable(table, lcid, out isUniversal, out fallback);
            }
            return new Category[0][];
        }

        private Category[][] GetTable(int table, int lcid, out bool isUniversal, out Category[][] fallback)
        {
            var dictionary = Host.Data.Slots[table];
            // The assignment sets the out flag. A universal table 0 is returned as both result and
            // fallback without loading anything.
            if (isUniversal = dictionary.Status.Tables[0].IsUniversal)
            {
                fallback = dictionary.Status.Tables[0].profiles;
                return dictionary.Status.Tables[0].profiles;
            }
            // Otherwise loading starts if needed, and the loop below spins until the slot reports
            // completion before the tables are read.
            if (!dictionary.Status.IsSorted)
            {
                dictionary.StartLoading();
            }
            do
            {
            } while (!dictionary.Status.IsComplete);
            if (isUniversal = dictionary.Status.Tables[0].IsUniversal)
            {
                fallback = dictionary.Status.Tables[0].profiles;
                return dictionary.Status.Tables[0].profiles;
            }
            fallback = dictionary.Status.Tables[0].profiles;
            // The lcid is used directly as an index into Tables, with table 0 kept as the
            // fallback.
            return dictionary.Status.Tables[lcid].profiles;
        }

        private LanguageType GetScript(int charCode)
        {
            // Thresholds are checked from highest to lowest, so the first hit wins. For example,
            // 1500 is below 1569 and at least 1488, so it gives Hebrew. Codes below 65 or at 7930
            // and above, including int.MaxValue, give Unknown.
            if (charCode >= 7930)
            {
                return LanguageType.Unknown;
            }
            if (charCode >= 7841)
            {
                return LanguageType.Vietnamese;
            }
            if (charCode >= 1569)
            {
                return LanguageType.Arabic;
            }
            if (charCode >= 1488)
            {
                return LanguageType.Hebrew;
            }
            if (charCode >= 1329)
            {
                return LanguageType.Armenian;
            }
            if (charCode >= 1025)
            {
                return LanguageType.Cyrillic;
            }
            if (charCode >= 902)
            {
                return LanguageType.Greek;
            }
            if (charCode >= 65)
            {
                return LanguageType.Latin;
            }
            return LanguageType.Unknown;
        }

        /// <summary>
        /// Closes the open scope of the last text state at the given position.
        /// </summary>
        internal void EndAt(int start, int end)
        {
            // An end of -1 means the last state. A scope is closed only when end names the last
            // state, and its length includes the character at start; the smallest code is reset in
            // every case.
            end = end == -1 ? m_Sentences.Count - 1 : end;
            if (end == m_Sentences.Count - 1)
            {
                int textIndex = start - m_Sentences[m_Sentences.Count - 1].CurrentScope.Start + 1;
                CloseScope(m_Sentences[m_Sentences.Count - 1].CurrentScope, textIndex);
            }
            _IndexFromEndOfLang = int.MaxValue;
        }

        /// <summary>
        /// Resolves the languages of all text states and returns the resulting scopes.
        /// </summary>
        internal LanguageScopeCollection Build(int start, bool fromBeginning)
        {
            // When fromBeginning is set, the last state's open scope is first closed at start, the
            // final character's index.
            if (fromBeginning)
            {
                EndAt(start, -1);
            }
            List<TextState> sentenceAnalyzed1 = new List<TextState>();
            TextState sentenceAnalyzed = new TextState(new SentenceBlock(0), _mode, m_Sentences.Count - 1);
            for (int i = 0; i < m_Sentences.Count; i++)
            {
                TextState sentenceAnalyzed2 = m_Sentences[i];
                if (sentenceAnalyzed2 != null)
                {
                    // Each state is resolved before it is folded into the accumulated state, while
                    // the list gathers what AddSegment passes along for BuildScopes.
                    languageResolver.ResolveLanguages(sentenceAnalyzed2);
                    sentenceAnalyzed = m_ScopeBuilder.AddSegment(sentenceAnalyzed, sentenceAnalyzed1, sentenceAnalyzed2);
                }
            }
            return m_ScopeBuilder.BuildScopes(sentenceAnalyzed, sentenceAnalyzed1);
        }
    }
}
