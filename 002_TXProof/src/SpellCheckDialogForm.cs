using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using static NorvoZo.Proofing.TXSpell;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// The form of the spell-check dialog: the preview of the sentence with the word to correct, the suggestions,
	/// the suggestion dictionaries and the dialog buttons of the <see cref="SpellCheckDialog"/>.
	/// </summary>
	internal class SpellCheckDialogForm : Form
	{
		#region Fields

		/// <summary>
		/// Gap between the text column and the button column, and around the whole content.
		/// </summary>
		private const int FormMargin = 8;
		private const int ContentWidth = 320;
		private const int ButtonSpacing = 6;

		internal RichTextBox m_previewTextBox = new RichTextBox();
		internal ListBox m_suggestionList = new ListBox();
		internal ComboBox m_dictionaryComboBox = new ComboBox();
		/// <summary>
		/// Set once FormClosing has gone through without being cancelled and EndDialog has run.
		/// </summary>
		internal bool m_closingAccepted;		// the closing is accepted: no further close after a button

		private Label m_notInDictionaryLabel = new Label();
		private Label m_suggestionsLabel = new Label();
		private Label m_dictionaryLabel = new Label();
		private Button m_cancelButton = new Button();
		private SpellCheckDialog m_scDialog;
		private TXSpellChecker m_spellChecker;
		private List<ButtonBinding> m_buttonBindings = new List<ButtonBinding>();

		/// <summary>
		/// A dialog button on the form: its action, chosen by its type, then the DialogButtonClicked event, then
		/// the check whether a word is left. A button which cannot act tells the user why.
		/// </summary>
		private class ButtonBinding
		{
			internal SpellCheckDialogForm Form;
			internal DialogButton DialogButton;
			internal EventHandler Action;
			internal Size MinimumSize;

			/// <summary>
			/// Order: the type's action, then the DialogButtonClicked event, then the check for a
			/// word left. If the action throws an ArgumentException, its message is shown and
			/// neither later step runs.
			/// </summary>
			internal void OnClick(object sender, EventArgs e)
			{
				try
				{
					Action(sender, e);
				}
				catch (ArgumentException exception)
				{
					MessageBox.Show(Form, exception.Message, Form.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				DialogButton.OnCustomClick(sender, e);
				DialogButton.OnFinishedClick(sender, e);
			}
		}

		#endregion // Fields
		#region Constructors and Destructors

		internal SpellCheckDialogForm(SpellCheckDialog p_scDialog, TXSpellChecker p_spellChecker)
		{
			m_scDialog = p_scDialog;
			m_spellChecker = p_spellChecker;
			ResourceManager resources = p_scDialog._ResourceMgr;

			SuspendLayout();

			// The suffix is appended only while nagEnabled is set on the spell checker.
			Text = resources.GetString("ID_SPELL_CHECK_DIALOG") + (p_spellChecker.nagEnabled ? " Trial Version" : "");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			m_notInDictionaryLabel.Text = resources.GetString("ID_SPELL_LBL_NOT_IN_DICTIONARIES");
			m_notInDictionaryLabel.SetBounds(FormMargin, FormMargin, ContentWidth, 16);
			m_previewTextBox.SetBounds(FormMargin, 26, ContentWidth, 90);
			m_previewTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
			m_suggestionsLabel.Text = resources.GetString("ID_SPELL_LBL_SUGGESTIONS");
			m_suggestionsLabel.SetBounds(FormMargin, 124, ContentWidth, 16);
			// Keeps the list at exactly 100 pixels instead of rounding it to whole items.
			m_suggestionList.IntegralHeight = false;
			m_suggestionList.SetBounds(FormMargin, 142, ContentWidth, 100);
			m_dictionaryLabel.Text = resources.GetString("ID_SPELL_LBL_SUGGESTIONS_DICTIONARY");
			m_dictionaryLabel.SetBounds(FormMargin, 250, ContentWidth, 16);
			m_dictionaryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_dictionaryComboBox.SetBounds(FormMargin, 268, ContentWidth, 21);
			m_dictionaryComboBox.SelectedIndexChanged += new EventHandler(DictionaryComboBox_SelectedIndexChanged);

			Controls.AddRange(new Control[] { m_notInDictionaryLabel, m_previewTextBox, m_suggestionsLabel,
				m_suggestionList, m_dictionaryLabel, m_dictionaryComboBox });

			// the ignore and change buttons in one column of equal width, the option buttons and Cancel below
			int columnLeft = FormMargin + ContentWidth + FormMargin;
			// One width for both groups, at least 120 (see GetButtonWidth), so the column lines
			// up.
			int columnWidth = Math.Max(GetButtonWidth(p_scDialog.IgnoreButtons), GetButtonWidth(p_scDialog.ChangeButtons));

			// Starts at 26, level with the top of the preview; the two groups are separated by 2 *
			// ButtonSpacing = 12.
			int top = AddColumnButtons(p_scDialog.IgnoreButtons, columnLeft, 26, columnWidth);
			top = AddColumnButtons(p_scDialog.ChangeButtons, columnLeft, top + 2 * ButtonSpacing, columnWidth);

			// The bottom row goes below whichever is lower: the button column or the combo box
			// (268 + 21 + 8 = 297).
			int bottom = Math.Max(top, m_dictionaryComboBox.Bottom + FormMargin);
			int left = FormMargin;

			foreach (DialogButton db in p_scDialog.OptionButtons)
			{
				Size size = AddDialogButton(db);
				db.button.Location = new Point(left, bottom);
				left += size.Width + ButtonSpacing;
			}

			m_cancelButton.Text = resources.GetString("ID_SPELL_BTN_CANCEL");
			m_cancelButton.SetBounds(columnLeft, bottom, columnWidth, 23);
			m_cancelButton.Click += new EventHandler(CancelButton_Click);
			Controls.Add(m_cancelButton);
			// Escape triggers this button. With DialogResult None, a click does not end the modal
			// form on its own; closing goes through Close() and so through FormClosing.
			CancelButton = m_cancelButton;
			m_cancelButton.DialogResult = DialogResult.None;

			// E.g. columnLeft = 8 + 320 + 8 = 336; with a 120 column the width is 336 + 120 + 8 =
			// 464, unless the option row reaches further right.
			ClientSize = new Size(Math.Max(columnLeft + columnWidth, left) + FormMargin, bottom + 23 + FormMargin);
			Load += new EventHandler(SpellCheckDialogForm_Load);
			FormClosing += new FormClosingEventHandler(SpellCheckDialogForm_FormClosing);

			ResumeLayout(false);
		}

		#endregion // Constructors and Destructors
		#region Dialog buttons

		/// <summary>
		/// Widest preferred width of the buttons, never below 120; an empty collection gives 120.
		/// </summary>
		private static int GetButtonWidth(DialogButtonCollection p_dbcButtons)
		{
			int width = 120;

			foreach (DialogButton db in p_dbcButtons)
			{
				width = Math.Max(width, db.button.GetPreferredSize(Size.Empty).Width);
			}

			return width;
		}

		/// <summary>
		/// Stacks the buttons from p_iTop and returns the top just below the last one, spacing
		/// included; with no buttons p_iTop comes back unchanged.
		/// </summary>
		private int AddColumnButtons(DialogButtonCollection p_dbcButtons, int p_iLeft, int p_iTop, int p_iWidth)
		{
			foreach (DialogButton db in p_dbcButtons)
			{
				Size size = AddDialogButton(db);
				db.button.MinimumSize = new Size(p_iWidth, size.Height);
				db.button.Location = new Point(p_iLeft, p_iTop);
				p_iTop += size.Height + ButtonSpacing;
			}

			return p_iTop;
		}

		/// <summary>
		/// Puts a dialog button on the form and connects it with the dialog.
		/// </summary>
		/// <returns>The size of the button.</returns>
		private Size AddDialogButton(DialogButton p_dbButton)
		{
			p_dbButton.spellChecker = m_spellChecker;
			p_dbButton.spellCheckDialog = m_scDialog;
			p_dbButton.dialogForm = this;

			// The same DialogButton is added again on each new form, so the dialog lists take it
			// only once.
			if (p_dbButton.IsDeleteButton && !m_scDialog.m_deleteButtons.Contains(p_dbButton))
			{
				m_scDialog.m_deleteButtons.Add(p_dbButton);
			}

			if (p_dbButton.IsUndoEditButton && !m_scDialog.m_undoEditButtons.Contains(p_dbButton))
			{
				m_scDialog.m_undoEditButtons.Add(p_dbButton);
			}

			ButtonBinding binding = new ButtonBinding();
			binding.Form = this;
			binding.DialogButton = p_dbButton;
			binding.Action = GetClickHandler(p_dbButton);
			// Saved before AddColumnButtons overwrites MinimumSize, so ReleaseDialogButtons can
			// put back the caller's value.
			binding.MinimumSize = p_dbButton.button.MinimumSize;
			m_buttonBindings.Add(binding);

			p_dbButton.button.Click += new EventHandler(binding.OnClick);
			Controls.Add(p_dbButton.button);

			Size size = p_dbButton.button.GetPreferredSize(Size.Empty);
			// The layout size respects the button's own MinimumSize even when the preferred size
			// is smaller.
			return new Size(Math.Max(size.Width, binding.MinimumSize.Width), Math.Max(size.Height, binding.MinimumSize.Height));
		}

		/// <summary>
		/// Gets the handler which runs the action of a button type.
		/// </summary>
		private static EventHandler GetClickHandler(DialogButton p_dbButton)
		{
			switch (p_dbButton.Type)
			{
				case ButtonType.Options:
					return new EventHandler(p_dbButton.OnOptionsClick);
				case ButtonType.Ignore:
					return new EventHandler(p_dbButton.OnIgnoreClick);
				case ButtonType.IgnoreAll:
					return new EventHandler(p_dbButton.OnIgnoreAllClick);
				case ButtonType.Change:
					return new EventHandler(p_dbButton.OnChangeClick);
				case ButtonType.ChangeAll:
					return new EventHandler(p_dbButton.OnChangeAllClick);
				case ButtonType.AddToDictionary:
					return new EventHandler(p_dbButton.OnAddClick);
				case ButtonType.UndoEdit:
					return new EventHandler(p_dbButton.OnUndoEditClick);
				case ButtonType.Delete:
					return new EventHandler(p_dbButton.OnDeleteClick);
				default:
					return new EventHandler(p_dbButton.OnUserClick);
			}
		}

		/// <summary>
		/// Takes the dialog buttons off the form, which is disposed afterwards; the next form shows them again.
		/// </summary>
		internal void ReleaseDialogButtons()
		{
			foreach (ButtonBinding binding in m_buttonBindings)
			{
				DialogButton db = binding.DialogButton;

				// A new delegate over the same target and method is equal to the subscribed one,
				// so this removes it.
				db.button.Click -= new EventHandler(binding.OnClick);
				db.button.MinimumSize = binding.MinimumSize;
				// Removing the button keeps it from being disposed with this form.
				Controls.Remove(db.button);
			}

			m_buttonBindings.Clear();
		}

		/// <summary>
		/// Resets the word to correct: the editing ends. The buttons keep their type until the DialogButtonClicked
		/// event is raised; OnFinishedClick then shows the word again and selects the first suggestion.
		/// </summary>
		internal void EndEditing()
		{
			m_scDialog.EndEditing();
		}

		#endregion // Dialog buttons
		#region Event handlers

		private void SpellCheckDialogForm_Load(object sender, EventArgs e)
		{
			// the preview is formatted once its window exists; a key typed into the preview edits the word, so the
			// dialog starts in the suggestion list
			m_scDialog.ShowDialogForm();
			ActiveControl = m_suggestionList;
		}

		private void DictionaryComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_scDialog.SuggestionDictionaryChanged();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SpellCheckDialogForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only the form currently attached to the dialog raises Closing; a replaced form
			// closes silently.
			if (m_scDialog._dialogForm == this)
			{
				// While set, StateManager.Close() throws. The finally resets it even if a handler
				// throws.
				m_scDialog.m_stateManager.IsClosingEventRaised = true;
				try
				{
					m_spellChecker.RaiseSpellCheckDialogClosing(new SpellCheckDialogClosingEventArgs(m_scDialog.m_stateManager, e));
				}
				finally
				{
					m_scDialog.m_stateManager.IsClosingEventRaised = false;
				}

				if (!e.Cancel)
				{
					m_closingAccepted = true;
					m_scDialog.EndDialog();
				}
			}
		}

		#endregion // Event handlers
	}
}
