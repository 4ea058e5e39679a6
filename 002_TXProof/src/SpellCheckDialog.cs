using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using LanguageDetection;
using ProofingGrids;
using static NorvoZo.Proofing.TXSpell;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the spell-check dialog of a TXSpellChecker. It shows each misspelled word of a text or of an
	/// ObteZo in its sentence and lets the user correct it. The corrections are made by the
	/// TXSpellChecker's SpellingCorrectionUIProvider.
	/// </summary>
	public sealed class SpellCheckDialog
	{
		#region Fields

		internal TXSpellChecker m_spellChecker;
		internal SpellCheckDialogForm _dialogForm;			// the open form, null while the dialog is not shown
		internal SpellCheckDialogStateManager m_stateManager;
		internal SpellCheckHighlighter m_highlighter;					// the highlighter of the preview of the open form
		internal ResourceManager _ResourceMgr = new ResourceManager(typeof(TXSpell));
		internal List<DialogButton> m_deleteButtons = new List<DialogButton>();	// buttons which turn into "Delete" for a repeated word
		internal List<DialogButton> m_undoEditButtons = new List<DialogButton>();	// buttons which turn into "Undo edit" while the word is edited
		internal bool _isObteZo;							// true: an ObteZo is checked, false: a text
		internal IncorrectWord _incorrectWord;				// the word to correct (text)
		internal object _nextIFormattedText;				// the word to correct and its text part (ObteZo)
		internal object _nextMisspelledWord;
		internal ICollection _nextMisspelledCollection;	// the text parts of the ObteZo
		internal int _nextIFCollectionIndex;
		internal bool _lastMisspelledCollection;
		internal bool _closeOnEventReturn;
		internal bool m_fCompareInsertionMode;				// text frames are told apart by their insertion mode (ObteZo 17)
		internal string m_strMisspelledWordText;
		internal int m_iMisspelledWordPosition;
		internal int m_iMisspelledWordLength;
		internal ObteZoAccessor m_apiWrapper;
		internal string _suggText;							// the word to correct as it is edited in the preview
		internal Dictionary m_dictSuggDict;				// the selected suggestion dictionary
		internal List<Dictionary> m_dictionaries = new List<Dictionary>();	// the dictionaries of the combo box
		internal bool m_fAllItemSelected;					// the "All" item is selected
		private Preview m_preview;
		private SuggestionList m_suggestionList;
		private SuggestionDictionaryComboBox m_suggestionDictionaryComboBox;
		private DialogButtonCollection m_ignoreButtons = new DialogButtonCollection();
		private DialogButtonCollection m_changeButtons = new DialogButtonCollection();
		private DialogButtonCollection m_optionButtons = new DialogButtonCollection();
		private bool m_fCloseOnFinished = true;
		private object m_oObteZo;
		private bool m_fObteZoHideSelection;
		private bool m_fFillingDictionaries;

		#endregion // Fields
		#region Constructors and Destructors

		internal SpellCheckDialog(TXSpellChecker p_txsChecker)
		{
			m_spellChecker = p_txsChecker;
			m_preview = new Preview(this);
			m_suggestionList = new SuggestionList();
			m_suggestionDictionaryComboBox = new SuggestionDictionaryComboBox(this);
			m_stateManager = new SpellCheckDialogStateManager(this);

			// "Ignore" turns into "Undo edit" while the word is edited, "Change" into "Delete" for a repeated word
			DialogButton ignoreButton = CreateButton(ButtonType.Ignore, "ID_SPELL_BTN_IGNORE");
			DialogButton changeButton = CreateButton(ButtonType.Change, "ID_SPELL_BTN_CHANGE");
			ignoreButton.IsUndoEditButton = true;
			changeButton.IsDeleteButton = true;

			m_ignoreButtons.Add(ignoreButton);
			m_ignoreButtons.Add(CreateButton(ButtonType.IgnoreAll, "ID_SPELL_BTN_IGNORE_ALL"));
			m_ignoreButtons.Add(CreateButton(ButtonType.AddToDictionary, "ID_SPELL_BTN_ADD"));
			m_changeButtons.Add(changeButton);
			m_changeButtons.Add(CreateButton(ButtonType.ChangeAll, "ID_SPELL_BTN_CHANGE_ALL"));
			m_optionButtons.Add(CreateButton(ButtonType.Options, "ID_SPELL_BTN_OPTIONS"));
		}

		#endregion // Constructors and Destructors
		#region Properties

		/// <summary>
		/// Gets the preview settings of the dialog.
		/// </summary>
		public Preview Preview
		{
			get { return m_preview; }
		}

		/// <summary>
		/// Gets the settings of the list in which the suggestions are shown.
		/// </summary>
		public SuggestionList SuggestionList
		{
			get { return m_suggestionList; }
		}

		/// <summary>
		/// Gets the settings of the combo box which lists the dictionaries the suggestions are taken from.
		/// </summary>
		public SuggestionDictionaryComboBox SuggestionDictionaryComboBox
		{
			get { return m_suggestionDictionaryComboBox; }
		}

		/// <summary>
		/// Gets the buttons shown at the top of the button column (by default Ignore, Ignore all and Add to dictionary).
		/// The collection cannot be changed while the dialog is open.
		/// </summary>
		public DialogButtonCollection IgnoreButtons
		{
			get { return m_ignoreButtons; }
		}

		/// <summary>
		/// Gets the buttons shown below the ignore buttons (by default Change and Change all).
		/// The collection cannot be changed while the dialog is open.
		/// </summary>
		public DialogButtonCollection ChangeButtons
		{
			get { return m_changeButtons; }
		}

		/// <summary>
		/// Gets the buttons shown at the bottom of the dialog (by default Options).
		/// The collection cannot be changed while the dialog is open.
		/// </summary>
		public DialogButtonCollection OptionButtons
		{
			get { return m_optionButtons; }
		}

		/// <summary>
		/// Gets or sets whether the dialog closes when no word is left.
		/// </summary>
		[DefaultValue(true)]
		public bool CloseOnFinished
		{
			get { return m_fCloseOnFinished; }
			set { m_fCloseOnFinished = value; }
		}

		private SpellingCorrectionUIProvider Provider
		{
			get { return m_spellChecker.SpellingCorrectionUIProvider; }
		}

		#endregion // Properties
		#region Public Methods

		/// <summary>
		/// Checks a text and shows the dialog, if the text contains misspelled words. The method returns when the
		/// dialog is closed. The corrected text is handed to the IncorrectWordChanging event with each change
		/// (<see cref="IncorrectWordChangingEventArgs.CorrectedText"/>).
		/// </summary>
		/// <param name="text">The text to be checked, e.g. the text of a TextBox.</param>
		public void Show(string text)
		{
			// the text is checked as Check does it; Check does not work while the dialog is open
			m_spellChecker.Check(text);

			ApplySuggestionListSettings();
			FillData();
			OpenDialog();
		}

		/// <summary>
		/// Checks the text of an ObteZo and shows the dialog, if it contains misspelled words. The corrections are
		/// made in the ObteZo (see the MisspelledWordChanging event). The method returns when the dialog is closed.
		/// </summary>
		/// <param name="obteZo">The ObteZo whose text is checked.</param>
		public void Show(object obteZo)
		{
			if (m_spellChecker.isDialogActive)
			{
				// Throws while a dialog of this checker is active.
				throw new ArgumentException(_ResourceMgr.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));
			}

			ApplySuggestionListSettings();
			SpellCheck(obteZo);
			FillData_SpellCheck();
			OpenDialog();
		}

		#endregion // Public Methods
		#region Session

		private DialogButton CreateButton(ButtonType p_btType, string p_strTextKey)
		{
			DialogButton button = new DialogButton(p_btType);
			button.spellCheckDialog = this;
			button.Text = _ResourceMgr.GetString(p_strTextKey);
			return button;
		}

		private void ApplySuggestionListSettings()
		{
			Provider.SuggestionsHandling.MaxSuggestions = m_suggestionList.MaxSuggestions;
			Provider.SuggestionsHandling.IsNoSuggestionsItemEnabled = m_suggestionList.IsNoSuggestionsItemEnabled;
		}

		/// <summary>
		/// Raises the SpellCheckDialogOpening event and shows the form, unless there is nothing to correct.
		/// </summary>
		private void OpenDialog()
		{
			// Set before the early exit as well, so that EndDialog clears it in every case.
			m_spellChecker.isDialogActive = true;
			_closeOnEventReturn = false;

			// With nothing to correct and CloseOnFinished set, the session ends without the event
			// or the form.
			if (_incorrectWord == null && _nextMisspelledWord == null && m_fCloseOnFinished)
			{
				EndDialog();
				return;
			}

			// a Close() of the state manager waits until the event has returned
			m_stateManager.CloseRequested = true;
			try
			{
				m_spellChecker.RaiseSpellCheckDialogOpening(new SpellCheckDialogOpeningEventArgs(m_stateManager));
			}
			finally
			{
				// Reset in finally so a handler that throws does not leave Close() deferred.
				m_stateManager.CloseRequested = false;
			}

			// A Close() requested during the event takes effect now that it has returned, and no
			// form is shown.
			if (_closeOnEventReturn)
			{
				EndDialog();
				return;
			}

			// a word set in the event is taken over
			TakeNextWord();
			// Must follow TakeNextWord, which moves the correction to a word set in the event;
			// this call then reads that word.
			TakeCurrentPosition();

			// The button collections stay locked while the form is open, and EndDialog unlocks
			// them.
			m_ignoreButtons.isLockedBySpellCheck = true;
			m_changeButtons.isLockedBySpellCheck = true;
			m_optionButtons.isLockedBySpellCheck = true;

			SpellCheckDialogForm form = _dialogForm = new SpellCheckDialogForm(this, m_spellChecker);
			try
			{
				m_highlighter = new SpellCheckHighlighter(m_preview, form.m_previewTextBox, this, form);
				form.ShowDialog();
			}
			finally
			{
				// EndDialog sets _dialogForm to null, so it runs here only if it has not already
				// run for this form.
				if (_dialogForm == form)
				{
					EndDialog();
				}

				form.ReleaseDialogButtons();
				form.Dispose();
			}
		}

		/// <summary>
		/// Ends the session when the form is closed: the ObteZo gets its settings back, the correction is reset and
		/// the buttons can be changed again.
		/// </summary>
		internal void EndDialog()
		{
			// The ObteZo gets its HideSelection back and the correction is cancelled before the
			// buttons are restored and unlocked.
			RestoreObteZo();
			Provider.StateManaging.Cancel();

			foreach (DialogButtonCollection collection in new DialogButtonCollection[] { m_ignoreButtons, m_changeButtons, m_optionButtons })
			{
				foreach (DialogButton button in collection)
				{
					if (button.buttonType != button.originalType)
					{
						RestoreButton(button);
					}
				}

				collection.isLockedBySpellCheck = false;
			}

			m_spellChecker.isDialogActive = false;
			_dialogForm = null;
			_incorrectWord = null;
			_nextMisspelledWord = null;
			_nextIFormattedText = null;
			_closeOnEventReturn = false;
		}

		/// <summary>
		/// Starts the correction of the text of the last check and takes its first incorrect word.
		/// </summary>
		internal void FillData()
		{
			// Restores a previous ObteZo's selection setting before switching to text mode.
			RestoreObteZo();
			_isObteZo = false;
			_nextMisspelledWord = null;
			_nextIFormattedText = null;

			Provider.StateManaging.SetCurrent(m_spellChecker.lastCheckedText);
			TakeCurrentPosition();
		}

		/// <summary>
		/// Starts the correction of the text of an ObteZo.
		/// </summary>
		internal void SpellCheck(object p_oObteZo)
		{
			RestoreObteZo();

			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;
			stateManager.SetCurrent(p_oObteZo);

			_isObteZo = true;
			_incorrectWord = null;
			m_oObteZo = p_oObteZo;
			m_apiWrapper = stateManager.TextAdapterRef;
			_nextMisspelledCollection = stateManager.WordCollection;
			m_fCompareInsertionMode = m_apiWrapper.GetVersion() == 17;

			// the misspelled word is selected in the ObteZo while the dialog is open
			m_fObteZoHideSelection = m_apiWrapper.GetHideSelection(p_oObteZo);
			// The previous HideSelection value is kept so RestoreObteZo can put it back.
			m_apiWrapper.SetHideSelection(p_oObteZo, false);
		}

		/// <summary>
		/// Takes the first misspelled word of the ObteZo and shows it.
		/// </summary>
		internal void FillData_SpellCheck()
		{
			TakeCurrentPosition();
			ShowDialogForm();
		}

		private void RestoreObteZo()
		{
			if (m_oObteZo != null)
			{
				m_apiWrapper.SetHideSelection(m_oObteZo, m_fObteZoHideSelection);
				// Clearing the reference makes a second RestoreObteZo do nothing.
				m_oObteZo = null;
			}
		}

		/// <summary>
		/// Takes the word the correction stands at as the word to correct.
		/// </summary>
		internal void TakeCurrentPosition()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			if (_isObteZo)
			{
				_nextMisspelledWord = stateManager.CurrentWordToCorrect;
				_nextIFormattedText = stateManager.CurrentIFormattedText;
			}
			else
			{
				_incorrectWord = stateManager.CurrentWordToCorrect as IncorrectWord;
			}
		}

		/// <summary>
		/// Moves the correction to the word set by the state manager (SetNext), if it is another one.
		/// </summary>
		private void TakeNextWord()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			if (_isObteZo)
			{
				// Only a word other than the current one moves the correction, so an unchanged
				// word keeps its state.
				if (_nextMisspelledWord != null && _nextIFormattedText != null && _nextMisspelledWord != stateManager.CurrentWordToCorrect)
				{
					stateManager.CurrentPosition = new WordRecord(_nextMisspelledWord,
						new DocumentElementInfo(_nextIFormattedText, m_apiWrapper), m_apiWrapper);
					stateManager.RefreshAfterNavigation();
				}
			}
			else if (_incorrectWord != null && _incorrectWord != stateManager.CurrentWordToCorrect &&
				m_spellChecker.IncorrectWords.ContainsWord(_incorrectWord))
			{
				stateManager.CurrentPosition = new WordRecord(_incorrectWord, null, null);
				stateManager.RefreshAfterNavigation();
			}
		}

		/// <summary>
		/// Called after each button: takes the next word and shows it.
		/// </summary>
		internal void FinishCheck()
		{
			if (_dialogForm != null)
			{
				TakeNextWord();
				TakeCurrentPosition();
				ShowDialogForm();
			}
		}

		#endregion // Session
		#region Form

		/// <summary>
		/// Shows the word to correct in the open form: preview, suggestion dictionaries, suggestions and buttons.
		/// While the word is edited, only the buttons are updated.
		/// </summary>
		internal void ShowDialogForm()
		{
			if (_dialogForm == null)
			{
				return;
			}

			// While the word is edited in the preview, the preview, dictionaries and suggestions
			// are left as they are so the edited text is kept.
			if (!Provider.StateManaging.IsWordToCorrectEditing)
			{
				if (_isObteZo)
				{
					_suggText = (_nextMisspelledWord != null) ? m_apiWrapper.GetMisspelledText(_nextMisspelledWord) : "";
				}
				else
				{
					_suggText = (_incorrectWord != null) ? _incorrectWord.Text : "";
				}

				FillPreview();
				FillSuggestionDictionaries();
				RefreshSuggestions();
			}

			UpdateButtons();
		}

		/// <summary>
		/// Shows the sentence of the word to correct in the preview and highlights the word.
		/// </summary>
		private void FillPreview()
		{
			int[] bounds = Provider.PreviewHandling.PreviewSentenceBounds;
			RichTextBox preview = _dialogForm.m_previewTextBox;
			string sentence = "";

			if (bounds != null)
			{
				if (_isObteZo)
				{
					// ObteZo positions count from 1, the bounds from 0
					object paragraph = m_apiWrapper.GetParagraphAt(m_apiWrapper.GetParagraphs(_nextIFormattedText),
						m_apiWrapper.GetMisspelledStart(_nextMisspelledWord) - 1);
					// Line breaks show as spaces, the start is shifted into the paragraph, and
					// bounds[1] is the length. For example, bounds {40, 25} in a paragraph
					// starting at 31 take 25 characters from index 10.
					sentence = m_apiWrapper.GetParagraphText(paragraph).Replace("\r\n", " ").Substring(
						bounds[0] - m_apiWrapper.GetParagraphStart(paragraph) + 1, bounds[1]);
				}
				else
				{
					sentence = Provider.StateManaging.CurrentText.Substring(bounds[0], bounds[1]);
				}
			}

			preview.Text = sentence.TrimEnd('\r', '\n');
			// Clears the formatting left from the last highlighted word before the new word is
			// marked.
			preview.SelectAll();
			preview.SelectionFont = preview.Font;
			preview.SelectionColor = preview.ForeColor;

			// The text must be set before ShowWordSelection. The TextChanged from the new text
			// shifts the highlighter's word length, and ShowWordSelection then sets start and
			// length afresh.
			if (bounds == null)
			{
				m_highlighter.ShowWordSelection((IncorrectWord)null, 0);
			}
			else if (_isObteZo)
			{
				// Adding 1 turns the 0-based sentence start into the ObteZo's 1-based positions.
				m_highlighter.ShowWordSelection(_nextMisspelledWord, bounds[0] + 1);
				m_apiWrapper.SelectWord(_nextMisspelledWord);
			}
			else
			{
				m_highlighter.ShowWordSelection(_incorrectWord, bounds[0]);
			}
		}

		/// <summary>
		/// Fills the suggestion dictionary combo box with the suggestion dictionaries of the word to correct.
		/// </summary>
		private void FillSuggestionDictionaries()
		{
			SpellingCorrectionUIProvider.SuggestionDictionariesHandler handler = Provider.SuggestionDictionariesHandling;
			ComboBox comboBox = _dialogForm.m_dictionaryComboBox;

			m_dictionaries = new List<Dictionary>(handler.SuggestionDictionaries);
			// A selected dictionary not offered for this word is dropped, so suggestions fall back
			// to all dictionaries.
			if (m_dictSuggDict != null && !m_dictionaries.Contains(m_dictSuggDict))
			{
				m_dictSuggDict = null;
			}

			bool isAllItemSelected = m_suggestionDictionaryComboBox.IsAllItemSelected;

			// Clearing and filling the items fires selection changes, and this flag makes
			// SuggestionDictionaryChanged ignore them.
			m_fFillingDictionaries = true;
			comboBox.Items.Clear();

			// The "All" item exists only when it is enabled and there is more than one dictionary,
			// and it is always at index 0.
			if (m_suggestionDictionaryComboBox.IsAllItemEnabled && m_dictionaries.Count > 1)
			{
				comboBox.Items.Add(_ResourceMgr.GetString("ITM_ALL_DICTIONARIES"));
			}

			foreach (Dictionary dictionary in m_dictionaries)
			{
				comboBox.Items.Add(dictionary);
			}

			if (isAllItemSelected)
			{
				comboBox.SelectedIndex = 0;
			}
			else
			{
				comboBox.SelectedItem = m_suggestionDictionaryComboBox.SuggestionDictionary;
			}

			m_fFillingDictionaries = false;
			comboBox.Enabled = handler.IsSuggestionDictionariesEnabled;

			ApplySuggestionDictionaries();
		}

		/// <summary>
		/// Lets the correction take its suggestions from the dictionary selected in the combo box (or from all).
		/// </summary>
		private void ApplySuggestionDictionaries()
		{
			SpellingCorrectionUIProvider.SuggestionDictionariesHandler handler = Provider.SuggestionDictionariesHandling;

			if (handler.IsSuggestionDictionariesEnabled)
			{
				// With "All" or no dictionary selected, suggestions come from every listed
				// dictionary.
				handler.SelectedSuggestionDictionaries = (m_fAllItemSelected || m_dictSuggDict == null) ?
					m_dictionaries.ToArray() : new Dictionary[] { m_dictSuggDict };
			}
		}

		/// <summary>
		/// Fills the suggestion list and selects the first suggestion.
		/// </summary>
		private void RefreshSuggestions()
		{
			ListBox listBox = _dialogForm.m_suggestionList;

			// BeginUpdate and EndUpdate avoid a repaint for each added suggestion.
			listBox.BeginUpdate();
			listBox.Items.Clear();
			foreach (object suggestion in Provider.SuggestionsHandling.Suggestions)
			{
				listBox.Items.Add(suggestion);
			}
			listBox.EndUpdate();

			listBox.Enabled = Provider.SuggestionsHandling.IsSuggestionListEnabled;
			if (listBox.Enabled && listBox.Items.Count > 0)
			{
				listBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Called when another dictionary is selected in the combo box.
		/// </summary>
		internal void SuggestionDictionaryChanged()
		{
			if (m_fFillingDictionaries || _dialogForm == null || _dialogForm.m_dictionaryComboBox.SelectedItem == null)
			{
				return;
			}

			object item = _dialogForm.m_dictionaryComboBox.SelectedItem;
			// The only item that is not a Dictionary is the "All" string. Selecting it keeps
			// m_dictSuggDict unchanged.
			m_fAllItemSelected = !(item is Dictionary);
			if (item is Dictionary)
			{
				m_dictSuggDict = (Dictionary)item;
			}

			ApplySuggestionDictionaries();
			RefreshSuggestions();
			UpdateButtons();
		}

		internal bool DictionaryPassesDisplayChecks(Dictionary p_dicDictionary)
		{
			return m_dictionaries.Contains(p_dicDictionary);
		}

		/// <summary>
		/// Gets the dictionary of the language of the word to correct: the first one listed in the combo box.
		/// </summary>
		internal Dictionary FindDictBasedOnDocLang()
		{
			// Returns null when no dictionary is listed.
			return (m_dictionaries.Count > 0) ? m_dictionaries[0] : null;
		}

		internal void SelectDictionaryInCombo(Dictionary p_dicDictionary)
		{
			m_dictSuggDict = p_dicDictionary;

			// The choice is stored even without an open form or when it is not listed, but it
			// shows in the combo box only when both hold.
			if (_dialogForm != null && m_dictionaries.Contains(p_dicDictionary))
			{
				_dialogForm.m_dictionaryComboBox.SelectedItem = p_dicDictionary;
			}
		}

		/// <summary>
		/// Turns the delete and undo-edit buttons into their special kind or back and enables every button the
		/// correction allows. A button whose Enabled property has been set keeps its state.
		/// </summary>
		internal void UpdateButtons()
		{
			if (_dialogForm == null)
			{
				return;
			}

			SpellingCorrectionMode mode = Provider.StateManaging.Mode;

			foreach (DialogButtonCollection collection in new DialogButtonCollection[] { m_ignoreButtons, m_changeButtons, m_optionButtons })
			{
				foreach (DialogButton button in collection)
				{
					// Delete takes precedence over UndoEdit. A button in neither special mode gets
					// its original type and text back.
					if (mode == SpellingCorrectionMode.WordToCorrectIsDuplicate && m_deleteButtons.Contains(button))
					{
						button.buttonType = ButtonType.Delete;
						button.button.Text = _ResourceMgr.GetString("ID_SPELL_BTN_DELETE");
					}
					else if (mode == SpellingCorrectionMode.WordToCorrectEditing && m_undoEditButtons.Contains(button))
					{
						button.buttonType = ButtonType.UndoEdit;
						button.button.Text = _ResourceMgr.GetString("ID_SPELL_BTN_UNDO_EDIT");
					}
					else if (button.buttonType != button.originalType)
					{
						RestoreButton(button);
					}

					// A button whose Enabled property was set keeps that state.
					if (!button.isEnabledSet)
					{
						button.button.Enabled = IsButtonEnabled(button.buttonType);
					}
				}
			}
		}

		private void RestoreButton(DialogButton p_dbButton)
		{
			p_dbButton.buttonType = p_dbButton.originalType;
			p_dbButton.button.Text = p_dbButton.defaultText;
		}

		private bool IsButtonEnabled(ButtonType p_btType)
		{
			SpellingCorrectionUIProvider.CorrectionHandler correction = Provider.CorrectionHandling;

			switch (p_btType)
			{
				case ButtonType.AddToDictionary:
					return correction.IsAddToDictionaryEnabled;
				case ButtonType.Change:
					return correction.IsChangeEnabled;
				case ButtonType.ChangeAll:
					return correction.IsChangeAllEnabled;
				case ButtonType.Delete:
					return correction.IsDeleteEnabled;
				case ButtonType.Ignore:
					return correction.IsIgnoreEnabled;
				case ButtonType.IgnoreAll:
					return correction.IsIgnoreAllEnabled;
				case ButtonType.Options:
					return correction.IsOptionsEnabled;
				case ButtonType.UndoEdit:
					return correction.IsUndoEditEnabled;
				default:
					// Button types not listed here are always enabled.
					return true;
			}
		}

		/// <summary>
		/// Called at the first edit of the word in the preview: the word is corrected by the edited text now.
		/// </summary>
		internal void UpdateIncorrectWord()
		{
			// Editing is flagged before UpdateButtons runs so the undo-edit buttons switch over.
			Provider.StateManaging.IsWordToCorrectEditing = true;
			ClearSuggestionSelection();

			if (_dialogForm != null)
			{
				_dialogForm.m_suggestionList.Enabled = Provider.SuggestionsHandling.IsSuggestionListEnabled;
			}

			UpdateButtons();
		}

		private void ClearSuggestionSelection()
		{
			if (_dialogForm != null)
			{
				_dialogForm.m_suggestionList.ClearSelected();
			}
		}

		/// <summary>
		/// Leaves the editing of the word and unselects the suggestion.
		/// </summary>
		internal void EndEditing()
		{
			if (Provider.StateManaging.IsWordToCorrectEditing)
			{
				Provider.StateManaging.IsWordToCorrectEditing = false;
			}

			ClearSuggestionSelection();
		}

		#endregion // Form
		#region Corrections

		// Each button calls one of these in text mode and in ObteZo mode alike: the SpellingCorrectionUIProvider
		// corrects both.

		/// <summary>
		/// Options: shows the options dialog and checks the text again with the new options.
		/// </summary>
		internal void ShowOptions()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			Correct(delegate
			{
				// Reset in finally even if the options dialog throws.
				stateManager.IsOptionsSettings = true;
				try
				{
					m_spellChecker.OptionsDialog();
				}
				finally
				{
					stateManager.IsOptionsSettings = false;
				}
			});

			// The new options can change the suggestions and dictionaries, so the form is
			// refreshed.
			ShowDialogForm();
		}

		internal void IgnoreWord()
		{
			Correct(delegate { Provider.CorrectionHandling.Ignore(); });
		}

		internal void IgnoreAllWords()
		{
			Correct(delegate { Provider.CorrectionHandling.IgnoreAll(); });
		}

		internal void ChangeWord(string p_strWord)
		{
			if (IsWordAccepted(p_strWord))
			{
				Correct(delegate { Provider.CorrectionHandling.Change(p_strWord); });
			}
		}

		internal void ChangeAllWords(string p_strWord)
		{
			if (IsWordAccepted(p_strWord))
			{
				Correct(delegate { Provider.CorrectionHandling.ChangeAll(p_strWord); });
			}
		}

		internal void AddWordToDictionary()
		{
			Correct(delegate { Provider.CorrectionHandling.AddToDictionary(); });
		}

		internal void DeleteWord()
		{
			Correct(delegate { Provider.CorrectionHandling.Delete(); });
		}

		/// <summary>
		/// Runs a correction and takes the word it moves to. An ObteZo checks its changed text again with its
		/// spell checker, which may be this TXSpellChecker: its Check is allowed meanwhile, as in SetNext(string).
		/// </summary>
		private void Correct(Action p_action)
		{
			// In ObteZo mode the flag is lowered during the action so the ObteZo's recheck can
			// call Check on this checker. In text mode it stays set.
			m_spellChecker.isDialogActive = !_isObteZo;
			try
			{
				p_action();
			}
			finally
			{
				// unless the dialog has been closed in an event meanwhile
				m_spellChecker.isDialogActive = (_dialogForm != null);
			}

			// The action may have moved the correction, so the new word is taken.
			TakeCurrentPosition();
		}

		/// <summary>
		/// An edited word which is not in the dictionaries is only used if the user confirms it.
		/// </summary>
		private bool IsWordAccepted(string p_strWord)
		{
			string message;

			// Before any edit in the preview the word is used without asking. After an edit, a
			// word the correction rejects is used only if the user answers Yes.
			if (m_highlighter.HasStartedEditing && !Provider.CorrectionHandling.CheckCorrectedWord(p_strWord, out message))
			{
				return MessageBox.Show(_dialogForm, message, _dialogForm.Text, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes;
			}

			return true;
		}

		#endregion // Corrections
	}
}
