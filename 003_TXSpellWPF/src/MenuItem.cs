/*
 * Implements one entry of a spell-check context menu that, when clicked, applies a single action
 * to a misspelled word: replace it with the suggestion in Header, delete it, ignore it once,
 * ignore every occurrence, or add it to the user dictionaries. An item works in one of two modes.
 * The first constructor binds it to an IncorrectWord and a plain string, and edits that string and
 * the parent's IncorrectWords list. The second binds it to a misspelled-word object and a document
 * object, and routes every read and edit through the accessor. MenuItemInternalClick first reports
 * the click to the parent checker and then dispatches on Type and on whether m_oMisspelledWord is
 * set. Each action raises a Changing event on spellEngine first, and a true result cancels the
 * edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Reflection;

using static NorvoZo.Proofing.TXSpell;
using NorvoZo.Proofing;
using App.SpellCheckUi;

namespace NorvoZo.WPF.Proofing
{
    /// <summary>
    /// Represents a menu item.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
        #region Members
        /// <summary>
        /// Compared with the accessor's GetVersion(). An exact match selects the complex-script
        /// branches, and some actions test for a version strictly greater than it.
        /// </summary>
        private const int ComplexScriptMode = 17;
        /// <summary>
        /// Versions at or above this pass the misspelled object to IsCorrectWord and look up its
        /// culture before adding to the dictionaries.
        /// </summary>
        private const int MultiLanguageMode = 20;

        /// <summary>
        /// Splits text into lines, each with its terminator; \r\n is tried before a lone \n or \r,
        /// and the last alternative takes a final line with no terminator. For "ab\r\ncd" it yields
        /// "ab\r\n" at 0, "cd" at 4 and an empty match at 6, which can never contain a position.
        /// </summary>
        Regex m_rxParagraphSplit = new Regex(@"(.*\r\n)|(.*\n)|(.*\r)|(.*$)"),
        m_rxWhitespace = new Regex(@"\s"),
        m_rxSplitWord = new Regex(@"\w+");

        /// <summary>
        /// Holds a snapshot of ignored flags. SaveIgnoredStates fills it and RestoreIgnoredStates
        /// reads it around a deletion in the editor.
        /// </summary>
        List<WordSpan> m_lstTextChanges = new List<WordSpan>();
        MenuItemType m_mitType;
        IncorrectWord m_iwIncorrectWord;
        /// <summary>
        /// Holds the plain text that IncorrectWord offsets refer to. After an applied edit, the
        /// sibling items are updated so their offsets stay valid.
        /// </summary>
        internal string originalText = null;
        /// <summary>
        /// Set to the Header text for a suggestion and to "" for delete and ignore actions.
        /// </summary>
        string m_strNewTextValue = null;
        TXSpellChecker m_txsParent = null;
        object m_oMisspelledWord;
        object m_oObteZo;
        LanguageDetection.ObteZoAccessor m_ozaAccessor;
        /// <summary>
        /// Holds the text as it would look after the change. It is computed before the Changing
        /// event is raised.
        /// </summary>
        private string m_strChangedText;
        /// <summary>
        /// Lists the items built for the same word; every one of them gets the edited text once a
        /// plain-text change is applied.
        /// </summary>
        internal List<MenuItem> siblingItems;
        #endregion

        //<summary>
        //Constructor.
        //</summary>
        internal MenuItem(MenuItemType p_mitType, 
            IncorrectWord p_iwIncorrectWord, 
            string p_strSourceText, 
            TXSpellChecker p_txsParent,
            List<MenuItem> p_lstMenuItems)
        {
            // In plain-text mode m_oMisspelledWord stays null, so the click dispatcher picks the
            // IncorrectWord handlers.
            m_mitType = p_mitType;
            m_iwIncorrectWord = p_iwIncorrectWord;
            originalText = p_strSourceText;
            m_txsParent = p_txsParent;

            this.siblingItems = p_lstMenuItems;

            // Click runs the dispatcher, and the internal event forwards each click to the parent
            // checker.
            this.Click += new RoutedEventHandler(this.MenuItemInternalClick);
            this.m_ItemClickedHandler += new ItemClickedHandler(this.OnMenuItemInternalClicked);
        }

        /// <summary>
        /// Editor-mode constructor. originalText, m_iwIncorrectWord and siblingItems stay null, and
        /// every action goes through p_ozaAccessor on p_oObteZo.
        /// </summary>
        internal MenuItem(MenuItemType p_mitType, 
            object p_oMisspelledWord,
            object p_oObteZo,
            TXSpellChecker p_txsParent, LanguageDetection.ObteZoAccessor p_ozaAccessor)
        {
            m_mitType = p_mitType;
            m_oMisspelledWord = p_oMisspelledWord;
            m_oObteZo = p_oObteZo;
            m_txsParent = p_txsParent;

            this.m_ozaAccessor = p_ozaAccessor;

            this.Click += new RoutedEventHandler(MenuItemInternalClick);
            this.m_ItemClickedHandler += new ItemClickedHandler(this.OnMenuItemInternalClicked);
        }

        /// <summary>
        /// Gets the type of the menu item.
        /// </summary>
        public MenuItemType Type
        {
            get { return m_mitType; }
        }

        /// <summary>
        /// Gets or sets the new word.
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string NewWord
        {
            get { return m_strNewTextValue; }
            set { m_strNewTextValue = value; }
        }

        /// <summary>
        /// Gets the new text.
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string ChangedText
        {
            get { return m_strChangedText; }
        }

        /// <summary>
        /// Gets the text of this menu item.
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal string SourceText
        {
            get { return originalText; }
        }
        #region Internal data handling

        /// <summary>
        /// Returns the line whose half-open range [Index, Index + Length) holds the position, or
        /// null when none does. In "ab\r\ncd", position 5 gives "cd" at 4, and position 2 (the \r)
        /// still belongs to "ab\r\n".
        /// </summary>
        private Match MatchText(int p_nPos)
        {
            foreach(Match currMatch in this.m_rxParagraphSplit.Matches(originalText))
            {
                if(currMatch.Index <= p_nPos && (currMatch.Index + currMatch.Length) > p_nPos)
                    return currMatch;
            }

            return null;
        }

        /// <summary>
        /// Reapplies the saved IsIgnored flags after an edit. Text parts are walked in order with a
        /// paragraph counter, and for each paragraph the saved spans with that ParagraphIndex are
        /// matched to the misspelled entry at their Start. A flag is only copied when the entry's
        /// start and text both still equal the saved ones.
        /// </summary>
        private void RestoreIgnoredStates()
        {
            this.m_lstTextChanges.Sort();

            // Nothing was saved, so the document is not walked at all.
            if(this.m_lstTextChanges.Count > 0)
            {
                int nParagraphCounter = 0;
                int nStartingCounter = 0;

                foreach(object currText in this.m_ozaAccessor.GetTextParts(this.m_oObteZo))
                {
                    ICollection currChars = this.m_ozaAccessor.GetMisspelledWords(currText);

                    if(currChars.Count > 0)
                    {
                        // The scan resumes at nStartingCounter. When a span from another paragraph
                        // is met, its index is stored and the loop breaks, so the next paragraph
                        // continues from there; this relies on the sorted list grouping spans by
                        // paragraph.
                        for(int i = nStartingCounter; i < this.m_lstTextChanges.Count; i++)
                        {
                            WordSpan curChange = this.m_lstTextChanges[i];

                            if(curChange.ParagraphIndex == nParagraphCounter)
                            {
                                object oTextAttributes = this.m_ozaAccessor.GetItemAt(currChars, curChange.Start);

                                if(oTextAttributes != null &&
                                    this.m_ozaAccessor.GetMisspelledStart(oTextAttributes) == curChange.Start &&
                                    this.m_ozaAccessor.GetMisspelledText(oTextAttributes) == curChange.Text)
                                    this.m_ozaAccessor.SetIsIgnored(oTextAttributes, curChange.IsIgnored);
                            }
                            else
                            {
                                nStartingCounter = i;
                                break;
                            }
                        }
                    }

                    // The counter advances for every text part, including those with no misspelled
                    // words, so it stays aligned with the ParagraphIndex values stored by
                    // SaveIgnoredStates.
                    nParagraphCounter++;
                }
            }
        }
        /// <summary>
        /// Records, per text part, each entry the accessor reports as ignored: its paragraph index,
        /// start, text and IsIgnored flag. Any earlier snapshot is cleared first.
        /// </summary>
        private void SaveIgnoredStates()
        {
            ICollection colText = this.m_ozaAccessor.GetTextParts(this.m_oObteZo);

            int nParagraphCounter = 0;
            this.m_lstTextChanges.Clear();

            foreach(object oText in colText)
            {
                ICollection colChars = this.m_ozaAccessor.GetMisspelledWords(oText);

                int nCollectionCount;
                if((nCollectionCount = this.m_ozaAccessor.GetIgnoredCount(colChars)) > 0)
                {
                    int nCurPos = 0;

                    for(int i = 0; i < nCollectionCount; i++)
                    {
                        // Each lookup starts from nCurPos, which is moved past the end of the
                        // previous item. For an item at 3 with length 5, the next search starts at
                        // 8.
                        object oTextAttrbutes = this.m_ozaAccessor.GetIgnoredItem(colChars, nCurPos);

                        int nPos = this.m_ozaAccessor.GetMisspelledStart(oTextAttrbutes);
                        int nLength = this.m_ozaAccessor.GetMisspelledLength(oTextAttrbutes);
                        string strText = this.m_ozaAccessor.GetMisspelledText(oTextAttrbutes);

                        WordSpan currChanges = new WordSpan(nParagraphCounter, nPos, strText);
                        currChanges.IsIgnored = this.m_ozaAccessor.GetIsIgnored(oTextAttrbutes);

                        this.m_lstTextChanges.Add(currChanges);

                        nCurPos = nPos + nLength;
                    }
                }

                nParagraphCounter++;
            }
        }
        /// <summary>
        /// Checks if a word repeats itself. Returns true if an incorrect word is a duplicate (a correction to this 
        /// word would result in a duplicate word) by performing ComplexScript specific actions.
        /// </summary>
        /// <param name="p_oMisspelledWord">Object that represents the misspelled word.</param>
        /// <param name="p_strNewWord">Correction to the misspelled word to check.</param>
        /// <returns>True if the misspelled word will be a duplicate word with the new word; otherwise false.</returns>
        [Obfuscation(Exclude = true)]
        internal bool WillBeDuplicate(object p_oMisspelledWord, string p_strNewWord)
        {
            // Decides whether replacing the misspelled word with p_strNewWord would make it repeat
            // the word just before it in the same paragraph. Outside complex-script mode, the
            // object's duplicate flag is also set to the result.
            bool bComplex = this.m_ozaAccessor.GetVersion() == ComplexScriptMode;

            //Clear error context for the current incorrect word.
            if(!bComplex)
                this.m_ozaAccessor.SetIsDuplicate(p_oMisspelledWord, false);

            //Check if the requested check for duplicates is denied.
            if((this.m_txsParent.IgnoreWord & IgnoreWordSettings.Duplicated) == IgnoreWordSettings.Duplicated)
                return false;

            //Get global data.
            ICollection colRoot = this.m_ozaAccessor.GetTextParts(this.m_oObteZo);
            // Only the single item returned by GetTextPartItem is searched, not every text part.
            object oRootText = this.m_ozaAccessor.GetTextPartItem(colRoot);
            object oParagraphs = this.m_ozaAccessor.GetParagraphs(oRootText);
            int nStartPos = this.m_ozaAccessor.GetMisspelledStart(p_oMisspelledWord);

            //Get text attributes only for the paragraph the misspelled word is contained.
            object oParagraph = this.m_ozaAccessor.GetParagraphAt(oParagraphs, nStartPos - 1);

            // Used to turn the word's document start into an offset inside the paragraph text.
            int nPos = this.m_ozaAccessor.GetParagraphStart(oParagraph);

            //Get the text inside the text attributes.
            string strPosParagraph = this.m_ozaAccessor.GetParagraphText(oParagraph);

            MatchCollection wordMatches = this.m_rxSplitWord.Matches(strPosParagraph);
            // Starts at 1 because the first word has no predecessor. Only the word before the
            // target is compared, case-insensitively. For paragraph "the teh cat" with "teh" at
            // offset 4 and new word "the", word 1 sits at 4 and word 0 equals "the", so the result
            // is true.
            for(int i = 1; i < wordMatches.Count; i++)
            {
                Match match = wordMatches[i];

                //Check for each match the index and with it the word. If a correction of a misspelled word would result in a word 
                //that is contained in the words list an error context would be created by applying a correction on
                //the incorrect word.
                if(match.Index == nStartPos - nPos && wordMatches[i - 1].Value.ToLower() == p_strNewWord.ToLower())
                {
                    if(!bComplex)
                        this.m_ozaAccessor.SetIsDuplicate(p_oMisspelledWord, true);

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Checks if a word repeats itself. Returns true if an incorrect word is a duplicate (a correction to this 
        /// word results in a duplicate word).
        /// </summary>
        /// <param name="p_icwCurIncorrectWord">Incorrect (misspelled) word.</param>
        /// <param name="p_strNewWord">Correction to the misspelled word to check.</param>
        /// <returns>True if the misspelled word will be a duplicate word with the new word; otherwise false.</returns>
        [Obfuscation(Exclude = true)]
        internal bool WillBeDuplicateBefore(IncorrectWord p_icwCurIncorrectWord, string p_strNewWord)
        {
            // Plain-text version of WillBeDuplicate. It works on the line found by MatchText and
            // always resets m_bIsDuplicate before deciding.
            p_icwCurIncorrectWord.m_bIsDuplicate = false;

            //Check if the requested check for duplicates is denied.
            if((this.m_txsParent.IgnoreWord & IgnoreWordSettings.Duplicated) == IgnoreWordSettings.Duplicated)
                return false;

            //Find the paragraph where the incorrect work is contained.
            Match currMatch = this.MatchText(p_icwCurIncorrectWord.Start);

            // The line's start turns IncorrectWord.Start into an offset within the line, which is
            // what the word matches index against.
            int nParagraphStart = currMatch.Index;
            string strParagraph = currMatch.Value;

            //Build a list with each word the paragraph contains.
            MatchCollection wordMatches = this.m_rxSplitWord.Matches(strParagraph);

            for(int i = 1; i < wordMatches.Count; i++)
            {
                //Check for each match the index and with it the word. If a correction of a misspelled word would result in a word 
                //that is contained in the words list an error context would be created by applying a correction on
                //the incorrect word.
                Match currWord = wordMatches[i];
                // For "go go" with the second word at Start 3, the new word "go" matches word 0
                // while word 1 sits at offset 3, so the word is flagged.
                if(currWord.Index == p_icwCurIncorrectWord.Start - nParagraphStart && wordMatches[i - 1].Value.ToLower() == p_strNewWord.ToLower())
                {
                    p_icwCurIncorrectWord.m_bIsDuplicate = true;
                    return true;
                }
            }

            return false;
        }

        private void ChangeMisspelledWordClickHandler()
        {
            // The suggestion is the Header text, which is why Header must hold a string for
            // Suggestion items.
            this.m_strNewTextValue = (string)this.Header;

            ICollection colText = this.m_ozaAccessor.GetTextParts(this.m_oObteZo);
            object oText = this.m_ozaAccessor.GetTextPartItem(colText);
            ICollection colTextAttributes = this.m_ozaAccessor.GetMisspelledWords(oText);

            // The edit goes ahead only when no handler cancels it (the call returns false).
            if(!this.m_txsParent.spellEngine.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.m_oMisspelledWord, oText, ChangeType.Replace)))
            {
                int nVersion = this.m_ozaAccessor.GetVersion();
                bool bComplex = nVersion == ComplexScriptMode;

                // WillBeDuplicate runs before the complex-script test, so it is evaluated in every
                // mode; only outside complex-script mode does a duplicate divert to IgnoreWord and
                // clear the ignored flag.
                if(this.WillBeDuplicate(this.m_oMisspelledWord, this.m_strNewTextValue) && !bComplex)
                {
                    this.m_ozaAccessor.IgnoreWord(colTextAttributes, this.m_oMisspelledWord, this.m_strNewTextValue);
                    this.m_ozaAccessor.SetIsIgnored(this.m_oMisspelledWord, false);
                }
                else
                {
                    //On complex script don't check the 'WillBeDuplicate' condition since he should change the spelling anyway and
                    //fire the SpellingErrorContextEvent event for the right word.
                    IncorrectWord iw = new IncorrectWord();
                    iw.m_strText = this.m_strNewTextValue;

                    // Checks whether the replacement is itself spelled correctly. From
                    // MultiLanguageMode on, the misspelled object is passed too, else null.
                    bool bIsCorrectWord = Helper.IsCorrectWord(this.m_txsParent.spellEngine, iw, this.m_ozaAccessor, this.m_txsParent.Dictionaries, (nVersion >= MultiLanguageMode ? this.m_oMisspelledWord : null));

                    // A correct replacement, or any replacement in complex-script mode, goes
                    // through RemoveWordWithReason; a still-misspelled one goes through IgnoreWord
                    // with the new text.
                    if(bIsCorrectWord || bComplex)
                        this.m_ozaAccessor.RemoveWordWithReason(colTextAttributes, this.m_oMisspelledWord, this.m_strNewTextValue);
                    else
                        this.m_ozaAccessor.IgnoreWord(colTextAttributes, this.m_oMisspelledWord, this.m_strNewTextValue);
                }
            }
        }
        private void ChangeIncorrectWordClickHandler()
        {
            this.m_strNewTextValue = (string)this.Header;

            this.m_strChangedText = this.originalText.Substring(0, this.m_iwIncorrectWord.Start) + this.m_strNewTextValue + this.originalText.Substring(this.m_iwIncorrectWord.Start + this.m_iwIncorrectWord.Length);

            if(!this.m_txsParent.spellEngine.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.m_iwIncorrectWord, ChangeType.Replace)))
            {
                // The same splice is stored as the item's text and as the parent's
                // lastCheckedText, so both show the replacement.
                this.m_txsParent.lastCheckedText = this.originalText = this.originalText.Substring(0, this.m_iwIncorrectWord.Start) + this.m_strNewTextValue + this.originalText.Substring(this.m_iwIncorrectWord.Start + this.m_iwIncorrectWord.Length);
                // Runs against the updated text, where the new word now sits at Start, so it flags
                // the case where the previous word equals it.
                this.m_iwIncorrectWord.m_bIsDuplicate = WillBeDuplicateBefore(this.m_iwIncorrectWord, this.m_strNewTextValue);

                if(this.m_iwIncorrectWord.m_bIsDuplicate)
                    this.m_txsParent.IncorrectWords.ReplaceTextIfPresent(this.m_iwIncorrectWord, this.m_strNewTextValue);
                else
                    this.m_txsParent.IncorrectWords.ReplaceWordText(this.m_iwIncorrectWord, this.m_strNewTextValue);

                // Keeps every item of this menu on the same text, so a later click on a sibling
                // uses valid offsets.
                foreach(MenuItem miCurMenuItem in this.siblingItems)
                    miCurMenuItem.originalText = this.originalText;
            }
        }

        /// <summary>
        /// Deletes the misspelled word through the editor selection, widening it by one
        /// neighbouring whitespace character so that no double space or leading space remains.
        /// </summary>
        private void DeleteClickHandler()
        {
            this.m_strNewTextValue = "";

            int nPos = this.m_ozaAccessor.GetMisspelledStart(this.m_oMisspelledWord);
            int nMisspelledLength = this.m_ozaAccessor.GetMisspelledLength(this.m_oMisspelledWord);

            ICollection colText = this.m_ozaAccessor.GetTextParts(this.m_oObteZo);
            object oText = this.m_ozaAccessor.GetTextPartItem(colText);

            if(!this.m_txsParent.spellEngine.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.m_oMisspelledWord, oText, ChangeType.Delete)))
            {
                object oCurrentError = this.m_ozaAccessor.GetSelection(oText);
                object colTextAttributes = this.m_ozaAccessor.GetParagraphs(oText);

                // The paragraph is looked up at nPos - 1, as WillBeDuplicate does, and its start,
                // length and text decide how far the selection widens.
                object oTextAttributes = this.m_ozaAccessor.GetParagraphAt(colTextAttributes, nPos - 1);

                int nPosAttribute = this.m_ozaAccessor.GetParagraphStart(oTextAttributes);
                int nLengthAttr = this.m_ozaAccessor.GetParagraphLength(oTextAttributes);
                string strTextAttribute = this.m_ozaAccessor.GetParagraphText(oTextAttributes);

                int nPosDiff, nLengthDiff;

                // The word opens the paragraph, so the selection starts one below nPos. It takes
                // one trailing whitespace character only when the word does not fill the paragraph
                // and the next character is whitespace.
                if(nPos == nPosAttribute)
                {
                    nPosDiff = 1;

                    if(nLengthAttr == nMisspelledLength)
                        nLengthDiff = 0;
                    else
                    {
                        string strNextChar = strTextAttribute.Substring(nMisspelledLength, 1);

                        if(this.m_rxWhitespace.IsMatch(strNextChar))
                            nLengthDiff = 1;
                        else
                            nLengthDiff = 0;
                    }
                }
                else
                {
                    // This is the character just before the word, at offset nPos - nPosAttribute -
                    // 1 in the paragraph text.
                    string strChar = strTextAttribute.Substring(nPos - nPosAttribute - 1, 1);

                    // && binds before ||, so the selection widens when the character before is
                    // whitespace, or when the version is above ComplexScriptMode and the word is
                    // flagged duplicate. For paragraph "a bcd e" with "bcd" at offset 2, the space
                    // at offset 1 gives start nPos - 2 and length 4.
                    if(this.m_ozaAccessor.GetVersion() > ComplexScriptMode && this.m_ozaAccessor.GetIsDuplicate(this.m_oMisspelledWord) ||
                        this.m_rxWhitespace.IsMatch(strChar))
                    {
                        nPosDiff = 2;
                        nLengthDiff = 1;
                    }
                    else
                    {
                        nPosDiff = 1;
                        nLengthDiff = 0;
                    }
                }

                // The ignored flags are captured before the selection text is replaced and put
                // back afterwards for entries whose start and text still match.
                this.SaveIgnoredStates();

                this.m_ozaAccessor.SetSelectionStart(oCurrentError, nPos - nPosDiff);
                this.m_ozaAccessor.SetSelectionLength(oCurrentError, nMisspelledLength + nLengthDiff);

                this.m_ozaAccessor.SetSelectionText(oCurrentError, "");

                // Collapses the selection to zero length once the text is removed.
                this.m_ozaAccessor.SetSelectionLength(oCurrentError, 0);

                this.RestoreIgnoredStates();
            }
        }
        /// <summary>
        /// Plain-text delete. It widens the IncorrectWord span by one whitespace character, builds
        /// the resulting text, and applies it only if not cancelled.
        /// </summary>
        private void DeleteIncorrectClickHandler()
        {
            Match currMatch = this.MatchText(this.m_iwIncorrectWord.Start);
            int nMatchStart = currMatch.Index;
            int nMatchLength = currMatch.Length;

            int nPosDiff = 0, nLengthDiff = 0;

            // At line start, one trailing whitespace character is taken when the word does not
            // fill the line. The match includes the line terminator, and a newline counts as
            // whitespace here too.
            if(this.m_iwIncorrectWord.Start == nMatchStart)
            {
                if(nMatchLength != this.m_iwIncorrectWord.Length)
                {
                    nPosDiff = 0;
                    nLengthDiff = 0;

                    string strChar = this.originalText.Substring(this.m_iwIncorrectWord.Start + this.m_iwIncorrectWord.Length, 1);
                    if(this.m_rxWhitespace.IsMatch(strChar))
                    {
                        nPosDiff = 0;
                        nLengthDiff = 1;
                    }
                }
            }
            else
            {
                string strChar = this.originalText.Substring(this.m_iwIncorrectWord.Start - 1, 1);
                // Mid-line, the character before the word is taken when the word is a duplicate or
                // that character is whitespace.
                if(this.m_iwIncorrectWord.IsDuplicate || this.m_rxWhitespace.IsMatch(strChar))
                {
                    nPosDiff = 1;
                    nLengthDiff = 0;
                }
            }

            // The span is widened in place; length grows by nPosDiff as well because the start
            // moved back. For "a bcd e" with Start 2 and Length 3, the span becomes Start 1,
            // Length 4 and ChangedText "a e".
            this.m_iwIncorrectWord.m_iStart -= nPosDiff;
            this.m_iwIncorrectWord.m_iLength += (nLengthDiff + nPosDiff);

            this.m_strChangedText = this.originalText.Substring(0, this.m_iwIncorrectWord.Start) + this.originalText.Substring(this.m_iwIncorrectWord.Start + this.m_iwIncorrectWord.Length);

            if(!this.m_txsParent.spellEngine.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.m_iwIncorrectWord, ChangeType.Delete)))
            {
                // Entries from the removed word's m_iIndex onward have their start moved left by
                // the widened length, so their offsets match the shortened text.
                this.m_txsParent.IncorrectWords.RemoveWord(this.m_iwIncorrectWord);
                int nMinus = this.m_iwIncorrectWord.Length;
                for(int i = this.m_iwIncorrectWord.m_iIndex; i < this.m_txsParent.IncorrectWords.Count; i++)
                    this.m_txsParent.IncorrectWords[i].m_iStart = this.m_txsParent.IncorrectWords[i].m_iStart - nMinus;

                this.m_txsParent.lastCheckedText = this.originalText = this.m_strChangedText;
                foreach(MenuItem miCurItem in this.siblingItems)
                    miCurItem.originalText = this.m_strChangedText;
            }
            else
            {
                // If cancelled, the span is returned to its original start and length, since the
                // widening was applied before the event.
                this.m_iwIncorrectWord.m_iStart = this.m_iwIncorrectWord.m_iStart + nPosDiff;
                this.m_iwIncorrectWord.m_iLength -= (nPosDiff + nLengthDiff);
            }
        }

        /// <summary>
        /// Above ComplexScriptMode the word is only flagged ignored. Otherwise, including the
        /// version equal to ComplexScriptMode, it is removed from its paragraph's misspelled
        /// collection.
        /// </summary>
        private void OmitWordOnceClickHandler()
        {
            ICollection colText = this.m_ozaAccessor.GetTextParts(this.m_oObteZo);
            object oText = this.m_ozaAccessor.GetTextPartItem(colText);

            if(!this.m_txsParent.spellEngine.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, this.m_oMisspelledWord, oText, ChangeType.Ignore)))
            {
                if(this.m_ozaAccessor.GetVersion() > ComplexScriptMode)
                    this.m_ozaAccessor.SetIsIgnored(this.m_oMisspelledWord, true);
                else
                {
                    ICollection colTextAttributes = this.m_ozaAccessor.GetMisspelledWords(oText);

                    this.m_ozaAccessor.RemoveWord(colTextAttributes, this.m_oMisspelledWord);
                }
            }
        }
        private void OmitWordOnceIncorrectClickHandler()
        {
            this.m_strNewTextValue = "";
            // The text is unchanged, so ChangedText equals the current text.
            this.m_strChangedText = this.originalText;

            if(!this.m_txsParent.spellEngine.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.m_iwIncorrectWord, ChangeType.Ignore)))
                this.m_txsParent.IncorrectWords.RemoveWord(this.m_iwIncorrectWord);
        }

        /// <summary>
        /// Ignores every occurrence whose text exactly equals this word (case-sensitive). A
        /// separate Changing event is raised for each occurrence, so handlers can cancel one
        /// occurrence and let the rest proceed.
        /// </summary>
        private void AlwaysOmitClickHandler()
        {
            this.m_strNewTextValue = "";
            this.m_strChangedText = this.originalText;

            bool bComplex = this.m_ozaAccessor.GetVersion() == ComplexScriptMode;
            string strRoot = this.m_ozaAccessor.GetMisspelledText(this.m_oMisspelledWord);

            foreach(object oText in this.m_ozaAccessor.GetTextParts(this.m_oObteZo))
            {
                foreach(object oWord in this.m_ozaAccessor.GetMisspelledWords(oText))
                {
                    string strMisspelledWord = this.m_ozaAccessor.GetMisspelledText(oWord);

                    if(strMisspelledWord == strRoot)
                    {
                        // In complex-script mode matching occurrences are removed from the
                        // collection; otherwise they are flagged ignored.
                        if(bComplex)
                        {
                            if(!this.m_txsParent.spellEngine.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, oWord, oText, ChangeType.Ignore)))
                            {
                                ICollection colTextAttributes = this.m_ozaAccessor.GetMisspelledWords(oText);
                                this.m_ozaAccessor.RemoveWord(colTextAttributes, oWord);
                            }
                        }
                        else
                        {
                            // Passing the word itself as the new word makes WillBeDuplicate true
                            // for a doubled word such as "teh teh", so that occurrence keeps its
                            // error, unless the Duplicated setting is on.
                            if(!this.WillBeDuplicate(oWord, strRoot))
                            {
                                if(!this.m_txsParent.spellEngine.RaiseMisspelledWordChanging(new MisspelledWordChangingEventArgs(this, oWord, oText, ChangeType.Ignore)))
                                    this.m_ozaAccessor.SetIsIgnored(oWord, true);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Plain-text "ignore all". m_iwIncorrectWord is repointed at each matching entry, so after
        /// the loop it refers to the last match checked.
        /// </summary>
        private void AlwaysOmitIncorrectClickHandler()
        {
            this.m_strNewTextValue = "";
            this.m_strChangedText = this.originalText;

            string strTextRoot = this.m_iwIncorrectWord.Text;
            for(int i = 0; i < this.m_txsParent.IncorrectWords.Count; i++)
            {
                if(this.m_txsParent.IncorrectWords[i].Text == strTextRoot)
                {
                    this.m_iwIncorrectWord = this.m_txsParent.IncorrectWords[i];

                    // As in the editor version, an entry that repeats the word before it is left
                    // in the list.
                    if(!this.WillBeDuplicateBefore(this.m_iwIncorrectWord, strTextRoot))
                    {
                        if(!this.m_txsParent.spellEngine.RaiseIncorrectWordChanging(new IncorrectWordChangingEventArgs(this, this.m_txsParent.IncorrectWords[i], ChangeType.Ignore)))
                        {
                            // i is reset to one below the entry's m_iIndex, so after i++ the scan
                            // continues at that index once the entry has been removed.
                            i = this.m_iwIncorrectWord.m_iIndex - 1;
                            this.m_txsParent.IncorrectWords.RemoveWord(this.m_iwIncorrectWord);
                        }
                    }
                }
            }
        }

        private void AddToUserDictionaryClickHandler()
        {
            string strWord = this.m_ozaAccessor.GetMisspelledText(this.m_oMisspelledWord);

            CultureInfo ci = null;
            // The culture is only requested from MultiLanguageMode on. If the version is lower or
            // the culture is null, the word goes to every editable UserDictionary.
            if(this.m_ozaAccessor.GetVersion() >= MultiLanguageMode &&
                (ci = this.m_ozaAccessor.GetCulture(this.m_oMisspelledWord)) != null)
            {
                foreach(UserDictionary curUD in Helper.GetLanguageEditableUserDictionaries(this.m_txsParent.Dictionaries, ci))
                    curUD.AddWord(strWord);
            }
            else
            {
                foreach(Dictionary objDict in this.m_txsParent.Dictionaries)
                    if(objDict is UserDictionary && ((UserDictionary)objDict).IsEditable)
                        ((UserDictionary)objDict).AddWord(strWord);
            }

            // Once the word is in the dictionaries, all its occurrences are cleared through the
            // ignore-all path, which raises its own Changing events.
            this.AlwaysOmitClickHandler();
        }

        private void AddToUserDictionaryIncorrectClickHandler()
        {
            string strWord = this.m_iwIncorrectWord.Text;

            // The choice of dictionaries follows the word's own Language.
            foreach(UserDictionary curUD in Helper.GetLanguageEditableUserDictionaries(this.m_txsParent.Dictionaries, this.m_iwIncorrectWord.Language))
                curUD.AddWord(strWord);

            // Then every matching entry is removed through the plain-text ignore-all path.
            this.AlwaysOmitIncorrectClickHandler();
        }
        #endregion
        #region Event handling
        private void OnMenuItemInternalClicked(object sender, MenuItemClickedEventArgs e)
        {
            // Forwards the click to the parent checker's MenuItemClicked event.
            this.m_txsParent.RaiseMenuItemClicked(e);
        }

        private void MenuItemInternalClick(object sender, EventArgs e)
        {
            // The click is reported before any action runs, so listeners see it even when a
            // Changing handler later cancels the edit.
            RaiseItemClicked(new MenuItemClickedEventArgs(this));

            // The mode is chosen by m_oMisspelledWord: set means editor mode, null means
            // plain-text mode. Types not listed here only raise the click event.
            if(this.m_mitType == MenuItemType.Suggestion)
            {
                if(this.m_oMisspelledWord != null)
                    this.ChangeMisspelledWordClickHandler();
                else
                    this.ChangeIncorrectWordClickHandler();
            }
            else if(this.m_mitType == MenuItemType.Delete)
            {
                if(this.m_oMisspelledWord != null)
                    this.DeleteClickHandler();
                else
                    this.DeleteIncorrectClickHandler();
            }
            else if(this.m_mitType == MenuItemType.IgnoreOnce)
            {
                if(this.m_oMisspelledWord != null)
                    this.OmitWordOnceClickHandler();
                else
                    this.OmitWordOnceIncorrectClickHandler();
            }
            else if(this.m_mitType == MenuItemType.IgnoreAll)
            {
                if(this.m_oMisspelledWord != null)
                    this.AlwaysOmitClickHandler();
                else
                    this.AlwaysOmitIncorrectClickHandler();
            }
            else if(this.m_mitType == MenuItemType.AddToDictionary)
            {
                if(this.m_oMisspelledWord != null)
                    this.AddToUserDictionaryClickHandler();
                else
                    this.AddToUserDictionaryIncorrectClickHandler();
            }
        }

        #region Custom Event Implementation

        /// <summary>
        /// Internal click event. Both constructors subscribe OnMenuItemInternalClicked to it, and
        /// RaiseItemClicked does nothing when no handler is attached.
        /// </summary>
        internal delegate void ItemClickedHandler(object e, MenuItemClickedEventArgs me);
        internal event ItemClickedHandler m_ItemClickedHandler;
        internal void RaiseItemClicked(MenuItemClickedEventArgs me)
        {
            if(this.m_ItemClickedHandler != null)
                this.m_ItemClickedHandler(this, me); //throw the event
        }
        
        #endregion
        #endregion
    }
}
