/*
 * Implements a WPF options dialog for a TXSpellChecker with dictionary, general and hyphenation
 * tabs, plus the row classes its lists show. The constructor raises the opening event, localizes
 * captions and removes unrequested tabs. Window_Loaded measures the column headers, sizes the tab
 * control and fills every tab through FillDictionaryList, which also reads the general options and
 * calls FillHyphenationLists. Control handlers write changes straight into the checker, its
 * dictionaries and its active hyphenation list. The fill code detaches handlers while it sets
 * controls, so reading state does not write it back. ColumnHeaderRow and DictionaryItem serve both
 * this dialog and UserDictionaryDialog, taking texts and widths from whichever owner built them.
 */
namespace App.SpellCheckUi
{
	internal partial class OptionsDialog : System.Windows.Window
	{
		/// <summary>
		/// The GWL_STYLE index and the WS_SYSMENU bit of the Win32 window style;
		/// OnSourceInitialized clears that bit.
		/// </summary>
		private const int GwlStyle = -16;

		private const uint WsSysMenu = 524288u;

		/// <summary>
		/// Aliases that UpdateIgnoreCaseSettings uses for the case list's indexes 0, 1 and 2 and
		/// for the off state.
		/// </summary>
		private const NorvoZo.Proofing.TXSpell.IgnoreCaseSettings CaseAll = NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.Always;

		private const NorvoZo.Proofing.TXSpell.IgnoreCaseSettings CaseWordBeginAlways = NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.WordBegin;

		private const NorvoZo.Proofing.TXSpell.IgnoreCaseSettings CaseWordBeginIsUpper = NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.WordBeginUpper;

		private const NorvoZo.Proofing.TXSpell.IgnoreCaseSettings CaseNone = NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.Never;

		private NorvoZo.WPF.Proofing.TXSpellChecker spellChecker;

		private System.Resources.ResourceManager resources;

		/// <summary>
		/// Read once, right after the opening event is raised in the constructor. Nothing in this
		/// class sets it, so only code reached through that event can stop the setup with it.
		/// </summary>
		internal bool Cancelled;

		/// <summary>
		/// Widths in device-independent units, computed in Window_Loaded and read by the width
		/// properties of ColumnHeaderRow and DictionaryItem. Rows must therefore be created after
		/// that computation.
		/// </summary>
		internal double StatusColumnWidth;

		internal double DictionaryColumnWidth2;

		internal double SpellCheckingColumnWidth2;

		internal double SuggestionColumnWidth2;

		internal double LanguageColumnWidth2;

		/// <summary>
		/// Set when FillHyphenationLists first runs and never cleared. Until then the TextChanged
		/// handlers of the number boxes ignore all text.
		/// </summary>
		private bool hyphenationListsFilled;

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		private static extern uint GetWindowLong(nint hWnd, int index);

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLong(nint hWnd, int index, uint newLong);

		/// <summary>
		/// Header texts in the order dictionary, spell checking, suggestions, enabled, disabled,
		/// language. Entries 3 and 4 also serve as the on and off labels of the status cells.
		/// </summary>
		private string[] columnHeaders = new string[6];

		/// <summary>
		/// Accepts one to nine ASCII digits only, so signs, spaces and empty text are rejected.
		/// Convert.ToInt32 cannot overflow: the largest match, 999999999, is below Int32.MaxValue,
		/// 2147483647.
		/// </summary>
		private System.Text.RegularExpressions.Regex numberRegex = new System.Text.RegularExpressions.Regex("^[0-9]{1,9}$");

