/*
 * Lets the user edit a user dictionary's word list in a dialog without touching the dictionary
 * until OK is pressed. On construction the dictionary's words are copied into a snapshot array and
 * into the list box. Add, Delete and Delete All change only the list box and two pending lists,
 * one of words to add and one of words to remove; an entry in one list cancels a matching entry in
 * the other. The OK click writes the pending additions and removals to the dictionary and closes
 * the dialog, while Cancel leaves the dictionary unchanged. After each change, button states and
 * the accept button are recalculated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Resources;
using System.Windows.Forms;
using NorvoZo.Proofing;

namespace ProofingGrids
{
	// EditWordListDialog class.
	/// <summary>
	/// This class represents a form to edit a userdictionary.
	/// </summary>
	internal class EditWordListDialog : Form
	{
		#region Fields.
		private UserDictionary m_udDictionary;
		private IContainer m_cComponents;
		private TableLayoutPanel m_tlpMainPanel;
		private Button m_btnOK;
		private TableLayoutPanel m_tlpSubPanel;
		private TableLayoutPanel m_tlpUserDictionary;
		private Button m_btnDelete;
		private Button m_btnDeleteAll;
		private Button m_btnAdd;
		private TextBox m_tbxAddWord;
		private ListBox m_lbxWordList;
		private Button m_btnCancel;
		private TableLayoutPanel m_tlpUserDictionary_Header;
		private Label m_lblUserDictionary;
		private Label m_lblUserDictionary_Separator;
		private TableLayoutPanel m_tlpAddWord_Header;
		private Label m_lblAddWord;
		private Label m_lblAddWord_Separator;
		/// <summary>
		/// Matches any single whitespace character; a word containing one, such as "two words",
		/// cannot be added.
		/// </summary>
		private Regex m_rStringChecker = new Regex("\\s");
		private ResourceManager m_oResourceManager = new ResourceManager(typeof(TXSpell));
		private List<string> m_aWordsToAdd = new List<string>();
		private List<string> m_aWordsToDelete = new List<string>();
		/// <summary>
		/// Snapshot of the dictionary's words taken at construction; Delete All schedules exactly
		/// these for removal.
		/// </summary>
		private string[] m_aDictionaryWords = new string[0];
		#endregion Fields.

		#region Ctor.
		/// <summary>
		/// Initializes a new instance of the <see cref="EditWordListDialog"/> class.
		/// </summary>
		/// <param name="p_udDictionary">The dictionary to edit.</param>
		internal EditWordListDialog(UserDictionary p_udDictionary)
		{
			this.InitializeComponent();

			m_udDictionary = p_udDictionary;

			Text = m_oResourceManager.GetString("HDR_EDIT_WORD_LIST_DIALOG");

			m_btnAdd.Text = m_oResourceManager.GetString("BTN_ADD_WORD");
			m_btnCancel.Text = m_oResourceManager.GetString("BTN_CANCEL");
			m_btnDelete.Text = m_oResourceManager.GetString("BTN_DELETE_WORD");
			m_btnDeleteAll.Text = m_oResourceManager.GetString("BTN_DELETE_ALL_WORDS");
			m_btnOK.Text = m_oResourceManager.GetString("BTN_OK");

			m_lblAddWord.Text = m_oResourceManager.GetString("LBL_WORD");
			m_lblUserDictionary.Text = m_oResourceManager.GetString("LBL_USER_DICTIONARY_WORDS");

			// The title becomes the localized caption, a space, then the dictionary's string form.
			Text += (" " + p_udDictionary);

			// Words must be loaded before validation so the Delete All state reflects the real
			// item count.
			FetchDictionaryWords();
			ValidateEditWordListDialogState();
		}
		#endregion Ctor.

		#region Methods (not event).

		#region Private

		/// <summary>
		/// Fetches the words from the provided user dictionary.
		/// </summary>
		private void FetchDictionaryWords()
		{
			m_aDictionaryWords = m_udDictionary.ToArray();
			m_lbxWordList.Items.AddRange(m_aDictionaryWords);
		}
		/// <summary>
		/// Validates the state of the dialog buttons.
		/// </summary>
		private void ValidateEditWordListDialogState()
		{
			// Delete is set here only to be overridden on the next line; a non-null selection
			// already implies a non-empty list.
			m_btnDeleteAll.Enabled =
			m_btnDelete.Enabled = m_lbxWordList.Items.Count != 0;

			m_btnDelete.Enabled = m_lbxWordList.SelectedItem != null;
			m_btnAdd.Enabled = m_tbxAddWord.Text.Length > 0 && !m_rStringChecker.IsMatch(m_tbxAddWord.Text);

			// While a valid word is typed, Enter clicks Add instead of OK, so Enter adds the word
			// rather than closing the dialog.
			this.AcceptButton = m_btnAdd.Enabled ? m_btnAdd : m_btnOK;
		}

		/// <summary>
		/// Creates and lays out the controls of the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tlpMainPanel = new TableLayoutPanel();
			this.m_btnCancel = new Button();
			this.m_btnOK = new Button();
			this.m_tlpSubPanel = new TableLayoutPanel();
			this.m_tlpUserDictionary_Header = new TableLayoutPanel();
			this.m_lblUserDictionary = new Label();
			this.m_lblUserDictionary_Separator = new Label();
			this.m_tlpUserDictionary = new TableLayoutPanel();
			this.m_btnDelete = new Button();
			this.m_btnDeleteAll = new Button();
			this.m_btnAdd = new Button();
			this.m_lbxWordList = new ListBox();
			this.m_tlpAddWord_Header = new TableLayoutPanel();
			this.m_lblAddWord = new Label();
			this.m_lblAddWord_Separator = new Label();
			this.m_tbxAddWord = new TextBox();
			this.m_tlpMainPanel.SuspendLayout();
			this.m_tlpSubPanel.SuspendLayout();
			this.m_tlpUserDictionary_Header.SuspendLayout();
			this.m_tlpUserDictionary.SuspendLayout();
			this.m_tlpAddWord_Header.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tlpMainPanel
			// 
			this.m_tlpMainPanel.AutoSize = true;
			this.m_tlpMainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpMainPanel.ColumnCount = 3;
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpMainPanel.Controls.Add(this.m_btnCancel, 2, 1);
			this.m_tlpMainPanel.Controls.Add(this.m_btnOK, 1, 1);
			this.m_tlpMainPanel.Controls.Add(this.m_tlpSubPanel, 0, 0);
			this.m_tlpMainPanel.Dock = DockStyle.Fill;
			this.m_tlpMainPanel.Location = new Point(8, 11);
			this.m_tlpMainPanel.Margin = new Padding(0);
			this.m_tlpMainPanel.Name = "m_tlpMainPanel";
			this.m_tlpMainPanel.RowCount = 2;
			this.m_tlpMainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_tlpMainPanel.RowStyles.Add(new RowStyle());
			this.m_tlpMainPanel.Size = new Size(352, 349);
			this.m_tlpMainPanel.TabIndex = 0;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AutoSize = true;
			this.m_btnCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnCancel.DialogResult = DialogResult.Cancel;
			this.m_btnCancel.Dock = DockStyle.Top;
			this.m_btnCancel.Location = new Point(277, 321);
			this.m_btnCancel.Margin = new Padding(0, 15, 0, 3);
			this.m_btnCancel.MinimumSize = new Size(75, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new Size(75, 25);
			this.m_btnCancel.TabIndex = 12;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_btnOK
			// 
			this.m_btnOK.AutoSize = true;
			this.m_btnOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.Dock = DockStyle.Top;
			this.m_btnOK.Location = new Point(191, 321);
			this.m_btnOK.Margin = new Padding(0, 15, 11, 3);
			this.m_btnOK.MinimumSize = new Size(75, 23);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new Size(75, 25);
			this.m_btnOK.TabIndex = 11;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new EventHandler(this.m_btnOK_Click);
			// 
			// m_tlpSubPanel
			// 
			this.m_tlpSubPanel.AutoSize = true;
			this.m_tlpSubPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpSubPanel.ColumnCount = 1;
			this.m_tlpMainPanel.SetColumnSpan(this.m_tlpSubPanel, 3);
			this.m_tlpSubPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpSubPanel.Controls.Add(this.m_tlpUserDictionary_Header, 0, 2);
			this.m_tlpSubPanel.Controls.Add(this.m_tlpUserDictionary, 0, 3);
			this.m_tlpSubPanel.Controls.Add(this.m_tlpAddWord_Header, 0, 0);
			this.m_tlpSubPanel.Controls.Add(this.m_tbxAddWord, 0, 1);
			this.m_tlpSubPanel.Dock = DockStyle.Top;
			this.m_tlpSubPanel.Location = new Point(0, 0);
			this.m_tlpSubPanel.Margin = new Padding(0);
			this.m_tlpSubPanel.Name = "m_tlpSubPanel";
			this.m_tlpSubPanel.RowCount = 4;
			this.m_tlpSubPanel.RowStyles.Add(new RowStyle());
			this.m_tlpSubPanel.RowStyles.Add(new RowStyle());
			this.m_tlpSubPanel.RowStyles.Add(new RowStyle());
			this.m_tlpSubPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_tlpSubPanel.Size = new Size(352, 283);
			this.m_tlpSubPanel.TabIndex = 11;
			// 
			// m_tlpUserDictionary_Header
			// 
			this.m_tlpUserDictionary_Header.AutoSize = true;
			this.m_tlpUserDictionary_Header.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpUserDictionary_Header.ColumnCount = 2;
			this.m_tlpUserDictionary_Header.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpUserDictionary_Header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpUserDictionary_Header.Controls.Add(this.m_lblUserDictionary, 0, 0);
			this.m_tlpUserDictionary_Header.Controls.Add(this.m_lblUserDictionary_Separator, 1, 0);
			this.m_tlpUserDictionary_Header.Dock = DockStyle.Top;
			this.m_tlpUserDictionary_Header.Location = new Point(0, 61);
			this.m_tlpUserDictionary_Header.Margin = new Padding(0);
			this.m_tlpUserDictionary_Header.Name = "m_tlpUserDictionary_Header";
			this.m_tlpUserDictionary_Header.RowCount = 1;
			this.m_tlpUserDictionary_Header.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary_Header.Size = new Size(385, 15);
			this.m_tlpUserDictionary_Header.TabIndex = 4;
			// 
			// m_lblUserDictionary
			// 
			this.m_lblUserDictionary.AutoSize = true;
			this.m_lblUserDictionary.Dock = DockStyle.Top;
			this.m_lblUserDictionary.Location = new Point(0, 0);
			this.m_lblUserDictionary.Margin = new Padding(0, 0, 3, 0);
			this.m_lblUserDictionary.Name = "m_lblUserDictionary";
			this.m_lblUserDictionary.Size = new Size(90, 15);
			this.m_lblUserDictionary.TabIndex = 5;
			this.m_lblUserDictionary.Text = "User Dictionary:";
			// 
			// m_lblUserDictionary_Separator
			// 
			this.m_lblUserDictionary_Separator.AutoSize = true;
			this.m_lblUserDictionary_Separator.BorderStyle = BorderStyle.Fixed3D;
			this.m_lblUserDictionary_Separator.Dock = DockStyle.Top;
			this.m_lblUserDictionary_Separator.Location = new Point(96, 5);
			this.m_lblUserDictionary_Separator.Margin = new Padding(3, 5, 0, 0);
			this.m_lblUserDictionary_Separator.MaximumSize = new Size(0, 1);
			this.m_lblUserDictionary_Separator.Name = "m_lblUserDictionary_Separator";
			this.m_lblUserDictionary_Separator.Size = new Size(289, 1);
			this.m_lblUserDictionary_Separator.TabIndex = 6;
			// 
			// m_tlpUserDictionary
			// 
			this.m_tlpUserDictionary.AutoSize = true;
			this.m_tlpUserDictionary.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpUserDictionary.ColumnCount = 2;
			this.m_tlpUserDictionary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpUserDictionary.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpUserDictionary.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.m_tlpUserDictionary.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.m_tlpUserDictionary.Controls.Add(this.m_btnDelete, 1, 1);
			this.m_tlpUserDictionary.Controls.Add(this.m_btnDeleteAll, 1, 2);
			this.m_tlpUserDictionary.Controls.Add(this.m_btnAdd, 1, 0);
			this.m_tlpUserDictionary.Controls.Add(this.m_lbxWordList, 0, 0);
			this.m_tlpUserDictionary.Dock = DockStyle.Top;
			this.m_tlpUserDictionary.Location = new Point(0, 76);
			this.m_tlpUserDictionary.Margin = new Padding(0);
			this.m_tlpUserDictionary.Name = "m_tlpUserDictionary";
			this.m_tlpUserDictionary.RowCount = 4;
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_tlpUserDictionary.Size = new Size(385, 207);
			this.m_tlpUserDictionary.TabIndex = 0;
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.AutoSize = true;
			this.m_btnDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnDelete.Dock = DockStyle.Top;
			this.m_btnDelete.Location = new Point(310, 41);
			this.m_btnDelete.Margin = new Padding(0, 8, 0, 0);
			this.m_btnDelete.MinimumSize = new Size(75, 23);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Size = new Size(75, 25);
			this.m_btnDelete.TabIndex = 9;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.UseVisualStyleBackColor = true;
			this.m_btnDelete.Click += new EventHandler(this.m_btnDelete_Click);
			// 
			// m_btnDeleteAll
			// 
			this.m_btnDeleteAll.AutoSize = true;
			this.m_btnDeleteAll.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnDeleteAll.Dock = DockStyle.Top;
			this.m_btnDeleteAll.Location = new Point(310, 74);
			this.m_btnDeleteAll.Margin = new Padding(0, 8, 0, 0);
			this.m_btnDeleteAll.MinimumSize = new Size(75, 23);
			this.m_btnDeleteAll.Name = "m_btnDeleteAll";
			this.m_btnDeleteAll.Size = new Size(75, 25);
			this.m_btnDeleteAll.TabIndex = 10;
			this.m_btnDeleteAll.Text = "Delete All";
			this.m_btnDeleteAll.UseVisualStyleBackColor = true;
			this.m_btnDeleteAll.Click += new EventHandler(this.m_btnDeleteAll_Click);
			// 
			// m_btnAdd
			// 
			this.m_btnAdd.AutoSize = true;
			this.m_btnAdd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnAdd.Dock = DockStyle.Top;
			this.m_btnAdd.Location = new Point(310, 8);
			this.m_btnAdd.Margin = new Padding(0, 8, 0, 0);
			this.m_btnAdd.MinimumSize = new Size(75, 23);
			this.m_btnAdd.Name = "m_btnAdd";
			this.m_btnAdd.Size = new Size(75, 25);
			this.m_btnAdd.TabIndex = 8;
			this.m_btnAdd.Text = "Add";
			this.m_btnAdd.UseVisualStyleBackColor = true;
			this.m_btnAdd.Click += new EventHandler(this.m_btnAdd_Click);
			// 
			// m_lbxWordList
			// 
			this.m_lbxWordList.Dock = DockStyle.Top;
			this.m_lbxWordList.FormattingEnabled = true;
			this.m_lbxWordList.ItemHeight = 15;
			this.m_lbxWordList.Location = new Point(3, 8);
			this.m_lbxWordList.Margin = new Padding(3, 8, 11, 0);
			this.m_lbxWordList.MinimumSize = new Size(200, 200);
			this.m_lbxWordList.Name = "m_lbxWordList";
			this.m_tlpUserDictionary.SetRowSpan(this.m_lbxWordList, 4);
			this.m_lbxWordList.Size = new Size(296, 199);
			this.m_lbxWordList.TabIndex = 7;
			this.m_lbxWordList.SelectedIndexChanged += new EventHandler(this.m_lbxWordList_SelectedIndexChanged);
			// 
			// m_tlpAddWord_Header
			// 
			this.m_tlpAddWord_Header.AutoSize = true;
			this.m_tlpAddWord_Header.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpAddWord_Header.ColumnCount = 2;
			this.m_tlpAddWord_Header.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpAddWord_Header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpAddWord_Header.Controls.Add(this.m_lblAddWord, 0, 0);
			this.m_tlpAddWord_Header.Controls.Add(this.m_lblAddWord_Separator, 1, 0);
			this.m_tlpAddWord_Header.Dock = DockStyle.Top;
			this.m_tlpAddWord_Header.Location = new Point(0, 0);
			this.m_tlpAddWord_Header.Margin = new Padding(0);
			this.m_tlpAddWord_Header.Name = "m_tlpAddWord_Header";
			this.m_tlpAddWord_Header.RowCount = 1;
			this.m_tlpAddWord_Header.RowStyles.Add(new RowStyle());
			this.m_tlpAddWord_Header.Size = new Size(385, 15);
			this.m_tlpAddWord_Header.TabIndex = 0;
			// 
			// m_lblAddWord
			// 
			this.m_lblAddWord.AutoSize = true;
			this.m_lblAddWord.Dock = DockStyle.Top;
			this.m_lblAddWord.Location = new Point(0, 0);
			this.m_lblAddWord.Margin = new Padding(0, 0, 3, 0);
			this.m_lblAddWord.Name = "m_lblAddWord";
			this.m_lblAddWord.Size = new Size(61, 15);
			this.m_lblAddWord.TabIndex = 1;
			this.m_lblAddWord.Text = "AddWord:";
			// 
			// m_lblAddWord_Separator
			// 
			this.m_lblAddWord_Separator.AutoSize = true;
			this.m_lblAddWord_Separator.BorderStyle = BorderStyle.Fixed3D;
			this.m_lblAddWord_Separator.Dock = DockStyle.Top;
			this.m_lblAddWord_Separator.Location = new Point(67, 5);
			this.m_lblAddWord_Separator.Margin = new Padding(3, 5, 0, 0);
			this.m_lblAddWord_Separator.MaximumSize = new Size(0, 1);
			this.m_lblAddWord_Separator.Name = "m_lblAddWord_Separator";
			this.m_lblAddWord_Separator.Size = new Size(318, 1);
			this.m_lblAddWord_Separator.TabIndex = 2;
			// 
			// m_tbxAddWord
			// 
			this.m_tbxAddWord.Dock = DockStyle.Top;
			this.m_tbxAddWord.Location = new Point(3, 23);
			this.m_tbxAddWord.Margin = new Padding(3, 8, 0, 15);
			this.m_tbxAddWord.Name = "m_tbxAddWord";
			this.m_tbxAddWord.Size = new Size(382, 23);
			this.m_tbxAddWord.TabIndex = 3;
			this.m_tbxAddWord.TextChanged += new EventHandler(this.m_tbxAddWord_TextChanged);
			this.m_tbxAddWord.KeyUp += new KeyEventHandler(this.m_tbxAddWord_KeyUp);
			// 
			// EditWordListDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new Size(371, 368);
			this.Controls.Add(this.m_tlpMainPanel);
			this.Font = new Font("Segoe UI", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditWordListDialog";
			this.Padding = new Padding(8, 11, 11, 8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Edit Word List";
			this.m_tlpMainPanel.ResumeLayout(false);
			this.m_tlpMainPanel.PerformLayout();
			this.m_tlpSubPanel.ResumeLayout(false);
			this.m_tlpSubPanel.PerformLayout();
			this.m_tlpUserDictionary_Header.ResumeLayout(false);
			this.m_tlpUserDictionary_Header.PerformLayout();
			this.m_tlpUserDictionary.ResumeLayout(false);
			this.m_tlpUserDictionary.PerformLayout();
			this.m_tlpAddWord_Header.ResumeLayout(false);
			this.m_tlpAddWord_Header.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Private

		#region Protected.

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (m_cComponents != null))
			{
				m_cComponents.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Protected.

		#endregion Methods (not event).

		#region Methods (event).

		/// <summary>
		/// Validates the state of the controls according to the new selection.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_lbxWordList_SelectedIndexChanged(object p_oSender, System.EventArgs p_eArgs)
		{
			m_btnDelete.Enabled = m_lbxWordList.SelectedItem != null;
		}

		/// <summary>
		/// Adds the currently entered word to the list.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnAdd_Click(object p_oSender, System.EventArgs p_eArgs)
		{
			    // add to listbox, a word of the list only once
				if (m_lbxWordList.Items.Contains(m_tbxAddWord.Text))
				{
					// Items.Contains compares strings by Equals, so it is case-sensitive: "Word"
					// and "word" are both kept.
					m_lbxWordList.SelectedItem = m_tbxAddWord.Text;
				}
				else
				{
					m_lbxWordList.SelectedIndex = m_lbxWordList.Items.Add(m_tbxAddWord.Text);

					// Re-adding a word that is pending removal just cancels the removal. For
					// example, deleting "foo" queues it for removal; adding "foo" back then
					// removes it from that queue, and the dictionary ends up unchanged.
					if (!m_aWordsToDelete.Remove(m_tbxAddWord.Text))
					{
						m_aWordsToAdd.Add(m_tbxAddWord.Text);
					}
				}

				// Clearing raises TextChanged, which disables Add and makes OK the accept button
				// again.
				m_tbxAddWord.Focus();
				m_tbxAddWord.Clear();
				ValidateEditWordListDialogState();
		}

		/// <summary>
		/// Deletes the selected word from the list.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnDelete_Click(object p_oSender, System.EventArgs p_eArgs)
		{
			if (m_lbxWordList.SelectedItem != null)
			{
				// A word added during this session is simply dropped from the pending additions;
				// only words that came from the dictionary are queued for removal.
				if (!m_aWordsToAdd.Remove(m_lbxWordList.SelectedItem.ToString()))
				{
					m_aWordsToDelete.Add(m_lbxWordList.SelectedItem.ToString());
				}

				m_lbxWordList.Items.Remove(m_lbxWordList.SelectedItem);
				ValidateEditWordListDialogState();
			}
		}

		/// <summary>
		/// Deletes all words from the list.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnDeleteAll_Click(object p_oSender, System.EventArgs p_eArgs)
		{
			m_aWordsToAdd.Clear();
			m_aWordsToDelete.Clear();

			// Both pending lists are reset first, so words added in this session are dropped and
			// every snapshot word is removed. For example, with snapshot [a, b], "c" added and "a"
			// deleted, the result is no additions and removals [a, b].
			m_aWordsToDelete.AddRange(m_aDictionaryWords);
			m_lbxWordList.Items.Clear();

			ValidateEditWordListDialogState();
		}

		/// <summary>
		/// Confirms the changes and closes the dialog.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnOK_Click(object p_oSender, System.EventArgs p_eArgs)
		{
			// The dictionary is modified only here, so Cancel discards all changes.
			foreach (string sWord in m_aWordsToAdd)
			{
				m_udDictionary.AddWord(sWord);
			}

			foreach (string sWord in m_aWordsToDelete)
			{
				m_udDictionary.RemoveWord(sWord);
			}

			this.Close();
		}

		/// <summary>
		/// Validates the state of the Ok and Add buttons according to whether a word has been specified to be added.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_tbxAddWord_TextChanged(object p_oSender, System.EventArgs p_eArgs)
		{
			ValidateEditWordListDialogState();
		}

		/// <summary>
		/// Clears the entered word when the Enter key is released.
		/// </summary>
		/// <param name="sender">The sender control.</param>
		/// <param name="e">The System.Windows.Forms.KeyEventArgs that contains the event data.</param>
		private void m_tbxAddWord_KeyUp(object sender, KeyEventArgs e)
		{
			if ((e.KeyData == Keys.Enter) ||
				(e.KeyData == Keys.Return))
			{
				// Clearing triggers TextChanged and thus revalidates the buttons.
				m_tbxAddWord.Clear();
			}
		}
		#endregion Methods (event).
	}
}
