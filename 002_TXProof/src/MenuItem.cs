/*
 * A context-menu entry that applies one spelling action to a flagged word when clicked: replace
 * with its own caption, delete, ignore once, ignore all, or add to the user dictionaries. The
 * first constructor gives a text mode that holds an IncorrectWord and the source string, and edits
 * that string along with the spell checker's IncorrectWords. The second gives a mode that holds a
 * misspelled-word object and reaches it only through obteZoHelper calls. OnClick first raises the
 * item-clicked event, which is forwarded to the spell checker, then picks the action by item type
 * and by whether misspelledWord is set. Each edit raises a changing event and goes ahead only when
 * that call returns false.
 */
namespace NorvoZo.Proofing
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using static NorvoZo.Proofing.TXSpell;

    /// <summary>
    /// Represents a context menu item
    /// </summary>
    public sealed class MenuItem : ToolStripMenuItem
    {
        #region fields

        /// <summary>
        /// Decides in OnClick which action runs; types without a branch there, if any, do nothing
        /// beyond raising the clicked event.
        /// </summary>
        private MenuItemType itemType;
        private IncorrectWord incorrectWord = null;
        /// <summary>
        /// Whole text the incorrect word's Start and Length refer to; after an edit, the new text
        /// is copied into every item in menuItems so offsets stay valid.
        /// </summary>
        internal string sourceText = null;
        /// <summary>
        /// Text as it would read after the pending change, filled before the changing event is
        /// raised so handlers can inspect it.
        /// </summary>
        private string changedText = null;
        private TXSpellChecker spellChecker = null;
        /// <summary>
        /// Non-null only with the second constructor, and OnClick uses exactly that test to choose
        /// between the misspelled-word and incorrect-word paths.
        /// </summary>
        private object misspelledWord = null;
        private object obteZo = null;
        private LanguageDetection.ObteZoAccessor obteZoHelper = null;
        /// <summary>
        /// List of sibling items shared by one menu; the text-mode change and delete methods walk
        /// it to push the new sourceText to every item.
        /// </summary>
        internal List<MenuItem> menuItems = null;
        private string newWord;
        /// <summary>
        /// Splits text into lines with their terminator. The CRLF alternative comes first, so
        /// "ab\r\n" is one line of length 4 rather than "ab\r" followed by "\n".
        /// </summary>
        private Regex lineRegex =
            new Regex(@"(.*\r\n)|(.*\n)|(.*\r)|(.*$)");
        private Regex whitespaceRegex =
            new Regex(@"\s");
        /// <summary>
        /// Word tokens used by the duplicate checks; a token is a run of letters, digits or
        /// underscores.
        /// </summary>
        private Regex wordRegex =
            new Regex(@"\w+");
        /// <summary>
        /// A match of this pattern in the gap between two words means something other than
        /// whitespace separates them, so they are not a repeated pair.
        /// </summary>
        private Regex nonWhitespaceRegex =
            new Regex(@"\S");
        /// <summary>
        /// Ignored-word states captured by SaveEntries before a deletion and put back by
        /// RestoreSavedEntries afterwards.
        /// </summary>
        private List<LanguageDetection.SortKey> savedEntries =
            new List<LanguageDetection.SortKey>();

        #endregion

        #region constructors

        /// <summary>
        /// Text-mode item: the incorrect word and source text are edited directly, and the shared
        /// list lets edits reach the sibling items.
        /// </summary>
        internal MenuItem(MenuItemType p_mitType, IncorrectWord p_iwIncorrectWord,
            string p_strSourceText, TXSpellChecker p_txsParent, List<MenuItem> p_lstMenuItems)
        {
            this.itemType = p_mitType;
            this.incorrectWord = p_iwIncorrectWord;
            this.sourceText = p_strSourceText;
            this.spellChecker = p_txsParent;
            this.menuItems = p_lstMenuItems;
            // Both constructors wire the same two handlers: Click drives the action, and the
            // private event forwards to the spell checker's MenuItemClicked.
            this.Click += new EventHandler(this.OnClick);
            this.m_ItemClickedHandler += new ItemClickedHandler(this.OnItemClicked);
        }

        /// <summary>
        /// Item for a misspelled-word object; incorrectWord, sourceText and menuItems stay null, so
        /// only the misspelled-word methods may run.
        /// </summary>
        internal MenuItem(MenuItemType p_mitType, object p_oMisspelledWord,
            object p_oObteZo, TXSpellChecker p_txsParent, LanguageDetection.ObteZoAccessor p_oObteZoHelper)
        {
            this.itemType = p_mitType;
            this.misspelledWord = p_oMisspelledWord;
            this.obteZo = p_oObteZo;
            this.spellChecker = p_txsParent;
            this.obteZoHelper = p_oObteZoHelper;
            this.Click += new EventHandler(this.OnClick);
            this.m_ItemClickedHandler += new ItemClickedHandler(this.OnItemClicked);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the type of the menu item
        /// </summary>
        public MenuItemType Type
        {
            get { return this.itemType; }
        }

        /// <summary>
        /// Gets or sets the new word
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string NewWord
        {
            // Set by the change, delete and ignore methods to the replacement text, or to an empty
            // string when the word is removed or ignored.
            get { return this.newWord; }
            set { this.newWord = value; }
        }

        /// <summary>
        /// Gets the new text
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string ChangedText
        {
            get { return this.changedText; }
        }

        /// <summary>
        /// Gets the source text
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string SourceText
        {
            get { return this.sourceText; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the line match that covers position, or null when no match covers it. For
        /// "ab\ncd", position 3 lies in "cd" (index 3, length 2), while position 5, the end of the
        /// text, matches no line and gives null.
        /// </summary>
        private Match GetLineAt(int position)
        {
            foreach (Match x in this.lineRegex.Matches(this.sourceText))
            {
                if (x.Index <= position && x.Index + x.Length > position)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts back the ignored flags recorded by SaveEntries after a selection edit. Entries are
        /// matched by part index (Primary), start (Secondary) and text.
        /// </summary>
        private void RestoreSavedEntries()
        {
            // The early break below is correct only if Sort places entries with lower Primary
            // values before those with higher ones.
            this.savedEntries.Sort();

            if (this.savedEntries.Count > 0)
            {
                int iBodyIndex = 0;
                int iFirstEntry = 0;

                foreach (object oBodyText in this.obteZoHelper.GetTextParts(this.obteZo))
                {
                    System.Collections.ICollection oMisspelledWords = this.obteZoHelper.GetMisspelledWords(oBodyText);

                    if (oMisspelledWords.Count > 0)
                    {
                        // Scanning resumes at iFirstEntry, so entries already passed for earlier
                        // parts are not rechecked for later ones.
                        for (int i = iFirstEntry; i < this.savedEntries.Count; i++)
                        {
                            LanguageDetection.SortKey w = this.savedEntries[i];
                            
                            if (w.Primary == iBodyIndex)
                            {
                                object oMisspelledWord = this.obteZoHelper.GetItemAt(oMisspelledWords, w.Secondary);
                                if (oMisspelledWord != null)
                                {
                                    // The flag is restored only when the word found at the saved
                                    // start still starts there and has the same text; moved or
                                    // changed words keep their current state.
                                    if (this.obteZoHelper.GetMisspelledStart(oMisspelledWord) == w.Secondary)
                                    {
                                        if (this.obteZoHelper.GetMisspelledText(oMisspelledWord) == w.Text)
                                        {
                                            this.obteZoHelper.SetIsIgnored(oMisspelledWord, w.IsTerminal);
                                        }
                                    }
                                }
                            }
                            else if (w.Primary > iBodyIndex)
                            {
                                // Entries for a later part are left for that part's turn, and
                                // scanning for this part stops.
                                iFirstEntry = i;
                                break;
                            }
                        }
                    }
                    // Incremented for every part, including parts with no misspelled words, so it
                    // keeps matching the part index that SaveEntries recorded.
                    iBodyIndex++;
                }
            }
        }

        /// <summary>
        /// Records every ignored misspelled word as part index, start and text, with its ignored
        /// state in IsTerminal. The list is cleared first, so only the latest snapshot survives.
        /// </summary>
        private void SaveEntries()
        {
            System.Collections.ICollection oTextParts = this.obteZoHelper.GetTextParts(this.obteZo);
            int iTextPartIndex = 0;
            this.savedEntries.Clear();
            foreach (object oTextPart in oTextParts)
            {
                int iMisspelledWordCount;
                object oMisspelledWords = this.obteZoHelper.GetMisspelledWords(oTextPart);
                // Parts with no ignored words are skipped, but the part index still advances below
                // so indexes match GetTextParts order.
                if ((iMisspelledWordCount = this.obteZoHelper.GetIgnoredCount(oMisspelledWords)) > 0)
                {
                    int iPosition = 0;
                    for (int i = 0; i < iMisspelledWordCount; i++)
                    {
                        // iPosition starts at 0 and is moved to the end of each word found (start
                        // + length), then passed to the next GetIgnoredItem lookup.
                        object oMisspelledWord = this.obteZoHelper.GetIgnoredItem(oMisspelledWords, iPosition);

                        int iStart = this.obteZoHelper.GetMisspelledStart(oMisspelledWord);
                        int iLength = this.obteZoHelper.GetMisspelledLength(oMisspelledWord);

                        string strText = this.obteZoHelper.GetMisspelledText(oMisspelledWord);

                        LanguageDetection.SortKey word = new LanguageDetection.SortKey(iTextPartIndex, iStart, strText);
                        word.IsTerminal = this.obteZoHelper.GetIsIgnored(oMisspelledWord);
                        this.savedEntries.Add(word);

                        iPosition = iStart + iLength;
                    }
                }
                iTextPartIndex++;
            }
        }

        /// <summary>
        /// Tests, if the new entered word is a duplicate of another word
        /// </summary>
        /// <param name="p_oMisspelledWord">The misspelled word</param>
        /// <param name="p_strNewWord">The new word</param>
        /// <returns>True or false</returns>
        [Obfuscation(Exclude = true)]
        internal bool WillBeDuplicate(object p_oMisspelledWord, string p_strNewWord)
        {
            bool bVersion17 = (this.obteZoHelper.GetVersion() == 17);
            if (!bVersion17)
            {
                // The flag is cleared before any check, so every path that returns false leaves it
                // false.
                this.obteZoHelper.SetIsDuplicate(p_oMisspelledWord, false);
            }

            // When duplicates are set to be ignored, no word counts as a duplicate.
            if ((this.spellChecker.IgnoreWord & IgnoreWordSettings.Duplicated) == IgnoreWordSettings.Duplicated)
            {
                return false;
            }

            object oBodyText = this.obteZoHelper.GetTextParts(this.obteZo);
            object oParagraphs = this.obteZoHelper.GetTextPartItem(oBodyText);
            object oParagraph = this.obteZoHelper.GetParagraphs(oParagraphs);

            int iStart = this.obteZoHelper.GetMisspelledStart(p_oMisspelledWord);
            object oWord = this.obteZoHelper.GetMisspelledText(p_oMisspelledWord);

            // The paragraph is looked up at iStart - 1, and word offsets below are measured as
            // iStart - iParaStart within that paragraph's text.
            object oNewParagraph = this.obteZoHelper.GetParagraphAt(oParagraph, (iStart - 1));

            int iParaStart = this.obteZoHelper.GetParagraphStart(oNewParagraph);
            string strParaText = this.obteZoHelper.GetParagraphText(oNewParagraph);

            MatchCollection mWords = this.wordRegex.Matches(strParaText);

            // Starts at 1 because the first word in a paragraph has no predecessor and can never
            // be a duplicate.
            for (int i = 1; i < mWords.Count; i++)
            {
                Match c = mWords[i];
                Match p = mWords[i - 1];

                if (c.Index == (iStart - iParaStart))
                {
                    // The predecessor is compared with the new word, not the misspelled word, so
                    // the check asks whether the replacement would repeat the word before it.
                    if (p.Value.ToLower() == p_strNewWord.ToLower())
                    {
                        int iP = p.Index + p.Length;
                        string strBetween = strParaText.Substring(iP, c.Index - iP);

                        if (!this.nonWhitespaceRegex.IsMatch(strBetween))
                        {
                            if (!bVersion17)
                            {
                                this.obteZoHelper.SetIsDuplicate(p_oMisspelledWord, true);
                            }
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tests, if the new entered word is a duplicate of another word
        /// </summary>
        /// <param name="p_icwCurIncorrectWord">The incorrect word</param>
        /// <param name="p_strNewWord">The new word</param>
        /// <returns>True or false</returns>
        [Obfuscation(Exclude = true)]
        internal bool WillBeDuplicateBefore(IncorrectWord p_icwCurIncorrectWord, string p_strNewWord)
        {
            // Reset first so that every false return leaves the word unflagged.
            p_icwCurIncorrectWord.m_bIsDuplicate = false;

            if ((this.spellChecker.IgnoreWord & IgnoreWordSettings.Duplicated) == IgnoreWordSettings.Duplicated)
            {
                return false;
            }

            // The line from GetLineAt stands in for the sentence; word offsets are taken relative
            // to its Index.
            Match mSentence = this.GetLineAt(p_icwCurIncorrectWord.Start);
            int iSentenceStart = mSentence.Index;
            string strSentenceText = mSentence.Value;         

            MatchCollection mWords = this.wordRegex.Matches(strSentenceText);

            for (int i = 1; i < mWords.Count; i++)
            {
                Match c = mWords[i];
                Match p = mWords[i - 1];

                if (c.Index == (p_icwCurIncorrectWord.Start - iSentenceStart))
                {
                    if (p.Value.ToLower() == p_strNewWord.ToLower())
                    {
                        int iP = p.Index + p.Length;
                        string strBetween = strSentenceText.Substring(iP, c.Index - iP);

                        if (!this.nonWhitespaceRegex.IsMatch(strBetween))
                        {
                            p_icwCurIncorrectWord.m_bIsDuplicate = true;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the misspelled object with this item's caption. A correct non-duplicate goes
        /// through RemoveWordWithReason, while an incorrect word or a duplicate is kept as ignored.
        /// </summary>
        private void ChangeMisspelledWord()  // replace misspelled word
        {
            this.newWord = this.Text;

            object oBodyText = this.obteZoHelper.GetTextParts(this.obteZo);
            object oParagraphs = this.obteZoHelper.GetTextPartItem(oBodyText);
            object oParagraphText = this.obteZoHelper.GetMisspelledWords(oParagraphs);

            // Any handler that makes the raise call return true cancels the replacement entirely.
            if (!this.spellChecker.TXSpell.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.misspelledWord, oParagraphs, ChangeType.Replace)))
            {
                int iVersion = this.obteZoHelper.GetVersion();
                bool bVersion17 = (iVersion == 17);

                // The non-short-circuit | means WillBeDuplicate runs even when GetVersion returns
                // 17, which resets or sets the duplicate flag on that path too.
                if (!this.WillBeDuplicate(this.misspelledWord, this.newWord) | bVersion17)
                {
                    IncorrectWord iwWord = new IncorrectWord();
                    iwWord.m_strText = this.newWord;

                    // The misspelled object is passed to IsCorrectWord only when GetVersion
                    // returns 20 or more; older versions get null.
                    if (Helper.IsCorrectWord(this.spellChecker.TXSpell, iwWord, this.obteZoHelper, this.spellChecker.Dictionaries, (iVersion >= 20) ? this.misspelledWord : null) | bVersion17)
                    {
                        this.obteZoHelper.RemoveWordWithReason(oParagraphText, this.misspelledWord, this.newWord);
                    }
                    else
                    {
                        this.obteZoHelper.IgnoreWord(oParagraphText, this.misspelledWord, this.newWord);
                    }
                }
                else
                {
                    // A duplicate replacement is kept as a misspelled entry but explicitly marked
                    // not ignored.
                    this.obteZoHelper.IgnoreWord(oParagraphText, this.misspelledWord, this.newWord);
                    this.obteZoHelper.SetIsIgnored(this.misspelledWord, false);
                }
            }
        }

        private void ChangeIncorrectWord() // replace incorrect word
        {
            this.newWord = this.Text;

            // changedText is built before the event so handlers see the result; sourceText changes
            // only if the event is not cancelled.
            this.changedText = this.sourceText.Substring(0, this.incorrectWord.Start) + newWord +
                this.sourceText.Substring(this.incorrectWord.Start + this.incorrectWord.Length);

            if (!this.spellChecker.TXSpell.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.incorrectWord, ChangeType.Replace)))
            {
                this.sourceText = this.sourceText.Substring(0, this.incorrectWord.Start) + newWord +
                    this.sourceText.Substring(this.incorrectWord.Start + this.incorrectWord.Length);

                // The spell checker's last-checked text is updated along with sourceText so both
                // describe the same edited text.
                this.spellChecker.lastCheckedText = this.sourceText;
                this.incorrectWord.m_bIsDuplicate = this.WillBeDuplicateBefore(this.incorrectWord, this.newWord);

                // Duplicates and other words go through different IncorrectWords replacement
                // calls, so the duplicate check must run before choosing.
                if (this.incorrectWord.m_bIsDuplicate)
                {
                    this.spellChecker.IncorrectWords.ReplaceTextIfPresent(this.incorrectWord, this.newWord);
                }
                else
                {
                    this.spellChecker.IncorrectWords.ReplaceWordText(this.incorrectWord, this.newWord);
                }

                // Every sibling item, this one included, gets the new text, because their word
                // offsets refer to it.
                foreach (MenuItem i in this.menuItems)
                {
                    i.sourceText = this.sourceText;
                }
            }
        }

        /// <summary>
        /// Deletes the misspelled word by selecting it, plus one adjacent whitespace character
        /// where present, and setting the selection text to empty. Ignored flags are saved before
        /// the edit and restored after it.
        /// </summary>
        private void DeleteMisspelledWord()
        {
            this.newWord = "";

            int iStart = this.obteZoHelper.GetMisspelledStart(this.misspelledWord);
            int iLength = this.obteZoHelper.GetMisspelledLength(this.misspelledWord);

            object oBodyText = this.obteZoHelper.GetTextParts(this.obteZo);
            object oParagraphs = this.obteZoHelper.GetTextPartItem(oBodyText);

            if (!this.spellChecker.TXSpell.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.misspelledWord, oParagraphs, ChangeType.Delete)))
            {
                object oParagraphText = this.obteZoHelper.GetSelection(oParagraphs);
                object oParagraph = this.obteZoHelper.GetParagraphs(oParagraphs);
                object oPara = this.obteZoHelper.GetParagraphAt(oParagraph, (iStart - 1));

                int iParaStart = this.obteZoHelper.GetParagraphStart(oPara);
                int iParaLength = this.obteZoHelper.GetParagraphLength(oPara);

                string strParaText = this.obteZoHelper.GetParagraphText(oPara);

                int iParaNewStart;
                int iParaNewLength;
                // The selection starts at iStart - iParaNewStart, so every branch subtracts at
                // least 1. For a word at paragraph start with iStart 10, length 4 and a following
                // space, the selection is start 9, length 5, taking the trailing space.
                if (iStart == iParaStart)
                {
                    iParaNewStart = 1;
                    if (iParaLength == iLength)
                    {
                        iParaNewLength = 0;
                    }
                    else
                    {
                        string strParaPrefix = strParaText.Substring(iLength, 1);

                        if (this.whitespaceRegex.IsMatch(strParaPrefix))
                        {
                            iParaNewLength = 1;
                        }
                        else
                        {
                            iParaNewLength = 0;
                        }
                    }
                }
                else
                {
                    // Mid-paragraph, the character before the word is checked. With iStart 15,
                    // iParaStart 10 and length 3, a space at paragraph offset 4 gives a selection
                    // of start 13, length 4, taking the leading space.
                    string strParaPrefix = strParaText.Substring(iStart - iParaStart - 1, 1);

                    // When GetVersion returns more than 17, a word flagged as a duplicate also
                    // takes the preceding character, just as a whitespace prefix does.
                    if ((this.obteZoHelper.GetVersion() > 17 && this.obteZoHelper.GetIsDuplicate(this.misspelledWord)) || this.whitespaceRegex.IsMatch(strParaPrefix))
                    {
                        iParaNewStart = 2;
                        iParaNewLength = 1;
                    }
                    else
                    {
                        iParaNewStart = 1;
                        iParaNewLength = 0;
                    }
                }

                // The snapshot must be taken before the selection text changes, because the edit
                // can rebuild the misspelled-word collections and lose their ignored flags.
                this.SaveEntries();

                this.obteZoHelper.SetSelectionStart(oParagraphText, iStart - iParaNewStart);
                this.obteZoHelper.SetSelectionLength(oParagraphText, iLength + iParaNewLength);
                this.obteZoHelper.SetSelectionText(oParagraphText, "");
                // The selection length is set back to 0 after the empty text is written, so no
                // text stays selected.
                this.obteZoHelper.SetSelectionLength(oParagraphText, 0);

                this.RestoreSavedEntries();
            }
        }

        /// <summary>
        /// Deletes the incorrect word from sourceText, widening the range by one neighbouring
        /// whitespace character. For "foo bar baz", "bar" at Start 4 becomes Start 3, Length 4,
        /// giving "foo baz".
        /// </summary>
        private void DeleteIncorrectWord()
        {
            Match mSentence = this.GetLineAt(this.incorrectWord.Start);

            int iSentenceStart = mSentence.Index;
            int iSentenceLength = mSentence.Length;

            int iOStart = 0;
            int iOLength = 0;

            // At line start the following character is absorbed instead, so "bar baz" with "bar"
            // at 0 becomes Length 4 and gives "baz". A word filling the whole line takes nothing
            // extra.
            if (this.incorrectWord.Start == iSentenceStart)
            {
                if ((iSentenceLength != this.incorrectWord.Length))
                {
                    iOStart = 0;
                    iOLength = 0;

                    string strSentencePre = this.sourceText.Substring(this.incorrectWord.Start + this.incorrectWord.Length, 1);

                    if (this.whitespaceRegex.IsMatch(strSentencePre))
                    {
                        iOStart = 0;
                        iOLength = 1;
                    }
                }
            }
            else
            {
                string strSentencePre = this.sourceText.Substring(this.incorrectWord.Start - 1, 1);

                // A duplicate word always takes the preceding character, even when that character
                // is not whitespace.
                if (this.incorrectWord.IsDuplicate || this.whitespaceRegex.IsMatch(strSentencePre))
                {
                    iOStart = 1;
                    iOLength = 0;
                }
            }

            // Start and Length are widened on the word itself so the event handlers see the range
            // that will really be removed.
            this.incorrectWord.m_iStart = this.incorrectWord.m_iStart - iOStart;
            this.incorrectWord.m_iLength = this.incorrectWord.m_iLength + (iOLength + iOStart);

            this.changedText = this.sourceText.Substring(0, this.incorrectWord.Start) +
                this.sourceText.Substring(this.incorrectWord.Start + this.incorrectWord.Length);

            if (!this.spellChecker.TXSpell.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.incorrectWord, ChangeType.Delete)))
            {
                this.spellChecker.IncorrectWords.RemoveWord(this.incorrectWord);

                // Later words are shifted left by the widened length, so their starts stay valid
                // in the shortened text.
                int iSubtract = this.incorrectWord.Length;

                for (int i = this.incorrectWord.m_iIndex; i < this.spellChecker.IncorrectWords.Count; i++)
                {
                    IncorrectWord wCur = this.spellChecker.IncorrectWords[i];
                    wCur.m_iStart = wCur.m_iStart - iSubtract;
                }

                this.spellChecker.lastCheckedText = this.sourceText = this.changedText;

                foreach (MenuItem i in this.menuItems)
                {
                    i.sourceText = this.changedText;
                }
            }
            else
            {
                // If the change is cancelled, the widening is undone so the word keeps its
                // original Start and Length.
                this.incorrectWord.m_iStart = this.incorrectWord.m_iStart + iOStart;
                this.incorrectWord.m_iLength = this.incorrectWord.m_iLength - (iOLength + iOStart);
            }
        }

        private void IgnoreMisspelledWord()
        {
            object oBodyText = this.obteZoHelper.GetTextParts(this.obteZo);
            object oParagraphs = this.obteZoHelper.GetTextPartItem(oBodyText);

            if (!this.spellChecker.TXSpell.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.misspelledWord, oParagraphs, ChangeType.Ignore)))
            {
                // When GetVersion returns more than 17, the word is only flagged as ignored;
                // otherwise it is removed from the paragraph's misspelled-word collection.
                if (this.obteZoHelper.GetVersion() > 17)
                {
                    this.obteZoHelper.SetIsIgnored(this.misspelledWord, true);
                }
                else
                {
                    object oBody = this.obteZoHelper.GetMisspelledWords(oParagraphs);
                    this.obteZoHelper.RemoveWord(oBody, this.misspelledWord);
                }
            }
        }

        private void IgnoreIncorrectWord() // ignore once
        {
            this.newWord = "";
            this.changedText = this.sourceText;

            // Ignoring once only takes the word off IncorrectWords; sourceText is left unchanged.
            if (!this.spellChecker.TXSpell.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.incorrectWord, ChangeType.Ignore)))
            {
                this.spellChecker.IncorrectWords.RemoveWord(this.incorrectWord);
            }
        }

        /// <summary>
        /// Ignores every misspelled word in all text parts whose text equals this word, raising the
        /// changing event once for each match.
        /// </summary>
        private void IgnoreAllMisspelledWords()
        {
            this.newWord = "";
            this.changedText = this.sourceText;
            bool bVersion17 = (this.obteZoHelper.GetVersion() == 17);

            string strMisWord = this.obteZoHelper.GetMisspelledText(this.misspelledWord);

            foreach (object oBodyText in this.obteZoHelper.GetTextParts(this.obteZo))
            {
                foreach (object oMisspelledWord in this.obteZoHelper.GetMisspelledWords(oBodyText))
                {
                    if (this.obteZoHelper.GetMisspelledText(oMisspelledWord) == strMisWord)
                    {
                        // When GetVersion returns 17, matches are removed from their collection
                        // and the duplicate check is skipped.
                        if (bVersion17)
                        {
                            MisspelledWordChangingEventArgs scmwArgs = new MisspelledWordChangingEventArgs(this, oMisspelledWord, oBodyText, ChangeType.Ignore);

                            if (!this.spellChecker.TXSpell.RaiseMisspelledWordChanging(scmwArgs))
                            {
                                object oMisspelledWords = this.obteZoHelper.GetMisspelledWords(oBodyText);
                                this.obteZoHelper.RemoveWord(oMisspelledWords, oMisspelledWord);
                            }
                        }
                        else
                        {
                            // Otherwise a match that repeats the word just before it is left
                            // flagged, so the repetition is still reported.
                            if (!this.WillBeDuplicate(oMisspelledWord, strMisWord))
                            {
                                MisspelledWordChangingEventArgs scmwArgs = new MisspelledWordChangingEventArgs(this, oMisspelledWord, oBodyText, ChangeType.Ignore);

                                if (!this.spellChecker.TXSpell.RaiseMisspelledWordChanging(scmwArgs))
                                {
                                    this.obteZoHelper.SetIsIgnored(oMisspelledWord, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores every entry in IncorrectWords with the same text, except entries that repeat the
        /// word immediately before them.
        /// </summary>
        private void IgnoreAllIncorrectWords()
        {
            this.newWord = "";
            this.changedText = this.sourceText;
            string strText = this.incorrectWord.Text;

            for (int i = 0; i < this.spellChecker.IncorrectWords.Count; i++)
            {
                if (this.spellChecker.IncorrectWords[i].Text == strText)
                {
                    // incorrectWord is reassigned to each match in turn, so this item no longer
                    // refers to the word it was created for.
                    this.incorrectWord = this.spellChecker.IncorrectWords[i];

                    if (!this.WillBeDuplicateBefore(this.incorrectWord, strText))
                    {
                        if (!this.spellChecker.TXSpell.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.spellChecker.IncorrectWords[i], ChangeType.Ignore)))
                        {
                            // Resets i so that, after the loop's increment, scanning resumes at
                            // the removed word's m_iIndex rather than one past it.
                            i = this.incorrectWord.m_iIndex - 1;
                            this.spellChecker.IncorrectWords.RemoveWord(this.incorrectWord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the word to editable user dictionaries, then ignores all its occurrences so they
        /// stop being flagged.
        /// </summary>
        private void AddMisspelledWordToDictionary() // add to user dictionaries
        {
            string strMisWord = this.obteZoHelper.GetMisspelledText(this.misspelledWord);

            System.Globalization.CultureInfo ciLanguage = null;

            // When GetVersion returns 20 or more and the word has a culture, only dictionaries for
            // that language get the word; otherwise every editable user dictionary does.
            if (this.obteZoHelper.GetVersion() >= 20)
            {
                ciLanguage = this.obteZoHelper.GetCulture(this.misspelledWord);

                if (ciLanguage != null)
                {
                    foreach (UserDictionary ud in
                        Helper.GetLanguageEditableUserDictionaries(this.spellChecker.Dictionaries, ciLanguage))
                    {
                        ud.AddWord(strMisWord);
                    }
                }
                else
                {
                    foreach (Dictionary d in this.spellChecker.Dictionaries)
                    {
                        if ((d as UserDictionary != null) && ((UserDictionary)d).IsEditable)
                        {
                            ((UserDictionary)d).AddWord(strMisWord);
                        }
                }
                }
            }
            else
            {
                foreach (Dictionary d in this.spellChecker.Dictionaries)
                {
                    if ((d as UserDictionary != null) && ((UserDictionary)d).IsEditable)
                    {
                        ((UserDictionary)d).AddWord(strMisWord);
                    }
                }
            }

            this.IgnoreAllMisspelledWords();
        }

        /// <summary>
        /// Adds the word to the editable user dictionaries for the word's language, then ignores
        /// every entry with the same text.
        /// </summary>
        private void AddIncorrectWordToDictionary() // add to user dictionaries
        {
            string strMisWord = this.incorrectWord.Text;
            System.Globalization.CultureInfo ciLanguage = this.incorrectWord.Language;

            foreach (UserDictionary ud in
                Helper.GetLanguageEditableUserDictionaries(this.spellChecker.Dictionaries, this.incorrectWord.Language))
            {
                ud.AddWord(strMisWord);
            }

            this.IgnoreAllIncorrectWords();
        }

        /// <summary>
        /// Bridges the private clicked event to the spell checker's public MenuItemClicked.
        /// </summary>
        private void OnItemClicked(object sender, MenuItemClickedEventArgs e)
        {
            this.spellChecker.RaiseMenuItemClicked(e);
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The clicked event is raised before the action runs, so handlers see the state before
            // any change.
            this.RaiseItemClicked(new MenuItemClickedEventArgs(this));

            // Each type has a misspelled-object path and a text path, chosen by whether
            // misspelledWord is set.
            if (this.itemType == MenuItemType.Suggestion)
            {
                if (this.misspelledWord != null)
                {
                    this.ChangeMisspelledWord();
                }
                else
                {
                    this.ChangeIncorrectWord();
                }
            }
            else if (this.itemType == MenuItemType.Delete)
            {
                if (this.misspelledWord != null)
                {
                    this.DeleteMisspelledWord();
                }
                else
                {
                    this.DeleteIncorrectWord();
                }
            }
            else if (this.itemType == MenuItemType.IgnoreOnce)
            {
                if (this.misspelledWord != null)
                {
                    this.IgnoreMisspelledWord();
                }
                else
                {
                    this.IgnoreIncorrectWord();
                }
            }
            else if (this.itemType == MenuItemType.IgnoreAll)
            {
                if (this.misspelledWord != null)
                {
                    this.IgnoreAllMisspelledWords();
                }
                else
                {
                    this.IgnoreAllIncorrectWords();
                }
            }
            else if (this.itemType == MenuItemType.AddToDictionary)
            {
                if (this.misspelledWord != null)
                {
                    this.AddMisspelledWordToDictionary();
                }
                else
                {
                    this.AddIncorrectWordToDictionary();
                }
            }
        }

        #endregion

        internal delegate void ItemClickedHandler(object sender, MenuItemClickedEventArgs e);
        internal event ItemClickedHandler m_ItemClickedHandler;

        /// <summary>
        /// Invokes the handlers subscribed in the constructors; the null check skips the call when
        /// none remain.
        /// </summary>
        internal void RaiseItemClicked(MenuItemClickedEventArgs e)
        {
            if (this.m_ItemClickedHandler != null)
            {
                m_ItemClickedHandler(this, e);
            }
        }
    }
}
