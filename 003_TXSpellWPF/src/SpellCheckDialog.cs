using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using App.SpellCheckUi;
using NorvoZo.Proofing;

namespace NorvoZo.WPF.Proofing
{
	/// <summary>
	/// Represents the spell check dialog of the TXSpellChecker. It checks a text or the text of an ObteZo and
	/// lets the user correct every misspelled word. The corrections are made by the TXSpellChecker's
	/// SpellingCorrectionUIProvider.
	/// </summary>
	public sealed class SpellCheckDialog
	{
		#region Members

		/// <summary>
		/// The spell checker which owns the dialog.
		/// </summary>
		internal TXSpellChecker m_spchecSpellChecker;

		/// <summary>
		/// The TXSpell string table.
		/// </summary>
		internal ResourceManager resMan;

		/// <summary>
		/// The state manager handed to the dialog events.
		/// </summary>
		internal SpellCheckDialogStateManager StateManager;

		/// <summary>
		/// The open dialog window, null while the dialog is not shown.
		/// </summary>
		internal SpellCheckWindow m_DialogForm;

		/// <summary>
		/// The highlighter of the preview of the open window.
		/// </summary>
		internal SpellCheckHighlighter m_Highlighter;

		/// <summary>
		/// The buttons which turn into "Delete" buttons when the word to correct is a repeated word.
		/// </summary>
		internal List<DialogButton> deleteButtons = new List<DialogButton>();

		/// <summary>
		/// The buttons which turn into "Undo edit" buttons while the word is edited in the preview.
		/// </summary>
		internal List<DialogButton> undoEditButtons = new List<DialogButton>();

		/// <summary>
		/// Reflection access to the ObteZo which is checked.
		/// </summary>
		internal LanguageDetection.ObteZoAccessor m_ozaAccessor;

		/// <summary>
		/// True, if an ObteZo is checked, false, if a text is checked.
		/// </summary>
		internal bool ObteZoMode;

		/// <summary>
		/// True, if the next formatted text set by SetNext is another text part than the main text.
		/// </summary>
		internal bool m_bIsOtherTextPart;

		/// <summary>
		/// True, if the text frames of the ObteZo are told apart by their insertion mode (ObteZo 17).
		/// </summary>
		internal bool m_bHasInsertionMode;

		/// <summary>
		/// Set, if the dialog has been closed in the SpellCheckDialogOpening event.
		/// </summary>
		internal bool m_bForceClose;

		/// <summary>
		/// True, if the "All" item of the suggestion dictionaries is selected.
		/// </summary>
		internal bool m_bIsAllSelected;

		/// <summary>
		/// True, if there is no word left to correct.
		/// </summary>
		internal bool m_fClosedWithAccept;

		/// <summary>
		/// Hosts of a dialog embedded in another dialog; an embedded dialog is not closed automatically.
		/// </summary>
		internal object parentClass;
		internal object parentParentClass;

		/// <summary>
		/// The next incorrect word (text mode).
		/// </summary>
		internal IncorrectWord m_incwNext;

		/// <summary>
		/// The next misspelled word and the formatted text which contains it (ObteZo mode).
		/// </summary>
		internal object m_otMisspelledWord;
		internal object m_otIFormattedText;

		/// <summary>
		/// The misspelled word set by SetNext: the index of its text part, its position, length and text.
		/// </summary>
		internal int m_intTextPartIndex;
		internal int m_intTempErrorPosition;
		internal int m_intTempErrorLength;
		internal string m_strTempMisspelledWord;

		/// <summary>
		/// The text parts of the ObteZo.
		/// </summary>
		internal ICollection m_iSourceList;

		/// <summary>
		/// The word to correct as it is edited in the preview.
		/// </summary>
		internal string m_SpellingView_LastValidSelectedText;

		/// <summary>
		/// The selected suggestion dictionary (null: all).
		/// </summary>
		internal Dictionary m_dictSuggDictionary;

		/// <summary>
		/// The dictionaries listed in the suggestion dictionary combo box.
		/// </summary>
		internal List<Dictionary> m_lstSuggestionDictionaries = new List<Dictionary>();

		private DialogButtonCollection m_dbcIgnoreButtons = new DialogButtonCollection();
		private DialogButtonCollection m_dbcChangeButtons = new DialogButtonCollection();
		private DialogButtonCollection m_dbcOptionButtons = new DialogButtonCollection();
		private DialogButton m_dbAcceptButton;
		private bool m_bCloseOnFinished = true;
		private Preview m_pvPreview;
		private SuggestionList m_slSuggestionList;
		private SuggestionDictionaryComboBox m_sdcSuggestionDictionaryComboBox;

		private object m_oObteZo;
		private bool m_bObteZoHideSelection;
		private string m_strCorrectedText;
		private bool m_bFillingDictionaries;

		#endregion

		#region Constructors