		internal OptionsDialog(NorvoZo.WPF.Proofing.TXSpellChecker checker, int[] visibleTabs)
		{
			spellChecker = checker;
			InitializeComponent();
			spellChecker.RaiseOptionsDialogOpening(new NorvoZo.WPF.Proofing.OptionsDialogOpeningEventArgs(this));
			if (Cancelled)
			{
				return;
			}
			string titleSuffix = "";
			if (spellChecker.hasLicense)
			{
				titleSuffix = " Trial Version";
			}
			resources = new System.Resources.ResourceManager(typeof(NorvoZo.Proofing.TXSpell));
			Title = GetLocalizedText(resources, "HDR_OPTIONS_DIALOG") + titleSuffix;
			OkButton.Content = GetLocalizedText(resources, "BTN_OK");
			UserDictionariesButton.Content = GetLocalizedText(resources, "BTN_USER_DICTIONARIES");
			IgnoreUppercaseCheck.Content = GetLocalizedText(resources, "LBL_IGNORE_UPPERCASE");
			IgnoreNumbersCheck.Content = GetLocalizedText(resources, "LBL_IGNORE_WORD_WITH_NUMBERS");
			IgnoreInternetCheck.Content = GetLocalizedText(resources, "LBL_IGNORE_INTERNET_ADDRESSES");
			IgnoreEmailCheck.Content = GetLocalizedText(resources, "LBL_IGNORE_EMAIL_ADDRESSES");
			FlagRepeatedCheck.Content = GetLocalizedText(resources, "LBL_FLAG_REPEATED_WORDS");
			IgnoreCaseCheck.Content = GetLocalizedText(resources, "LBL_IGNORE_CASE");
			DictionariesTab.Header = GetLocalizedText(resources, "LBL_TAB_DICTIONARIES");
			GeneralTab.Header = GetLocalizedText(resources, "LBL_TAB_GENERAL_SETTINGS");
			HyphenationTab.Header = GetLocalizedText(resources, "LBL_TAB_HYPHENATION");
			columnHeaders[0] = GetLocalizedText(resources, "DGV_DICTIONARIES_DICTIONARY");
			columnHeaders[1] = GetLocalizedText(resources, "DGV_DICTIONARIES_SPELL_CHECKING");
			columnHeaders[2] = GetLocalizedText(resources, "DGV_DICTIONARIES_SUGGESTIONS");
			columnHeaders[3] = GetLocalizedText(resources, "DGV_DICTIONARIES_ENABLED");
			columnHeaders[4] = GetLocalizedText(resources, "DGV_DICTIONARIES_DISABLED");
			columnHeaders[5] = GetLocalizedText(resources, "DGV_DICTIONARIES_LANGUAGE");
			HyphenationListLabel.Content = GetLocalizedText(resources, "LBL_HYPHENATIONLIST");
			MinCharsAtEndLabel.Content = GetLocalizedText(resources, "LBL_CHARACTERS_LINE_END");
			MinCharsAtBeginLabel.Content = GetLocalizedText(resources, "LBL_CHARACTERS_LINE_BEGIN");
			CompoundJunctionsCheck.Content = GetLocalizedText(resources, "LBL_HYPHENATE_COMPOUND_JUNCTIONS");
			HyphenateCapitalizedCheck.Content = GetLocalizedText(resources, "LBL_HYPHENATE_UPPER_CASE");
			CompoundWordsGroup.Header = GetLocalizedText(resources, "LBL_COMPOUND_WORDS");
			SyllablesBeforeCompoundLabel.Content = GetLocalizedText(resources, "LBL_SYLLABLES_BEFORE_COMPOUND");
			SyllablesAfterCompoundLabel.Content = GetLocalizedText(resources, "LBL_SYLLABLES_AFTER_COMPOUND");
			// The selection handlers are detached while the items are added and index 0 is
			// preselected, so this setup writes nothing into the checker. They are attached again
			// once both lists are ready.
			UppercaseModeCombo.SelectionChanged -= UppercaseModeCombo_SelectionChanged;
			IgnoreCaseCombo.SelectionChanged -= IgnoreCaseCombo_SelectionChanged;
			UppercaseModeCombo.Items.Add(GetLocalizedText(resources, "ITM_UPPERCASE_ALL"));
			UppercaseModeCombo.Items.Add(GetLocalizedText(resources, "ITM_UPPERCASE_ONLY_CORRECT"));
			UppercaseModeCombo.SelectedIndex = 0;
			// Each list is sized to its widest localized item.
			UppercaseModeCombo.Width = GetComboBoxWidth(UppercaseModeCombo);
			IgnoreCaseCombo.Items.Add(GetLocalizedText(resources, "ITM_CASE_ALL"));
			IgnoreCaseCombo.Items.Add(GetLocalizedText(resources, "ITM_CASE_WORD_BEGIN_ALWAYS"));
			IgnoreCaseCombo.Items.Add(GetLocalizedText(resources, "ITM_CASE_WORD_BEGIN_IS_UPPER"));
			IgnoreCaseCombo.SelectedIndex = 0;
			IgnoreCaseCombo.Width = GetComboBoxWidth(IgnoreCaseCombo);
			UppercaseModeCombo.SelectionChanged += UppercaseModeCombo_SelectionChanged;
			IgnoreCaseCombo.SelectionChanged += IgnoreCaseCombo_SelectionChanged;
			System.Collections.Generic.List<int> hiddenTabs;
			int i, j;
			System.Collections.Generic.List<int> allTabs = new System.Collections.Generic.List<int>();
			allTabs.Add(0);
			allTabs.Add(1);
			allTabs.Add(2);
			// hiddenTabs is the same list object as allTabs. It starts with all three tab indexes
			// and loses each one named in visibleTabs; other values are ignored.
			hiddenTabs = allTabs;
			for (i = 0; i < visibleTabs.Length; i++)
			{
				if (visibleTabs[i] == 0 || visibleTabs[i] == 1 || visibleTabs[i] == 2)
				{
					hiddenTabs.Remove(visibleTabs[i]);
				}
			}
			// All three still hidden means visibleTabs named no valid tab, for example an empty
			// array.
			if (hiddenTabs.Count == 3)
			{
				throw new System.ArgumentException(resources.GetString("ERR_PARAMETER_OPTIONSDIALOG"));
			}
			// Removing from the highest index down keeps the remaining indexes valid. With hidden
			// { 0, 2 }, tab 2 goes first; removing 0 first would move that tab to index 1.
			for (j = hiddenTabs.Count - 1; j >= 0; j--)
			{
				MainTabs.Items.RemoveAt(hiddenTabs[j]);
			}
		}

		protected override void OnSourceInitialized(System.EventArgs e)
		{
			// The window handle exists only from SourceInitialized on, so the style is changed
			// here. Clearing WS_SYSMENU removes the title bar's system menu and its caption
			// buttons.
			nint handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
			SetWindowLong(handle, GwlStyle, GetWindowLong(handle, GwlStyle) & ~WsSysMenu);
			base.OnSourceInitialized(e);
		}

