/*
 * Builds a Windows Forms dialog that shows and edits the settings of a TXSpellChecker on up to
 * four tabs: dictionaries, general ignore options, hyphenation and synonyms. The constructor
 * raises the opening event, localizes every caption from the TXSpell resources, sizes the
 * dictionary grid for the screen DPI and drops the tabs the caller did not ask for. The Load
 * handler then copies the checker's current state into the controls. The change handlers write
 * straight back to the checker or its lists, so changes apply at once; the OK button, which is
 * also the cancel button, only closes the dialog. ShowDialogSettings is a separate holder for
 * where and over which window a dialog opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using LanguageDetection;
using ProofingGrids;

namespace NorvoZo.Proofing
{
	// OptionsDialog class.
	/// <summary>
	/// This class represents the options dialog of a TXSpellChecker: its dictionaries, the general options,
	/// the hyphenation list and the synonym list.
	/// </summary>
	internal class OptionsDialog : Form
	{
		#region Fields.
		/// <summary>
		/// Read only once, right after the opening event is raised in the constructor. Nothing in
		/// this class sets it, so it can only be turned on by code reached through that event,
		/// which gets this dialog in its arguments.
		/// </summary>
		internal bool m_cancelDialogOpen;
		private TXSpellChecker m_txsChecker;
		private ResourceManager m_oResourceManager;
		/// <summary>
		/// True while FillDictionaryList, FillGeneralOptions, FillListComboBox or
		/// UpdateHyphenationControls write values into controls. Each change handler returns early
		/// while it is set, so filling a control never writes back into the checker or recurses
		/// into another fill.
		/// </summary>
		private bool m_bFillingControls;
		/// <summary>
		/// Header texts in a fixed order: dictionary, spell checking, suggestions, enabled,
		/// disabled, language. Entries 1 and 2 also name the two status columns.
		/// </summary>
		private string[] m_astrColumnHeaders;
		private TabControl m_tcTabs;
		private TabPage m_tpDictionary;
		private TabPage m_tpOptions;
		private TabPage m_tpHyphenation;
		private TabPage m_tpSynonym;
		private OptionsGrid m_ogDictionaries;
		private Panel m_pnlUserDictionaries;
		private Button m_btnUserDictionaries;
		private FlowLayoutPanel m_flpOptions;
		private CheckBox m_chkIgnoreUppercase;
		private ComboBox m_cmbxUppercaseMode;
		private CheckBox m_chkIgnoreCase;
		private ComboBox m_cmbxIgnoreCase;
		private CheckBox m_chkIgnoreNumbers;
		private CheckBox m_chkIgnoreInternet;
		private CheckBox m_chkIgnoreEmail;
		private CheckBox m_chkFlagRepeated;
		private TableLayoutPanel m_tlpHyphenation;
		private Label m_lblHyphenationList;
		private ComboBox m_cmbxHyphenationList;
		private CheckBox m_chkHyphenateCapitalized;
		private NumericUpDown m_nudMinCharsAtWordEnd;
		private Label m_lblMinCharsAtWordEnd;
		private NumericUpDown m_nudMinCharsAtWordBegin;
		private Label m_lblMinCharsAtWordBegin;
		private GroupBox m_gbxCompoundWords;
		private TableLayoutPanel m_tlpCompoundWords;
		private CheckBox m_chkCompoundJunctions;
		private NumericUpDown m_nudSyllablesBeforeCompound;
		private Label m_lblSyllablesBeforeCompound;
		private NumericUpDown m_nudSyllablesAfterCompound;
		private Label m_lblSyllablesAfterCompound;
		private TableLayoutPanel m_tlpSynonym;
		private Label m_lblSynonymList;
		private ComboBox m_cmbxSynonymList;
		private Panel m_pnlButtons;
		private Button m_btnOK;
		#endregion Fields.

		#region Ctor.
		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsDialog"/> class. Raises the OptionsDialogOpening event first;
		/// if a handler cancels it, the dialog is left as it is and must not be shown.
		/// </summary>
		/// <param name="p_txsChecker">The spell checker whose options are shown.</param>
		/// <param name="p_rActiveTabs">The tabs to show, values of <see cref="TXSpell.OptionsDialogTabs"/>.</param>
		internal OptionsDialog(TXSpellChecker p_txsChecker, int[] p_rActiveTabs)
		{
			m_txsChecker = p_txsChecker;

			this.InitializeComponent();

			// The event comes after InitializeComponent, so a handler sees a fully built dialog.
			// It comes before the resource lookups, so a cancelled dialog skips the rest of the
			// setup.
			p_txsChecker.RaiseOptionsDialogOpening(new OptionsDialogOpeningEventArgs(this));
			if (m_cancelDialogOpen)
			{
				return;
			}

			m_oResourceManager = new ResourceManager(typeof(TXSpell));
			Text = m_oResourceManager.GetString("HDR_OPTIONS_DIALOG") + (m_txsChecker.nagEnabled ? " Trial Version" : "");

			m_btnOK.Text = m_oResourceManager.GetString("BTN_OK");
			m_btnUserDictionaries.Text = m_oResourceManager.GetString("BTN_USER_DICTIONARIES");

			m_tpDictionary.Text = m_oResourceManager.GetString("LBL_TAB_DICTIONARIES");
			m_tpOptions.Text = m_oResourceManager.GetString("LBL_TAB_GENERAL_SETTINGS");
			m_tpHyphenation.Text = m_oResourceManager.GetString("LBL_TAB_HYPHENATION");
			m_tpSynonym.Text = m_oResourceManager.GetString("LBL_TAB_SYNONYMS");

			m_chkIgnoreUppercase.Text = m_oResourceManager.GetString("LBL_IGNORE_UPPERCASE");
			m_chkIgnoreCase.Text = m_oResourceManager.GetString("LBL_IGNORE_CASE");
			m_chkIgnoreNumbers.Text = m_oResourceManager.GetString("LBL_IGNORE_WORD_WITH_NUMBERS");
			m_chkIgnoreInternet.Text = m_oResourceManager.GetString("LBL_IGNORE_INTERNET_ADDRESSES");
			m_chkIgnoreEmail.Text = m_oResourceManager.GetString("LBL_IGNORE_EMAIL_ADDRESSES");
			m_chkFlagRepeated.Text = m_oResourceManager.GetString("LBL_FLAG_REPEATED_WORDS");
			m_cmbxUppercaseMode.Items.Add(m_oResourceManager.GetString("ITM_UPPERCASE_ALL"));
			m_cmbxUppercaseMode.Items.Add(m_oResourceManager.GetString("ITM_UPPERCASE_ONLY_CORRECT"));
			m_cmbxIgnoreCase.Items.Add(m_oResourceManager.GetString("ITM_CASE_ALL"));
			m_cmbxIgnoreCase.Items.Add(m_oResourceManager.GetString("ITM_CASE_WORD_BEGIN_ALWAYS"));
			m_cmbxIgnoreCase.Items.Add(m_oResourceManager.GetString("ITM_CASE_WORD_BEGIN_IS_UPPER"));

			m_lblHyphenationList.Text = m_oResourceManager.GetString("LBL_HYPHENATIONLIST");
			m_chkHyphenateCapitalized.Text = m_oResourceManager.GetString("LBL_HYPHENATE_UPPER_CASE");
			m_lblMinCharsAtWordEnd.Text = m_oResourceManager.GetString("LBL_CHARACTERS_LINE_END");
			m_lblMinCharsAtWordBegin.Text = m_oResourceManager.GetString("LBL_CHARACTERS_LINE_BEGIN");
			m_gbxCompoundWords.Text = m_oResourceManager.GetString("LBL_COMPOUND_WORDS");
			m_chkCompoundJunctions.Text = m_oResourceManager.GetString("LBL_HYPHENATE_COMPOUND_JUNCTIONS");
			m_lblSyllablesBeforeCompound.Text = m_oResourceManager.GetString("LBL_SYLLABLES_BEFORE_COMPOUND");
			m_lblSyllablesAfterCompound.Text = m_oResourceManager.GetString("LBL_SYLLABLES_AFTER_COMPOUND");
			m_lblSynonymList.Text = m_oResourceManager.GetString("LBL_SYNONYMLIST");

			m_astrColumnHeaders = new string[]
			{
				m_oResourceManager.GetString("DGV_DICTIONARIES_DICTIONARY"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_SPELL_CHECKING"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_SUGGESTIONS"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_ENABLED"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_DISABLED"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_LANGUAGE")
			};

			// the grid is on the form already, so it adds the language column of the options dialog
			m_ogDictionaries.AddColumns(m_astrColumnHeaders, new DataGridViewColumn[]
			{
				new OptionsGrid.StatusCheckColumn() { Name = m_astrColumnHeaders[1] },
				new OptionsGrid.StatusCheckColumn() { Name = m_astrColumnHeaders[2] }
			});

			using (Graphics gDialog = this.CreateGraphics())
			{
				// DpiX / 96 gives the scale against the standard 96 DPI, for example 1.5 at 144
				// DPI, and the grid sizes its columns with it. The Graphics object is disposed
				// right after.
				m_ogDictionaries.SizeColumns(new PointF(gDialog.DpiX / 96F, gDialog.DpiY / 96F), 0);
			}

			// remove the tabs that are not asked for
			TabPage[] atpTabs = new TabPage[] { m_tpDictionary, m_tpOptions, m_tpHyphenation, m_tpSynonym };

			// Index i is the tab's position in atpTabs, so p_rActiveTabs holds positions. For
			// example, { 0, 2 } keeps the dictionary and hyphenation tabs and removes the other
			// two; values outside 0 to 3 match no tab.
			for (int i = 0; i < atpTabs.Length; i++)
			{
				if (Array.IndexOf(p_rActiveTabs, i) == -1)
				{
					m_tcTabs.TabPages.Remove(atpTabs[i]);
				}
			}

			// An empty p_rActiveTabs, or one with only unknown values, leaves no tab and is
			// rejected here, after the form has already been built.
			if (m_tcTabs.TabPages.Count == 0)
			{
				throw new ArgumentException(m_oResourceManager.GetString("ERR_PARAMETER_OPTIONSDIALOG"));
			}
		}
		#endregion Ctor.

		#region Methods (not event).

		#region Private.

		/// <summary>
		/// Creates and lays out the controls of the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tcTabs = new TabControl();
			this.m_tpDictionary = new TabPage();
			this.m_tpOptions = new TabPage();
			this.m_tpHyphenation = new TabPage();
			this.m_tpSynonym = new TabPage();
			this.m_ogDictionaries = new OptionsGrid();
			this.m_pnlUserDictionaries = new Panel();
			this.m_btnUserDictionaries = new Button();
			this.m_flpOptions = new FlowLayoutPanel();
			this.m_chkIgnoreUppercase = new CheckBox();
			this.m_cmbxUppercaseMode = new ComboBox();
			this.m_chkIgnoreCase = new CheckBox();
			this.m_cmbxIgnoreCase = new ComboBox();
			this.m_chkIgnoreNumbers = new CheckBox();
			this.m_chkIgnoreInternet = new CheckBox();
			this.m_chkIgnoreEmail = new CheckBox();
			this.m_chkFlagRepeated = new CheckBox();
			this.m_tlpHyphenation = new TableLayoutPanel();
			this.m_lblHyphenationList = new Label();
			this.m_cmbxHyphenationList = new ComboBox();
			this.m_chkHyphenateCapitalized = new CheckBox();
			this.m_nudMinCharsAtWordEnd = new NumericUpDown();
			this.m_lblMinCharsAtWordEnd = new Label();
			this.m_nudMinCharsAtWordBegin = new NumericUpDown();
			this.m_lblMinCharsAtWordBegin = new Label();
			this.m_gbxCompoundWords = new GroupBox();
			this.m_tlpCompoundWords = new TableLayoutPanel();
			this.m_chkCompoundJunctions = new CheckBox();
			this.m_nudSyllablesBeforeCompound = new NumericUpDown();
			this.m_lblSyllablesBeforeCompound = new Label();
			this.m_nudSyllablesAfterCompound = new NumericUpDown();
			this.m_lblSyllablesAfterCompound = new Label();
			this.m_tlpSynonym = new TableLayoutPanel();
			this.m_lblSynonymList = new Label();
			this.m_cmbxSynonymList = new ComboBox();
			this.m_pnlButtons = new Panel();
			this.m_btnOK = new Button();
			this.SuspendLayout();
			// 
			// m_tcTabs
			// 
			this.m_tcTabs.Dock = DockStyle.Fill;
			this.m_tcTabs.TabPages.Add(this.m_tpDictionary);
			this.m_tcTabs.TabPages.Add(this.m_tpOptions);
			this.m_tcTabs.TabPages.Add(this.m_tpHyphenation);
			this.m_tcTabs.TabPages.Add(this.m_tpSynonym);
			// 
			// m_tpDictionary
			// 
			this.m_tpDictionary.Padding = new Padding(8);
			this.m_tpDictionary.Controls.Add(this.m_ogDictionaries);
			this.m_tpDictionary.Controls.Add(this.m_pnlUserDictionaries);
			this.m_ogDictionaries.CellValueChanged += new DataGridViewCellEventHandler(this.m_ogDictionaries_CellValueChanged);
			this.m_pnlUserDictionaries.Dock = DockStyle.Bottom;
			this.m_pnlUserDictionaries.Height = 36;
			this.m_pnlUserDictionaries.Controls.Add(this.m_btnUserDictionaries);
			this.m_btnUserDictionaries.AutoSize = true;
			this.m_btnUserDictionaries.Location = new Point(0, 8);
			this.m_btnUserDictionaries.MinimumSize = new Size(75, 23);
			this.m_btnUserDictionaries.Click += new EventHandler(this.m_btnUserDictionaries_Click);
			// 
			// m_tpOptions
			// 
			this.m_tpOptions.Padding = new Padding(8);
			this.m_tpOptions.Controls.Add(this.m_flpOptions);
			this.m_flpOptions.Dock = DockStyle.Fill;
			this.m_flpOptions.FlowDirection = FlowDirection.TopDown;
			this.m_flpOptions.WrapContents = false;
			this.m_flpOptions.Controls.AddRange(new Control[]
			{
				this.m_chkIgnoreUppercase, this.m_cmbxUppercaseMode, this.m_chkIgnoreCase, this.m_cmbxIgnoreCase,
				this.m_chkIgnoreNumbers, this.m_chkIgnoreInternet, this.m_chkIgnoreEmail, this.m_chkFlagRepeated
			});
			foreach (Control ctlOption in this.m_flpOptions.Controls)
			{
				if (ctlOption is CheckBox)
				{
					ctlOption.AutoSize = true;
					ctlOption.Margin = new Padding(0, 4, 0, 4);
					((CheckBox)ctlOption).CheckedChanged += new EventHandler(this.OptionCheckBox_CheckedChanged);
				}
			}
			this.m_cmbxUppercaseMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cmbxUppercaseMode.Margin = new Padding(20, 2, 0, 6);
			this.m_cmbxUppercaseMode.Width = 300;
			this.m_cmbxUppercaseMode.SelectedIndexChanged += new EventHandler(this.OptionCheckBox_CheckedChanged);
			this.m_cmbxIgnoreCase.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cmbxIgnoreCase.Margin = new Padding(20, 2, 0, 6);
			this.m_cmbxIgnoreCase.Width = 300;
			this.m_cmbxIgnoreCase.SelectedIndexChanged += new EventHandler(this.OptionCheckBox_CheckedChanged);
			// 
			// m_tpHyphenation
			// 
			this.m_tpHyphenation.Padding = new Padding(8);
			this.m_tpHyphenation.Controls.Add(this.m_tlpHyphenation);
			this.m_tlpHyphenation.Dock = DockStyle.Fill;
			this.m_tlpHyphenation.ColumnCount = 2;
			this.m_tlpHyphenation.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
			this.m_tlpHyphenation.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpHyphenation.Controls.Add(this.m_lblHyphenationList, 0, 0);
			this.m_tlpHyphenation.Controls.Add(this.m_cmbxHyphenationList, 0, 1);
			this.m_tlpHyphenation.Controls.Add(this.m_chkHyphenateCapitalized, 0, 2);
			this.m_tlpHyphenation.Controls.Add(this.m_nudMinCharsAtWordEnd, 0, 3);
			this.m_tlpHyphenation.Controls.Add(this.m_lblMinCharsAtWordEnd, 1, 3);
			this.m_tlpHyphenation.Controls.Add(this.m_nudMinCharsAtWordBegin, 0, 4);
			this.m_tlpHyphenation.Controls.Add(this.m_lblMinCharsAtWordBegin, 1, 4);
			this.m_tlpHyphenation.Controls.Add(this.m_gbxCompoundWords, 0, 5);
			this.m_tlpHyphenation.SetColumnSpan(this.m_lblHyphenationList, 2);
			this.m_tlpHyphenation.SetColumnSpan(this.m_cmbxHyphenationList, 2);
			this.m_tlpHyphenation.SetColumnSpan(this.m_chkHyphenateCapitalized, 2);
			this.m_tlpHyphenation.SetColumnSpan(this.m_gbxCompoundWords, 2);
			this.m_lblHyphenationList.AutoSize = true;
			this.m_cmbxHyphenationList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cmbxHyphenationList.Width = 300;
			this.m_cmbxHyphenationList.SelectedIndexChanged += new EventHandler(this.m_cmbxHyphenationList_SelectedIndexChanged);
			this.m_chkHyphenateCapitalized.AutoSize = true;
			this.m_chkHyphenateCapitalized.Margin = new Padding(3, 8, 3, 3);
			this.m_chkHyphenateCapitalized.CheckedChanged += new EventHandler(this.HyphenationSetting_Changed);
			this.m_gbxCompoundWords.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_gbxCompoundWords.Height = 110;
			this.m_gbxCompoundWords.Controls.Add(this.m_tlpCompoundWords);
			this.m_tlpCompoundWords.Dock = DockStyle.Fill;
			this.m_tlpCompoundWords.ColumnCount = 2;
			this.m_tlpCompoundWords.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
			this.m_tlpCompoundWords.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpCompoundWords.Controls.Add(this.m_chkCompoundJunctions, 0, 0);
			this.m_tlpCompoundWords.Controls.Add(this.m_nudSyllablesBeforeCompound, 0, 1);
			this.m_tlpCompoundWords.Controls.Add(this.m_lblSyllablesBeforeCompound, 1, 1);
			this.m_tlpCompoundWords.Controls.Add(this.m_nudSyllablesAfterCompound, 0, 2);
			this.m_tlpCompoundWords.Controls.Add(this.m_lblSyllablesAfterCompound, 1, 2);
			this.m_tlpCompoundWords.SetColumnSpan(this.m_chkCompoundJunctions, 2);
			this.m_chkCompoundJunctions.AutoSize = true;
			this.m_chkCompoundJunctions.CheckedChanged += new EventHandler(this.HyphenationSetting_Changed);
			foreach (NumericUpDown nudSetting in new NumericUpDown[] { this.m_nudMinCharsAtWordEnd, this.m_nudMinCharsAtWordBegin, this.m_nudSyllablesBeforeCompound, this.m_nudSyllablesAfterCompound })
			{
				nudSetting.Minimum = 1;
				nudSetting.Maximum = 99;
				nudSetting.Width = 50;
				nudSetting.Anchor = AnchorStyles.Left;
				nudSetting.ValueChanged += new EventHandler(this.HyphenationSetting_Changed);
			}
			foreach (Label lblSetting in new Label[] { this.m_lblMinCharsAtWordEnd, this.m_lblMinCharsAtWordBegin, this.m_lblSyllablesBeforeCompound, this.m_lblSyllablesAfterCompound })
			{
				lblSetting.AutoSize = true;
				lblSetting.Anchor = AnchorStyles.Left;
			}
			// 
			// m_tpSynonym
			// 
			this.m_tpSynonym.Padding = new Padding(8);
			this.m_tpSynonym.Controls.Add(this.m_tlpSynonym);
			this.m_tlpSynonym.Dock = DockStyle.Fill;
			this.m_tlpSynonym.ColumnCount = 1;
			this.m_tlpSynonym.Controls.Add(this.m_lblSynonymList, 0, 0);
			this.m_tlpSynonym.Controls.Add(this.m_cmbxSynonymList, 0, 1);
			this.m_lblSynonymList.AutoSize = true;
			this.m_cmbxSynonymList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cmbxSynonymList.Width = 300;
			this.m_cmbxSynonymList.SelectedIndexChanged += new EventHandler(this.m_cmbxSynonymList_SelectedIndexChanged);
			// 
			// m_pnlButtons
			// 
			this.m_pnlButtons.Dock = DockStyle.Bottom;
			this.m_pnlButtons.Height = 40;
			this.m_pnlButtons.Padding = new Padding(0, 8, 0, 8);
			this.m_pnlButtons.Controls.Add(this.m_btnOK);
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.Dock = DockStyle.Right;
			this.m_btnOK.Width = 75;
			this.m_btnOK.UseVisualStyleBackColor = true;
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new Size(640, 380);
			this.Controls.Add(this.m_tcTabs);
			this.Controls.Add(this.m_pnlButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.Padding = new Padding(8, 8, 8, 0);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.OptionsDialog_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the dictionary grid with the dictionaries of the spell checker.
		/// </summary>
		private void FillDictionaryList()
		{
			// Makes m_ogDictionaries_CellValueChanged ignore any value change raised while the
			// rows are rebuilt.
			m_bFillingControls = true;
			m_ogDictionaries.Rows.Clear();

			foreach (Dictionary dicDictionary in m_txsChecker.Dictionaries)
			{
				// Dictionaries with ShowInOptionsDialog off get no row at all.
				if (dicDictionary.ShowInOptionsDialog)
				{
					// Values go in the order the change handler expects: column 1 holds spell
					// checking and column 2 holds suggestions. A dictionary without a language
					// shows the LBL_NO_LANGUAGE text.
					int iRow = m_ogDictionaries.Rows.Add(
						dicDictionary.ToString(),
						dicDictionary.IsSpellCheckingEnabled,
						dicDictionary.IsGetSuggestionsEnabled,
						dicDictionary.Language != null ? new LocaleItem(dicDictionary.Language).ToString() : m_oResourceManager.GetString("LBL_NO_LANGUAGE"));

					// Because hidden dictionaries are skipped, a row index need not match a
					// position in Dictionaries. The change handler therefore finds the dictionary
					// through this Tag.
					m_ogDictionaries.Rows[iRow].Tag = dicDictionary;
				}
			}

			m_bFillingControls = false;
		}

		/// <summary>
		/// Sets the general options check boxes and combo boxes from the IgnoreWord and IgnoreCase settings.
		/// </summary>
		private void FillGeneralOptions()
		{
			m_bFillingControls = true;

			int iIgnoreWord = (int)m_txsChecker.IgnoreWord;
			int iIgnoreCase = (int)m_txsChecker.IgnoreCase;

			// Each check box mirrors one bit of IgnoreWord. The repeated-words box is inverted: it
			// is checked when the Duplicated bit is clear.
			m_chkIgnoreNumbers.Checked = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.WithNumbers) != 0;
			m_chkIgnoreInternet.Checked = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.IsURL) != 0;
			m_chkIgnoreEmail.Checked = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.IsEmail) != 0;
			m_chkFlagRepeated.Checked = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.Duplicated) == 0;

			// Ignoring upper case is stored in one of two places, InUpperCase in IgnoreWord or
			// AllUpper in IgnoreCase, and the box is checked if either is set. The mode list shows
			// 0 for InUpperCase and 1 for AllUpper alone; with the box clear it rests at 0 and is
			// disabled.
			m_chkIgnoreUppercase.Checked = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.InUpperCase) != 0 || (iIgnoreCase & (int)TXSpell.IgnoreCaseSettings.AllUpper) != 0;
			m_cmbxUppercaseMode.SelectedIndex = (iIgnoreWord & (int)TXSpell.IgnoreWordSettings.InUpperCase) != 0 || !m_chkIgnoreUppercase.Checked ? 0 : 1;
			m_cmbxUppercaseMode.Enabled = m_chkIgnoreUppercase.Checked;

			// The box is checked if any of the three case modes is set. The list picks WordBegin
			// as 1, then WordBeginUpper as 2, and otherwise 0, so Always and the fallback both
			// land on 0.
			m_chkIgnoreCase.Checked = (iIgnoreCase & (int)(TXSpell.IgnoreCaseSettings.Always | TXSpell.IgnoreCaseSettings.WordBegin | TXSpell.IgnoreCaseSettings.WordBeginUpper)) != 0;
			m_cmbxIgnoreCase.SelectedIndex = (iIgnoreCase & (int)TXSpell.IgnoreCaseSettings.WordBegin) != 0 ? 1 : (iIgnoreCase & (int)TXSpell.IgnoreCaseSettings.WordBeginUpper) != 0 ? 2 : 0;
			m_cmbxIgnoreCase.Enabled = m_chkIgnoreCase.Checked;

			m_bFillingControls = false;
		}

		/// <summary>
		/// Sets the IgnoreWord setting from the check boxes (without the upper case setting).
		/// </summary>
		private void UpdateIgnoreWordSettings()
		{
			// Starts from zero and leaves out InUpperCase, which UpdateUppercaseSettings adds back
			// afterwards. The sum stands in for an OR of the four flags.
			int iSettings = m_chkIgnoreNumbers.Checked ? (int)TXSpell.IgnoreWordSettings.WithNumbers : 0;
			iSettings += m_chkIgnoreInternet.Checked ? (int)TXSpell.IgnoreWordSettings.IsURL : 0;
			iSettings += m_chkIgnoreEmail.Checked ? (int)TXSpell.IgnoreWordSettings.IsEmail : 0;
			iSettings += !m_chkFlagRepeated.Checked ? (int)TXSpell.IgnoreWordSettings.Duplicated : 0;

			// With no box contributing, Never is stored instead of 0.
			m_txsChecker.IgnoreWord = (TXSpell.IgnoreWordSettings)(iSettings != 0 ? iSettings : (int)TXSpell.IgnoreWordSettings.Never);
		}

		/// <summary>
		/// Sets the IgnoreCase setting from the ignore case check box and combo box.
		/// </summary>
		private void UpdateIgnoreCaseSettings()
		{
			if (!m_chkIgnoreCase.Checked)
			{
				m_txsChecker.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
				return;
			}

			switch (m_cmbxIgnoreCase.SelectedIndex)
			{
				case 0:
					m_txsChecker.IgnoreCase = TXSpell.IgnoreCaseSettings.Always;
					break;
				case 1:
					m_txsChecker.IgnoreCase = TXSpell.IgnoreCaseSettings.WordBegin;
					break;
				case 2:
					m_txsChecker.IgnoreCase = TXSpell.IgnoreCaseSettings.WordBeginUpper;
					break;
				// Any index other than 0 to 2, such as -1 with nothing selected, also falls back
				// to Never.
				default:
					m_txsChecker.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
					break;
			}
		}

		/// <summary>
		/// Adds the upper case setting: to IgnoreWord (ignore all words in capitals) or to IgnoreCase (only correct ones).
		/// </summary>
		private void UpdateUppercaseSettings()
		{
			// Runs after the other two Update methods have rebuilt IgnoreWord and IgnoreCase
			// without the upper-case flags, so it only adds one flag on top. An unchecked box adds
			// nothing, which leaves upper-case ignoring off.
			if (!m_chkIgnoreUppercase.Checked)
			{
				return;
			}

			if (m_cmbxUppercaseMode.SelectedIndex == 0)
			{
				// If IgnoreWord holds Never, the count starts from 0 so that InUpperCase is not
				// combined with Never. With no box checked the result is InUpperCase alone; with
				// WithNumbers it is WithNumbers plus InUpperCase.
				int iWordSettings = ((int)m_txsChecker.IgnoreWord & (int)TXSpell.IgnoreWordSettings.Never) == 0 ? (int)m_txsChecker.IgnoreWord : 0;
				m_txsChecker.IgnoreWord = (TXSpell.IgnoreWordSettings)(iWordSettings + (int)TXSpell.IgnoreWordSettings.InUpperCase);
			}
			else
			{
				m_txsChecker.IgnoreCase = m_txsChecker.IgnoreCase | TXSpell.IgnoreCaseSettings.AllUpper;
			}
		}

		/// <summary>
		/// Fills a list combo box with "(none)" and, if there are list files, "(Auto)" and the file names,
		/// and selects the current value.
		/// </summary>
		/// <param name="p_cmbxList">The combo box to fill.</param>
		/// <param name="p_astrFiles">The list files found in the directory.</param>
		/// <param name="p_strSelected">The current value.</param>
		private void FillListComboBox(ComboBox p_cmbxList, string[] p_astrFiles, string p_strSelected)
		{
			// Keeps both list SelectedIndexChanged handlers from treating the refill and the
			// selection below as a user choice.
			m_bFillingControls = true;

			p_cmbxList.Items.Clear();
			p_cmbxList.Items.Add("(none)");

			// With no list files the box offers only "(none)"; "(Auto)" appears only when at least
			// one file exists.
			if (p_astrFiles.Length > 0)
			{
				p_cmbxList.Items.Add("(Auto)");
				p_cmbxList.Items.AddRange(p_astrFiles);
			}

			// The current value is matched against the strings just added.
			p_cmbxList.SelectedItem = p_strSelected;

			m_bFillingControls = false;
		}

		/// <summary>
		/// Gets the hyphenation list in use for the default language, or null.
		/// </summary>
		private HyphenationList GetDefaultHyphenationList()
		{
			// Returns the first list whose IsSelectedAsDefault is set, or null if none is marked.
			foreach (HyphenationList hlList in m_txsChecker.HyphenationLists)
			{
				if (hlList.IsSelectedAsDefault)
				{
					return hlList;
				}
			}

			return null;
		}

		/// <summary>
		/// Shows the settings of the hyphenation list in use; disables them if there is none.
		/// </summary>
		private void UpdateHyphenationControls()
		{
			// Shows the checker's Hyphenation list, which the callers set from
			// GetDefaultHyphenationList before calling this.
			HyphenationList hlList = m_txsChecker.Hyphenation;

			m_chkHyphenateCapitalized.Enabled =
			m_nudMinCharsAtWordEnd.Enabled = m_lblMinCharsAtWordEnd.Enabled =
			m_nudMinCharsAtWordBegin.Enabled = m_lblMinCharsAtWordBegin.Enabled = hlList != null;
			// The compound group also needs Helper.SupportsCompoundWords to accept the list's
			// language with the checker's dictionaries.
			m_gbxCompoundWords.Enabled = hlList != null && Helper.SupportsCompoundWords(hlList.Language, m_txsChecker.Dictionaries);

			// With no list the controls stay disabled and keep their last values.
			if (hlList == null)
			{
				return;
			}

			// Needed because setting Checked and Value below raises HyphenationSetting_Changed,
			// which itself calls this method.
			m_bFillingControls = true;

			m_chkHyphenateCapitalized.Checked = hlList.HyphenateCapitalizedWords;
			// NumericUpDown throws if Value falls outside its 1 to 99 range, so stored values are
			// clamped for display: 0 shows as 1 and 120 as 99. The stored value is replaced when
			// the user next changes any hyphenation setting, because that handler writes all six
			// values.
			m_nudMinCharsAtWordEnd.Value = Math.Max(1, Math.Min(99, hlList.MinCharsAtWordEnd));
			m_nudMinCharsAtWordBegin.Value = Math.Max(1, Math.Min(99, hlList.MinCharsAtWordBegin));
			m_chkCompoundJunctions.Checked = hlList.UseOnlyCompoundHyphenationPoints;
			m_nudSyllablesBeforeCompound.Value = Math.Max(1, Math.Min(99, hlList.MinSyllablesBeforeCompoundHyphenationPoint));
			m_nudSyllablesAfterCompound.Value = Math.Max(1, Math.Min(99, hlList.MinSyllablesAfterCompoundHyphenationPoint));

			// While only compound junctions are used, the syllable limits are greyed out.
			m_nudSyllablesBeforeCompound.Enabled = m_lblSyllablesBeforeCompound.Enabled =
			m_nudSyllablesAfterCompound.Enabled = m_lblSyllablesAfterCompound.Enabled = !hlList.UseOnlyCompoundHyphenationPoints;

			m_bFillingControls = false;
		}

		#endregion Private.

		#endregion Methods (not event).

		#region Methods (event).

		/// <summary>
		/// Fills the tabs with the current settings of the spell checker.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void OptionsDialog_Load(object p_oSender, EventArgs p_eArgs)
		{
			// Order matters: the hyphenation combo is filled before the default list is looked up,
			// and that list is assigned to the checker before UpdateHyphenationControls reads it.
			FillDictionaryList();
			FillGeneralOptions();

			FillListComboBox(m_cmbxHyphenationList, m_txsChecker.AvailableHyphenationLists, m_txsChecker.HyphenationLanguage);
			m_txsChecker.Hyphenation = GetDefaultHyphenationList();
			UpdateHyphenationControls();

			FillListComboBox(m_cmbxSynonymList, m_txsChecker.AvailableSynonymLists, m_txsChecker.SynonymLanguage);
		}

		/// <summary>
		/// Turns spell checking or suggestions of a dictionary on or off.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_ogDictionaries_CellValueChanged(object p_oSender, DataGridViewCellEventArgs p_eArgs)
		{
			// RowIndex is -1 for header cells, which have no dictionary in Tag.
			if (m_bFillingControls || p_eArgs.RowIndex < 0)
			{
				return;
			}

			Dictionary dicDictionary = (Dictionary)m_ogDictionaries.Rows[p_eArgs.RowIndex].Tag;
			object oValue = m_ogDictionaries[p_eArgs.ColumnIndex, p_eArgs.RowIndex].Value;

			// Only columns 1 and 2 hold toggles; changes in the name or language column are
			// ignored.
			if (p_eArgs.ColumnIndex == 1)
			{
				dicDictionary.IsSpellCheckingEnabled = (bool)oValue;
			}
			else if (p_eArgs.ColumnIndex == 2)
			{
				dicDictionary.IsGetSuggestionsEnabled = (bool)oValue;
			}
		}

		/// <summary>
		/// Opens the user dictionary dialog and shows the changed dictionaries afterwards.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnUserDictionaries_Click(object p_oSender, EventArgs p_eArgs)
		{
			// Shown modally. The using block disposes the dialog when it closes, and the grid is
			// rebuilt afterwards to show its changes.
			using (UserDictionaryDialog udDialog = new UserDictionaryDialog(m_txsChecker))
			{
				udDialog.ShowDialog(this);
			}

			FillDictionaryList();
		}

		/// <summary>
		/// Sets the IgnoreWord and IgnoreCase settings from the general options.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void OptionCheckBox_CheckedChanged(object p_oSender, EventArgs p_eArgs)
		{
			// Also wired to SelectedIndexChanged of both mode lists, so any general option change
			// rebuilds both settings.
			if (m_bFillingControls)
			{
				return;
			}

			// Order matters: the first two calls rebuild IgnoreWord and IgnoreCase from scratch
			// without the upper-case flag, and the third adds it. Reversed, the flag would be
			// wiped.
			UpdateIgnoreWordSettings();
			UpdateIgnoreCaseSettings();
			UpdateUppercaseSettings();

			m_cmbxUppercaseMode.Enabled = m_chkIgnoreUppercase.Checked;
			m_cmbxIgnoreCase.Enabled = m_chkIgnoreCase.Checked;
		}

		/// <summary>
		/// Makes the chosen hyphenation list the one of the default language.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_cmbxHyphenationList_SelectedIndexChanged(object p_oSender, EventArgs p_eArgs)
		{
			if (m_bFillingControls || m_cmbxHyphenationList.SelectedItem == null)
			{
				return;
			}

			// The item is a plain string, so "(none)" and "(Auto)" are passed on just like file
			// names.
			m_txsChecker.HyphenationLanguage = (string)m_cmbxHyphenationList.SelectedItem;
			m_txsChecker.Hyphenation = GetDefaultHyphenationList();
			UpdateHyphenationControls();
		}

		/// <summary>
		/// Gives the hyphenation list in use the changed setting.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void HyphenationSetting_Changed(object p_oSender, EventArgs p_eArgs)
		{
			// Every hyphenation control shares this handler, so all six values are written back
			// each time, not just the one that changed.
			HyphenationList hlList = m_txsChecker.Hyphenation;

			if (m_bFillingControls || hlList == null)
			{
				return;
			}

			hlList.HyphenateCapitalizedWords = m_chkHyphenateCapitalized.Checked;
			hlList.MinCharsAtWordEnd = (int)m_nudMinCharsAtWordEnd.Value;
			hlList.MinCharsAtWordBegin = (int)m_nudMinCharsAtWordBegin.Value;
			hlList.UseOnlyCompoundHyphenationPoints = m_chkCompoundJunctions.Checked;
			hlList.MinSyllablesBeforeCompoundHyphenationPoint = (int)m_nudSyllablesBeforeCompound.Value;
			hlList.MinSyllablesAfterCompoundHyphenationPoint = (int)m_nudSyllablesAfterCompound.Value;

			// Refreshes the enabled state of the syllable controls after the compound-junction box
			// changes.
			UpdateHyphenationControls();
		}

		/// <summary>
		/// Makes the chosen synonym list the one of the default language and the only one that gives synonyms.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_cmbxSynonymList_SelectedIndexChanged(object p_oSender, EventArgs p_eArgs)
		{
			if (m_bFillingControls || m_cmbxSynonymList.SelectedItem == null)
			{
				return;
			}

			m_txsChecker.SynonymLanguage = (string)m_cmbxSynonymList.SelectedItem;
			// Runs after SynonymLanguage is assigned, so IsSelectedAsDefault is read after the new
			// choice. A list gives synonyms exactly when it is the default one.
			foreach (SynonymList slList in m_txsChecker.SynonymLists)
			{
				slList.IsCreateSynonymsEnabled = slList.IsSelectedAsDefault;
			}
		}

		#endregion Methods (event).
	}

	// ShowDialogSettings class.
	/// <summary>
	/// Where and over which window a dialog opens.
	/// </summary>
	public class ShowDialogSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShowDialogSettings"/> class: the dialog opens centered over its owner.
		/// </summary>
		public ShowDialogSettings()
		{
			// Location stays at (0, 0) and Owner at null until they are set.
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Gets or sets the start position of the dialog.
		/// </summary>
		public FormStartPosition StartPosition { get; set; }

		/// <summary>
		/// Gets or sets the location of the dialog, used with FormStartPosition.Manual.
		/// </summary>
		public Point Location { get; set; }

		/// <summary>
		/// Gets or sets the owner of the dialog.
		/// </summary>
		public IWin32Window Owner { get; set; }
	}
}