		internal SpellCheckDialog(TXSpellChecker p_spchecSpellChecker)
		{
			m_spchecSpellChecker = p_spchecSpellChecker;
			resMan = new ResourceManager(typeof(TXSpell));
			StateManager = new SpellCheckDialogStateManager(this);
			m_pvPreview = new Preview(this);
			m_slSuggestionList = new SuggestionList();
			m_sdcSuggestionDictionaryComboBox = new SuggestionDictionaryComboBox(this);

			DialogButton ignoreButton = CreateButton(TXSpell.ButtonType.Ignore, "ID_SPELL_BTN_IGNORE");
			DialogButton changeButton = CreateButton(TXSpell.ButtonType.Change, "ID_SPELL_BTN_CHANGE");

			// "Ignore" undoes an edit of the word, "Change" deletes a repeated word
			ignoreButton.IsUndoEditButton = true;
			changeButton.IsDeleteButton = true;

			m_dbcIgnoreButtons.Add(ignoreButton);
			m_dbcIgnoreButtons.Add(CreateButton(TXSpell.ButtonType.IgnoreAll, "ID_SPELL_BTN_IGNORE_ALL"));
			m_dbcIgnoreButtons.Add(CreateButton(TXSpell.ButtonType.AddToDictionary, "ID_SPELL_BTN_ADD"));
			m_dbcChangeButtons.Add(changeButton);
			m_dbcChangeButtons.Add(CreateButton(TXSpell.ButtonType.ChangeAll, "ID_SPELL_BTN_CHANGE_ALL"));
			m_dbcOptionButtons.Add(CreateButton(TXSpell.ButtonType.Options, "ID_SPELL_BTN_OPTIONS"));

			m_dbAcceptButton = changeButton;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the buttons shown at the top of the button column (by default Ignore, Ignore all, Add to dictionary).
		/// </summary>
		public DialogButtonCollection IgnoreButtons
		{
			get { return m_dbcIgnoreButtons; }
		}

		/// <summary>
		/// Gets the buttons shown below the ignore buttons (by default Change, Change all).
		/// </summary>
		public DialogButtonCollection ChangeButtons
		{
			get { return m_dbcChangeButtons; }
		}

		/// <summary>
		/// Gets the buttons shown at the bottom of the dialog (by default Options).
		/// </summary>
		public DialogButtonCollection OptionButtons
		{
			get { return m_dbcOptionButtons; }
		}

		/// <summary>
		/// Gets or sets the button which is clicked when the user presses ENTER.
		/// </summary>
		public DialogButton AcceptButton
		{
			get { return m_dbAcceptButton; }
			set { m_dbAcceptButton = value; }
		}

		/// <summary>
		/// Gets or sets whether the dialog is closed when no misspelled word is left.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool CloseOnFinished
		{
			get { return m_bCloseOnFinished; }
			set { m_bCloseOnFinished = value; }
		}

		/// <summary>
		/// Gets the preview of the dialog, which shows the sentence of the misspelled word.
		/// </summary>
		public Preview Preview
		{
			get { return m_pvPreview; }
		}

		/// <summary>
		/// Gets the suggestion list of the dialog.
		/// </summary>
		public SuggestionList SuggestionList
		{
			get { return m_slSuggestionList; }
		}

		/// <summary>
		/// Gets the drop-down list of the dictionaries the suggestions are taken from.
		/// </summary>
		public SuggestionDictionaryComboBox SuggestionDictionaryComboBox
		{
			get { return m_sdcSuggestionDictionaryComboBox; }
		}

		private SpellingCorrectionUIProvider Provider
		{
			get { return m_spchecSpellChecker.SpellingCorrectionUIProvider; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks a text and shows the dialog, if the text contains misspelled words. The method returns
		/// when the dialog is closed.
		/// </summary>
		/// <param name="text">The text to be checked, e.g. the text of a TextBox.</param>
		/// <returns>The corrected text.</returns>
		public string Show(string text)
		{
			if (text == null)
				throw new ArgumentNullException(resMan.GetString("ERR_PARAMETER_IS_NULL"));

			// the text is checked the way Check does it (the trial reminder included)
			m_spchecSpellChecker.Check(text);
			// This is the text returned when the provider has no current text to hand back.
			m_strCorrectedText = text;

			BeginSession();
			GoToNextError();
			OpenDialog();

			return m_strCorrectedText;
		}

		/// <summary>
		/// Checks the text of an ObteZo and shows the dialog, if it contains misspelled words. The corrections
		/// are made in the ObteZo. The method returns when the dialog is closed.
		/// </summary>
		/// <param name="obteZo">The ObteZo whose text is checked.</param>
		public void Show(object obteZo)
		{
			if (obteZo == null)
				throw new ArgumentNullException(resMan.GetString("ERR_PARAMETER_IS_NULL"));
			// A second ObteZo check is refused while a session is running. EndSession clears
			// isDialogMode, so Show(object) works again after the window closes.
			if (m_spchecSpellChecker.isDialogMode)
				throw new ArgumentException(resMan.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));

			BeginSession();
			SetObteZo(obteZo);
			OpenDialog();
		}

		#endregion

		#region Session

		private DialogButton CreateButton(TXSpell.ButtonType p_btType, string p_strCaptionKey)
		{
			DialogButton button = new DialogButton(p_btType);
			button.Dialog = this;
			button.Text = Helper.GetLocalizedText(resMan, p_strCaptionKey);
			return button;
		}

		private void BeginSession()
		{
			// The buttons, preview settings and suggestion settings last across sessions. Only
			// this per-session state starts over on each Show.
			m_fClosedWithAccept = false;
			m_bForceClose = false;
			m_bIsOtherTextPart = false;
			m_incwNext = null;
			m_otMisspelledWord = null;
			m_otIFormattedText = null;

			// The suggestion list settings reach the provider only here, at the start of each
			// session.
			Provider.SuggestionsHandling.MaxSuggestions = m_slSuggestionList.MaxSuggestions;
			Provider.SuggestionsHandling.IsNoSuggestionsItemEnabled = m_slSuggestionList.IsNoSuggestionsItemEnabled;
		}

		/// <summary>
		/// Raises the SpellCheckDialogOpening event and shows the window, unless there is nothing to correct.
		/// </summary>
		private void OpenDialog()
		{
			// Set before the first FinishCheck and the Opening event, so handlers and corrections
			// run in dialog mode.
			m_spchecSpellChecker.isDialogMode = true;
			FinishCheck();

			// The window opens whenever a word is left. When CloseOnFinished is false, it also
			// opens with nothing left to correct.
			if (!(m_fClosedWithAccept && m_bCloseOnFinished))
			{
				// IsCloseRequested is true only while the Opening event runs. m_bForceClose is
				// read right after the event.
				StateManager.IsCloseRequested = true;
				m_spchecSpellChecker.RaiseSpellCheckDialogOpening(new SpellCheckDialogOpeningEventArgs(StateManager));
				StateManager.IsCloseRequested = false;

				if (!m_bForceClose)
				{
					// a word set in the event is taken over
					FinishCheck();

					// The buttons are bound before the window is built from them.
					m_dbcIgnoreButtons.IsBoundToDialog = true;
					m_dbcChangeButtons.IsBoundToDialog = true;
					m_dbcOptionButtons.IsBoundToDialog = true;

					m_DialogForm = new SpellCheckWindow(this, m_spchecSpellChecker);
					// The window exists only from here on, so the read-only state set through
					// Preview.Editable is applied now.
					m_pvPreview.ApplyReadOnly();
					UpdateGUI();
					// ShowDialog blocks until the window closes, which is why Show returns only
					// when the dialog is closed.
					m_DialogForm.ShowDialog();
					return;
				}

				// Closed in the Opening event: the text corrected so far is returned and the
				// correction is cancelled.
				ClosedWithOutAcceptFunction();
				return;
			}

			ClosedWithAcceptFunction();
		}

		/// <summary>
		/// Starts the correction of the text of the last Check call and takes its first incorrect word.
		/// </summary>
		internal void GoToNextError()
		{
			// The previous ObteZo gets its HideSelection back before the session leaves ObteZo
			// mode.
			if (ObteZoMode)
				RestoreObteZoHideSelection();

			ObteZoMode = false;
			m_oObteZo = null;
			Provider.StateManaging.SetCurrent(m_spchecSpellChecker.lastCheckedText);
			TakeCurrentPosition();
		}

		/// <summary>
		/// Sets the word to correct as it is shown before any edit.
		/// </summary>
		internal void SetText(string p_strWord)
		{
			m_SpellingView_LastValidSelectedText = p_strWord;
		}

		/// <summary>
		/// Starts the correction of the text of an ObteZo and takes its first misspelled word.
		/// </summary>
		internal void SetObteZo(object p_oObteZo)
		{
			if (ObteZoMode)
				RestoreObteZoHideSelection();

			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;
			stateManager.SetCurrent(p_oObteZo);

			ObteZoMode = true;
			m_oObteZo = p_oObteZo;
			m_ozaAccessor = stateManager.TextAdapterRef;
			m_iSourceList = stateManager.WordCollection;
			m_bHasInsertionMode = m_ozaAccessor.GetVersion() == 17;
			// Saved before KeepObteZoSelectionVisible overwrites it, so the two calls must stay in
			// this order.
			m_bObteZoHideSelection = m_ozaAccessor.GetHideSelection(p_oObteZo);

			KeepObteZoSelectionVisible();
			TakeCurrentPosition();
		}

		/// <summary>
		/// Takes the position of the correction as the next word.
		/// </summary>
		private void TakeCurrentPosition()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			if (ObteZoMode)
			{
				m_otMisspelledWord = stateManager.CurrentWordToCorrect;
				m_otIFormattedText = stateManager.CurrentIFormattedText;
			}
			else
			{
				// This is null when the current word is not an IncorrectWord.
				m_incwNext = stateManager.CurrentWordToCorrect as IncorrectWord;
				// A null CurrentText keeps the text collected so far.
				if (stateManager.CurrentText != null)
					m_strCorrectedText = stateManager.CurrentText;
			}
		}

		/// <summary>
		/// Moves the correction to the next word, if SetNext has set another one.
		/// </summary>
		private void TakeNextWord()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			if (ObteZoMode)
			{
				// The position moves only when SetNext has set both objects and the word is not
				// the current one already. With object-typed fields, the comparison is by
				// reference.
				if (m_otMisspelledWord != null && m_otIFormattedText != null && m_otMisspelledWord != stateManager.CurrentWordToCorrect)
				{
					stateManager.CurrentPosition = new LanguageDetection.WordRecord(m_otMisspelledWord,
						new LanguageDetection.DocumentElementInfo(m_otIFormattedText, m_ozaAccessor), m_ozaAccessor);
					stateManager.RefreshAfterNavigation();
				}
			}
			else if (m_incwNext != null && m_incwNext != stateManager.CurrentWordToCorrect &&
				m_spchecSpellChecker.IncorrectWords.ContainsWord(m_incwNext))
			{
				// In text mode a WordRecord carries only the word; ContainsWord above skips words
				// that are no longer listed as incorrect.
				stateManager.CurrentPosition = new LanguageDetection.WordRecord(m_incwNext, null, null);
				stateManager.RefreshAfterNavigation();
			}
		}