		private void FillDictionaryList()
		{
			// Lists every dictionary in the checker. Each DictionaryItem of this dialog writes its
			// flags back to its dictionary on assignment, so the two assignments below store the
			// current values again.
			DictionaryList.Items.Clear();
			OptionsDialog.DictionaryItem item;
			foreach (NorvoZo.Proofing.Dictionary dictionary in spellChecker.Dictionaries)
			{
				item = new OptionsDialog.DictionaryItem(dictionary, this);
				item.IsChecked = dictionary.IsSpellCheckingEnabled;
				item.IsCheckedSuggestion = dictionary.IsGetSuggestionsEnabled;
				DictionaryList.Items.Add(item);
			}
			// The check and selection handlers are detached while the general options are read in
			// and FillHyphenationLists runs. They are attached again at the end, so filling does
			// not write the settings back.
			IgnoreUppercaseCheck.Checked -= IgnoreUppercaseCheck_Click;
			IgnoreNumbersCheck.Checked -= IgnoreNumbersCheck_Click;
			IgnoreInternetCheck.Checked -= IgnoreInternetCheck_Click;
			IgnoreEmailCheck.Checked -= IgnoreEmailCheck_Click;
			FlagRepeatedCheck.Checked -= FlagRepeatedCheck_Click;
			IgnoreCaseCheck.Checked -= IgnoreCaseCheck_Click;
			UppercaseModeCombo.SelectionChanged -= UppercaseModeCombo_SelectionChanged;
			IgnoreCaseCombo.SelectionChanged -= IgnoreCaseCombo_SelectionChanged;
			// Each box mirrors one bit of IgnoreWord: 8 for numbers, 64 for internet addresses and
			// 32 for e-mail addresses. The repeated-words box is inverted and is checked when bit
			// 16 is clear.
			IgnoreNumbersCheck.IsChecked = ((int)spellChecker.IgnoreWord & 8) == 8;
			IgnoreInternetCheck.IsChecked = ((int)spellChecker.IgnoreWord & 64) == 64;
			IgnoreEmailCheck.IsChecked = ((int)spellChecker.IgnoreWord & 32) == 32;
			FlagRepeatedCheck.IsChecked = !(((int)spellChecker.IgnoreWord & 16) == 16);
			// Upper case counts as ignored if IgnoreWord has bit 1 or IgnoreCase has bit 2. The
			// mode list shows 0 for the first and 1 for the second only, and is disabled when
			// neither is set.
			IgnoreUppercaseCheck.IsChecked = ((int)spellChecker.IgnoreWord & 1) == 1 || ((int)spellChecker.IgnoreCase & 2) == 2;
			if (IgnoreUppercaseCheck.IsChecked.Value)
			{
				if (((int)spellChecker.IgnoreWord & 1) == 1)
				{
					UppercaseModeCombo.SelectedIndex = 0;
				}
				else
				{
					UppercaseModeCombo.SelectedIndex = 1;
				}
			}
			else
			{
				UppercaseModeCombo.IsEnabled = false;
			}
			// The case bits are tested in the order 4, 32, 64, and the first one set picks list
			// index 0, 1 or 2. With none set, the box stays clear and the list stays disabled.
			IgnoreCaseCheck.IsChecked = false;
			IgnoreCaseCombo.IsEnabled = false;
			if (((int)spellChecker.IgnoreCase & 4) == 4)
			{
				IgnoreCaseCheck.IsChecked = true;
				IgnoreCaseCombo.IsEnabled = true;
				IgnoreCaseCombo.SelectedIndex = 0;
			}
			else if (((int)spellChecker.IgnoreCase & 32) == 32)
			{
				IgnoreCaseCheck.IsChecked = true;
				IgnoreCaseCombo.IsEnabled = true;
				IgnoreCaseCombo.SelectedIndex = 1;
			}
			else if (((int)spellChecker.IgnoreCase & 64) == 64)
			{
				IgnoreCaseCheck.IsChecked = true;
				IgnoreCaseCombo.IsEnabled = true;
				IgnoreCaseCombo.SelectedIndex = 2;
			}
			FillHyphenationLists();
			IgnoreUppercaseCheck.Checked += IgnoreUppercaseCheck_Click;
			IgnoreNumbersCheck.Checked += IgnoreNumbersCheck_Click;
			IgnoreInternetCheck.Checked += IgnoreInternetCheck_Click;
			IgnoreEmailCheck.Checked += IgnoreEmailCheck_Click;
			FlagRepeatedCheck.Checked += FlagRepeatedCheck_Click;
			IgnoreCaseCheck.Checked += IgnoreCaseCheck_Click;
			UppercaseModeCombo.SelectionChanged += UppercaseModeCombo_SelectionChanged;
			IgnoreCaseCombo.SelectionChanged += IgnoreCaseCombo_SelectionChanged;
		}

		/// <summary>
		/// Copies every row's two flags to its dictionary, so the user dictionary dialog opened
		/// next works on the dictionaries as shown here.
		/// </summary>
		private void ApplyDictionarySettings()
		{
			for (int i = 0; i < DictionaryList.Items.Count; i++)
			{
				OptionsDialog.DictionaryItem item = (OptionsDialog.DictionaryItem)DictionaryList.Items[i];
				item.SourceDictionary.IsSpellCheckingEnabled = item.IsChecked;
				item.SourceDictionary.IsGetSuggestionsEnabled = item.IsCheckedSuggestion;
			}
		}

		private void UpdateIgnoreWordSettings()
		{
			int settings;
			bool? ignoreNumbers = IgnoreNumbersCheck.IsChecked;
			// The bits are summed from zero, leaving out bit 1, which UpdateUppercaseSettings adds
			// afterwards. With nothing to add, 2 is stored instead of 0.
			settings = ((ignoreNumbers.Value) ? 8 : 0);
			settings += ((IgnoreInternetCheck.IsChecked.Value) ? 64 : 0);
			settings += ((IgnoreEmailCheck.IsChecked.Value) ? 32 : 0);
			settings += ((!FlagRepeatedCheck.IsChecked.Value) ? 16 : 0);
			spellChecker.IgnoreWord = (NorvoZo.Proofing.TXSpell.IgnoreWordSettings)((settings != 0) ? settings : 2);
		}

		private void UpdateIgnoreCaseSettings()
		{
			// An unchecked box, or a list index outside 0 to 2, stores CaseNone.
			if (IgnoreCaseCheck.IsChecked.Value)
			{
				switch (IgnoreCaseCombo.SelectedIndex)
				{
				case 0:
					spellChecker.IgnoreCase = CaseAll;
					return;
				case 1:
					spellChecker.IgnoreCase = CaseWordBeginAlways;
					return;
				case 2:
					spellChecker.IgnoreCase = CaseWordBeginIsUpper;
					return;
				default:
					spellChecker.IgnoreCase = CaseNone;
					return;
				}
			}
			spellChecker.IgnoreCase = CaseNone;
		}

