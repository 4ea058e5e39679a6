using System;
using System.ComponentModel;
using LanguageDetection;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// A typical spelling correction UI consists of controls for:
	/// <list type="bullet">
	/// <item>- Displaying sentences with misspelled words within it.</item>
	/// <item>- Displaying suggestions for a selected misspelled word.</item>
	/// <item>- Allowing to change dictionaries from which the spelling correction uses suggestions.</item>
	/// <item>- Allowing to add a word to dictionaries.</item>
	/// <item>- Allowing to change the selected misspelled word.</item>
	/// <item>- Allowing to change all instances of the selected misspelled word.</item>
	/// <item>- Allowing to delete the selected misspelled word, if only the word is misspelled.</item>
	/// <item>- Allowing to ignore the selected misspelled word.</item>
	/// <item>- Allowing to ignore all instances of the selected misspelled word.</item>
	/// <item>- Allowing to have access to the options of the spelling correction.</item>
	/// <item>- Allowing to undo the last changes.</item>
	/// </list>
	/// This class is a wrapper around the TXSpell class providing properties, methods and events 
	/// needed for an easy implementation of the spelling correction UI.
	/// </summary>
    public sealed class SpellingCorrectionUIProvider
    {
		internal PreviewHandler PreviewPart;
		internal SuggestionsHandler SuggestionsPart;
		internal SuggestionDictionariesHandler DictionariesPart;
		internal CorrectionHandler CorrectionPart;
		internal StateManager StatePart;
		internal TXSpell Spell;
		internal System.Resources.ResourceManager Resources;
		internal System.Text.RegularExpressions.MatchCollection CurrentMatches;
		internal System.Text.RegularExpressions.Regex WhitespacePattern = new System.Text.RegularExpressions.Regex(@"\s");
		/// <summary>
		/// Duplicate checks compare runs of word characters, so punctuation such as an apostrophe
		/// splits a word.
		/// </summary>
		internal System.Text.RegularExpressions.Regex WordPattern = new System.Text.RegularExpressions.Regex(@"\w+");
		internal System.Text.RegularExpressions.Regex NonWhitespacePattern = new System.Text.RegularExpressions.Regex(@"\S");
		/// <summary>
		/// Alternatives are tried in order, so "\r\n" ends a line as one pair before a lone "\n" or
		/// "\r" is considered, and the last alternative takes a final unterminated line. Example:
		/// "ab\r\ncd" yields "ab\r\n" at 0, "cd" at 4 and a zero-length match at 6.
		/// </summary>
		internal System.Text.RegularExpressions.Regex LinePattern = new System.Text.RegularExpressions.Regex(@"(.*\r\n)|(.*\n)|(.*\r)|(.*$)");
		
		internal SpellingCorrectionUIProvider()
		{
			// Creates all handlers, which are bound to each other afterwards.
			CorrectionPart = new CorrectionHandler(this);
			PreviewPart = new PreviewHandler(this);
			SuggestionsPart = new SuggestionsHandler(this);
			DictionariesPart = new SuggestionDictionariesHandler(this);
			StatePart = new StateManager(this);

			// Set up all handler references
			this.ConnectHandlers();
		}
        /// <summary>
        /// Links the TXSpell instance and creates the resource manager.
        /// </summary>
        internal void Initialize(TXSpell p_scTXSpellChecker)
        {
			// Until this runs, Spell and Resources are null. Every action that reaches Spell, and
			// every error message built from Resources, depends on it.
			this.Spell = p_scTXSpellChecker;
			// creates a new resource manager object, which allows the ability
			// to get specific values out of the .resx resource file (e.g. GetString())
			this.Resources = new System.Resources.ResourceManager(typeof(TXSpell));
        }
		/// <summary>
		/// Sets up all references used for state management and event sharing.
		/// </summary>
        private void ConnectHandlers()
        {
			// Runs only after all five handlers exist, because each Bind call copies references
			// from the provider's properties, which would still be null earlier.
			this.CorrectionPart.BindProviders();
			this.PreviewPart.BindSources();
			this.SuggestionsPart.BindSources();
			this.DictionariesPart.BindSources();
			this.StatePart.BindSources();
        }
        
		/// <summary>
		/// Gets the SuggestionsHandler instance.
		/// </summary>
        public SuggestionsHandler SuggestionsHandling
        {
            get
            {
                return SuggestionsPart;
            }
        }

		/// <summary>
		/// Gets the PreviewHandler instance.
		/// </summary>
        public PreviewHandler PreviewHandling
        {
            get
            {
                return PreviewPart;
            }
        }

		/// <summary>
		/// Gets the SuggestionDictionariesHandler instance.
		/// </summary>
        public SuggestionDictionariesHandler SuggestionDictionariesHandling
        {
            get
            {
                return this.DictionariesPart;
            }
        }

		/// <summary>
		/// Gets the CorrectionHandler instance.
		/// </summary>
        public CorrectionHandler CorrectionHandling
        {
            get
            {
                return CorrectionPart;
            }
        }

		/// <summary>
		/// Gets the StateManager instance.
		/// </summary>
        public StateManager StateManaging
        {
            get
            {
                return StatePart;
            }
        }

		/// <summary>
		/// Provides information and access to all actions which implement corrections.
		/// </summary>
		public sealed class CorrectionHandler : INotifyPropertyChanged
        {
			/// <summary>
			/// Each On flag is the current enabled state. Its Notified twin is the value last
			/// announced, so NotifyChangedFlags raises an event only on an actual change.
			/// </summary>
			internal bool AddToDictionaryOn; internal bool AddToDictionaryNotified;
			internal bool ChangeAllOn; internal bool ChangeAllNotified;
			internal bool ChangeOn; internal bool ChangeNotified;
			internal bool DeleteOn; internal bool DeleteNotified;
			internal bool IgnoreAllOn; internal bool IgnoreAllNotified;
			internal bool IgnoreOn; internal bool IgnoreNotified;
			internal bool OptionsOn; internal bool OptionsNotified;
			internal bool UndoEditOn; internal bool UndoEditNotified;

			/// <summary>
			/// Snapshot from CollectWordRecords, replaced on every call and consumed by
			/// RestoreWordRecords.
			/// </summary>
			private System.Collections.Generic.List<SortKey> swcIndexesToSort = new System.Collections.Generic.List<SortKey>();
			/// <summary>
			/// Start positions in TextValue that are shifted on every length change and removed
			/// again after an options re-check.
			/// </summary>
			private System.Collections.Generic.List<int> ignoredStarts = new System.Collections.Generic.List<int>();
			/// <summary>
			/// All three are set before each changing event, so NewWord, SourceText and ChangedText
			/// describe the pending change while it is raised.
			/// </summary>
			private string newWord;
			private string sourceText;
			private string changedText;
			
			private SpellingCorrectionUIProvider m_SCPSpellingCorrectionProvider;
			private StateManager m_SManaging;
			private SuggestionsHandler m_SUIHandling;
			private SuggestionDictionariesHandler m_SDHandling;
			private PreviewHandler m_PHandling;

			/// <summary>
			/// Consturctor.
			/// </summary>
			internal CorrectionHandler(SpellingCorrectionUIProvider p_scpSpellingCorrectionProvider)
			{
				this.m_SCPSpellingCorrectionProvider = p_scpSpellingCorrectionProvider;
			}

			#region Internal
			#region Member functions
			/// <summary>
			/// Sets up all references used for state management and event sharing.
			/// </summary>
			internal void BindProviders()
			{
				this.m_SManaging = this.m_SCPSpellingCorrectionProvider.StateManaging;
				this.m_SUIHandling = this.m_SCPSpellingCorrectionProvider.SuggestionsHandling;
				this.m_SDHandling = this.m_SCPSpellingCorrectionProvider.SuggestionDictionariesHandling;
				this.m_PHandling = this.m_SCPSpellingCorrectionProvider.PreviewHandling;
			}

			internal void SetAddToDictionaryOn(bool value)
			{
				this.AddToDictionaryOn = value;
			}
			internal void SetChangeAllOn(bool value)
			{
				this.ChangeAllOn = value;
			}
			internal void SetChangeOn(bool value)
			{
				this.ChangeOn = value;
			}
			internal void SetDeleteOn(bool value)
			{
				this.DeleteOn = value;
			}
			internal void SetIgnoreAllOn(bool value)
			{
				this.IgnoreAllOn = value;
			}
			internal void SetIgnoreOn(bool value)
			{
				this.IgnoreOn = value;
			}
			internal void SetOptionsOn(bool value)
			{
				this.OptionsOn = value;
			}
			internal void SetUndoEditOn(bool value)
			{
				this.UndoEditOn = value;
			}

			/// <summary>
			/// Raises the PropertyChanged event for every enabled flag which changed since the last notification.
			/// </summary>
			internal void NotifyChangedFlags()
			{
				if (this.AddToDictionaryOn != this.AddToDictionaryNotified)
				{
					this.AddToDictionaryNotified = this.AddToDictionaryOn;
					this.SetPropertyChanged("IsAddToDictionaryEnabled");
				}

				if (this.ChangeOn != this.ChangeNotified)
				{
					this.ChangeNotified = this.ChangeOn;
					this.SetPropertyChanged("IsChangeEnabled");
				}

				if (this.ChangeAllOn != this.ChangeAllNotified)
				{
					this.ChangeAllNotified = this.ChangeAllOn;
					this.SetPropertyChanged("IsChangeAllEnabled");
				}

				if (this.DeleteOn != this.DeleteNotified)
				{
					this.DeleteNotified = this.DeleteOn;
					this.SetPropertyChanged("IsDeleteEnabled");
				}

				if (this.IgnoreOn != this.IgnoreNotified)
				{
					this.IgnoreNotified = this.IgnoreOn;
					this.SetPropertyChanged("IsIgnoreEnabled");
				}

				if (this.IgnoreAllOn != this.IgnoreAllNotified)
				{
					this.IgnoreAllNotified = this.IgnoreAllOn;
					this.SetPropertyChanged("IsIgnoreAllEnabled");
				}

				if (this.OptionsOn != this.OptionsNotified)
				{
					this.OptionsNotified = this.OptionsOn;
					this.SetPropertyChanged("IsOptionsEnabled");
				}

				if (this.UndoEditOn != this.UndoEditNotified)
				{
					this.UndoEditNotified = this.UndoEditOn;
					this.SetPropertyChanged("IsUndoEditEnabled");
				}
			}
			/// <summary>
			/// Adds the word to correct to the editable user dictionaries and ignores it in the ObteZo.
			/// </summary>
			internal void AddWordInTextToDictionaries()
			{
				bool wordAlreadyContained = false;
				string newCorrectWord = this.m_SManaging.CurrentPosition.Text;

				// From TextKind 20 upward, only the editable user dictionaries matching
				// CurrentPosition.Language receive the word. Below that, every editable user
				// dictionary does.
				if (this.m_SManaging.TextKind >= 20)
				{
					foreach (UserDictionary ud in Helper.GetLanguageEditableUserDictionaries(
						this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries, 
						this.m_SManaging.CurrentPosition.Language))
					{
						ud.AddWord(newCorrectWord);
						wordAlreadyContained = (this.m_SDHandling.DictionaryCandidates.Contains(ud)) ? true : wordAlreadyContained;
					}
				}
				else
				{
					foreach (Dictionary dict in this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries)
					{
						if (dict is UserDictionary && ((UserDictionary)dict).IsEditable)
						{
							((UserDictionary)dict).AddWord(newCorrectWord);
							wordAlreadyContained = (this.m_SDHandling.DictionaryCandidates.Contains(dict)) ? true : wordAlreadyContained;
						}
					}
				}
				// The word is added to every chosen dictionary first. If any of them is among the
				// current suggestion dictionaries, all instances are ignored; otherwise only this
				// one is.
				if (wordAlreadyContained)
				{
					this.IgnoreAllInText();
				}
				else
				{
					this.IgnoreInText();
				}
			}
			/// <summary>
			/// Changes all instances of the word to correct in the ObteZo.
			/// </summary>
			internal void ChangeAllInText(String p_strCorrectedWord)
			{
				// Null throws ArgumentException. An empty word is accepted and goes through the
				// replacement loops like any other.
				if (p_strCorrectedWord != null)
				{
					string oldWord = this.m_SManaging.CurrentPosition.Text;
					this.newWord = p_strCorrectedWord;
					if (this.m_SManaging.IsSpecialTextKind)
					{
						foreach (object element in this.m_SManaging.WordCollection)
						{
							this.ChangeAllInElement(element, oldWord);
						}
					}
					else
					{
						string messageText;
						bool keepMarked = !this.ValidateCorrectedWord(this.newWord, out messageText);
						foreach (object element in this.m_SManaging.WordCollection)
						{
							this.ChangeAllInElement(element, oldWord, keepMarked);
						}
					}
					// After all replacements, the selection is collapsed to length 0 at its
					// current start.
					object selection = this.m_SManaging.TextAdapterRef.GetSelection(this.m_SManaging.CurrentIFormattedText);
					this.m_SManaging.TextAdapterRef.SetSelectionLength(selection, 0);
				}
				else
				{
					throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_NO_SUGGESTION"));
				}
			}
			/// <summary>
			/// Replaces all misspelled instances of a word in a text part.
			/// </summary>
			private void ChangeAllInElement(object element, string oldWord)
			{
				System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(element);
				// GetWordAt is called with one-based indexes 1..count. A replaced word is expected
				// to leave the collection, so i and count drop by one and the next word is read at
				// the same index. For words A, B, C with A replaced, B is read at index 1 next.
				for (int count = words.Count, i = 1; i <= count; i++)
				{
					object word = this.m_SManaging.TextAdapterRef.GetWordAt(words, i);
					string text = this.m_SManaging.TextAdapterRef.GetMisspelledText(word);
					// A true result from RaiseMisspelledWordChanging cancels the change for this
					// word only; the loop goes on with the next one.
					if (oldWord == text && !this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
						new MisspelledWordChangingEventArgs(this, word, element, TXSpell.ChangeType.Replace)))
					{
						i--;
						count--;
						this.ApplyReplacement(words, word, this.newWord, false);
					}
				}
			}
			/// <summary>
			/// Replaces all not ignored misspelled instances of a word in a text part.
			/// </summary>
			private void ChangeAllInElement(object element, string oldWord, bool keepMarked)
			{
				bool isMisspelled = keepMarked;
				System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(element);
				// Same one-based walk as above, but the index only stays put when the replacement
				// is spelled correctly. A replacement that is still misspelled stays marked in the
				// collection, and so does a duplicate, so the loop moves past it.
				for (int count = words.Count, i = 1; i <= count; i++)
				{
					object word = this.m_SManaging.TextAdapterRef.GetWordAt(words, i);
					string text = this.m_SManaging.TextAdapterRef.GetMisspelledText(word);
					if (oldWord == text && !this.m_SManaging.TextAdapterRef.GetIsIgnored(word) &&
						!this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
						new MisspelledWordChangingEventArgs(this, word, element, TXSpell.ChangeType.Replace)))
					{
						IncorrectWord incWord = new IncorrectWord();
						incWord.m_strText = this.newWord;
						// isMisspelled is decided afresh for every matched word. From TextKind 20
						// upward the word object is passed to the check, below it null.
						isMisspelled = !Helper.IsCorrectWord(this.m_SCPSpellingCorrectionProvider.Spell, incWord, this.m_SManaging.TextAdapterRef,
							this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries,
							this.m_SManaging.TextKind >= 20 ? word : null);
						if (!WillBeDuplicate(word, this.newWord))
						{
							if (!isMisspelled)
							{
								i--;
								count--;
							}
							this.ApplyReplacement(words, word, this.newWord, isMisspelled);
						}
						else
						{
							// A replacement that would repeat its predecessor goes through
							// IgnoreWord with the new text and is then un-ignored. It stays among
							// the words to correct, and WillBeDuplicate has already flagged it as
							// a duplicate.
							this.m_SManaging.TextAdapterRef.IgnoreWord(words, word, this.newWord);
							this.m_SManaging.TextAdapterRef.SetIsIgnored(word, false);
						}
					}
				}
			}
			/// <summary>
			/// Changes the word to correct in the ObteZo.
			/// </summary>
			internal void ChangeInText(String p_strCorrectedWord)
			{
				System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(this.m_SManaging.CurrentIFormattedText);
				this.newWord = p_strCorrectedWord;
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
					new MisspelledWordChangingEventArgs(this, this.m_SManaging.CurrentPosition.WordObject, this.m_SManaging.CurrentIFormattedText, TXSpell.ChangeType.Replace)))
				{
					// An empty replacement removes the word outright, skipping both validation and
					// the duplicate check. The word must not be null; Change checks this before
					// calling.
					if (p_strCorrectedWord.Length == 0)
					{
						this.ApplyReplacement(words, this.m_SManaging.CurrentPosition.WordObject, this.newWord, false);
						return;
					}
					string messageText;
					bool keepMarked = !this.ValidateCorrectedWord(this.newWord, out messageText);
					// The special text kind always takes this branch. WillBeDuplicate still runs
					// first, but it sets no flags in that kind.
					if (!WillBeDuplicate(this.m_SManaging.CurrentPosition.WordObject, this.newWord) || this.m_SManaging.IsSpecialTextKind)
					{
						this.ApplyReplacement(words, this.m_SManaging.CurrentPosition.WordObject, this.newWord, keepMarked);
						return;
					}
					// Start is read before IgnoreWord so the replaced entry can be fetched again
					// by position. It is then flagged duplicate and un-ignored, so it stays among
					// the words to correct as a duplicate.
					int start = this.m_SManaging.CurrentPosition.Start;
					this.m_SManaging.TextAdapterRef.IgnoreWord(words, this.m_SManaging.CurrentPosition.WordObject, this.newWord);
					object replacedWord = this.m_SManaging.TextAdapterRef.GetIgnoredItem(words, start);
					this.m_SManaging.TextAdapterRef.SetIsDuplicate(replacedWord, true);
					this.m_SManaging.TextAdapterRef.SetIsIgnored(replacedWord, false);
				}
			}
			/// <summary>
			/// Deletes the word to correct in the ObteZo.
			/// </summary>
			internal void DeleteInText()
			{
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
					new MisspelledWordChangingEventArgs(this, this.m_SManaging.CurrentPosition.WordObject, this.m_SManaging.CurrentIFormattedText, TXSpell.ChangeType.Delete)))
				{
					// CaretIndex, BlockStart, BlockLength and WordLength come from the last
					// GetObteZoPreviewSentenceBounds run. RefreshState performs that run for the
					// current word before it enters any mode that enables Delete.
					object paragraph = this.m_SManaging.TextAdapterRef.GetParagraphAt(
						this.m_SManaging.TextAdapterRef.GetParagraphs(this.m_SManaging.CurrentIFormattedText), this.m_PHandling.CaretIndex);
					string text = this.m_SManaging.TextAdapterRef.GetParagraphText(paragraph);
					object selection = this.m_SManaging.TextAdapterRef.GetSelection(this.m_SManaging.CurrentIFormattedText);
					int before, after;
					// Selection start becomes CaretIndex - before, so before = 1 starts at the
					// word itself and before = 2 starts one character earlier; after adds
					// characters behind the word. A word opening the paragraph takes the
					// whitespace after it. Any other word takes the character before it when that
					// character is whitespace or the word is a duplicate.
					if (this.m_PHandling.CaretIndex == this.m_PHandling.BlockStart)
					{
						before = 1;
						// A word filling the whole paragraph has no character after it, so nothing
						// further is read or removed.
						if (this.m_PHandling.BlockLength == this.m_PHandling.WordLength)
						{
							after = 0;
						}
						else
						{
							// The word starts at index 0 of text here, so index WordLength is the
							// character right after it.
							string next = text.Substring(this.m_PHandling.WordLength, 1);
							if (this.m_SCPSpellingCorrectionProvider.WhitespacePattern.IsMatch(next))
							{
								after = 1;
							}
							else
							{
								after = 0;
							}
						}
					}
					else
					{
						// CaretIndex - BlockStart is the word's index in text; one less is the
						// character before it.
						string previous = text.Substring(this.m_PHandling.CaretIndex - this.m_PHandling.BlockStart - 1, 1);
						// && binds tighter than ||. A duplicate widens the deletion only outside
						// the special text kind, while preceding whitespace always does.
						if (!this.m_SManaging.IsSpecialTextKind && this.m_SManaging.CurrentPosition.IsDuplicate || this.m_SCPSpellingCorrectionProvider.WhitespacePattern.IsMatch(previous))
						{
							before = 2;
							after = 1;
						}
						else
						{
							before = 1;
							after = 0;
						}
					}
					// Ignore states of all misspelled words are captured before the removal and
					// re-applied afterwards, matched by element index, start and text.
					this.CollectWordRecords();
					this.m_SManaging.TextAdapterRef.SetSelectionStart(selection, this.m_PHandling.CaretIndex - before);
					this.m_SManaging.TextAdapterRef.SetSelectionLength(selection, this.m_PHandling.WordLength + after);
					// isReady is false only for the duration of the removal itself.
					this.m_SCPSpellingCorrectionProvider.Spell.isReady = false;
					this.m_SManaging.TextAdapterRef.SetSelectionText(selection, "");
					this.m_SCPSpellingCorrectionProvider.Spell.isReady = true;
					this.m_SManaging.TextAdapterRef.SetSelectionLength(selection, 0);
					this.RestoreWordRecords();
				}
			}
			/// <summary>
			/// Ignores the word to correct in the ObteZo.
			/// </summary>
			internal void IgnoreInText()
			{
				this.newWord = "";
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
					new MisspelledWordChangingEventArgs(this, this.m_SManaging.CurrentPosition.WordObject, this.m_SManaging.CurrentIFormattedText, TXSpell.ChangeType.Ignore)))
				{
					if (this.m_SManaging.IsSpecialTextKind)
					{
						System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(this.m_SManaging.CurrentIFormattedText);
						this.m_SManaging.TextAdapterRef.RemoveWord(words, this.m_SManaging.CurrentPosition.WordObject);
						return;
					}
					this.m_SManaging.CurrentPosition.IsFlagged = true;
					this.m_SManaging.CurrentPosition.IsDuplicate = false;
				}
			}
			/// <summary>
			/// Ignores all instances of the word to correct in the ObteZo.
			/// </summary>
			internal void IgnoreAllInText()
			{
				string oldWord = this.m_SManaging.CurrentPosition.Text;
				this.newWord = "";
				foreach (object element in this.m_SManaging.WordCollection)
				{
					this.IgnoreAllInElement(element, oldWord);
				}
				object selection = this.m_SManaging.TextAdapterRef.GetSelection(this.m_SManaging.CurrentIFormattedText);
				this.m_SManaging.TextAdapterRef.SetSelectionLength(selection, 0);
			}
			/// <summary>
			/// Ignores all instances of a word in a text part.
			/// </summary>
			private void IgnoreAllInElement(object element, string oldWord)
			{
				System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(element);
				// Iterates over a copy so that RemoveWord calls inside the loop cannot disturb the
				// enumeration.
				foreach (object word in new System.Collections.ArrayList(words))
				{
					string text = this.m_SManaging.TextAdapterRef.GetMisspelledText(word);
					if (oldWord == text)
					{
						// In the special text kind every match is removed from the collection.
						// Otherwise a match is only marked ignored, and one that directly repeats
						// the preceding word is skipped: it stays flagged as a duplicate by
						// WillBeDuplicate, and no Ignore event is raised for it.
						if (this.m_SManaging.IsSpecialTextKind)
						{
							if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
								new MisspelledWordChangingEventArgs(this, word, element, TXSpell.ChangeType.Ignore)))
							{
								this.m_SManaging.TextAdapterRef.RemoveWord(words, word);
							}
						}
						else if (!WillBeDuplicate(word, oldWord) && !this.m_SCPSpellingCorrectionProvider.Spell.RaiseMisspelledWordChanging(
							new MisspelledWordChangingEventArgs(this, word, element, TXSpell.ChangeType.Ignore)))
						{
							this.m_SManaging.TextAdapterRef.SetIsIgnored(word, true);
							this.m_SManaging.TextAdapterRef.SetIsDuplicate(word, false);
						}
					}
				}
			}
			/// <summary>
			/// Checks whether a misspelled word in the ObteZo will be a duplicate of its predecessor after the change.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			private bool WillBeDuplicate(object p_oMisspelledWord, string p_strNewWord)
			{
				// Clears a stale duplicate flag first, so a word that no longer repeats its
				// predecessor loses the mark. With the Duplicated ignore setting the flag stays
				// cleared and false is returned.
				if (!this.m_SManaging.IsSpecialTextKind)
				{
					this.m_SManaging.TextAdapterRef.SetIsDuplicate(p_oMisspelledWord, false);
				}
				if ((this.m_SCPSpellingCorrectionProvider.Spell.IgnoreWord & TXSpell.IgnoreWordSettings.Duplicated) == TXSpell.IgnoreWordSettings.Duplicated)
				{
					return false;
				}
				object paragraphs = this.m_SManaging.TextAdapterRef.GetParagraphs(this.m_SManaging.CurrentIFormattedText);
				int word_start = this.m_SManaging.TextAdapterRef.GetMisspelledStart(p_oMisspelledWord);
				// The paragraph is looked up at word_start - 1, as PreviewHandler does with
				// CaretIndex. The word's offset inside the paragraph text is word_start -
				// paragraphStart.
				object paragraph = this.m_SManaging.TextAdapterRef.GetParagraphAt(paragraphs, word_start - 1);
				int paragraphStart = this.m_SManaging.TextAdapterRef.GetParagraphStart(paragraph);
				string text = this.m_SManaging.TextAdapterRef.GetParagraphText(paragraph);

				System.Text.RegularExpressions.MatchCollection thisWordEnum = this.m_SCPSpellingCorrectionProvider.WordPattern.Matches(text);

				// Starts at 1 because the first word of a paragraph has no predecessor. A
				// duplicate needs a predecessor equal to the new word ignoring case, with only
				// whitespace between them. Example: "see teh" with new word "See" is a duplicate;
				// "see, teh" is not, because ", " holds a non-whitespace character.
				for (int i = 1; i < thisWordEnum.Count; i++)
				{
					System.Text.RegularExpressions.Match thisWordMatch_v1 = thisWordEnum[i];
					System.Text.RegularExpressions.Match thisWordMatch_v0 = thisWordEnum[i - 1];
					if (thisWordMatch_v1.Index == word_start - paragraphStart &&
						thisWordMatch_v0.Value.ToLower() == p_strNewWord.ToLower())
					{
						int charCountSeparation = thisWordMatch_v0.Index + thisWordMatch_v0.Length;
						string currentWordSeperation = text.Substring(charCountSeparation, thisWordMatch_v1.Index - charCountSeparation);
						if (!this.m_SCPSpellingCorrectionProvider.NonWhitespacePattern.IsMatch(currentWordSeperation))
						{
							if (!this.m_SManaging.IsSpecialTextKind)
							{
								this.m_SManaging.TextAdapterRef.SetIsDuplicate(p_oMisspelledWord, true);
							}
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Replaces a misspelled word in the ObteZo, keeping it marked if specified.
			/// </summary>
			private void ApplyReplacement(object words, object word, string text, bool keepMarked)
			{
				// With keepMarked, the text is replaced through IgnoreWord and the word stays in
				// the collection with its duplicate flag cleared. Otherwise it goes through
				// RemoveWordWithReason, which the ChangeAll loops treat as taking it out of the
				// collection.
				if (keepMarked)
				{
					this.m_SManaging.TextAdapterRef.IgnoreWord(words, word, text);
					this.m_SManaging.TextAdapterRef.SetIsDuplicate(word, false);
					return;
				}
				this.m_SManaging.TextAdapterRef.RemoveWordWithReason(words, word, text);
			}
			/// <summary>
			/// Remembers the positions and ignore states of all misspelled words in the ObteZo.
			/// </summary>
			internal void CollectWordRecords()
			{
				int elementIndex = 0;
				this.swcIndexesToSort.Clear();
				foreach (object element in this.m_SManaging.WordCollection)
				{
					int count;
					object words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(element);
					// Only text parts with ignored words contribute keys. elementIndex still
					// counts every part, so it lines up with the enumeration in
					// RestoreWordRecords.
					if ((count = this.m_SManaging.TextAdapterRef.GetIgnoredCount(words)) > 0)
					{
						int position = 0;
						for (int i = 0; i < count; i++)
						{
							// GetIgnoredItem is asked by position. Each step continues from the
							// end of the previous word, count times.
							object word = this.m_SManaging.TextAdapterRef.GetIgnoredItem(words, position);
							int start = this.m_SManaging.TextAdapterRef.GetMisspelledStart(word);
							int length = this.m_SManaging.TextAdapterRef.GetMisspelledLength(word);
							string text = this.m_SManaging.TextAdapterRef.GetMisspelledText(word);
							SortKey key = new SortKey(elementIndex, start, text);
							// IsTerminal carries the ignore state to restore.
							key.IsTerminal = this.m_SManaging.TextAdapterRef.GetIsIgnored(word);
							this.swcIndexesToSort.Add(key);
							position = start + length;
						}
					}
					elementIndex++;
				}
			}
			/// <summary>
			/// Restores the ignore states of all remembered misspelled words in the ObteZo.
			/// </summary>
			internal void RestoreWordRecords()
			{
				// The loop below needs the keys grouped by Primary in the same order as
				// WordCollection. It stops at the first key of another element and resumes from
				// there for the next one.
				this.swcIndexesToSort.Sort();
				if (this.swcIndexesToSort.Count > 0)
				{
					int elementIndex = 0;
					int firstKey = 0;
					foreach (object element in this.m_SManaging.WordCollection)
					{
						System.Collections.ICollection words = this.m_SManaging.TextAdapterRef.GetMisspelledWords(element);
						if (words.Count > 0)
						{
							for (int i = firstKey; i < this.swcIndexesToSort.Count; i++)
							{
								SortKey key = this.swcIndexesToSort[i];
								if (key.Primary == elementIndex)
								{
									object word = this.m_SManaging.TextAdapterRef.GetItemAt(words, key.Secondary);
									// A state is restored only when a word still starts at the
									// remembered position with the same text. Words that moved or
									// changed keep their current state.
									if (word != null && this.m_SManaging.TextAdapterRef.GetMisspelledStart(word) == key.Secondary &&
										this.m_SManaging.TextAdapterRef.GetMisspelledText(word) == key.Text)
									{
										this.m_SManaging.TextAdapterRef.SetIsIgnored(word, key.IsTerminal);
									}
								}
								else
								{
									firstKey = i;
									break;
								}
							}
						}
						elementIndex++;
					}
				}
			}
			/// <summary>
			/// Removes the incorrect words at the remembered positions.
			/// </summary>
			internal void RemoveDuplicateWords()
			{
				// Sorting the starts lets each search begin at the index of the previous hit
				// rather than at the list start. The starts belong to words ignored, or left
				// misspelled by a change, before the re-check in EndOptionsSettings.
				this.ignoredStarts.Sort();
				int first = 0;
				foreach (int start in this.ignoredStarts)
				{
					for (int i = first; i < this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count; i++)
					{
						IncorrectWord word = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[i];
						if (word.Start == start)
						{
							first = word.Index;
							this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.RemoveWord(word);
						}
					}
				}
			}
			/// <summary>
			/// Checks whether a specified word would count as a correct word in the current context.
			/// </summary>
			/// <returns>False, if the corrected word is misspelled and will not be skipped.</returns>
			internal bool ValidateCorrectedWord(string p_strCorrectedWord, out string messageText)
			{
				messageText = "";

				bool curWordGetsSkipped = true;

				// An empty word counts as valid and leaves messageText empty, so deleting through
				// Change is never reported.
				if (p_strCorrectedWord.Length > 0)
				{
					IncorrectWord incWord = new IncorrectWord();
					incWord.m_strText = p_strCorrectedWord;
					if (!Helper.IsCorrectWord(this.m_SCPSpellingCorrectionProvider.Spell, incWord, 
						this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries, 
						Helper.GetBadWordLanguage(this.m_SManaging)))
					{
						// With TextKind 17 a misspelled word still returns true, though
						// messageText is set; every other kind returns false. Outside ObteZo mode
						// TextKind is -1, so plain strings always take the false path.
						curWordGetsSkipped = (this.m_SManaging.TextKind == 17) ? true : false;
						messageText = this.m_SCPSpellingCorrectionProvider.Resources.GetString("MSG_USE_EDITED_WORD");
					}
				}

				return curWordGetsSkipped;
			}
			/// <summary>
			/// Adds the word to correct to the editable user dictionaries and ignores it in the text.
			/// </summary>
			private void DoIFormattedTextAddWordToEditableDict()
			{
				bool wordAlreadyContained = false;
				foreach (UserDictionary ud in Helper.GetLanguageEditableUserDictionaries(
					this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries, this.m_SManaging.CurrentPosition.Language))
				{
					ud.AddWord(this.m_SManaging.CurrentPosition.Text);
					wordAlreadyContained = (this.m_SDHandling.DictionaryCandidates.Contains(ud)) ? true : wordAlreadyContained;
				}
				if (wordAlreadyContained)
				{
					this.IgnoreAllIncorrectWords();
					return;
				}
				this.IgnoreIncorrectWord();
			}
			/// <summary>
			/// Changes the word to correct in the text.
			/// </summary>
			private void ChangeInString(string p_strCorrectedWord)
			{
				this.newWord = p_strCorrectedWord;
				this.sourceText = this.m_SManaging.TextValue;
				// changedText is built before the event so that ChangedText shows the proposed
				// result during it. Example: text "a teh b", Start 2, Length 3 and new word "the"
				// give "a the b".
				this.changedText = this.sourceText.Substring(0, this.m_SManaging.CurrentPosition.Start) + this.newWord +
					this.sourceText.Substring(this.m_SManaging.CurrentPosition.Start + this.m_SManaging.CurrentPosition.Length);
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseIncorrectWordChanging(
					new IncorrectWordChangingEventArgs(this, (IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, TXSpell.ChangeType.Replace)))
				{
					// the new word may have been changed by an event handler
					this.m_SManaging.TextValue = this.changedText = this.sourceText.Substring(0, this.m_SManaging.CurrentPosition.Start) + this.newWord +
						this.sourceText.Substring(this.m_SManaging.CurrentPosition.Start + this.m_SManaging.CurrentPosition.Length);
					// This check reads the line matches of the text before the change. Only words
					// before Start are compared, and those are unchanged. The matches are rebuilt
					// right after.
					this.m_SManaging.CurrentPosition.IsDuplicate = WillBeDuplicateBefore((IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, this.newWord);
					this.m_SCPSpellingCorrectionProvider.CurrentMatches = this.m_SCPSpellingCorrectionProvider.LinePattern.Matches(this.m_SManaging.TextValue);
					if (!this.m_SManaging.CurrentPosition.IsDuplicate)
					{
						// FindFollowingDuplicate runs on the rebuilt matches, so it sees the new
						// word at Start and checks whether the word after it repeats it.
						IncorrectWord followingDuplicate = this.FindFollowingDuplicate((IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, this.newWord);
						int delta = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.ReplaceWordText((IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, this.newWord);
						// ShiftIgnoredStarts subtracts delta from every start at or behind Start.
						// A positive delta therefore moves remembered starts left, as after a
						// deletion.
						this.ShiftIgnoredStarts(this.m_SManaging.CurrentPosition.Start, delta);
						string messageText;
						if (!this.ValidateCorrectedWord(this.newWord, out messageText))
						{
							// A replacement that stays misspelled is remembered by its start, so
							// RemoveDuplicateWords can take it out again after an options
							// re-check.
							this.ignoredStarts.Add(this.m_SManaging.CurrentPosition.Start);
						}
						IncorrectWord nextWord = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count > 0 ? this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[0] : null;
						this.UpdateFollowingWord(followingDuplicate, nextWord);
						return;
					}
					int duplicateDelta = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.ReplaceTextIfPresent((IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, this.newWord);
					this.ShiftIgnoredStarts(this.m_SManaging.CurrentPosition.Start, duplicateDelta);
				}
			}
			/// <summary>
			/// Changes all instances of the word to correct in the text.
			/// </summary>
			internal void ChangeAllIncorrectWords(string p_strCorrectedWord)
			{
				this.newWord = p_strCorrectedWord;
				IncorrectWord word = (IncorrectWord)this.m_SManaging.CurrentPosition.WordObject;
				string oldWord = word.Text;
				// Only instances from the current word onward are changed; earlier ones keep their
				// old text. sourceText is reread for each instance because TextValue changes after
				// every replacement.
				for (int i = word.m_iIndex; i < this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count; i++)
				{
					IncorrectWord candidate = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[i];
					if (candidate.m_strText == oldWord)
					{
						word = candidate;
						this.sourceText = this.m_SManaging.TextValue;
						this.changedText = this.sourceText.Substring(0, word.Start) + this.newWord + this.sourceText.Substring(word.Start + word.Length);
						if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseIncorrectWordChanging(
							new IncorrectWordChangingEventArgs(this, word, TXSpell.ChangeType.Replace)))
						{
							// i is reset to the word's current index. After a non-duplicate
							// replacement it is decremented, so the word now at that index is
							// examined next; after a duplicate the loop moves on to the next
							// index.
							i = word.m_iIndex;
							word.m_bIsDuplicate = WillBeDuplicateBefore(word, this.newWord);
							this.m_SManaging.TextValue = this.changedText = this.sourceText.Substring(0, word.Start) + this.newWord + this.sourceText.Substring(word.Start + word.Length);
							this.m_SCPSpellingCorrectionProvider.CurrentMatches = this.m_SCPSpellingCorrectionProvider.LinePattern.Matches(this.m_SManaging.TextValue);
							if (!word.m_bIsDuplicate)
							{
								IncorrectWord followingDuplicate = this.FindFollowingDuplicate(word, this.newWord);
								int delta = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.ReplaceWordText(word, this.newWord);
								this.ShiftIgnoredStarts(word.m_iStart, delta);
								string messageText;
								if (!this.ValidateCorrectedWord(this.newWord, out messageText))
								{
									this.ignoredStarts.Add(word.m_iStart);
								}
								// IncorrectWords[word.Index] is taken as the following word, or
								// null when the list ends there.
								IncorrectWord nextWord = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count > word.Index ? this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[word.Index] : null;
								this.UpdateFollowingWord(followingDuplicate, nextWord);
								i--;
							}
							else
							{
								int duplicateDelta = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.ReplaceTextIfPresent(word, this.newWord);
								this.ShiftIgnoredStarts(word.m_iStart, duplicateDelta);
							}
						}
					}
				}
			}
			/// <summary>
			/// Deletes the word to correct in the text.
			/// </summary>
			internal void DeleteIncorrectWord()
			{
				WordRecord position = this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition;
				IncorrectWord word = (IncorrectWord)position.WordObject;
				System.Text.RegularExpressions.Match lineMatch = this.GetElemMatchForPos(position.Start);
				int lineStart = lineMatch.Index;
				int lineLength = lineMatch.Length;
				int before = 0;
				int after = 0;
				System.Text.RegularExpressions.Regex whitespace = new System.Text.RegularExpressions.Regex(@"\s");
				// A word at the line start takes one following whitespace character, unless it
				// fills the whole line. Any other word takes the preceding character when that
				// character is whitespace or the word is a duplicate.
				if (position.Start == lineStart)
				{
					if (lineLength != position.Length)
					{
						before = 0;
						after = 0;
						string next = this.m_SManaging.TextValue.Substring(position.Start + position.Length, 1);
						if (whitespace.IsMatch(next))
						{
							before = 0;
							after = 1;
						}
					}
				}
				else
				{
					string previous = this.m_SManaging.TextValue.Substring(position.Start - 1, 1);
					if (position.IsDuplicate || whitespace.IsMatch(previous))
					{
						before = 1;
						after = 0;
					}
				}
				// The word's span is widened before the event so handlers see the full range to
				// remove. It is narrowed again at the end if the event cancels. Example: "a teh
				// b", word at 2 with length 3 and a space before it, gives start 1, length 4 and
				// changedText "a b".
				word.m_iStart -= before;
				word.m_iLength += after + before;
				this.newWord = "";
				this.sourceText = this.m_SManaging.TextValue;
				this.changedText = this.sourceText.Substring(0, word.Start) + this.sourceText.Substring(word.Start + word.Length);
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseIncorrectWordChanging(
					new IncorrectWordChangingEventArgs(this, word, TXSpell.ChangeType.Delete)))
				{
					this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.RemoveWord(word);
					int removedLength = before + position.Length + after;
					// Every later incorrect word moves left by the removed length, 4 in the
					// example above.
					for (int i = word.m_iIndex; i < this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count; i++)
					{
						this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[i].m_iStart -= removedLength;
					}
					this.ShiftIgnoredStarts(position.Start, removedLength);
					this.m_SManaging.TextValue = this.changedText;
					// CurrentMatches must follow every change of TextValue, because
					// GetElemMatchForPos and the preview bounds read positions from it.
					this.m_SCPSpellingCorrectionProvider.CurrentMatches = this.m_SCPSpellingCorrectionProvider.LinePattern.Matches(this.m_SManaging.TextValue);
					return;
				}
				word.m_iStart += before;
				word.m_iLength -= after + before;
			}
			/// <summary>
			/// Ignores the word to correct in the text.
			/// </summary>
			internal void IgnoreIncorrectWord()
			{
				this.newWord = "";
				// Ignoring leaves the text unchanged, so SourceText and ChangedText are equal
				// during the event.
				this.changedText = this.sourceText = this.m_SManaging.TextValue;
				if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseIncorrectWordChanging(
					new IncorrectWordChangingEventArgs(this, (IncorrectWord)this.m_SManaging.CurrentPosition.WordObject, TXSpell.ChangeType.Ignore)))
				{
					// The start is remembered so RemoveDuplicateWords can drop the word again
					// after the re-check in EndOptionsSettings.
					this.ignoredStarts.Add(this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.Start);
					this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.RemoveWord((IncorrectWord)this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.WordObject);
				}
			}
			/// <summary>
			/// Ignores all instances of the word to correct in the text.
			/// </summary>
			internal void IgnoreAllIncorrectWords()
			{
				this.newWord = "";
				IncorrectWord word = (IncorrectWord)this.m_SManaging.CurrentWordToCorrect;
				string oldWord = word.Text;
				this.changedText = this.sourceText = this.m_SManaging.TextValue;
				// Only instances from the current word onward are ignored.
				for (int i = word.m_iIndex; i < this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count; i++)
				{
					if (this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[i].Text == oldWord)
					{
						word = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[i];
						if (!this.m_SCPSpellingCorrectionProvider.Spell.RaiseIncorrectWordChanging(
							new IncorrectWordChangingEventArgs(this, word, TXSpell.ChangeType.Ignore)))
						{
							this.ignoredStarts.Add(word.m_iStart);
							// i is set to one before the word's index ahead of RemoveWord, so the
							// loop increment lands on the index the following word moves into.
							i = word.m_iIndex - 1;
							this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.RemoveWord(word);
						}
					}
				}
			}
			/// <summary>
			/// Checks whether an incorrect word will be a duplicate of its predecessor after the change.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			private bool WillBeDuplicateBefore(IncorrectWord p_icwCurIncorrectWord, string p_strNewWord)
			{
				// Same rule as WillBeDuplicate, applied to the line of CurrentMatches that
				// contains Start. That line must exist, because GetElemMatchForPos returns null
				// otherwise. The method also writes m_bIsDuplicate as a side effect.
				p_icwCurIncorrectWord.m_bIsDuplicate = false;
				if ((this.m_SCPSpellingCorrectionProvider.Spell.IgnoreWord & TXSpell.IgnoreWordSettings.Duplicated) == TXSpell.IgnoreWordSettings.Duplicated)
				{
					return false;
				}
				System.Text.RegularExpressions.Match lineMatch = this.GetElemMatchForPos(p_icwCurIncorrectWord.Start);
				int lineStart = lineMatch.Index;
				string text = lineMatch.Value;
				System.Text.RegularExpressions.MatchCollection thisWordEnum = this.m_SCPSpellingCorrectionProvider.WordPattern.Matches(text);
				for (int i = 1; i < thisWordEnum.Count; i++)
				{
					System.Text.RegularExpressions.Match thisWordMatch_v1 = thisWordEnum[i];
					System.Text.RegularExpressions.Match thisWordMatch_v0 = thisWordEnum[i - 1];
					if (thisWordMatch_v1.Index == p_icwCurIncorrectWord.Start - lineStart &&
						thisWordMatch_v0.Value.ToLower() == p_strNewWord.ToLower())
					{
						int charCountSeparation = thisWordMatch_v0.Index + thisWordMatch_v0.Length;
						string currentWordSeperation = text.Substring(charCountSeparation, thisWordMatch_v1.Index - charCountSeparation);
						if (!this.m_SCPSpellingCorrectionProvider.NonWhitespacePattern.IsMatch(currentWordSeperation))
						{
							p_icwCurIncorrectWord.m_bIsDuplicate = true;
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Gets the word following an incorrect word, if it will be a duplicate of the new word.
			/// </summary>
			private IncorrectWord FindFollowingDuplicate(IncorrectWord p_icwCurIncorrectWord, string p_strNewWord)
			{
				// Mirror of WillBeDuplicateBefore: checks whether the word after Start repeats the
				// new word, and returns a new entry with an absolute start, flagged as a
				// duplicate. Example: line "the the" at 0, with Start 0 and new word "the", gives
				// an entry with start 4 and length 3. The current word's duplicate flag is cleared
				// on the way.
				p_icwCurIncorrectWord.m_bIsDuplicate = false;
				if ((this.m_SCPSpellingCorrectionProvider.Spell.IgnoreWord & TXSpell.IgnoreWordSettings.Duplicated) == TXSpell.IgnoreWordSettings.Duplicated)
				{
					return null;
				}
				System.Text.RegularExpressions.Match lineMatch = this.GetElemMatchForPos(p_icwCurIncorrectWord.Start);
				int lineStart = lineMatch.Index;
				string text = lineMatch.Value;
				System.Text.RegularExpressions.MatchCollection thisWordEnum = this.m_SCPSpellingCorrectionProvider.WordPattern.Matches(text);
				for (int i = 0; i < thisWordEnum.Count - 1; i++)
				{
					System.Text.RegularExpressions.Match thisWordMatch = thisWordEnum[i];
					System.Text.RegularExpressions.Match nextWordMatch = thisWordEnum[i + 1];
					if (thisWordMatch.Index == p_icwCurIncorrectWord.Start - lineStart &&
						nextWordMatch.Value.ToLower() == p_strNewWord.ToLower())
					{
						int charCountSeparation = thisWordMatch.Index + thisWordMatch.Length;
						string currentWordSeperation = text.Substring(charCountSeparation, nextWordMatch.Index - charCountSeparation);
						if (!this.m_SCPSpellingCorrectionProvider.NonWhitespacePattern.IsMatch(currentWordSeperation))
						{
							IncorrectWord duplicate = new IncorrectWord() { m_iStart = thisWordEnum[i + 1].Index + lineStart, m_strText = thisWordEnum[i + 1].Value, m_bIsDuplicate = true };
							duplicate.m_iLength = duplicate.m_strText.Length;
							return duplicate;
						}
					}
				}
				return null;
			}
			/// <summary>
			/// Gets the line match, which contains the specified position.
			/// </summary>
			private System.Text.RegularExpressions.Match GetElemMatchForPos(int pos)
			{
				foreach (System.Text.RegularExpressions.Match lineMatch in this.m_SCPSpellingCorrectionProvider.CurrentMatches)
				{
					// The range is half-open, so the zero-length match LinePattern yields at the
					// end of the text never contains a position. A position at or past the end
					// gives null.
					if (lineMatch.Index <= pos && lineMatch.Index + lineMatch.Length > pos)
					{
						return lineMatch;
					}
				}
				return null;
			}
			/// <summary>
			/// Shifts all remembered positions behind a specified position.
			/// </summary>
			private void ShiftIgnoredStarts(int start, int delta)
			{
				for (int i = 0; i < this.ignoredStarts.Count; i++)
				{
					if (start <= this.ignoredStarts[i])
					{
						this.ignoredStarts[i] -= delta;
					}
				}
			}
			/// <summary>
			/// Updates the incorrect words following a changed word.
			/// </summary>
			private void UpdateFollowingWord(IncorrectWord followingDuplicate, IncorrectWord nextWord)
			{
				// With a following duplicate, the next incorrect word is just flagged if it
				// already starts there; otherwise the new entry is inserted at index 0. Without
				// one, the next word is re-checked against its own predecessor. If it still
				// repeats that word it stays flagged. Otherwise it stays only if misspelled, with
				// the flag cleared, and is removed if correct.
				if (followingDuplicate != null)
				{
					if (nextWord != null)
					{
						if (nextWord.Start == followingDuplicate.Start)
						{
							nextWord.m_bIsDuplicate = true;
							return;
						}
						this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.InsertAt(0, followingDuplicate);
						return;
					}
					this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.InsertAt(0, followingDuplicate);
					return;
				}
				if (nextWord != null)
				{
					if (!WillBeDuplicateBefore(nextWord, nextWord.m_strText))
					{
						if (!Helper.IsCorrectWord(this.m_SCPSpellingCorrectionProvider.Spell, nextWord, this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries, nextWord.Language))
						{
							nextWord.m_bIsDuplicate = false;
							return;
						}
						this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.RemoveWord(nextWord);
						return;
					}
					nextWord.m_bIsDuplicate = true;
				}
			}
			#endregion
			#endregion

			#region Non-internal
			#region Properties
			/// <summary>
			/// Gets or sets the word which replaces the word to correct.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			internal string NewWord
			{
				get
				{
					return this.newWord;
				}
				// Settable so a changing-event handler can swap the replacement; ChangeInString
				// rebuilds the text from newWord after the event.
				set
				{
					this.newWord = value;
				}
			}
			/// <summary>
			/// Gets the text in which the correction is made, just before it is made.
			/// </summary>
			/// <returns>The text in which the correction is made.</returns>
			[System.Reflection.Obfuscation(Exclude = true)]
			internal string SourceText
			{
				get
				{
					return this.sourceText;
				}
			}
			/// <summary>
			/// Gets the text in which the correction is made, just after it is made.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			internal string ChangedText
			{
				get
				{
					return this.changedText;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether adding to a dictionary is enabled or not.
			/// </summary>
			public bool IsAddToDictionaryEnabled
			{
				get
				{
					return this.AddToDictionaryOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether changing all instances is enabled or not.
			/// </summary>
			public bool IsChangeAllEnabled
			{
				get
				{
					return this.ChangeAllOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether changing is enabled or not.
			/// </summary>
			public bool IsChangeEnabled
			{
				get
				{
					return this.ChangeOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether deleting is enabled or not.
			/// </summary>
			public bool IsDeleteEnabled
			{
				get
				{
					return this.DeleteOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether ignoring is enabled or not.
			/// </summary>
			public bool IsIgnoreEnabled
			{
				get
				{
					return this.IgnoreOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether ignoring all instances is enabled or not.
			/// </summary>
			public bool IsIgnoreAllEnabled
			{
				get
				{
					return this.IgnoreAllOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether the options are enabled or not.
			/// </summary>
			public bool IsOptionsEnabled
			{
				get
				{
					return this.OptionsOn;
				}
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether undoing the edit is enabled or not.
			/// </summary>
			public bool IsUndoEditEnabled
			{
				get
				{
					return this.UndoEditOn;
				}
			}
			#endregion
			#region Member functions
			/// <summary>
			/// Adds a word to an editable user dictionary.
			/// </summary>
			public void AddToDictionary()
			{
				// A disabled action returns without effect. Both modes refresh with false, so
				// running out of words ends in CorrectionCompleted rather than
				// NoWordsToCorrectFound.
				if (this.AddToDictionaryOn)
				{
					if (this.m_SManaging.ObteZoMode)
					{
						this.AddWordInTextToDictionaries();
						this.m_SManaging.RefreshState(false);
					}
					else
					{
						this.DoIFormattedTextAddWordToEditableDict();
						this.m_SManaging.RefreshAfterChange(false);
					}
				}
			}
			
			/// <summary>
			/// Corrects the selected word.
			/// </summary>
			public void Change(string correctedWord)
			{
				if (this.ChangeOn)
				{
					// Null is checked only after the enabled flag, so a disabled Change ignores
					// null silently.
					if (correctedWord != null)
					{
						if (this.m_SManaging.ObteZoMode)
						{
							this.ChangeInText(correctedWord);
							this.m_SManaging.RefreshState(false);
						}
						else
						{
							this.ChangeInString(correctedWord);
							this.m_SManaging.RefreshAfterChange(false);
						}
					}
					else
					{
						throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_NULL_CORRECTEDWORD_PARAMETER"));
					}
				}
			}
			/// <summary>
			/// Corrects all instances of the selected word.
			/// </summary>
			public void ChangeAll(string correctedWord)
			{
				if (this.ChangeAllOn)
				{
					if (correctedWord != null)
					{
						if (this.m_SManaging.ObteZoMode)
						{
							this.ChangeAllInText(correctedWord);
							this.m_SManaging.RefreshState(false);
						}
						else
						{
							this.ChangeAllIncorrectWords(correctedWord);
							this.m_SManaging.RefreshAfterChange(false);
						}
					}
					else
					{
						throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_NULL_CORRECTEDWORD_PARAMETER"));
					}
				}
			}
			/// <summary>
			/// Checks whether a specified word would count as a correct word in the current context.
			/// </summary>
			/// <returns>False, if the corrected word is misspelled and will not be skipped.</returns>
			public bool CheckCorrectedWord(string correctedWord, out string messageText)
			{
				// Here null is checked before the enabled flags, the reverse of the order in
				// Change and ChangeAll.
				if (correctedWord != null)
				{
					if (this.ChangeOn || this.ChangeAllOn)
					{
						return this.ValidateCorrectedWord(correctedWord, out messageText);
					}
					else
					{
						throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_CHECKCORRECTEDWORD_NOT_ENABLED"));
					}
				}
				else
				{
					throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_NULL_CORRECTEDWORD_PARAMETER"));
				}
			}
			/// <summary>
			/// Deletes the selected word off the text.
			/// </summary>
			public void Delete()
			{
				if (this.DeleteOn)
				{
					if (this.m_SManaging.ObteZoMode)
					{
						this.DeleteInText();
						this.m_SManaging.RefreshState(false);
					}
					else
					{
						this.DeleteIncorrectWord();
						this.m_SManaging.RefreshAfterChange(false);
					}
				}
			}
			/// <summary>
			/// Ignores the selected word.
			/// </summary>
			public void Ignore()
			{
				if (this.IgnoreOn)
				{
					if (this.m_SManaging.ObteZoMode)
					{
						this.IgnoreInText();
						this.m_SManaging.RefreshState(false);
					}
					else
					{
						this.IgnoreIncorrectWord();
						this.m_SManaging.RefreshAfterChange(false);
					}
				}
			}
			/// <summary>
			/// Ignores all instances of the selected word.
			/// </summary>
			public void IgnoreAll()
			{
				if (this.IgnoreAllOn)
				{
					if (this.m_SManaging.ObteZoMode)
					{
						this.IgnoreAllInText();
						this.m_SManaging.RefreshState(false);
					}
					else
					{
						this.IgnoreAllIncorrectWords();
						this.m_SManaging.RefreshAfterChange(false);
					}
				}
			}
			#endregion

			#region Events
			/// <summary>
			/// Is raised after a property is changed.
			/// </summary>
			/// <remarks>
			/// The PropertyChanged event occurs whenever the value
			/// of a property of this object changes.
			/// </remarks>
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the PropertyChanged event
			/// </summary>
			/// <param name="propertyName">Name of the changed property.</param>
			private void SetPropertyChanged(String propertyName)
			{
				// Copying the delegate first keeps the null check and the call on the same
				// instance even if a handler unsubscribes in between.
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
			#endregion
			#endregion
		}
	/// <summary>
	/// Provides information and access to all actions needed to correctly preview the misspelt sentences and their correction in the preview area.
	/// </summary>
		public sealed class PreviewHandler : INotifyPropertyChanged
        {
			/// <summary>
			/// CurrentBounds is {start, length} of the preview sentence or null; LastBounds is the
			/// value last announced.
			/// </summary>
			internal int[] LastBounds;
			internal int[] CurrentBounds;
			internal bool PreviewBoundsNotified;
			internal bool PreviewBoundsOn;
			/// <summary>
			/// Filled while computing the bounds and read later by DeleteInText, so they describe
			/// the word of the last RefreshSentenceBounds call.
			/// </summary>
			internal int CaretIndex, WordLength, MatchStart, MatchEnd, BlockStart, BlockLength;

			private SpellingCorrectionUIProvider m_SCPSpellingCorrectionProvider;
			private CorrectionHandler m_CCCorrectionHandler;
			private SuggestionsHandler m_SUIHandling;
			private SuggestionDictionariesHandler m_SDHandling;
			private StateManager m_SManaging;

			/// <summary>
			/// Consturctor.
			/// </summary>
            internal PreviewHandler(SpellingCorrectionUIProvider p_scpSpellingCorrectionProvider)
            {
                this.m_SCPSpellingCorrectionProvider = p_scpSpellingCorrectionProvider;
            }
			/// <summary>
			/// Sets up all references used for state management and event sharing.
			/// </summary>
			internal void BindSources()
			{
				this.m_CCCorrectionHandler = this.m_SCPSpellingCorrectionProvider.CorrectionHandling;
				this.m_SUIHandling = this.m_SCPSpellingCorrectionProvider.SuggestionsHandling;
				this.m_SDHandling = this.m_SCPSpellingCorrectionProvider.SuggestionDictionariesHandling;
				this.m_SManaging = this.m_SCPSpellingCorrectionProvider.StateManaging;
			}
			/// <summary>
			/// Gets a boolean value, which indicates whether the IsPreviewSentenceBounds control is enabled or not.
			/// </summary>
			public bool IsPreviewSentenceBoundsEnabled
			{
				get
				{
					return this.PreviewBoundsOn;
				}
			}
			/// <summary>
			/// Gets the positions of the words of the preview sentence.
			/// </summary>
			public int[] PreviewSentenceBounds
			{
				get
				{
					// NoWordsToCorrectFound is not listed, but that mode clears CurrentBounds
					// through SetPreviewBoundsOn(false).
					if (m_SCPSpellingCorrectionProvider.StateManaging.Mode != TXSpell.SpellingCorrectionMode.CorrectionCompleted &&
						m_SCPSpellingCorrectionProvider.StateManaging.Mode != TXSpell.SpellingCorrectionMode.InitialState &&
						m_SCPSpellingCorrectionProvider.StateManaging.Mode != TXSpell.SpellingCorrectionMode.NoWordToCorrectSelected &&
						m_SCPSpellingCorrectionProvider.StateManaging.Mode != TXSpell.SpellingCorrectionMode.OptionsSettings)
					{
						return this.CurrentBounds;
					}
					else
					{
						return null;
					}
				}
			}

			/// <summary>
			/// Sets the PreviewSentenceBounds property.
			/// </summary>
			internal void RefreshSentenceBounds()
			{
				string temp_string;
				if (this.m_SManaging.ObteZoMode)
				{
					this.CurrentBounds = GetObteZoPreviewSentenceBounds(out temp_string);
				}
				else
				{
					this.CurrentBounds = GetIFormattedTextPreviewSentenceBounds(out temp_string);
				}
			}
			/// <summary>
			/// Gets the start position and length of the sentence in the ObteZo, which contains the word to correct.
			/// </summary>
			/// <returns>The start position and length of the preview sentence.</returns>
			private int[] GetObteZoPreviewSentenceBounds(out string sentence)
			{
				sentence = "";
				if (this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition != null)
				{
					// get positional informations of the word to correct
					this.CaretIndex = this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.Start;
					this.WordLength = this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.Length;
					object paragraphs = this.m_SManaging.TextAdapterRef.GetParagraphs(this.m_SCPSpellingCorrectionProvider.StatePart.CurrentIFormattedText);
					object paragraph = this.m_SManaging.TextAdapterRef.GetParagraphAt(paragraphs, this.CaretIndex - 1);
					string text = this.m_SManaging.TextAdapterRef.GetParagraphText(paragraph);

					// Example split: "Hi there. Bye now." gives "Hi there. " and "Bye now.", with
					// the space staying in the first piece. A period followed by a digit or
					// punctuation does not split, so "pp. 12 and more." stays one piece.
					System.Text.RegularExpressions.Regex rgEx_UniversalPunctEnd = new System.Text.RegularExpressions.Regex(
								@"(.*?[.!?](?=(\s+[^\d\s\p{P}]+))(\s+))" + // matches a standard end punct
								@"|(.*?[.!?](?=(\s*$))(\s*))" +            // matches an end punct, which only may be followed by a whitespace
								@"|(.*$)");                                // matches every sentence, ending without a punct sign
					// get all sentences separated through a punct sign
					System.Text.RegularExpressions.MatchCollection enumSentenceMatches = rgEx_UniversalPunctEnd.Matches(text.Replace("\r\n", " "));
					
					// get positional informations of the paragraph
					this.BlockStart = this.m_SManaging.TextAdapterRef.GetParagraphStart(paragraph);
					this.BlockLength = this.m_SManaging.TextAdapterRef.GetParagraphLength(paragraph);
					this.MatchStart = this.BlockStart;

					// compute all enumeration patterns
					string regConFormat_Lowlet_High = @"[^AEIOUYaeiouyÀ-ÆÈ-ÏÒ-ÖØ-Ýà-æè-ïò-öø-ýÿ-ąĒ-ěĨ-ĳŌ-œŨ-ųŶ-ŸƆƎ-ƐƖƗƟ-ƣƯ-ƱƳƴǍ-ǣǪ-ǭǺ-ȏȔ-ȗȢȣȦ-ȳȺɁɄɆɇɎɏ\s]";
					System.Text.RegularExpressions.Regex rgEx_EnumStart_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=^)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s\w)))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=\s)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s\w)))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=^)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s$)))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=\s)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s$)))");

					System.Text.RegularExpressions.Regex rgEx_EnumStart_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=^)[^\d\s\p{P}]\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=^)[^\d\s\p{P}]\.(?=(\s\w))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=\s)[^\d\s\p{P}]\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=\s)[^\d\s\p{P}]\.(?=(\s\w))");

					System.Text.RegularExpressions.Regex rgEx_EnumStart_Num = new System.Text.RegularExpressions.Regex(@"(?<=^)\d+\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Num = new System.Text.RegularExpressions.Regex(@"(?<=^)\d+\.(?=(\s\w))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Num = new System.Text.RegularExpressions.Regex(@"(?<=\s)\d+\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Num = new System.Text.RegularExpressions.Regex(@"(?<=\s)\d+\.(?=(\s\w))");

					for (int i = 0; i < enumSentenceMatches.Count; i++)
					{
						System.Text.RegularExpressions.Match thisSentenceMatch = enumSentenceMatches[i];
						this.MatchStart = thisSentenceMatch.Index + this.BlockStart;
						// MatchEnd is the index of the sentence's last character, not one past it.
						this.MatchEnd = this.MatchStart + thisSentenceMatch.Length - 1;
						string currentDetectString = thisSentenceMatch.Value;

						string oldCurrentDetectString = thisSentenceMatch.Value;

						// Pieces that look like enumeration labels are merged with the pieces
						// after them. In "1. Item", the piece "1. " matches the numeric start
						// pattern, so the next piece is appended and MatchEnd grows by its length.
						// Because i advances here, the outer loop skips merged pieces.
						while (rgEx_EnumStart_Lowlet_High.IsMatch(currentDetectString) || rgEx_Enum_Lowlet_High.IsMatch(currentDetectString) || 
							rgEx_EnumEnd_Lowlet_High.IsMatch(currentDetectString) || rgEx_LastEnum_Lowlet_High.IsMatch(currentDetectString) ||
							rgEx_EnumStart_Lowlet_Low.IsMatch(currentDetectString) || rgEx_Enum_Lowlet_Low.IsMatch(currentDetectString) || 
							rgEx_EnumEnd_Lowlet_Low.IsMatch(currentDetectString) || rgEx_LastEnum_Lowlet_Low.IsMatch(currentDetectString) ||
							rgEx_EnumStart_Num.IsMatch(currentDetectString) || rgEx_Enum_Num.IsMatch(currentDetectString) ||
							rgEx_EnumEnd_Num.IsMatch(currentDetectString) || rgEx_LastEnum_Num.IsMatch(currentDetectString))
						{
							// if there is a following punct match successor, add this to the current match
							i++;
							if (i>=enumSentenceMatches.Count)
							{
								break;
							}
							this.MatchEnd += enumSentenceMatches[i].Length;
							currentDetectString = enumSentenceMatches[i].Value;
							oldCurrentDetectString += enumSentenceMatches[i].Value;
						}

						if (this.CaretIndex >= this.MatchStart && 
							this.CaretIndex < this.MatchEnd)
						{
							sentence = oldCurrentDetectString;
							// The start is reported one lower than MatchStart, matching the
							// CaretIndex - 1 used for GetParagraphAt above; the string variant
							// reports MatchStart itself.
							return new int[]{this.MatchStart-1, sentence.Length};
						}
					}
				}
				return null;
			}
			/// <summary>
			/// Gets the start position and length of the sentence in the text, which contains the word to correct.
			/// </summary>
			/// <returns>The start position and length of the preview sentence.</returns>
			private int[] GetIFormattedTextPreviewSentenceBounds(out string sentence)
			{
				sentence = "";
				if (this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition != null)
				{
					// get positional informations of the word to correct
					this.CaretIndex = this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.Start;
					this.WordLength = this.m_SCPSpellingCorrectionProvider.StatePart.CurrentPosition.Length;

					System.Text.RegularExpressions.Regex rgEx_UniversalPunctEnd = new System.Text.RegularExpressions.Regex(
						@"(.*?[.!?](?=(\s+[^\d\s\p{P}]+))(\s+))" + // matches a standard end punct
						@"|(.*?[.!?](?=(\s*$))(\s*))" +            // matches an end punct, which only may be followed by a whitespace
						@"|(.*$)");                                // matches every sentence, ending without a punct sign

					// compute all enumeration patterns
					string regConFormat_Lowlet_High = @"[^AEIOUYaeiouyÀ-ÆÈ-ÏÒ-ÖØ-Ýà-æè-ïò-öø-ýÿ-ąĒ-ěĨ-ĳŌ-œŨ-ųŶ-ŸƆƎ-ƐƖƗƟ-ƣƯ-ƱƳƴǍ-ǣǪ-ǭǺ-ȏȔ-ȗȢȣȦ-ȳȺɁɄɆɇɎɏ\s]";
					System.Text.RegularExpressions.Regex rgEx_EnumStart_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=^)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s\w)))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=\s)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s\w)))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=^)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s$)))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Lowlet_High = new System.Text.RegularExpressions.Regex(@"((?<=\s)" + regConFormat_Lowlet_High + @"{2,}\.(?=(\s$)))");

					System.Text.RegularExpressions.Regex rgEx_EnumStart_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=^)[^\d\s\p{P}]\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=^)[^\d\s\p{P}]\.(?=(\s\w))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=\s)[^\d\s\p{P}]\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Lowlet_Low = new System.Text.RegularExpressions.Regex(@"(?<=\s)[^\d\s\p{P}]\.(?=(\s\w))");

					System.Text.RegularExpressions.Regex rgEx_EnumStart_Num = new System.Text.RegularExpressions.Regex(@"(?<=^)\d+\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_Enum_Num = new System.Text.RegularExpressions.Regex(@"(?<=^)\d+\.(?=(\s\w))");
					System.Text.RegularExpressions.Regex rgEx_EnumEnd_Num = new System.Text.RegularExpressions.Regex(@"(?<=\s)\d+\.(?=(\s$))");
					System.Text.RegularExpressions.Regex rgEx_LastEnum_Num = new System.Text.RegularExpressions.Regex(@"(?<=\s)\d+\.(?=(\s\w))");

					// get all sentences separated through a punct sign
					System.Text.RegularExpressions.Match sentenceMatch = GetElemMatchForPos(this.CaretIndex);
					// The sentence search is confined to the line holding CaretIndex, so a preview
					// here never spans a line break. CurrentMatches must be current, which
					// RefreshAfterChange ensures before calling this.
					System.Text.RegularExpressions.MatchCollection enumSentence = rgEx_UniversalPunctEnd.Matches(sentenceMatch.Value);
					for (int i = 0; i < enumSentence.Count; i++)
					{
						System.Text.RegularExpressions.Match thisSentenceMatch = enumSentence[i];
						// Piece offsets are line-relative; adding the line's Index makes
						// MatchStart absolute within TextValue.
						this.MatchStart = thisSentenceMatch.Index + sentenceMatch.Index;
						this.MatchEnd = this.MatchStart + thisSentenceMatch.Length - 1;
						string currentDetectString = thisSentenceMatch.Value;

						string oldCurrentDetectString = thisSentenceMatch.Value;

						while (rgEx_EnumStart_Lowlet_High.IsMatch(currentDetectString) || rgEx_Enum_Lowlet_High.IsMatch(currentDetectString) ||
							rgEx_EnumEnd_Lowlet_High.IsMatch(currentDetectString) || rgEx_LastEnum_Lowlet_High.IsMatch(currentDetectString) ||
							rgEx_EnumStart_Lowlet_Low.IsMatch(currentDetectString) || rgEx_Enum_Lowlet_Low.IsMatch(currentDetectString) ||
							rgEx_EnumEnd_Lowlet_Low.IsMatch(currentDetectString) || rgEx_LastEnum_Lowlet_Low.IsMatch(currentDetectString) ||
							rgEx_EnumStart_Num.IsMatch(currentDetectString) || rgEx_Enum_Num.IsMatch(currentDetectString) ||
							rgEx_EnumEnd_Num.IsMatch(currentDetectString) || rgEx_LastEnum_Num.IsMatch(currentDetectString))
						{
							// if there is a following punct match successor, add this to the current match
							i++;
							if (i >= enumSentence.Count)
							{
								break;
							}
							this.MatchEnd += enumSentence[i].Length;
							currentDetectString = enumSentence[i].Value;
							oldCurrentDetectString += enumSentence[i].Value;
						}

						// if the actual sentence contains the active bad word, remember it for display
						if (this.CaretIndex >= this.MatchStart &&
							this.CaretIndex < this.MatchEnd)
						{
							sentence = oldCurrentDetectString;
							return new int[]{this.MatchStart, sentence.Length};
						}
					}
				}
				return null;
			}
			/// <summary>
			/// Gets the line match, which contains the specified pos.
			/// </summary>
			/// <param name="pos">The pos, for which the Match shall be found.</param>
			/// <returns>The line match containing the pos.</returns>
			private System.Text.RegularExpressions.Match GetElemMatchForPos(int pos)
			{
				foreach (System.Text.RegularExpressions.Match sentenceMatch in this.m_SCPSpellingCorrectionProvider.CurrentMatches)
				{
					if (sentenceMatch.Index <= pos && (sentenceMatch.Index + sentenceMatch.Length) > pos)
					{
						return sentenceMatch;
					}
				}
				return null;
			}

			/// <summary>
			/// Sets the IsPreviewSentenceBoundsEnabled property.
			/// </summary>
			/// <param name="value">Indicates, whether the preview control is set to true or false.</param>
			internal void SetPreviewBoundsOn(bool value)
			{
				// Disabling also drops CurrentBounds, so the next NotifyPreviewChanges announces
				// null.
				this.PreviewBoundsOn = value;
				if (!this.PreviewBoundsOn)
				{
					this.CurrentBounds = null;
				}
			}

			/// <summary>
			/// Raises the PropertyChanged event for the IsPreviewSentenceBoundsEnabled and PreviewSentenceBounds properties, if changed.
			/// </summary>
			internal void NotifyPreviewChanges()
			{
				if (this.PreviewBoundsOn != this.PreviewBoundsNotified)
				{
					this.PreviewBoundsNotified = this.PreviewBoundsOn;
					this.SetPropertyChanged("IsPreviewSentenceBoundsEnabled");
				}
				if (!Helper.SequenceEquals(this.LastBounds, this.CurrentBounds))
				{
					this.LastBounds = this.CurrentBounds;
					this.SetPropertyChanged("PreviewSentenceBounds");
				}
			}

			#region Events
			/// <summary>
			/// Occurs whenever the value of a PreviewHandler property changes.
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the PropertyChanged event
			/// </summary>
			/// <param name="propertyName">Name of the changed property</param>
			private void SetPropertyChanged(String propertyName)
			{
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
			#endregion
		}
	/// <summary>
	/// Provides information and functions for accessing, showing and editing 
	/// properties of the suggestion dictionaries used to create the current suggestions.
	/// Additionally, these dictionaries can be selected by the user, so that 
	/// the suggestions will only created out of the selected suggestion dictionaries.
	/// </summary>
		public sealed class SuggestionDictionariesHandler : INotifyPropertyChanged
		{
			/// <summary>
			/// True until LoadSuggestionDictionaries first runs; the Suggestions getter loads
			/// dictionaries while it is true.
			/// </summary>
			internal bool UsingDefaultDictionaries = true;
			internal Dictionary[] SelectedDictionaries = new Dictionary[0];
			internal Dictionary[] LastSelectedDictionaries = new Dictionary[0];
			internal Dictionary[] SuggestionDictionaryArray = new Dictionary[0];
			internal Dictionary[] LastSuggestionDictionaries = new Dictionary[0];
			/// <summary>
			/// Replaced on each load by the matching dictionaries; AddToDictionary consults it to
			/// choose between ignoring one instance or all.
			/// </summary>
			internal System.Collections.Generic.List<Dictionary> DictionaryCandidates = new System.Collections.Generic.List<Dictionary>();
			internal System.Collections.Generic.List<Dictionary> PendingDictionaries = new System.Collections.Generic.List<Dictionary>();
			internal System.Collections.Generic.List<Dictionary> ExtraDictionaries = new System.Collections.Generic.List<Dictionary>();
			internal bool SuggestionDictionariesOn; internal bool SuggestionDictionariesNotified;

			private SpellingCorrectionUIProvider m_SCPSpellingProvider;
			private CorrectionHandler m_CCCorrectionHandler;
			private SuggestionsHandler m_SUIHandling;
			private StateManager m_SManaging;
			private PreviewHandler m_PHandling;

			/// <summary>
			/// Consturctor.
			/// </summary>
			internal SuggestionDictionariesHandler(SpellingCorrectionUIProvider p_scpSpellingProvider)
            {
                m_SCPSpellingProvider = p_scpSpellingProvider;
            }
			/// <summary>
			/// Sets up all references used for state management and event sharing.
			/// </summary>
			internal void BindSources()
			{
				this.m_CCCorrectionHandler = this.m_SCPSpellingProvider.CorrectionHandling;
				this.m_SUIHandling = this.m_SCPSpellingProvider.SuggestionsHandling;
				this.m_SManaging = this.m_SCPSpellingProvider.StateManaging;
				this.m_PHandling = m_SCPSpellingProvider.PreviewHandling;
			}

			/// <summary>
			/// Gets a boolean value, which indicates whether the SuggestionDictionaries controls are enabled or not.
			/// </summary>
			public bool IsSuggestionDictionariesEnabled
			{
				get
				{
					return this.SuggestionDictionariesOn;
				}
			}
			/// <summary>
			/// Gets or sets the selected suggestion dictionaries.
			/// </summary>
			public Dictionary[] SelectedSuggestionDictionaries
			{
				get
				{
					return this.SelectedDictionaries;
				}
				set
				{
					if (value != null)
					{
						// Outside the word modes any assignment is treated as a reset: the
						// selection and the suggestions are emptied and no rebuild happens.
						if (m_SManaging.Mode != TXSpell.SpellingCorrectionMode.CorrectionCompleted &&
							m_SManaging.Mode != TXSpell.SpellingCorrectionMode.InitialState &&
							m_SManaging.Mode != TXSpell.SpellingCorrectionMode.NoWordToCorrectSelected &&
							m_SManaging.Mode != TXSpell.SpellingCorrectionMode.NoWordsToCorrectFound &&
							m_SManaging.Mode != TXSpell.SpellingCorrectionMode.OptionsSettings)
						{
							// All elements are checked before anything is stored, so one invalid
							// dictionary leaves the selection unchanged. Null elements pass the
							// check.
							foreach (Dictionary dicElement in value)
							{
								this.CheckSuggestionDictionary(dicElement);
							}
							Dictionary[] checkData = value, checkData_2 = this.LastSelectedDictionaries;
							// Nothing changes and no event is raised when the new array equals the
							// last announced selection.
							if (!Helper.SequenceEquals(checkData, checkData_2))
							{
								this.m_SCPSpellingProvider.SuggestionsHandling.NeedsRefresh = true;
								this.SelectedDictionaries = this.LastSelectedDictionaries = value;
								this.SetPropertyChanged("SelectedSuggestionDictionaries");
							}
						}
						else
						{
							// only allow to reset the selection
							Dictionary[] checkData = new Dictionary[0], checkData_2 = this.LastSelectedDictionaries;
							if (!Helper.SequenceEquals(checkData, checkData_2))
							{
								this.m_SCPSpellingProvider.SuggestionsHandling.NeedsRefresh = false;
								this.m_SCPSpellingProvider.SuggestionsHandling.SuggestionItems = new object[0];
								this.SelectedDictionaries = this.LastSelectedDictionaries = new Dictionary[0];
								this.SetPropertyChanged("SelectedSuggestionDictionaries");
							}
						}

						if (this.m_SCPSpellingProvider.SuggestionsHandling.NeedsRefresh)
						{
							this.m_SCPSpellingProvider.SuggestionsHandling.RebuildSuggestions();
						}
					}
					else
					{
						throw new NullReferenceException(this.m_SCPSpellingProvider.Resources.GetString("ERR_DICTIONARY_IS_NULL"));
					}
				}
			}
			/// <summary>
			/// Gets the matching suggestion dictionaries.
			/// </summary>
			public Dictionary[] SuggestionDictionaries
			{
				get
				{
					return this.SuggestionDictionaryArray;
				}
			}

			/// <summary>
			/// Checks, if a specified dictionary is a suggestion dictionary and is contained by TX Spell.   
			/// </summary>
			/// <param name="p_dicAnalyzedDict">The dictionary to be analyzed.</param>
            private void CheckSuggestionDictionary(Dictionary p_dicAnalyzedDict)
            {
                if (p_dicAnalyzedDict != null)
                {
                    // Membership is tested first, so a dictionary not held by Spell reports
                    // ERR_INVALID_SUGGESTIONS whatever its suggestion setting.
                    if (Helper.ContainsDictionary(this.m_SCPSpellingProvider.Spell, p_dicAnalyzedDict))
                    {
                        if (!Helper.IsSuggestionDictionary(p_dicAnalyzedDict, this.m_SManaging.TextKind))
                        {
                            throw new ArgumentException(p_dicAnalyzedDict.Name + ": " + this.m_SCPSpellingProvider.Resources.GetString("ERR_SUGGESTIONS_NOT_ENABLED"));
                        }
                    }
                    else
                    {
                        throw new ArgumentException(p_dicAnalyzedDict.Name + ": " + this.m_SCPSpellingProvider.Resources.GetString("ERR_INVALID_SUGGESTIONS"));
                    }
                }
            }
			/// <summary>
			/// Sets the IsSuggestionDictionariesEnabled property.
			/// </summary>
			/// <param name="value">Indicates, whether the suggestion dictionary control is set to true or false.</param>
			internal void SetSuggestionDictionariesOn(Boolean value)
			{
				this.SuggestionDictionariesOn = value;
			}
			/// <summary>
			/// Resets the selected suggestion dictionaries.
			/// </summary>
			internal void ClearSelectedDictionaries()
			{
				this.SelectedDictionaries = new Dictionary[0];
			}
			/// <summary>
			/// Resets the suggestion dictionaries.
			/// </summary>
			internal void ClearSuggestionDictionaries()
			{
				this.SuggestionDictionaryArray = new Dictionary[0];
			}
			/// <summary>
			/// Raises the PropertyChanged event for every suggestion dictionary property, which changed.
			/// </summary>
			internal void NotifyDictionaryChanges()
			{
				if (this.SuggestionDictionariesOn != this.SuggestionDictionariesNotified)
				{
					this.SuggestionDictionariesNotified = this.SuggestionDictionariesOn;
					this.SetPropertyChanged("IsSuggestionDictionariesEnabled");
				}

				if (!Helper.SequenceEquals(this.LastSuggestionDictionaries, this.SuggestionDictionaryArray))
				{
					this.LastSuggestionDictionaries = this.SuggestionDictionaryArray;
					this.SetPropertyChanged("SuggestionDictionaries");
				}

				if (!Helper.SequenceEquals(this.LastSelectedDictionaries, this.SelectedDictionaries))
				{
					this.LastSelectedDictionaries = this.SelectedDictionaries;
					this.SetPropertyChanged("SelectedSuggestionDictionaries");
				}
			}
			/// <summary>
			/// Gets the suggestion dictionaries matching the language of the word to correct.
			/// </summary>
			internal Dictionary[] LoadSuggestionDictionaries()
			{
				System.Collections.Generic.List<Dictionary> dictList = new System.Collections.Generic.List<Dictionary>();

				System.Globalization.CultureInfo ci = null;

				if ((ci = Helper.GetBadWordLanguage(this.m_SManaging)) != null)
				{
					// An empty IETF tag, as the invariant culture has, selects only the first
					// suggestion-enabled dictionary.
					if (ci.IetfLanguageTag.Length == 0)
					{
						foreach (Dictionary dict in this.m_SCPSpellingProvider.Spell.Dictionaries)
						{
							if (dict.IsGetSuggestionsEnabled)
							{
								dictList.Add(dict);
								break;
							}
						}
					}
					else
					{
						System.Collections.Generic.List<Object> sameLanguageDics = new System.Collections.Generic.List<object>(),
							sameGroupOrParent_LanguageDics = new System.Collections.Generic.List<object>();

						foreach (Dictionary dict in this.m_SCPSpellingProvider.Spell.Dictionaries)
						{
							if (dict.IsGetSuggestionsEnabled)
							{
								if (dict.Language != null)
								{
									if (dict.Language.IetfLanguageTag == ci.IetfLanguageTag)
									{
										sameLanguageDics.Add(dict);
									}
									else
									{
										// Exact tag matches win, and same-prefix dictionaries are
										// used only when no exact match exists. The prefix is the
										// first two characters. For a word in "de-CH" with only
										// "de-DE" present, "de-DE" is chosen; with both present,
										// only "de-CH".
										if (sameLanguageDics.Count == 0)
										{
											if (dict.Language.IetfLanguageTag.Substring(0, 2) == ci.IetfLanguageTag.Substring(0, 2))
											{
												sameGroupOrParent_LanguageDics.Add(dict);
											}
										}
									}
								}
							}
						}
						if (sameLanguageDics.Count == 0)
						{
							foreach (Dictionary dict in sameGroupOrParent_LanguageDics)
							{
								dictList.Add(dict);
							}
						}
						else
						{
							foreach (Dictionary dict in sameLanguageDics)
							{
								dictList.Add(dict);
							}
						}
					}
				}
				else
				{
					// Without a word language, every suggestion-enabled dictionary is used.
					foreach (Dictionary dict in this.m_SCPSpellingProvider.Spell.Dictionaries)
					{
						if (dict.IsGetSuggestionsEnabled)
						{
							dictList.Add(dict);
						}
					}
				}

				// Each load resets the selection to all matching dictionaries, so a user selection
				// lasts only until the next refresh. NeedsRefresh makes the next read of
				// Suggestions rebuild.
				SelectedDictionaries = SuggestionDictionaryArray = dictList.ToArray();
				this.DictionaryCandidates = dictList;
				this.UsingDefaultDictionaries = false;
				this.m_SCPSpellingProvider.SuggestionsHandling.NeedsRefresh = true;

				return this.SelectedDictionaries;
			}

			#region Events
			/// <summary>
			/// Occurs whenever the value of a SuggestionDictionariesHandler property changes.
			/// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the PropertyChanged event.
			/// </summary>
			/// <param name="propertyName">Name of the changed property.</param>
			private void SetPropertyChanged(String propertyName)
			{
				PropertyChangedEventHandler handler = this.PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
			#endregion
        }
	/// <summary>
	/// Provides access to states of the spelling correction (e.g. IFormattedText, a selected word or a selected obtezo)
	/// managing all actions which leave along with these states.
	/// </summary>
		public sealed class StateManager : INotifyPropertyChanged
		{
			internal bool ObteZoMode;
			internal TXSpell.SpellingCorrectionMode CurrentMode = TXSpell.SpellingCorrectionMode.InitialState;
			internal WordRecord CurrentPosition;
			internal bool CurrentIsDuplicate;
			internal object ObteZoRef;
			internal object LastObteZo;
			internal DocumentElementInfo LastWordCursor;
			internal WordRecord LastPosition;
			internal object SuggestionContainer;
			internal System.Collections.ICollection WordCollection;
			internal ObteZoAccessor TextAdapterRef;
			/// <summary>
			/// -1 outside ObteZo mode, otherwise the value from GetVersion. IsSpecialTextKind is
			/// true exactly for 17.
			/// </summary>
			internal int TextKind;
			internal bool IsSpecialTextKind;
			internal DocumentElementInfo ReserveCursor;
			internal string TextValue = "";
			/// <summary>
			/// The Last fields hold the values last announced, against which DoControls detects
			/// changes.
			/// </summary>
			internal string LastTextValue;

			private SpellingCorrectionUIProvider m_SCPSpellingCorrectionProvider;
			private CorrectionHandler m_CCCorrectionHandler;
			private SuggestionsHandler m_SUIHandling;
			private SuggestionDictionariesHandler m_SDHandling;
			private PreviewHandler m_PHandling;

			/// <summary>
			/// Consturctor.
			/// </summary>
			internal StateManager(SpellingCorrectionUIProvider p_scpSpellingCorrectionProvider)
            {
                this.m_SCPSpellingCorrectionProvider = p_scpSpellingCorrectionProvider;
            }
			/// <summary>
			/// Sets up all references used for state management and event sharing.
			/// </summary>
			internal void BindSources()
			{
				this.m_CCCorrectionHandler = this.m_SCPSpellingCorrectionProvider.CorrectionHandling;
				this.m_SUIHandling = this.m_SCPSpellingCorrectionProvider.SuggestionsHandling;
				this.m_SDHandling = this.m_SCPSpellingCorrectionProvider.SuggestionDictionariesHandling;
				this.m_PHandling = this.m_SCPSpellingCorrectionProvider.PreviewHandling;
			}
			/// <summary>
			/// Gets the current IFormattedText instance.
			/// </summary>
			public object CurrentIFormattedText
			{
				get
				{
					if (this.CurrentPosition != null)
					{
						return this.CurrentPosition.ElementObject;
					}
					else return null;
				}
			}
			/// <summary>
			/// Gets the current word to correct instance.
			/// </summary>
			public object CurrentWordToCorrect
			{
				get
				{
					if (this.CurrentPosition != null)
					{
						return this.CurrentPosition.WordObject;
					}
					else return null;
				}
			}
			/// <summary>
			/// Gets the current text.
			/// </summary>
			public string CurrentText
			{
				get
				{
					return this.TextValue;
				}
			}
			/// <summary>
			/// Gets the current ObteZo instance.
			/// </summary>
			public object CurrentObteZo
			{
				get
				{
					return this.ObteZoRef;
				}
			}

			/// <summary>
			/// Gets or sets a boolean value which indicates whether the control is in word to correct editing mode.
			/// </summary>
			public bool IsWordToCorrectEditing
			{
				get
				{
					return (this.CurrentMode == TXSpell.SpellingCorrectionMode.WordToCorrectEditing);
				}
				set
				{
					// Only the four word modes accept this property; elsewhere assignments are
					// ignored. Leaving editing runs a non-initial refresh, which selects the word
					// to correct anew.
					if (this.CurrentMode == TXSpell.SpellingCorrectionMode.WordToCorrectEditing ||
						this.CurrentMode == TXSpell.SpellingCorrectionMode.WordToCorrectIsDuplicate ||
						this.CurrentMode == TXSpell.SpellingCorrectionMode.NoSuggestionsCreated ||
						this.CurrentMode == TXSpell.SpellingCorrectionMode.SuggestionsCreated)
					{
						if (value)
						{
							if (this.CurrentMode != TXSpell.SpellingCorrectionMode.WordToCorrectEditing)
							{
								this.EnterWordEditingMode();
							}
						}
						else
						{
							if (this.CurrentMode == TXSpell.SpellingCorrectionMode.WordToCorrectEditing)
							{
								if (this.ObteZoMode)
								{
									this.RefreshState(false);
								}
								else
								{
									this.RefreshAfterChange(false);
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Gets or sets a boolean value which indicates whether the control is in options settings mode.
			/// </summary>
			public bool IsOptionsSettings
			{
				get
				{
					return (this.CurrentMode == TXSpell.SpellingCorrectionMode.OptionsSettings);
				}
				set
				{
					// Assignments are ignored in InitialState.
					if (this.CurrentMode != TXSpell.SpellingCorrectionMode.InitialState)
					{
						if (value)
						{
							if (this.CurrentMode != TXSpell.SpellingCorrectionMode.OptionsSettings)
							{
								this.BeginOptionsSettings();
							}
						}
						else
						{
							if (this.CurrentMode == TXSpell.SpellingCorrectionMode.OptionsSettings)
							{
								this.EndOptionsSettings();
							}
						}
					}
				}
			}
			/// <summary>
			/// Gets the actual spelling correction mode of the spelling correction.
			/// </summary>
			public TXSpell.SpellingCorrectionMode Mode
			{
				get
				{
					return this.CurrentMode;
				}
			}

			/// <summary>
			/// Cancels the spelling correction.
			/// </summary>
			public void Cancel()
			{
				// DoCurObteZoReset comes after EnterInitialMode so that DoControls still compares
				// against the old values and announces the cleared ObteZo and word. The next
				// session then starts with nothing remembered.
				this.ResetSession();
				this.ClearCurrentPosition();
				this.EnterInitialMode();
				this.DoCurObteZoReset();
			}
			/// <summary>
			/// Sets the current ObteZo instance.
			/// </summary>
			public void SetCurrent(object obteZo)
			{
				if (!this.IsOptionsSettings)
				{ 
					if (obteZo != null)
					{
						int controlID;
						if (Helper.IsCorrectObteZoType(obteZo.GetType(), out controlID))
						{
							this.ObteZoRef = obteZo;

							// Coming from string mode, the old word and text are dropped; within
							// ObteZo mode the current word is kept.
							if (!this.ObteZoMode)
							{
								this.ClearCurrentPosition();
							}

							// start working on the text parts of the obtezo
							this.StartObteZoSession(obteZo);
						}
						else
						{
							throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_WRONG_OBTEZO_TYPE"));
						}
					}
					else
					{
						this.Cancel();
					}
				}
				else
				{
					throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_OPTIONSSETTINGS_MODE_SET"));
				}
			}
			/// <summary>
			/// Sets the current text.
			/// </summary>
			public void SetCurrent(string text)
			{
				if (!this.IsOptionsSettings)
				{
					if (text != null)
					{
						this.ResetSession();

						this.TextValue = text;

						// Spell.Check runs only when the text differs from Spell.currentText;
						// otherwise the existing IncorrectWords are used.
						if (this.TextValue != this.m_SCPSpellingCorrectionProvider.Spell.currentText)
						{
							this.m_SCPSpellingCorrectionProvider.Spell.Check(text);
						}	

						// true means a text without incorrect words ends in NoWordsToCorrectFound
						// rather than CorrectionCompleted.
						this.RefreshAfterChange(true);
					}
					else
					{
						this.Cancel();
					}
				}
				else
				{
					throw new ArgumentException(this.m_SCPSpellingCorrectionProvider.Resources.GetString("ERR_OPTIONSSETTINGS_MODE_SET"));
				}
			}
			/// <summary>
			/// Resets the remembered values used for change notifications.
			/// </summary>
			private void DoCurObteZoReset()
			{
				this.LastObteZo = null;
				this.LastWordCursor = null;
				this.LastPosition = null;
			}
			/// <summary>
			/// Resets all the ObteZo related variables.
			/// </summary>
			internal void ResetSession()
			{
				// Leaves TextValue alone: SetCurrent(string) assigns it right after, and Cancel
				// clears it through ClearCurrentPosition.
				this.ObteZoMode = false;
				this.ObteZoRef = null;
				this.TextAdapterRef = null;
				this.TextKind = -1;
				this.IsSpecialTextKind = false;
				this.WordCollection = null;
				this.SuggestionContainer = null;
				this.CurrentPosition = null;
			}
			/// <summary>
			/// Resets the word to correct and the current text.
			/// </summary>
			internal void ClearCurrentPosition()
			{
				this.CurrentPosition = null;
				this.TextValue = null;
			}
			/// <summary>
			/// Starts working on the text parts of a ObteZo.
			/// </summary>
			internal void StartObteZoSession(object p_objObteZo)
			{
				this.ObteZoMode = true;

				if (this.ObteZoRef != p_objObteZo)
				{
					this.ObteZoRef = p_objObteZo;
				}

				this.TextAdapterRef = new ObteZoAccessor(p_objObteZo);
				// TextKind and IsSpecialTextKind are set before RefreshState, since the duplicate
				// checks and dictionary choices branch on them.
				this.TextKind = this.TextAdapterRef.GetVersion();
				this.IsSpecialTextKind = (this.TextKind == 17);
				this.WordCollection = this.TextAdapterRef.GetTextParts(this.ObteZoRef);
				this.SuggestionContainer = this.TextAdapterRef.GetMainText(this.WordCollection);
				this.RefreshState(true);
			}
			/// <summary>
			/// Finds the word to correct in the ObteZo.
			/// </summary>
			private void UpdatePositionInObteZo()
			{
				this.CurrentIsDuplicate = false;
				this.FindNextMisspelledWord();
				if (this.CurrentPosition != null)
				{
					this.CurrentIsDuplicate = this.CurrentPosition.IsDuplicate;
				}
			}
			/// <summary>
			/// Finds the word to correct in the text.
			/// </summary>
			private void UpdatePositionInString()
			{
				this.FindNextIncorrectWord();
				if (this.CurrentPosition != null)
				{
					this.CurrentIsDuplicate = this.CurrentPosition.IsDuplicate;
				}
			}
			/// <summary>
			/// Gets the first incorrect word at or behind the current position, otherwise the first incorrect word.
			/// </summary>
			private void FindNextIncorrectWord()
			{
				// The scan restarts at the current word's start, inclusive, so after a change it
				// resumes at the same place. It wraps to the first word when none lies at or after
				// that start. Example: words at 3, 10 and 20 with current start 12 select 20; with
				// current start 25 they select 3.
				int start = this.CurrentPosition == null ? 0 : this.CurrentPosition.Start;
				this.CurrentPosition = null;
				if (this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords.Count > 0)
				{
					IncorrectWord firstWord = this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords[0];
					foreach (IncorrectWord actualCorrectWord in this.m_SCPSpellingCorrectionProvider.Spell.IncorrectWords)
					{
						if (actualCorrectWord.Start >= start)
						{
							this.CurrentPosition = new WordRecord(actualCorrectWord, null, null);
							return;
						}
					}
					this.CurrentPosition = new WordRecord(firstWord, null, null);
				}
			}
			/// <summary>
			/// Gets the first not ignored misspelled word of a text part.
			/// </summary>
			private WordRecord FindWordInElement(DocumentElementInfo element, bool fromStart)
			{
				System.Collections.ICollection words = this.TextAdapterRef.GetMisspelledWords(element.Element);
				// Entered only when some word is not ignored. Ignored hits are skipped by asking
				// again from the end of each one.
				if (words.Count > this.TextAdapterRef.GetIgnoredCount(words))
				{
					object word = fromStart ? this.TextAdapterRef.GetNotIgnoredItem(words, 0) : this.TextAdapterRef.GetNotIgnoredItemAtInput(words);
					while (this.TextAdapterRef.GetIsIgnored(word))
					{
						int start = this.TextAdapterRef.GetMisspelledStart(word);
						int length = this.TextAdapterRef.GetMisspelledLength(word);
						word = this.TextAdapterRef.GetNotIgnoredItem(words, start + length);
					}
					WordRecord record = new WordRecord(word, element, this.TextAdapterRef);
					// With fromStart false, a word before the current one is rejected.
					if (!fromStart && this.IsBeforeCurrent(record))
					{
						return null;
					}
					return record;
				}
				return null;
			}
			/// <summary>
			/// Gets the first misspelled word of the ObteZo.
			/// </summary>
			private void FindNextMisspelledWord()
			{
				int index = 1;
				WordRecord firstRecord = null;
				if (this.CurrentPosition != null)
				{
					// The previous position is stored before searching, so DoControls compares the
					// new word with it.
					this.LastWordCursor = this.CurrentPosition.ElementInfo;
					this.LastPosition = this.CurrentPosition;
				}
				else
				{
					this.LastWordCursor = null;
					this.LastPosition = null;
				}
				// Net effect: CurrentPosition becomes the first non-ignored misspelled word of the
				// first text part that has one, each part searched from its start, or null when no
				// part has one. With an empty WordCollection the loop does not run and
				// CurrentPosition keeps its value.
				foreach (object element in this.WordCollection)
				{
					if (firstRecord == null)
					{
						firstRecord = this.FindWordInElement(new DocumentElementInfo(element, this.TextAdapterRef), true);
						if (this.WordCollection.Count == 1)
						{
							this.CurrentPosition = firstRecord;
							return;
						}
					}
					if ((this.CurrentPosition = this.FindWordInElement(new DocumentElementInfo(element, this.TextAdapterRef), true)) != null)
					{
						return;
					}
					if (index == this.WordCollection.Count)
					{
						this.CurrentPosition = firstRecord;
						return;
					}
					index++;
				}
			}
			/// <summary>
			/// Checks whether a word lies before the current word to correct.
			/// </summary>
			private bool IsBeforeCurrent(WordRecord record)
			{
				bool bothSet = this.CurrentPosition != null && record != null;
				// True when both are set and the record lies in another text part or starts before
				// the current word. Example: in the same part with current start 8, a record at 5
				// gives true and a record at 8 gives false.
				bool sameElementBehind = (bothSet ? Helper.IFormattedTextComparison(this.CurrentPosition.ElementInfo, record.ElementInfo.Element, this.TextAdapterRef) : false) ?
					this.CurrentPosition.Start <= record.Start : false;
				return bothSet && !sameElementBehind;
			}

			/// <summary>
			/// Selects the next misspelled word in the ObteZo and sets up the corresponding mode.
			/// </summary>
			internal void RefreshState(bool isInitial)
			{
				// isInitial separates the first scan, which ends in NoWordsToCorrectFound, from
				// later ones, which end in CorrectionCompleted. Preview bounds are computed before
				// any mode with enabled actions is entered.
				this.UpdatePositionInObteZo();
				if (this.CurrentPosition == null)
				{
					if (isInitial)
					{
						this.EnterNoWordsFoundMode();
						return;
					}
					this.EnterCompletedMode();
					return;
				}
				this.m_PHandling.RefreshSentenceBounds();
				if (this.CurrentIsDuplicate)
				{
					this.EnterDuplicateMode();
					return;
				}
				this.m_SUIHandling.ReloadSuggestions();
			}
			/// <summary>
			/// Selects the next incorrect word in the text and sets up the corresponding mode.
			/// </summary>
			internal void RefreshAfterChange(bool isInitial)
			{
				// Line matches are rebuilt first, because the preview bounds and the duplicate
				// checks read them.
				this.m_SCPSpellingCorrectionProvider.CurrentMatches = this.m_SCPSpellingCorrectionProvider.LinePattern.Matches(this.TextValue);
				this.UpdatePositionInString();
				if (this.CurrentPosition == null)
				{
					if (isInitial)
					{
						this.EnterNoWordsFoundMode();
						return;
					}
					this.EnterCompletedMode();
					return;
				}
				this.m_PHandling.RefreshSentenceBounds();
				if (this.CurrentIsDuplicate)
				{
					this.EnterDuplicateMode();
					return;
				}
				this.m_SUIHandling.ReloadSuggestions();
			}
			/// <summary>
			/// Sets up the mode corresponding to the current word to correct.
			/// </summary>
			internal void RefreshAfterNavigation()
			{
				if (this.CurrentPosition == null)
				{
					this.EnterCompletedMode();
					return;
				}
				this.m_PHandling.RefreshSentenceBounds();
				// The assignment inside the condition is deliberate: CurrentIsDuplicate takes the
				// word's duplicate flag before it is tested.
				if (this.CurrentIsDuplicate = this.CurrentPosition.IsDuplicate)
				{
					this.EnterDuplicateMode();
					return;
				}
				this.m_SUIHandling.ReloadSuggestions();
			}

			/// <summary>
			/// Raises the PropertyChanged events of all handlers for every changed property.
			/// </summary>
			private void DoControls(Boolean isModeChanged)
			{
				Boolean obteZoChanged = this.CheckIf_ObteZoChanged();
				// CheckIf_IFormattedTextChanged returns true for unchanged, hence the negation. A
				// changed text part then makes CheckIf_WordToCorrectChanged report a change
				// without comparing.
				Boolean formattedTextChanged = !this.CheckIf_IFormattedTextChanged();
				Boolean textChanged = this.CheckIf_ObteZoTextChanged();
				Boolean wordToCorrectChanged = this.CheckIf_WordToCorrectChanged(formattedTextChanged);

				// All Check calls run before any event, so every Last value is updated by the time
				// handlers read the properties.
				this.m_CCCorrectionHandler.NotifyChangedFlags();
				this.m_PHandling.NotifyPreviewChanges();
				this.m_SDHandling.NotifyDictionaryChanges();
				this.m_SUIHandling.NotifySuggestionChanges();

				if (isModeChanged)
				{
					this.SetPropertyChanged("Mode");
				}
				if (obteZoChanged)
				{
					this.SetPropertyChanged("CurrentObteZo");
				}
				if (formattedTextChanged)
				{
					this.SetPropertyChanged("CurrentIFormattedText");
				}
				if (textChanged)
				{
					this.SetPropertyChanged("CurrentText");
				}
				if (wordToCorrectChanged)
				{
					this.SetPropertyChanged("CurrentWordToCorrect");
				}
			}

			#region Mode changing methods
			internal void EnterCompletedMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.CorrectionCompleted;
				// Every Enter method sets all flags, then DoControls raises events only for values
				// that differ from the last announced ones. Mode is announced only when it
				// changed.
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(false);

				this.m_SDHandling.SetSuggestionDictionariesOn(false);
				this.m_SDHandling.ClearSuggestionDictionaries();
				this.m_SDHandling.ClearSelectedDictionaries();

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterInitialMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.InitialState;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(false);

				this.m_SDHandling.SetSuggestionDictionariesOn(false);
				this.m_SDHandling.ClearSuggestionDictionaries();
				this.m_SDHandling.ClearSelectedDictionaries();

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterWordEditingMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.WordToCorrectEditing;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(true);
				this.m_CCCorrectionHandler.SetChangeOn(true);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(true);

				// Suggestions and dictionaries are kept and only the list is disabled; Undo is
				// enabled in this mode alone.
				this.m_PHandling.SetPreviewBoundsOn(true);

				this.m_SDHandling.SetSuggestionDictionariesOn(true);

				this.m_SUIHandling.SetSuggestionListOn(false);

				this.DoControls(modeChanged);
			}
			internal void EnterDuplicateMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.WordToCorrectIsDuplicate;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(true);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(true);
				this.m_CCCorrectionHandler.SetOptionsOn(true);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				// Only Delete, Ignore and Options are enabled. Suggestions are cleared but the
				// dictionaries are kept.
				this.m_PHandling.SetPreviewBoundsOn(true);

				this.m_SDHandling.SetSuggestionDictionariesOn(false);

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterNoWordSelectedMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.NoWordToCorrectSelected;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(false);

				this.m_SDHandling.SetSuggestionDictionariesOn(false);
				this.m_SDHandling.ClearSuggestionDictionaries();
				this.m_SDHandling.ClearSelectedDictionaries();

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterNoWordsFoundMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.NoWordsToCorrectFound;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);
				
				this.m_PHandling.SetPreviewBoundsOn(false);
				
				this.m_SDHandling.SetSuggestionDictionariesOn(false);
				this.m_SDHandling.ClearSuggestionDictionaries();
				this.m_SDHandling.ClearSelectedDictionaries();

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterNoSuggestionsMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.NoSuggestionsCreated;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				// Add to dictionary is offered only when HasEditableSuggestionDictionaries finds a
				// suitable user dictionary.
				this.m_CCCorrectionHandler.SetAddToDictionaryOn(this.HasEditableSuggestionDictionaries());
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(true);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(true);
				this.m_CCCorrectionHandler.SetIgnoreOn(true);
				this.m_CCCorrectionHandler.SetOptionsOn(true);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(true);

				this.m_SDHandling.SetSuggestionDictionariesOn(true);

				this.m_SUIHandling.SetSuggestionListOn(false);

				this.DoControls(modeChanged);
			}
			internal void EnterOptionsMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.OptionsSettings;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(false);
				this.m_CCCorrectionHandler.SetChangeAllOn(false);
				this.m_CCCorrectionHandler.SetChangeOn(false);
				this.m_CCCorrectionHandler.SetDeleteOn(false);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(false);
				this.m_CCCorrectionHandler.SetIgnoreOn(false);
				this.m_CCCorrectionHandler.SetOptionsOn(false);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(false);

				this.m_SDHandling.SetSuggestionDictionariesOn(false);
				this.m_SDHandling.ClearSuggestionDictionaries();
				this.m_SDHandling.ClearSelectedDictionaries();

				this.m_SUIHandling.SetSuggestionListOn(false);
				this.m_SUIHandling.ClearSuggestionItems();

				this.DoControls(modeChanged);
			}
			internal void EnterSuggestionsMode()
			{
				TXSpell.SpellingCorrectionMode newMode = TXSpell.SpellingCorrectionMode.SuggestionsCreated;
				Boolean modeChanged = (this.CurrentMode != newMode);
				if (modeChanged)
				{
					this.CurrentMode = newMode;
				}

				this.m_CCCorrectionHandler.SetAddToDictionaryOn(this.HasEditableSuggestionDictionaries());
				this.m_CCCorrectionHandler.SetChangeAllOn(true);
				this.m_CCCorrectionHandler.SetChangeOn(true);
				this.m_CCCorrectionHandler.SetDeleteOn(true);
				this.m_CCCorrectionHandler.SetIgnoreAllOn(true);
				this.m_CCCorrectionHandler.SetIgnoreOn(true);
				this.m_CCCorrectionHandler.SetOptionsOn(true);
				this.m_CCCorrectionHandler.SetUndoEditOn(false);

				this.m_PHandling.SetPreviewBoundsOn(true);

				this.m_SDHandling.SetSuggestionDictionariesOn(true);

				this.m_SUIHandling.SetSuggestionListOn(true);

				this.DoControls(modeChanged);
			}
			#endregion

			/// <summary>
			/// Switches into the options settings mode.
			/// </summary>
			internal void BeginOptionsSettings()
			{
				this.EnterOptionsMode();
				// Records are collected after the mode switch and before the re-check, so
				// RestoreWordRecords can carry ignore states across it.
				if (this.ObteZoMode)
				{
					this.m_CCCorrectionHandler.CollectWordRecords();
				}
			}
			/// <summary>
			/// Leaves the options settings mode and checks the text again.
			/// </summary>
			internal void EndOptionsSettings()
			{
				// isReady stays false throughout the re-check. In ObteZo mode, switching spell
				// checking off and on takes the place of Spell.Check, and records are restored
				// only once isReady is true again.
				this.m_SCPSpellingCorrectionProvider.Spell.isReady = false;
				if (this.ObteZoMode)
				{
					this.TextAdapterRef.SetIsSpellCheckingEnabled(this.ObteZoRef, false);
					this.TextAdapterRef.SetIsSpellCheckingEnabled(this.ObteZoRef, true);
					this.m_SCPSpellingCorrectionProvider.Spell.isReady = true;
					this.m_CCCorrectionHandler.RestoreWordRecords();
					this.RefreshState(false);
					return;
				}
				this.m_SCPSpellingCorrectionProvider.Spell.Check(this.TextValue);
				this.m_SCPSpellingCorrectionProvider.Spell.isReady = true;
				// After Spell.Check, entries at the remembered starts are removed again, which
				// keeps earlier ignores and kept-marked changes in effect.
				this.m_CCCorrectionHandler.RemoveDuplicateWords();
				this.RefreshAfterChange(false);
			}
			/// <summary>
			/// Gets a boolean value indicating whether editing in user dictionaries is allowed.
			/// </summary>
			/// <returns>Whether editing in user dictionaries is allowed.</returns>
			internal bool HasEditableSuggestionDictionaries()
			{
				if (this.CurrentPosition != null)
				{
					// ObteZo mode with TextKind 20 or higher asks for user dictionaries of the
					// word's language, and string mode asks with a null culture. Other cases fall
					// back to any editable user dictionary.
					if (this.ObteZoMode && this.TextKind >= 20 || !this.ObteZoMode && this.CurrentPosition != null)
					{
						System.Globalization.CultureInfo word_culture = (this.ObteZoMode) ? this.CurrentPosition.Language : null;
						return this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries.HasUserDictionaries(word_culture);
					}
				}
				return this.m_SCPSpellingCorrectionProvider.Spell.Dictionaries.HasEditableUserDictionaries;
			}

			/// <summary>
			/// Checks, if the ObteZo has changed - set on new, when changed.
			/// </summary>
			/// <returns>True when changed, otherwise false.</returns>
			private Boolean CheckIf_ObteZoChanged()
			{
				if (this.LastObteZo != this.ObteZoRef)
				{
					this.LastObteZo = this.ObteZoRef;
					return true;
				}
				return false;
			}
			/// <summary>
			/// Checks, if the text part of the word to correct is unchanged - set on new, when changed.
			/// </summary>
			/// <returns>True when unchanged, otherwise false.</returns>
			private Boolean CheckIf_IFormattedTextChanged()
			{
				DocumentElementInfo currentElement = (this.CurrentPosition != null) ? this.CurrentPosition.ElementInfo : null;
				object lastElement = (this.LastWordCursor != null) ? this.LastWordCursor.Element : null;
				// Returns true when unchanged, unlike the other CheckIf methods.
				if (Helper.IFormattedTextComparison(currentElement, lastElement, this.TextAdapterRef))
				{
					return true;
				}
				this.LastWordCursor = currentElement;
				return false;
			}
			/// <summary>
			/// Checks, if the word to correct has changed - set on new, when changed.
			/// </summary>
			/// <returns>True when changed, otherwise false.</returns>
			private Boolean CheckIf_WordToCorrectChanged(Boolean isInitDataSet)
			{
				if (isInitDataSet)
				{
					this.LastPosition = this.CurrentPosition;
					return true;
				}
				else
				{
					if (this.CurrentPosition == null || this.LastPosition == null)
					{
						if (this.CurrentPosition != this.LastPosition)
						{
							this.LastPosition = this.CurrentPosition;
							return true;
						}
					}
					else
					{
						// Compares by value rather than by reference: start, text and duplicate
						// flag.
						if (this.CurrentPosition.Start != this.LastPosition.Start || this.CurrentPosition.Text != this.LastPosition.Text || this.CurrentPosition.IsDuplicate != this.LastPosition.IsDuplicate)
						{
							this.LastPosition = this.CurrentPosition;
							return true;
						}
					}
				}

				return false;
			}
			/// <summary>
			/// Checks, if the current text has changed - set on new, when changed.
			/// </summary>
			/// <returns>True when changed, otherwise false.</returns>
			private Boolean CheckIf_ObteZoTextChanged()
			{
				if (this.LastTextValue != this.TextValue)
				{
					this.LastTextValue = this.TextValue;
					return true;
				}
				return false;
			}

			#region Events
			/// <summary>
			/// Is raised after a property is changed.
			/// </summary>
			/// <remarks>
			/// The PropertyChanged event occurs whenever the value
			/// of a property of this object changes.
			/// </remarks>
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the PropertyChanged event
			/// </summary>
			/// <param name="propertyName">Name of the changed property.</param>
			private void SetPropertyChanged(String propertyName)
			{
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
			#endregion
		}
	/// <summary>
	/// Provides information and access to all actions needed to perform suggestions.
	/// </summary>
		public sealed class SuggestionsHandler : INotifyPropertyChanged
		{
			internal object[] PreviousSuggestions = new object[0];
			/// <summary>
			/// Holds Suggestion objects or, when none were found and IsNoSuggestionsItemEnabled is
			/// set, a single resource string. Consumers must handle both element types.
			/// </summary>
			internal object[] SuggestionItems = new object[0];
			internal bool SuggestionListOn, SuggestionListNotified;
			internal bool HasSuggestions;

			internal int MaxSuggestionCount = 10;
			internal bool NoSuggestionsItemAllowed = true, NeedsRefresh = true;

			private SpellingCorrectionUIProvider m_SCSpellingProvider;
			private CorrectionHandler m_CCCorrectionHandler;
			private StateManager m_SManaging;
			private SuggestionDictionariesHandler m_SDHandling;
			private PreviewHandler m_PHandling;
			
			/// <summary>
			/// Consturctor.
			/// </summary>
			internal SuggestionsHandler(SpellingCorrectionUIProvider p_scpSpellingProvider)
            {
                this.m_SCSpellingProvider = p_scpSpellingProvider;
            }
			/// <summary>
			/// Sets up all references used for state management and event sharing.
			/// </summary>
			internal void BindSources()
			{
				this.m_CCCorrectionHandler = this.m_SCSpellingProvider.CorrectionHandling;
				this.m_SManaging = this.m_SCSpellingProvider.StateManaging;
				this.m_SDHandling = this.m_SCSpellingProvider.SuggestionDictionariesHandling;
				this.m_PHandling = this.m_SCSpellingProvider.PreviewHandling;
			}

			/// <summary>
			/// Gets or sets a boolean value, which indicates whether the NoSuggestionsItem is available in suggestions 
			/// <para>false = insert text has no item 'no suggestions available'.</para>
			/// <para>true = insert text contains 'no suggestions available' when there are no suggestions.</para>
			/// </summary>
			[System.ComponentModel.DefaultValue(true)]
			public bool IsNoSuggestionsItemEnabled
			{
				get
				{
					return this.NoSuggestionsItemAllowed;
				}
				set
				{
					// The setter only flags a rebuild; the next read of Suggestions performs it.
					this.NeedsRefresh = !(this.NoSuggestionsItemAllowed == value);

					if (this.NoSuggestionsItemAllowed != value)
					{
						this.NoSuggestionsItemAllowed = value;
						this.SetPropertyChanged("IsNoSuggestionsItemEnabled");
					}
				}
			}

			/// <summary>
			/// Gets a boolean value, which indicates whether the Suggestions control is enabled or not.
			/// </summary>
			public bool IsSuggestionListEnabled
			{
				get
				{
					return this.SuggestionListOn;
				}
			}

			/// <summary>
			/// Gets or sets the maximum number of suggestions showed.
			/// </summary>
			[System.ComponentModel.DefaultValue(10)]
			public int MaxSuggestions
			{
				get
				{
					return this.MaxSuggestionCount;
				}
				set
				{
					this.NeedsRefresh = this.HasSuggestions && !(this.MaxSuggestionCount == value);

					if (this.MaxSuggestionCount != value)
					{
						this.MaxSuggestionCount = value;
						this.SetPropertyChanged("MaxSuggestions");
					}
				}
			}

			/// <summary>
			/// Gets the suggestions.
			/// </summary>
			public object[] Suggestions
			{
				get
				{
					// Reading this property can rebuild suggestions and switch the mode, which
					// raises PropertyChanged events from inside the getter. In the other modes it
					// returns the stored items unchanged.
					if (this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.WordToCorrectIsDuplicate &&
						this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.CorrectionCompleted &&
						this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.InitialState &&
						this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.NoWordToCorrectSelected &&
						this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.NoWordsToCorrectFound &&
						this.m_SManaging.Mode != TXSpell.SpellingCorrectionMode.OptionsSettings)
					{
						if (this.m_SDHandling.UsingDefaultDictionaries)
						{
							this.m_SDHandling.LoadSuggestionDictionaries();
						}
						if (this.NeedsRefresh)
						{
							this.RebuildSuggestions();
						}
					}

					return this.SuggestionItems;
				}
			}

			/// <summary>
			/// Sets the enabled value of the SuggestionsControl.
			/// </summary>
			/// <param name="value">Indicates whether the suggestion control is set to true or false.</param>
			internal void SetSuggestionListOn(Boolean value)
			{
				this.SuggestionListOn = value;
			}
			/// <summary>
			/// Resets the suggestions.
			/// </summary>
			internal void ClearSuggestionItems()
			{
				this.SuggestionItems = new object[0];
			}
			/// <summary>
			/// Raises the PropertyChanged event for every suggestion property, which changed.
			/// </summary>
			internal void NotifySuggestionChanges()
			{
				if (this.SuggestionListNotified != this.SuggestionListOn)
				{
					this.SuggestionListNotified = this.SuggestionListOn;
					this.SetPropertyChanged("IsSuggestionListEnabled");
				}
				if (!(this.AreSuggestionsEqual(this.PreviousSuggestions, this.SuggestionItems)))
				{
					this.PreviousSuggestions = this.SuggestionItems;
					this.SetPropertyChanged("Suggestions");
				}
			}

			/// <summary>
			/// Creates the suggestions, sets the suggestion array and the corresponding mode.
			/// </summary>
			internal void RebuildSuggestions()
			{
				this.GenerateSuggestions();
				if (this.HasSuggestions)
				{
					// Copied into a new array, so later changes of Spell.Suggestions do not reach
					// SuggestionItems.
					this.SuggestionItems = new object[m_SCSpellingProvider.Spell.Suggestions.Count];
					for (int i = 0; i < SuggestionItems.Length; i++)
					{
						this.SuggestionItems[i] = m_SCSpellingProvider.Spell.Suggestions[i];
					}
					this.NeedsRefresh = false;
					// Entering the mode runs DoControls, which already announces the new items.
					this.m_SManaging.EnterSuggestionsMode();
				}
                else
                {
					if (this.NoSuggestionsItemAllowed)
						this.SuggestionItems = new object[] { this.m_SCSpellingProvider.Resources.GetString("ITM_NO_SUGGESTIONS") };
					else
						this.SuggestionItems = new object[0];
					
					this.NeedsRefresh = false;
					this.m_SManaging.EnterNoSuggestionsMode();
                }
				if (!this.AreSuggestionsEqual(this.PreviousSuggestions, this.SuggestionItems))
				{
					this.NotifySuggestionChanges();
				}
			}
            /// <summary>
            /// Compares two arrays if they are equal.
            /// </summary>
            /// <param name="p_objArray1">First array parameter.</param>
            /// <param name="p_objArray2">Second array parameter.</param>
            /// <returns>True if both arrays are equal, otherwise false.</returns>
            internal bool AreSuggestionsEqual(Object[] p_objArray1, Object[] p_objArray2)
            {
                // Suggestion pairs compare by Text, anything else by reference. Both arrays must
                // be non-null, which holds for the fields here because they only ever receive
                // arrays.
                if (p_objArray1.Length != p_objArray2.Length)
                {
                    return false;
                }
                for (int i = 0; i < p_objArray1.Length; i++)
                {
                    if (p_objArray1[i] is Suggestion && p_objArray2[i] is Suggestion)
                    {
                        if (((Suggestion)p_objArray1[i]).Text != ((Suggestion)p_objArray2[i]).Text)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (p_objArray1[i] != p_objArray2[i])
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
			/// <summary>
			/// Reloads the suggestion dictionaries and the suggestions.
			/// </summary>
			internal void ReloadSuggestions()
			{
				// refresh properties containing dictionaries
				this.m_SDHandling.LoadSuggestionDictionaries();
				// Loading first resets the selection and sets NeedsRefresh, so the rebuild uses
				// the dictionaries for the new word.
				this.RebuildSuggestions();
				this.m_SDHandling.NotifyDictionaryChanges();
			}
			/// <summary>
			/// Creates the suggestions for the word to correct out of the selected suggestion dictionaries.
			/// </summary>
			internal void GenerateSuggestions()
			{
				this.HasSuggestions = false;
				if (this.m_SManaging.CurrentPosition != null)
				{
					// Suggestions come only from dictionaries with the internal flag set; an empty
					// selection clears the flag on all of them.
					if (this.m_SDHandling.SelectedDictionaries.Length == 0)
					{
						foreach (Dictionary dict in this.m_SCSpellingProvider.Spell.Dictionaries)
						{
							dict.m_bIsInternalGetSuggestionsEnabled = false;
						}
					}
					else
					{
						foreach (Dictionary dict in this.m_SCSpellingProvider.Spell.Dictionaries)
						{
							dict.m_bIsInternalGetSuggestionsEnabled = false;
						}
						for (int i = 0; i < this.m_SDHandling.SelectedDictionaries.Length; i++)
						{
							this.m_SDHandling.SelectedDictionaries[i].m_bIsInternalGetSuggestionsEnabled = true;
						}
					}

					string wordText = this.m_SCSpellingProvider.StateManaging.CurrentPosition.Text;
					this.m_SCSpellingProvider.Spell.CreateSuggestions(wordText, this.MaxSuggestionCount);

					this.HasSuggestions = this.m_SCSpellingProvider.Spell.Suggestions.Count > 0;

					foreach (Dictionary dict in this.m_SCSpellingProvider.Spell.Dictionaries)
					{
						// Afterwards each internal flag is set to the dictionary's
						// IsSpellCheckingEnabled, not to the value it had before this call.
						dict.m_bIsInternalGetSuggestionsEnabled = dict.IsSpellCheckingEnabled;
					}
				}
			}

			#region Events
			/// <summary>
			/// Occurs whenever the value of a SuggestionsHandler property changes.
			/// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the PropertyChanged event.
			/// </summary>
			/// <param name="propertyName">Name of the changed property</param>
			private void SetPropertyChanged(String propertyName)
			{
				PropertyChangedEventHandler handler = this.PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
			#endregion
		}
    }
}