		/// <summary>
		/// Finds out whether a word is left to correct. While there is one, the window is kept open.
		/// </summary>
		internal void FinishCheck()
		{
			TakeNextWord();

			TXSpell.SpellingCorrectionMode mode = Provider.StateManaging.Mode;
			// Accept means nothing is left: either the correction is completed or no word was
			// found at all.
			m_fClosedWithAccept = mode == TXSpell.SpellingCorrectionMode.CorrectionCompleted ||
				mode == TXSpell.SpellingCorrectionMode.NoWordsToCorrectFound;

			if (!m_fClosedWithAccept && m_DialogForm != null)
				m_DialogForm.isAccepted = true;
		}

		/// <summary>
		/// Shows the word the correction has moved to.
		/// </summary>
		internal void AfterFinishCheck()
		{
			if (m_DialogForm != null)
				UpdateGUI();
		}

		/// <summary>
		/// Hands the corrected text back when the check is complete.
		/// </summary>
		internal void ClosedWithAcceptFunction()
		{
			TakeCorrectedText();
			EndSession();
		}

		/// <summary>
		/// Hands the text back as it is corrected so far and cancels the correction, when the check is broken off.
		/// </summary>
		internal void ClosedWithOutAcceptFunction()
		{
			TakeCorrectedText();
			// The text is taken before the correction is cancelled.
			Provider.StateManaging.Cancel();
			EndSession();
		}