		private void UpdateUppercaseSettings()
		{
			int wordSettings;
			int caseSettings;
			// Called after the other two Update methods have rebuilt both settings without the
			// upper-case bits, so plain addition here sets a bit that is known to be clear. An
			// unchecked box adds nothing.
			if (IgnoreUppercaseCheck.IsChecked.Value)
			{
				if (UppercaseModeCombo.SelectedIndex == 0)
				{
					// Value 2 is what UpdateIgnoreWordSettings stores when no box is checked, so
					// it is replaced by 0 before adding 1. Thus 2 becomes 1, while 8 becomes 9.
					wordSettings = (((int)spellChecker.IgnoreWord & 2) != 2) ? ((int)spellChecker.IgnoreWord) : 0;
					wordSettings++;
					spellChecker.IgnoreWord = (NorvoZo.Proofing.TXSpell.IgnoreWordSettings)wordSettings;
				}
				else
				{
					// Adds 2 to the IgnoreCase value that UpdateIgnoreCaseSettings has just
					// rebuilt.
					caseSettings = (int)spellChecker.IgnoreCase;
					caseSettings += 2;
					spellChecker.IgnoreCase = (NorvoZo.Proofing.TXSpell.IgnoreCaseSettings)caseSettings;
				}
			}
		}

		private double GetComboBoxWidth(System.Windows.Controls.ComboBox comboBox)
		{
			// Measures every item with CreateFormattedText and adds a fixed 28 to the widest
			// width, so 180 gives 208. With no items the result is 28.
			double maxWidth = 0.0;
			System.Windows.Media.FormattedText formattedText;
			foreach (object item in comboBox.Items)
			{
				formattedText = CreateFormattedText(item.ToString());
				if (formattedText.Width > maxWidth)
				{
					maxWidth = formattedText.Width;
				}
			}
			return maxWidth + 28.0;
		}

		private System.Windows.Media.FormattedText CreateFormattedText(string text)
		{
			// Text is measured in the font family and size of IgnoreCaseCheck and in the current
			// UI culture.
			return new System.Windows.Media.FormattedText(text, System.Threading.Thread.CurrentThread.CurrentUICulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(IgnoreCaseCheck.FontFamily.Source), IgnoreCaseCheck.FontSize, System.Windows.Media.Brushes.Black);
		}

		internal string GetLocalizedText(System.Resources.ResourceManager resourceManager, string key)
		{
			// The resource texts mark access keys with &, the Windows Forms convention, while WPF
			// marks them with _. Each & therefore becomes _.
			string text = resourceManager.GetString(key);
			return text.Replace("&", "_");
		}

		private void UserDictionariesButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			ApplyDictionarySettings();
			UserDictionaryDialog dialog = new UserDictionaryDialog(spellChecker);
			// ShowDialog blocks until the user dictionary dialog closes. FillDictionaryList then
			// rebuilds the dictionary rows, the general options and the hyphenation controls from
			// the checker.
			dialog.ShowDialog();
			FillDictionaryList();
		}