		private void TakeCorrectedText()
		{
			// ObteZo corrections are made in the ObteZo itself, so only text mode hands a text
			// back.
			if (!ObteZoMode && Provider.StateManaging.CurrentText != null)
				m_spchecSpellChecker.lastCheckedText = m_strCorrectedText = Provider.StateManaging.CurrentText;
		}

		private void EndSession()
		{
			if (m_DialogForm != null)
			{
				foreach (DialogButtonCollection collection in new DialogButtonCollection[] { m_dbcIgnoreButtons, m_dbcChangeButtons, m_dbcOptionButtons })
				{
					foreach (DialogButton button in collection)
					{
						// Delete and Undo edit buttons get their own kind and caption back, so the
						// next session starts from the original buttons.
						if (button.ButtonKind != button.OriginalButtonKind)
							RestoreButton(button);
					}

					// the buttons are wired again by the next window
					m_DialogForm.DetachClickHandlers(collection);
				}

				// A null window marks the dialog as closed. Correct, RestoreCursorPosition and the
				// GUI methods all test for it.
				m_DialogForm = null;
			}

			m_dbcIgnoreButtons.IsBoundToDialog = false;
			m_dbcChangeButtons.IsBoundToDialog = false;
			m_dbcOptionButtons.IsBoundToDialog = false;

			// This must run before m_oObteZo is cleared, because the restore does nothing without
			// it.
			RestoreObteZoHideSelection();
			m_oObteZo = null;

			m_spchecSpellChecker.isDialogMode = false;
			m_incwNext = null;
			m_otMisspelledWord = null;
			m_otIFormattedText = null;
		}

		/// <summary>
		/// Gives the ObteZo its own HideSelection setting back.
		/// </summary>
		internal void RestoreObteZoHideSelection()
		{
			if (ObteZoMode && m_oObteZo != null)
				m_ozaAccessor.SetHideSelection(m_oObteZo, m_bObteZoHideSelection);
		}

		/// <summary>
		/// Keeps the selection of the ObteZo (the misspelled word) visible while the dialog is open.
		/// </summary>
		internal void KeepObteZoSelectionVisible()
		{
			if (ObteZoMode && m_oObteZo != null)
				m_ozaAccessor.SetHideSelection(m_oObteZo, false);
		}

		/// <summary>
		/// Raises the SpellCheckDialogClosing event.
		/// </summary>
		internal void OnSpellCheckDialogClosing(SpellCheckDialogClosingEventArgs e)
		{
			m_spchecSpellChecker.RaiseSpellCheckDialogClosing(e);
		}

		/// <summary>
		/// Puts the caret back to the word to correct in the preview while the dialog stays open.
		/// </summary>
		internal void RestoreCursorPosition()
		{
			if (m_DialogForm != null && !m_DialogForm.isAccepted && m_DialogForm.previewTextBox.IsEnabled)
				m_DialogForm.previewTextBox.Focus();
		}

		#endregion

		#region Window

		/// <summary>
		/// Enables or disables the controls of the window.
		/// </summary>
		internal void SetControlsEnabled(bool p_bEnabled)
		{
			if (m_DialogForm == null)
				return;

			m_DialogForm.contentGrid.IsEnabled = p_bEnabled;
			m_DialogForm.ignorePanel.IsEnabled = p_bEnabled;
			m_DialogForm.changePanel.IsEnabled = p_bEnabled;
			m_DialogForm.optionsPanel.IsEnabled = p_bEnabled;

			// After re-enabling, the accept button is made the ENTER button again.
			if (p_bEnabled && m_dbAcceptButton != null)
				m_dbAcceptButton.ButtonControl.IsDefault = true;
		}

		/// <summary>
		/// Shows the next word: preview, suggestion dictionaries, suggestions and buttons.
		/// </summary>
		internal void UpdateGUI()
		{
			// Runs before the window test so the word fields are current even without a window.
			TakeCurrentPosition();

			if (m_DialogForm == null)
				return;

			if (ObteZoMode)
				SetText(m_otMisspelledWord != null ? m_ozaAccessor.GetMisspelledText(m_otMisspelledWord) : "");
			else
				SetText(m_incwNext != null ? m_incwNext.Text : "");

			FillPreview();
			FillSuggestionDictionaries();
			RefreshSuggestions(true);
			UpdateButtons();
		}

		/// <summary>
		/// Shows the sentence of the word to correct in the preview and highlights the word.
		/// </summary>
		private void FillPreview()
		{
			int[] bounds = Provider.PreviewHandling.PreviewSentenceBounds;
			m_Highlighter.IsWordEdited = false;

			// With no sentence bounds, the preview is emptied and the highlight is cleared in the
			// form of the current mode.
			if (bounds == null)
			{
				SetPreviewText("");
				if (ObteZoMode)
					m_Highlighter.HighlightWord(null, 0);
				else
					m_Highlighter.HighlightIncorrectWord(null, 0);
				return;
			}

			if (ObteZoMode)
			{
				// ObteZo positions are one-based, the bounds are zero-based
				object paragraph = m_ozaAccessor.GetParagraphAt(m_ozaAccessor.GetParagraphs(m_otIFormattedText),
					m_ozaAccessor.GetMisspelledStart(m_otMisspelledWord) - 1);
				// Example: a paragraph starting at position 11 (one-based) and a sentence starting
				// at bound 14 (zero-based) give a substring start of 14 - 11 + 1 = 4. bounds[1] is
				// taken as the length.
				int paragraphStart = m_ozaAccessor.GetParagraphStart(paragraph);
				string paragraphText = m_ozaAccessor.GetParagraphText(paragraph).Replace("\r\n", " ");

				SetPreviewText(paragraphText.Substring(bounds[0] - paragraphStart + 1, bounds[1]));
				// The highlight gets the one-based sentence start, bounds[0] + 1.
				m_Highlighter.HighlightWord(m_otMisspelledWord, bounds[0] + 1);
				m_ozaAccessor.SelectWord(m_otMisspelledWord);
			}
			else
			{
				// In text mode the bounds are a zero-based start and a length within CurrentText.
				SetPreviewText(Provider.StateManaging.CurrentText.Substring(bounds[0], bounds[1]));
				m_Highlighter.HighlightIncorrectWord(m_incwNext, bounds[0]);
			}
		}

		/// <summary>
		/// Replaces the text of the preview by one unformatted run.
		/// </summary>
		private void SetPreviewText(string p_strText)
		{
			FlowDocument document = m_DialogForm.previewTextBox.Document;
			// Trailing line breaks are dropped before the text replaces the whole document.
			new TextRange(document.ContentStart, document.ContentEnd).Text = p_strText.TrimEnd('\r', '\n');
			// The new range spans the replaced content and removes formatting left by the previous
			// highlight.
			new TextRange(document.ContentStart, document.ContentEnd).ClearAllProperties();
		}