		private void IgnoreUppercaseCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Each general-option handler recomputes both settings in the same order: rebuild
			// IgnoreWord and IgnoreCase, then add the upper-case bit.
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
			// The mode list is enabled only while the upper-case box is checked.
			UppercaseModeCombo.IsEnabled = IgnoreUppercaseCheck.IsChecked.Value;
		}

		private void IgnoreNumbersCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void IgnoreInternetCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void IgnoreEmailCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void FlagRepeatedCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void IgnoreCaseCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
			IgnoreCaseCombo.IsEnabled = IgnoreCaseCheck.IsChecked.Value;
		}

		private void UppercaseModeCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void IgnoreCaseCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();
		}

		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			MainTabs.Width = ((MainTabs.ActualWidth - 22.0 < 500.0) ? 500.0 : MainTabs.ActualWidth);
			// Each header text is measured in the window's font so that its column can fit it.
			double dictionaryWidth = new System.Windows.Media.FormattedText(columnHeaders[0], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			double spellCheckingWidth = new System.Windows.Media.FormattedText(columnHeaders[1], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			double suggestionsWidth = new System.Windows.Media.FormattedText(columnHeaders[2], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			double enabledWidth = new System.Windows.Media.FormattedText(columnHeaders[3], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			double disabledWidth = new System.Windows.Media.FormattedText(columnHeaders[4], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			double languageWidth = new System.Windows.Media.FormattedText(columnHeaders[5], System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, System.Windows.Media.Brushes.Black).Width;
			// Worked example with header widths enabled 50, disabled 60, spell checking 70,
			// suggestions 80, dictionary 90 and language 70. Status becomes 92; dictionary
			// max(120, 102) = 120; spell checking max(75, max(82, 92)) = 92; suggestions max(100,
			// max(80, 92)) = 100; language 120. The tab control then gets 120 + 92 + 100 + 120 +
			// 74 = 506.
			StatusColumnWidth = (int)System.Math.Max(enabledWidth, disabledWidth) + 32;
			DictionaryColumnWidth2 = (int)System.Math.Max(120.0, dictionaryWidth + 12.0);
			SpellCheckingColumnWidth2 = System.Math.Max(75, (int)System.Math.Max(spellCheckingWidth + 12.0, StatusColumnWidth));
			SuggestionColumnWidth2 = System.Math.Max(100, (int)System.Math.Max(suggestionsWidth, StatusColumnWidth));
			LanguageColumnWidth2 = (int)System.Math.Max(120.0, languageWidth);
			MainTabs.Width = DictionaryColumnWidth2 + SpellCheckingColumnWidth2 + SuggestionColumnWidth2 + LanguageColumnWidth2 + 74.0;
			// The rows are built only now, after the widths exist, because DictionaryItem.Language
			// trims its text to LanguageColumnWidth2.
			FillDictionaryList();
			// Exactly one header row is added, and it reads this dialog's widths.
			ColumnHeaderList.Items.Add(new OptionsDialog.ColumnHeaderRow(columnHeaders, this));
		}

		/// <summary>
		/// A status check box shows its state in its own text: green with the enabled label, red
		/// with the disabled label.
		/// </summary>
		private void StatusCheck_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			((System.Windows.Controls.CheckBox)sender).Foreground = System.Windows.Media.Brushes.Green;
			((System.Windows.Controls.CheckBox)sender).Content = columnHeaders[3];
		}

		private void StatusCheck_Unchecked(object sender, System.Windows.RoutedEventArgs e)
		{
			((System.Windows.Controls.CheckBox)sender).Foreground = System.Windows.Media.Brushes.Red;
			((System.Windows.Controls.CheckBox)sender).Content = columnHeaders[4];
		}

		private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// When none of the four number boxes has focus, any key other than Tab, Return,
			// Escape, an arrow, Space or an Alt combination is marked handled and goes no further.
			if (!MinCharsAtBeginBox.IsFocused && !MinCharsAtEndBox.IsFocused && !SyllablesBeforeCompoundBox.IsFocused && !SyllablesAfterCompoundBox.IsFocused)
			{
				if (e.Key != System.Windows.Input.Key.Tab && e.Key != System.Windows.Input.Key.Return && e.Key != System.Windows.Input.Key.Return && e.Key != System.Windows.Input.Key.Escape && e.Key != System.Windows.Input.Key.Left && e.Key != System.Windows.Input.Key.Up && e.Key != System.Windows.Input.Key.Right && e.Key != System.Windows.Input.Key.Down && e.Key != System.Windows.Input.Key.Space && (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Alt) == 0)
				{
					e.Handled = true;
				}
				// In the two mode lists, Up, Down or Space opens a closed drop-down and Return
				// closes an open one; this replaces the keys' default handling.
				if (UppercaseModeCombo.IsFocused)
				{
					if (!UppercaseModeCombo.IsDropDownOpen && (e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Down))
					{
						UppercaseModeCombo.IsDropDownOpen = true;
						e.Handled = true;
					}
					if (UppercaseModeCombo.IsDropDownOpen && (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return))
					{
						UppercaseModeCombo.IsDropDownOpen = false;
						e.Handled = true;
					}
				}
				if (IgnoreCaseCombo.IsFocused)
				{
					if (!IgnoreCaseCombo.IsDropDownOpen && (e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Down))
					{
						IgnoreCaseCombo.IsDropDownOpen = true;
						e.Handled = true;
					}
					if (IgnoreCaseCombo.IsDropDownOpen && (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return))
					{
						IgnoreCaseCombo.IsDropDownOpen = false;
						e.Handled = true;
					}
				}
			}
		}

		private void FillHyphenationLists()
		{
			hyphenationListsFilled = true;
			HyphenationListCombo.Items.Clear();
			// With no hyphenation lists, every hyphenation control is disabled, nothing is
			// selected and the method returns before UpdateHyphenationControls.
			if (spellChecker.HyphenationLists.Count == 0)
			{
				HyphenationListCombo.IsEnabled = false;
				CompoundJunctionsCheck.IsEnabled = false;
				HyphenateCapitalizedCheck.IsEnabled = false;
				MinCharsAtEndBox.IsEnabled = false;
				MinCharsAtEndLabel.IsEnabled = false;
				MinCharsAtBeginBox.IsEnabled = false;
				MinCharsAtBeginLabel.IsEnabled = false;
				SyllablesAfterCompoundBox.IsEnabled = false;
				SyllablesBeforeCompoundBox.IsEnabled = false;
				SyllablesAfterCompoundLabel.IsEnabled = false;
				SyllablesBeforeCompoundLabel.IsEnabled = false;
				HyphenationListLabel.IsEnabled = false;
				CompoundWordsGroup.IsEnabled = false;
				return;
			}
			foreach (NorvoZo.Proofing.HyphenationList hyphenationList in spellChecker.HyphenationLists)
			{
				HyphenationListCombo.Items.Add(new OptionsDialog.HyphenationListItem(hyphenationList));
			}
			System.Globalization.CultureInfo language;
			// With no active list, the item for the current input language is chosen. An exact
			// IETF tag match wins at once; otherwise the last item sharing the first two letters
			// is used; otherwise the first item. For example, input de-CH with lists de-DE and
			// de-AT picks de-AT.
			if (spellChecker.ActiveHyphenationList == null)
			{
				OptionsDialog.HyphenationListItem match = null;
				foreach (object item in HyphenationListCombo.Items)
				{
					language = ((OptionsDialog.HyphenationListItem)item).Hyphenation.Language;
					if (language.IetfLanguageTag == System.Windows.Input.InputLanguageManager.Current.CurrentInputLanguage.IetfLanguageTag)
					{
						match = (OptionsDialog.HyphenationListItem)item;
						break;
					}
					if (language.IetfLanguageTag.Substring(0, 2) == System.Windows.Input.InputLanguageManager.Current.CurrentInputLanguage.IetfLanguageTag.Substring(0, 2))
					{
						match = (OptionsDialog.HyphenationListItem)item;
					}
				}
				if (match == null)
				{
					HyphenationListCombo.SelectedIndex = 0;
				}
				else
				{
					HyphenationListCombo.SelectedItem = match;
				}
			}
			else
			{
				// Otherwise the item holding the active list object is selected, compared by
				// reference.
				foreach (object item in HyphenationListCombo.Items)
				{
					if (((OptionsDialog.HyphenationListItem)item).Hyphenation == spellChecker.ActiveHyphenationList)
					{
						HyphenationListCombo.SelectedItem = item;
						break;
					}
				}
			}
			UpdateHyphenationControls();
		}

		private void CompoundJunctionsCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Writes straight to the active list, then greys out the syllable limits while only
			// compound junctions are used.
			spellChecker.ActiveHyphenationList.UseOnlyCompoundHyphenationPoints = CompoundJunctionsCheck.IsChecked.Value;
			SyllablesAfterCompoundLabel.IsEnabled = (SyllablesBeforeCompoundLabel.IsEnabled = (SyllablesAfterCompoundBox.IsEnabled = (SyllablesBeforeCompoundBox.IsEnabled = !spellChecker.ActiveHyphenationList.UseOnlyCompoundHyphenationPoints)));
			UpdateHyphenationControls();
		}

		private void HyphenateCapitalizedCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			spellChecker.ActiveHyphenationList.HyphenateCapitalizedWords = HyphenateCapitalizedCheck.IsChecked.Value;
		}

		/// <summary>
		/// Copies the active list's six settings into the controls. Assigning the box texts raises
		/// the TextChanged handlers, which store the same numbers back once hyphenationListsFilled
		/// is set.
		/// </summary>
		private void UpdateHyphenationControls()
		{
			CompoundJunctionsCheck.IsChecked = spellChecker.ActiveHyphenationList.UseOnlyCompoundHyphenationPoints;
			HyphenateCapitalizedCheck.IsChecked = spellChecker.ActiveHyphenationList.HyphenateCapitalizedWords;
			MinCharsAtEndBox.Text = spellChecker.ActiveHyphenationList.MinCharsAtWordEnd.ToString();
			MinCharsAtBeginBox.Text = spellChecker.ActiveHyphenationList.MinCharsAtWordBegin.ToString();
			SyllablesBeforeCompoundBox.Text = spellChecker.ActiveHyphenationList.MinSyllablesBeforeCompoundHyphenationPoint.ToString();
			SyllablesAfterCompoundBox.Text = spellChecker.ActiveHyphenationList.MinSyllablesAfterCompoundHyphenationPoint.ToString();
			SyllablesAfterCompoundLabel.IsEnabled = (SyllablesBeforeCompoundLabel.IsEnabled = (SyllablesAfterCompoundBox.IsEnabled = (SyllablesBeforeCompoundBox.IsEnabled = !spellChecker.ActiveHyphenationList.UseOnlyCompoundHyphenationPoints)));
			// The compound-words group is enabled only if Helper.SupportsCompoundWords accepts the
			// list's language with the checker's dictionaries.
			CompoundWordsGroup.IsEnabled = NorvoZo.Proofing.Helper.SupportsCompoundWords(spellChecker.ActiveHyphenationList.Language, spellChecker.Dictionaries);
		}

		private void HyphenationListCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (HyphenationListCombo.SelectedItem != null)
			{
				// the list of the default language too: the hyphenation methods go back to it
				spellChecker.HyphenationLanguage = ((OptionsDialog.HyphenationListItem)HyphenationListCombo.SelectedItem).Hyphenation.Name;
				// The chosen list becomes the active one. The basic controls are enabled again
				// here, since FillHyphenationLists may have disabled them.
				spellChecker.ActiveHyphenationList = ((OptionsDialog.HyphenationListItem)HyphenationListCombo.SelectedItem).Hyphenation;
				if (spellChecker.ActiveHyphenationList != null)
				{
					CompoundJunctionsCheck.IsEnabled = (HyphenateCapitalizedCheck.IsEnabled = (MinCharsAtEndBox.IsEnabled = (MinCharsAtEndLabel.IsEnabled = (MinCharsAtBeginBox.IsEnabled = (MinCharsAtBeginLabel.IsEnabled = true)))));
				}
			}
			UpdateHyphenationControls();
		}

		private void MinCharsAtEndBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			int value = 0;
			// Text is applied only when the lists are filled, a list is active, and the text is 1
			// to 9 digits with a value of at least 1. Entries such as "0", "" or "x" leave the
			// list unchanged, and the box keeps whatever was typed.
			if (hyphenationListsFilled && spellChecker.ActiveHyphenationList != null && numberRegex.IsMatch(MinCharsAtEndBox.Text))
			{
				value = System.Convert.ToInt32(MinCharsAtEndBox.Text);
				if (value >= 1)
				{
					spellChecker.ActiveHyphenationList.MinCharsAtWordEnd = value;
				}
			}
		}

		private void MinCharsAtBeginBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			int value = 0;
			if (hyphenationListsFilled && spellChecker.ActiveHyphenationList != null && numberRegex.IsMatch(MinCharsAtBeginBox.Text))
			{
				value = System.Convert.ToInt32(MinCharsAtBeginBox.Text);
				if (value >= 1)
				{
					spellChecker.ActiveHyphenationList.MinCharsAtWordBegin = value;
				}
			}
		}

		private void SyllablesBeforeCompoundBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			int value = 0;
			if (hyphenationListsFilled && spellChecker.ActiveHyphenationList != null && numberRegex.IsMatch(SyllablesBeforeCompoundBox.Text))
			{
				value = System.Convert.ToInt32(SyllablesBeforeCompoundBox.Text);
				if (value >= 1)
				{
					spellChecker.ActiveHyphenationList.MinSyllablesBeforeCompoundHyphenationPoint = value;
				}
			}
		}

		private void SyllablesAfterCompoundBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			int value = 0;
			if (hyphenationListsFilled && spellChecker.ActiveHyphenationList != null && numberRegex.IsMatch(SyllablesAfterCompoundBox.Text))
			{
				value = System.Convert.ToInt32(SyllablesAfterCompoundBox.Text);
				if (value >= 1)
				{
					spellChecker.ActiveHyphenationList.MinSyllablesAfterCompoundHyphenationPoint = value;
				}
			}
		}

		/// <summary>
		/// On leaving the box its text is reset to the stored value, so a rejected entry such as
		/// "0" reverts to the last accepted number.
		/// </summary>
		private void MinCharsAtBeginBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			MinCharsAtBeginBox.Text = spellChecker.ActiveHyphenationList.MinCharsAtWordBegin.ToString();
		}

		private void MinCharsAtEndBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			MinCharsAtEndBox.Text = spellChecker.ActiveHyphenationList.MinCharsAtWordEnd.ToString();
		}

		/// <summary>
		/// One header row for a list of dictionaries. Built by either dialog, it keeps only that
		/// owner, and the other owner field stays null.
		/// </summary>
		internal class ColumnHeaderRow
		{
			private string[] headers;

			private OptionsDialog optionsDialog;

			private UserDictionaryDialog userDictionaryDialog;

			public ColumnHeaderRow(string[] headerTexts, OptionsDialog owner)
			{
				headers = headerTexts;
				optionsDialog = owner;
			}

			public ColumnHeaderRow(string[] headerTexts, UserDictionaryDialog owner)
			{
				headers = headerTexts;
				userDictionaryDialog = owner;
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string DictionaryName
			{
				get
				{
					return headers[0];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string SpellCheckingName
			{
				get
				{
					return headers[1];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string SuggestionName
			{
				get
				{
					return headers[2];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string LanguageName
			{
				get
				{
					return headers[5];
				}
			}

			/// <summary>
			/// Reuses entry 1 of whatever header array the owner passed.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			public string EditableName
			{
				get
				{
					return headers[1];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double DictionaryColumnWidth
			{
				get
				{
					// The width getters check which owner built the row. SuggestionColumnWidth and
					// LanguageColumnWidth read optionsDialog only, so they need a row built by
					// this dialog.
					if (optionsDialog != null)
					{
						return optionsDialog.DictionaryColumnWidth2;
					}
					return userDictionaryDialog.NameColumnWidth;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double SpellCheckingColumnWidth
			{
				get
				{
					if (optionsDialog != null)
					{
						// The spell-checking and suggestion columns share one width, the larger of
						// the two computed ones, so both status columns line up.
						return System.Math.Max(optionsDialog.SuggestionColumnWidth2, optionsDialog.SpellCheckingColumnWidth2);
					}
					return userDictionaryDialog.EditableColumnWidth;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double SuggestionColumnWidth
			{
				get
				{
					return System.Math.Max(optionsDialog.SuggestionColumnWidth2, optionsDialog.SpellCheckingColumnWidth2);
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double LanguageColumnWidth
			{
				get
				{
					return optionsDialog.LanguageColumnWidth2;
				}
			}
		}

		/// <summary>
		/// A row of the dictionary list in this dialog or in the user dictionary dialog. It holds
		/// the dictionary and the two check states, and supplies texts, colours and widths for
		/// display.
		/// </summary>
		internal class DictionaryItem
		{
			private UserDictionaryDialog userDictionaryDialog;

			private bool isChecked;

			private bool isCheckedSuggestion;

			private NorvoZo.Proofing.Dictionary dictionary;

			private string name = "";

			private OptionsDialog optionsDialog;

			private double ellipsisWidth;

			private System.Windows.Media.Typeface typeface;

			internal double DictionaryWidth = 80.0;

			internal double SpellCheckingWidth = 80.0;

			internal double SuggestionWidth = 80.0;

			public DictionaryItem(NorvoZo.Proofing.UserDictionary source, UserDictionaryDialog owner)
			{
				dictionary = source;
				// Underscores are doubled so that WPF shows them literally instead of reading them
				// as access-key marks.
				name = dictionary.Name.Replace("_", "__");
				userDictionaryDialog = owner;
			}

			public DictionaryItem(NorvoZo.Proofing.Dictionary source, OptionsDialog owner)
			{
				dictionary = source;
				name = dictionary.Name.Replace("_", "__");
				optionsDialog = owner;
				// Only this constructor sets typeface and ellipsisWidth, which Language needs.
				// Language, SuggestionText, SuggestionColumnWidth and LanguageColumnWidth
				// therefore work only on items made here.
				typeface = new System.Windows.Media.Typeface(optionsDialog.FontFamily, optionsDialog.FontStyle, optionsDialog.FontWeight, optionsDialog.FontStretch);
				ellipsisWidth = new System.Windows.Media.FormattedText("...", System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, optionsDialog.FontSize, System.Windows.Media.Brushes.Black).Width;
			}

			public NorvoZo.Proofing.Dictionary SourceDictionary
			{
				get
				{
					return dictionary;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public bool IsChecked
			{
				get
				{
					return isChecked;
				}
				set
				{
					isChecked = value;
					// Items of this dialog set spell checking on their dictionary. Items of the
					// user dictionary dialog set IsEditable instead, and enable the edit button
					// when no row is selected or this item's dictionary is the selected one.
					if (userDictionaryDialog == null)
					{
						dictionary.IsSpellCheckingEnabled = isChecked;
						return;
					}
					((NorvoZo.Proofing.UserDictionary)dictionary).IsEditable = isChecked;
					if (userDictionaryDialog.DictionaryList.SelectedItem == null || ((OptionsDialog.DictionaryItem)userDictionaryDialog.DictionaryList.SelectedItem).dictionary == (NorvoZo.Proofing.UserDictionary)dictionary)
					{
						userDictionaryDialog.EditWordListButton.IsEnabled = isChecked;
					}
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public bool IsCheckedSuggestion
			{
				get
				{
					return isCheckedSuggestion;
				}
				set
				{
					isCheckedSuggestion = value;
					// Only items of this dialog pass the suggestion state on to their dictionary.
					if (userDictionaryDialog == null)
					{
						dictionary.IsGetSuggestionsEnabled = isCheckedSuggestion;
					}
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string Name
			{
				get
				{
					return name;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string Language
			{
				get
				{
					// The language text must fit LanguageColumnWidth2 minus 10. If it is too wide,
					// its last three characters give way to "...", then one more character is
					// dropped per pass until it fits. For a 120 column the limit is 110.
					double availableWidth = optionsDialog.LanguageColumnWidth2;
					string text = ((dictionary.Language != null) ? new LanguageDetection.LocaleItem(dictionary.Language).ToString() : optionsDialog.GetLocalizedText(optionsDialog.resources, "LBL_NO_LANGUAGE"));
					System.Windows.Media.FormattedText formattedText = new System.Windows.Media.FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, optionsDialog.FontSize, System.Windows.Media.Brushes.Black);
					double width = formattedText.Width;
					if (width > optionsDialog.LanguageColumnWidth2 - 10.0)
					{
						string trimmed = (text = text.Substring(0, text.Length - 3));
						text += "...";
						while (new System.Windows.Media.FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, optionsDialog.FontSize, System.Windows.Media.Brushes.Black).Width > optionsDialog.LanguageColumnWidth2 - 10.0)
						{
							trimmed = trimmed.Substring(0, trimmed.Length - 1);
							text = trimmed + "...";
						}
						formattedText.MaxTextWidth = availableWidth - ellipsisWidth;
					}
					return text;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string SpellCheckingText
			{
				get
				{
					// Texts come from entries 3 and 4 of this dialog's headers, or from entries 2
					// and 3 of the user dictionary dialog's headers.
					if (optionsDialog != null)
					{
						if (isChecked)
						{
							return optionsDialog.columnHeaders[3];
						}
						return optionsDialog.columnHeaders[4];
					}
					if (isChecked)
					{
						return userDictionaryDialog.ColumnHeaders[2];
					}
					return userDictionaryDialog.ColumnHeaders[3];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public System.Windows.Media.SolidColorBrush SpellCheckingColor
			{
				get
				{
					if (isChecked)
					{
						return System.Windows.Media.Brushes.Green;
					}
					return System.Windows.Media.Brushes.Red;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public string SuggestionText
			{
				get
				{
					if (isCheckedSuggestion)
					{
						return optionsDialog.columnHeaders[3];
					}
					return optionsDialog.columnHeaders[4];
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public System.Windows.Media.SolidColorBrush SuggestionColor
			{
				get
				{
					// The selected row in the user dictionary dialog uses the system highlight
					// text brush instead of green or red.
					if (userDictionaryDialog != null && userDictionaryDialog.DictionaryList.SelectedItem == this)
					{
						return System.Windows.SystemColors.HighlightTextBrush;
					}
					if (isCheckedSuggestion)
					{
						return System.Windows.Media.Brushes.Green;
					}
					return System.Windows.Media.Brushes.Red;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double DictionaryColumnWidth
			{
				get
				{
					if (optionsDialog != null)
					{
						return optionsDialog.DictionaryColumnWidth2;
					}
					return userDictionaryDialog.NameColumnWidth;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double SpellCheckingColumnWidth
			{
				get
				{
					if (optionsDialog != null)
					{
						return System.Math.Max(optionsDialog.SuggestionColumnWidth2, optionsDialog.SpellCheckingColumnWidth2);
					}
					return userDictionaryDialog.EditableColumnWidth;
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double SuggestionColumnWidth
			{
				get
				{
					return System.Math.Max(optionsDialog.SuggestionColumnWidth2, optionsDialog.SpellCheckingColumnWidth2);
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			public double LanguageColumnWidth
			{
				get
				{
					return optionsDialog.LanguageColumnWidth2;
				}
			}
		}

		internal static class WindowStyleHelper
		{
			private const int GwlExStyle = -20;

			private const int WsExDlgModalFrame = 1;

			private const int SwpNoSize = 1;

			private const int SwpNoMove = 2;

			private const int SwpNoZOrder = 4;

			private const int SwpFrameChanged = 32;

			private const uint WmSetIcon = 128u;

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
			private static extern int GetWindowLong(nint hWnd, int index);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong")]
			private static extern int SetWindowLong(nint hWnd, int index, int newLong);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos")]
			private static extern bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int width, int height, uint flags);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
			private static extern nint SendMessage(nint hWnd, uint message, nint wParam, nint lParam);

			/// <summary>
			/// Adds the WS_EX_DLGMODALFRAME extended style to a window whose handle already exists.
			/// SetWindowPos with SWP_FRAMECHANGED makes Windows apply the changed frame, and the
			/// other three flags keep size, position and Z order unchanged.
			/// </summary>
			public static void ApplyDialogFrameStyle(System.Windows.Window window)
			{
				nint hwnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
				int extendedStyle = GetWindowLong(hwnd, GwlExStyle);
				SetWindowLong(hwnd, GwlExStyle, extendedStyle | WsExDlgModalFrame);
				SetWindowPos(hwnd, System.IntPtr.Zero, 0, 0, 0, 0, SwpNoSize | SwpNoMove | SwpNoZOrder | SwpFrameChanged);
			}
		}

		private partial class HyphenationListItem
		{
			internal NorvoZo.Proofing.HyphenationList Hyphenation;

			internal HyphenationListItem(NorvoZo.Proofing.HyphenationList hyphenationList)
			{
				Hyphenation = hyphenationList;
				// cultureItem is made only for lists with a language. ToString shows it in that
				// case and falls back to the list's own text otherwise.
				if (hyphenationList.Language != null)
				{
					cultureItem = new LanguageDetection.LocaleItem(hyphenationList.Language);
				}
			}

			public override string ToString()
			{
				if (Hyphenation.Language != null)
				{
					return cultureItem.ToString();
				}
				return Hyphenation.ToString();
			}
		}
	}
}