		/// <summary>
		/// Fills the suggestion dictionary combo box with the suggestion dictionaries of the word to correct.
		/// </summary>
		private void FillSuggestionDictionaries()
		{
			SpellingCorrectionUIProvider.SuggestionDictionariesHandler handler = Provider.SuggestionDictionariesHandling;
			ComboBox comboBox = m_DialogForm.dictionaryComboBox;

			m_lstSuggestionDictionaries = new List<Dictionary>(handler.SuggestionDictionaries);
			// A selected dictionary that is no longer offered is dropped, and the suggestions then
			// come from all dictionaries.
			if (m_dictSuggDictionary != null && !IsContainItem(m_dictSuggDictionary))
				m_dictSuggDictionary = null;

			// The selection handlers return early while this flag is set, so clearing and
			// refilling the items changes no selection state.
			m_bFillingDictionaries = true;
			comboBox.Items.Clear();

			// Read before the items are cleared.
			bool isAllSelected = m_sdcSuggestionDictionaryComboBox.IsAllItemSelected;
			// The "All" item is added only if it is enabled and more than one dictionary is
			// offered; it then has index 0.
			if (m_sdcSuggestionDictionaryComboBox.IsAllItemEnabled && m_lstSuggestionDictionaries.Count > 1)
				comboBox.Items.Add(resMan.GetString("ITM_ALL_DICTIONARIES"));

			foreach (Dictionary dictionary in m_lstSuggestionDictionaries)
				comboBox.Items.Add(dictionary);

			if (isAllSelected)
				comboBox.SelectedIndex = 0;
			else
				comboBox.SelectedItem = m_sdcSuggestionDictionaryComboBox.SuggestionDictionary;

			m_bFillingDictionaries = false;
			comboBox.IsEnabled = handler.IsSuggestionDictionariesEnabled;

			ApplySuggestionDictionaries();
		}

		/// <summary>
		/// Lets the correction take its suggestions from the selected dictionaries.
		/// </summary>
		private void ApplySuggestionDictionaries()
		{
			SpellingCorrectionUIProvider.SuggestionDictionariesHandler handler = Provider.SuggestionDictionariesHandling;

			if (handler.IsSuggestionDictionariesEnabled)
			{
				// All offered dictionaries are used when "All" or no single dictionary is
				// selected.
				handler.SelectedSuggestionDictionaries = (m_bIsAllSelected || m_dictSuggDictionary == null) ?
					m_lstSuggestionDictionaries.ToArray() : new Dictionary[] { m_dictSuggDictionary };
			}
		}

		/// <summary>
		/// Fills the suggestion list.
		/// </summary>
		/// <param name="p_bSelectFirst">True to select the first suggestion.</param>
		internal void RefreshSuggestions(bool p_bSelectFirst)
		{
			if (m_DialogForm == null)
				return;

			ListBox listBox = m_DialogForm.suggestionsListBox;
			listBox.Items.Clear();

			foreach (object suggestion in Provider.SuggestionsHandling.Suggestions)
				listBox.Items.Add(suggestion is Suggestion ? ((Suggestion)suggestion).Text : suggestion.ToString());

			listBox.IsEnabled = Provider.SuggestionsHandling.IsSuggestionListEnabled;

			// The first suggestion is selected only in an enabled, non-empty list. Change and
			// Change all need a selection or an edited word.
			if (p_bSelectFirst && listBox.IsEnabled && listBox.Items.Count > 0)
				listBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Turns the delete and undo-edit buttons into their special kind or back and enables every button the
		/// correction allows. A button whose Enabled property has been set keeps its state.
		/// </summary>
		private void UpdateButtons()
		{
			TXSpell.SpellingCorrectionMode mode = Provider.StateManaging.Mode;

			foreach (DialogButtonCollection collection in new DialogButtonCollection[] { m_dbcIgnoreButtons, m_dbcChangeButtons, m_dbcOptionButtons })
			{
				foreach (DialogButton button in collection)
				{
					// Delete takes precedence over Undo edit. A button in neither special state
					// goes back to its original kind.
					if (mode == TXSpell.SpellingCorrectionMode.WordToCorrectIsDuplicate && deleteButtons.Contains(button))
					{
						button.ButtonKind = TXSpell.ButtonType.Delete;
						button.ButtonControl.Content = Helper.GetLocalizedText(resMan, "ID_SPELL_BTN_DELETE");
					}
					else if (mode == TXSpell.SpellingCorrectionMode.WordToCorrectEditing && undoEditButtons.Contains(button))
					{
						button.ButtonKind = TXSpell.ButtonType.UndoEdit;
						button.ButtonControl.Content = Helper.GetLocalizedText(resMan, "ID_SPELL_BTN_UNDO_EDIT");
					}
					else if (button.ButtonKind != button.OriginalButtonKind)
					{
						RestoreButton(button);
					}

					// A button whose Enabled property has been set is left as the host set it.
					if (!button.EnabledSet)
						button.ButtonControl.IsEnabled = IsButtonEnabled(button.ButtonKind, mode);
				}
			}
		}

		private void RestoreButton(DialogButton p_dbButton)
		{
			p_dbButton.ButtonKind = p_dbButton.OriginalButtonKind;
			p_dbButton.ButtonControl.Content = p_dbButton.buttonText;
		}

		private bool IsButtonEnabled(TXSpell.ButtonType p_btKind, TXSpell.SpellingCorrectionMode p_scmMode)
		{
			SpellingCorrectionUIProvider.CorrectionHandler correction = Provider.CorrectionHandling;

			// a change needs a selected suggestion or an edited word
			bool hasNewWord = p_scmMode == TXSpell.SpellingCorrectionMode.WordToCorrectEditing ||
				m_DialogForm.suggestionsListBox.SelectedItem != null;

			switch (p_btKind)
			{
				case TXSpell.ButtonType.AddToDictionary:
					return correction.IsAddToDictionaryEnabled;
				case TXSpell.ButtonType.Change:
					return correction.IsChangeEnabled && hasNewWord;
				case TXSpell.ButtonType.ChangeAll:
					return correction.IsChangeAllEnabled && hasNewWord;
				case TXSpell.ButtonType.Delete:
					return correction.IsDeleteEnabled;
				case TXSpell.ButtonType.Ignore:
					return correction.IsIgnoreEnabled;
				case TXSpell.ButtonType.IgnoreAll:
					return correction.IsIgnoreAllEnabled;
				case TXSpell.ButtonType.Options:
					return correction.IsOptionsEnabled;
				case TXSpell.ButtonType.UndoEdit:
					return correction.IsUndoEditEnabled;
				// Kinds not listed are always enabled.
				default:
					return true;
			}
		}

		/// <summary>
		/// Called at the first edit of the word in the preview: the word is corrected by the edited text now.
		/// </summary>
		internal void OnSpellingViewChanged()
		{
			// Editing mode is set before UpdateButtons so the undo-edit buttons change kind and
			// Change is enabled without a selection.
			Provider.StateManaging.IsWordToCorrectEditing = true;
			ClearSuggestionSelection();
			m_DialogForm.suggestionsListBox.IsEnabled = Provider.SuggestionsHandling.IsSuggestionListEnabled;
			UpdateButtons();
		}

		/// <summary>
		/// Unselects the suggestion; the accept button becomes the default button again.
		/// </summary>
		internal void ClearSuggestionSelection()
		{
			if (m_DialogForm == null)
				return;

			m_DialogForm.suggestionsListBox.UnselectAll();
			if (m_dbAcceptButton != null)
				m_dbAcceptButton.ButtonControl.IsDefault = true;
		}

		/// <summary>
		/// Leaves the editing of the word (the preview shows the word as it was) and sets the buttons back.
		/// </summary>
		internal void CancelWordEditing()
		{
			// Ending the edit makes UpdateGUI rebuild the preview from the unedited word.
			if (Provider.StateManaging.IsWordToCorrectEditing)
				Provider.StateManaging.IsWordToCorrectEditing = false;

			if (m_DialogForm != null)
				UpdateGUI();
		}

		/// <summary>
		/// Takes the position the correction has moved to after a word has been changed everywhere.
		/// </summary>
		internal void RefreshAfterChangeAll()
		{
			TakeCurrentPosition();
		}

		/// <summary>
		/// Completes the change of an edited word: the editing ends and the suggestion is unselected.
		/// </summary>
		internal void CompleteChangeAll()
		{
			if (Provider.StateManaging.IsWordToCorrectEditing)
				Provider.StateManaging.IsWordToCorrectEditing = false;

			ClearSuggestionSelection();
		}

		#endregion

		#region Suggestion dictionaries

		/// <summary>
		/// Takes the dictionary selected in the combo box.
		/// </summary>
		internal void TakeSelectedDictionary()
		{
			// This also ignores selection changes made by FillSuggestionDictionaries.
			if (m_bFillingDictionaries || m_DialogForm == null)
				return;

			object item = m_DialogForm.dictionaryComboBox.SelectedItem;
			if (item != null)
			{
				// Any item that is not a Dictionary is the "All" string.
				m_bIsAllSelected = !(item is Dictionary);
				m_dictSuggDictionary = item as Dictionary;
			}
		}

		/// <summary>
		/// Shows the suggestions of the dictionary selected in the combo box.
		/// </summary>
		internal void ComboBoxSelectionChangedUpdate()
		{
			if (m_bFillingDictionaries || m_DialogForm == null)
				return;

			ApplySuggestionDictionaries();
			RefreshSuggestions(true);
			UpdateButtons();
		}

		/// <summary>
		/// Gets whether the dictionary is listed in the combo box.
		/// </summary>
		internal bool IsContainItem(Dictionary p_dicDictionary)
		{
			return m_lstSuggestionDictionaries.Contains(p_dicDictionary);
		}

		/// <summary>
		/// Gets the first dictionary listed in the combo box.
		/// </summary>
		internal Dictionary GetFirstSuggestionDictionary()
		{
			return m_lstSuggestionDictionaries.Count > 0 ? m_lstSuggestionDictionaries[0] : null;
		}

		/// <summary>
		/// Selects the dictionary the suggestions are taken from.
		/// </summary>
		internal void SelectSuggestionDictionary(Dictionary p_dicDictionary)
		{
			m_dictSuggDictionary = p_dicDictionary;
			m_bIsAllSelected = false;

			// A dictionary not offered is still stored, but FillSuggestionDictionaries drops it
			// again.
			if (m_DialogForm != null && IsContainItem(p_dicDictionary))
				m_DialogForm.dictionaryComboBox.SelectedItem = p_dicDictionary;
		}

		#endregion

		#region Corrections

		// The dialog buttons call one method per action in text mode (Button_btn*) and one in ObteZo mode
		// (ObteZo_btn*). The correction provider works in both modes, so both call the same action.

		/// <summary>
		/// Options: shows the options dialog and checks the text again with the new options.
		/// </summary>
		internal void Button_btnOptions_Click()
		{
			ShowOptions();
		}

		/// <summary>
		/// Ignores the word to correct once.
		/// </summary>
		internal void Button_btnIgnore_Click()
		{
			Correct(delegate { Provider.CorrectionHandling.Ignore(); });
		}

		/// <summary>
		/// Ignores all instances of the word to correct.
		/// </summary>
		internal void Button_btnIgnoreAll_Click()
		{
			Correct(delegate { Provider.CorrectionHandling.IgnoreAll(); });
		}

		/// <summary>
		/// Changes the word to correct.
		/// </summary>
		internal void Button_btnChange_Click(string p_strWord)
		{
			Correct(delegate
			{
				if (IsWordAccepted(p_strWord))
					Provider.CorrectionHandling.Change(p_strWord);
			});
		}

		/// <summary>
		/// Changes all instances of the word to correct.
		/// </summary>
		internal void Button_btnChangeAll_Click(string p_strWord)
		{
			Correct(delegate
			{
				if (IsWordAccepted(p_strWord))
					Provider.CorrectionHandling.ChangeAll(p_strWord);
			});
		}

		/// <summary>
		/// Adds the word to correct to the editable user dictionaries.
		/// </summary>
		internal void Button_btnAdd_Click()
		{
			Correct(delegate { Provider.CorrectionHandling.AddToDictionary(); });
		}

		/// <summary>
		/// Deletes the word to correct.
		/// </summary>
		internal void Button_btnDelete_Click()
		{
			Correct(delegate { Provider.CorrectionHandling.Delete(); });
		}

		internal void ObteZo_btnOptions_Click()
		{
			Button_btnOptions_Click();
		}

		internal void ObteZo_btnIgnore_Click()
		{
			Button_btnIgnore_Click();
		}

		internal void ObteZo_btnIgnoreAll_Click()
		{
			Button_btnIgnoreAll_Click();
		}

		internal void ObteZo_btnChange_Click(string p_strWord)
		{
			Button_btnChange_Click(p_strWord);
		}

		internal void ObteZo_btnChangeAll_Click(string p_strWord)
		{
			Button_btnChangeAll_Click(p_strWord);
		}

		internal void ObteZo_btnAdd_Click()
		{
			Button_btnAdd_Click();
		}

		internal void ObteZo_btnDelete_Click()
		{
			Button_btnDelete_Click();
		}

		/// <summary>
		/// Runs a correction and takes the word it moves to. An ObteZo checks its changed text again with its
		/// spell checker, which may be this TXSpellChecker: its Check is allowed meanwhile, as in the Windows Forms
		/// dialog.
		/// </summary>
		private void Correct(Action p_action)
		{
			// In ObteZo mode isDialogMode is cleared during the action, so the ObteZo's recheck
			// may call Check. In text mode it stays set.
			m_spchecSpellChecker.isDialogMode = !ObteZoMode;
			try
			{
				p_action();
			}
			finally
			{
				// unless the dialog has been closed in an event meanwhile
				m_spchecSpellChecker.isDialogMode = (m_DialogForm != null);
			}

			// The provider has moved on after the action, so the next word is taken over even when
			// the action changed nothing.
			TakeCurrentPosition();
		}

		/// <summary>
		/// An edited word which is not in the dictionaries is only used if the user confirms it.
		/// </summary>
		private bool IsWordAccepted(string p_strWord)
		{
			string message;

			// Only a word edited in the preview is checked; a selected suggestion is used as it
			// is.
			if (m_Highlighter.IsWordEdited && !Provider.CorrectionHandling.CheckCorrectedWord(p_strWord, out message))
				return MessageBox.Show(m_DialogForm, message, m_DialogForm.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

			return true;
		}

		private void ShowOptions()
		{
			SpellingCorrectionUIProvider.StateManager stateManager = Provider.StateManaging;

			// The window's controls are disabled while the options dialog is open.
			SetControlsEnabled(false);
			Correct(delegate
			{
				// IsOptionsSettings is true only while the options dialog runs.
				stateManager.IsOptionsSettings = true;
				m_spchecSpellChecker.OptionsDialog();
				stateManager.IsOptionsSettings = false;
			});
			SetControlsEnabled(true);

			// The options may change which words are misspelled, so the whole window is filled
			// again.
			UpdateGUI();
		}

		#endregion
	}
}
