/*
 * Wraps a WinForms Button for the spell-check dialog and turns its clicks into dialog actions.
 * Each On...Click handler picks a control-mode or text-mode method by spellCheckDialog._isObteZo.
 * That method then looks at buttonType: a Delete type deletes the word, an UndoEdit type ends
 * editing and clears the highlighter's HasStartedEditing, and other types perform the action the
 * handler is named for. Every ...InControlMode method has the same steps as its ...InTextMode
 * counterpart, so a change to one usually belongs in both. The IsDeleteButton and IsUndoEditButton
 * setters keep the dialog's m_deleteButtons and m_undoEditButtons lists in step with the button's
 * flags.
 */
namespace NorvoZo.Proofing
{
	using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Resources;
    using static NorvoZo.Proofing.TXSpell;

	/// <summary>
	/// Represents a dialog button
	/// </summary>
	public sealed class DialogButton
	{
        #region fields

        /// <summary>
        /// Role that the mode methods test for Delete or UndoEdit; the Type property returns it,
        /// and clearing IsDeleteButton resets it to originalType.
        /// </summary>
        internal ButtonType buttonType;
        /// <summary>
        /// Backing flag for IsUndoEditButton; the setter keeps it in step with m_undoEditButtons
        /// whenever a dialog is attached.
        /// </summary>
        private bool isUndoEditButton = false;
        /// <summary>
        /// Backing flag for IsDeleteButton; set last in the setter, after any list and button
        /// changes.
        /// </summary>
        private bool isDeleteButton = false;
        /// <summary>
        /// Text that clearing IsDeleteButton puts back on the control; the Text setter updates it,
        /// so the most recent Text value is what gets restored.
        /// </summary>
        internal string defaultText = "Button";

        /// <summary>
        /// Used only by OnCustomClick to raise DialogButtonClicked, so it must be assigned before a
        /// custom button is clicked.
        /// </summary>
        internal TXSpellChecker spellChecker = null;
        /// <summary>
        /// Dereferenced without a null check by every click handler, so it must be assigned before
        /// the button can be clicked; while it is null, the IsDeleteButton and IsUndoEditButton
        /// setters only store their flag.
        /// </summary>
        internal SpellCheckDialog spellCheckDialog = null;
        internal bool isHighlighted = false;
        internal bool isLocked = false;
        /// <summary>
        /// Type given to the constructor, never changed here; it lets IsDeleteButton restore
        /// buttonType after the button leaves the delete list.
        /// </summary>
        internal ButtonType originalType;
        /// <summary>
        /// Becomes true on any assignment to Enabled, even one that repeats the current value, and
        /// is never reset in this class.
        /// </summary>
        internal bool isEnabledSet = false;
        /// <summary>
        /// The actual control; Enabled, Font and Text read and write straight through to it.
        /// </summary>
        internal Button button =
            new Button();
        /// <summary>
        /// Form whose EndEditing, m_suggestionList and m_closingAccepted the handlers use; it must
        /// be assigned before a click reaches them.
        /// </summary>
        internal SpellCheckDialogForm dialogForm = null;
        /// <summary>
        /// True only after Font was assigned a value different from the current one; repeated equal
        /// assignments leave it unchanged.
        /// </summary>
        internal bool isFontSet = false;
        /// <summary>
        /// Source of the localized ERR_NO_SUGGESTION message thrown by the Change and ChangeAll
        /// methods.
        /// </summary>
        private ResourceManager resourceManager;
        #endregion

        #region constructors

        /// <summary>
        /// Initialized a new instance of the dialog button
        /// </summary>
        /// <param name="type">Type of the dialog button</param>
        public DialogButton(ButtonType type)
		{
            // Both fields start equal; only buttonType is ever reassigned, so originalType keeps
            // the constructor's value for later restoring.
            this.buttonType = type;
            this.originalType = type;

            this.button.Text = this.defaultText;
			// With AutoSize and GrowAndShrink, the button widens to fit longer text but never
			// shrinks below 75 by 23 pixels.
			this.button.MinimumSize = new Size(75, 23);
			this.button.AutoSize = true;
			this.button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.resourceManager = new ResourceManager(typeof(TXSpell));
		}
		#endregion

        #region properties

        /// <summary>
		/// Gets or sets a value that determines if the button is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.button.Enabled;
			}
			set
			{
                // The flag is raised before the assignment, so it records that a caller touched
                // Enabled, not whether the state changed.
                this.isEnabledSet = true;
                this.button.Enabled = value;
			}
        }

		/// <summary>
		/// Get or sets a value that determines the font.
		/// </summary>
		public System.Drawing.Font Font
		{
			get
			{
				return this.button.Font;
			}
			set
			{
				// Skipping equal fonts keeps isFontSet false when a caller only reassigns the
				// current font.
				if (this.button.Font != value)
				{
                    this.isFontSet = true;
                    this.button.Font = value;
				}
			}
        }

		/// <summary>
		/// Gets or sets the value that determines that the button works as a delete button
		/// for the current text.
		/// </summary>
		public bool IsDeleteButton
		{
			get
			{
                return this.isDeleteButton;
			}
			set
			{
                // With no dialog attached there is no delete list to update, so only the flag
                // below is stored.
                if (this.spellCheckDialog != null)
                {
                    // The Contains check keeps the button in the list at most once, no matter how
                    // often true is assigned.
                    bool bButtonListContainsThis = this.spellCheckDialog.m_deleteButtons.Contains(this);

                    if (value == true)
                    {
                        if (!bButtonListContainsThis)
                        {
                            this.spellCheckDialog.m_deleteButtons.Add(this);
                        }
                    }
                    else
                    {
                        if (bButtonListContainsThis)
                        {
                            this.spellCheckDialog.m_deleteButtons.Remove(this);
                            // Undoes the delete-button look: restores defaultText, re-enables the
                            // control and returns buttonType to its constructor value. This
                            // happens only when the button was actually in the list.
                            this.button.Text = this.defaultText;
                            this.button.Enabled = true;
                            this.buttonType = this.originalType;
                            this.button.Refresh();
                        }
                    }
                }

                // Stored even when no dialog is attached, so the getter reflects the last
                // assignment either way.
                this.isDeleteButton = value;
			}
		}

        /// <summary>
		/// Gets or sets the value that determines that the button works as a undo button
		/// for the edit box.
		/// </summary>
		public bool IsUndoEditButton
		{
			get
			{
                return this.isUndoEditButton;
			}
			set
			{
                if (this.spellCheckDialog != null)
                {
                    // Same add-once, remove-if-present pattern as IsDeleteButton, but removal does
                    // not reset text, enabled state or type.
                    bool bButtonListContainsThis = this.spellCheckDialog.m_undoEditButtons.Contains(this);

                    if (value == true)
                    {
                        if (!bButtonListContainsThis)
                        {
                            this.spellCheckDialog.m_undoEditButtons.Add(this);
                        }
                    }
                    else
                    {
                        if (bButtonListContainsThis)
                        {
                            this.spellCheckDialog.m_undoEditButtons.Remove(this);
                        }
                    }
                }

                this.isUndoEditButton = value;
			}
        }

		/// <summary>
		/// Gets or sets a value that determines the text on the button.
		/// </summary>
		public string Text
		{
			get
			{
				return this.button.Text;
			}
			set
			{
				// The chained assignment keeps defaultText equal to the displayed text, so a later
				// reset from delete mode shows this value.
				this.button.Text = this.defaultText = value;
			}
        }

        /// <summary>
        /// Gets the type of the dialog button
        /// </summary>
        public ButtonType Type
        {
            get
            {
                return this.buttonType;
            }
        }

        #endregion

        #region methods

		/// <summary>
		/// Like every On...Click handler except OnCustomClick and OnFinishedClick, this branches
		/// only on the dialog's _isObteZo flag; the per-type decision happens in the called method.
		/// </summary>
		internal void OnOptionsClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.OptionsInControlMode();
			}
			else
			{
                this.OptionsInTextMode();
			}
		}

		internal void OnIgnoreClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.IgnoreInControlMode();
			}
			else
			{
                this.IgnoreInTextMode();
			}
		}

		internal void OnIgnoreAllClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.IgnoreAllInControlMode();
			}
			else
			{
                this.IgnoreAllInTextMode();
			}
		}

		internal void OnChangeClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.ChangeInControlMode();
			}
			else
			{
                this.ChangeInTextMode();
			}
		}

		internal void OnChangeAllClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.ChangeAllInControlMode();
			}
			else
			{
                this.ChangeAllInTextMode();
			}
		}

		internal void OnAddClick(object sender, EventArgs e)
		{
            if (this.spellCheckDialog._isObteZo)
			{
                this.AddInControlMode();
			}
			else
			{
                this.AddInTextMode();
			}
		}

		internal void OnUndoEditClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.UndoEditInControlMode();
			}
			else
			{
                this.UndoEditInTextMode();
			}
		}

		internal void OnDeleteClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.DeleteInControlMode();
			}
			else
			{
                this.DeleteInTextMode();
			}
		}

		internal void OnUserClick(object sender, EventArgs e)
		{
			if (this.spellCheckDialog._isObteZo)
			{
                this.UserInControlMode();
			}
			else
			{
                this.UserInTextMode();
			}
        }

        /// <summary>
        /// Custom buttons perform no dialog action themselves; they only hand this button and the
        /// dialog's state manager to the spell checker's DialogButtonClicked event.
        /// </summary>
        internal void OnCustomClick(object sender, EventArgs e)
        {
            this.spellChecker.RaiseDialogButtonClicked(new DialogButtonEventArgs(this, this.spellCheckDialog.m_stateManager));
        }

        internal void OnFinishedClick(object sender, EventArgs e)
        {
            // Options buttons are left out entirely, so clicking one never finishes the check or
            // closes the form.
            if (this.Type != ButtonType.Options)
            {
                // FinishCheck runs first because the close decision below reads _incorrectWord and
                // _nextMisspelledWord, which it may change.
                this.spellCheckDialog.FinishCheck();

                if (!this.dialogForm.m_closingAccepted)
                {
                    // The form is closed only when no close was already accepted, no current or
                    // next misspelled word remains, and CloseOnFinished is set.
                    if ((this.spellCheckDialog._incorrectWord == null) && (this.spellCheckDialog._nextMisspelledWord == null))
                    {
                        if (this.spellCheckDialog.CloseOnFinished)
                        {
                            this.dialogForm.Close();
                        }
                    }
                }

                // Cleared after every non-Options finish click, so an accepted close applies to
                // one click only.
                this.dialogForm.m_closingAccepted = false;
            }
        }

        /// <summary>
        /// A Delete type deletes, an UndoEdit type abandons the edit, and any other type opens the
        /// options.
        /// </summary>
        private void OptionsInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.ShowOptions();
                }
                else
                {
                    // EndEditing and resetting HasStartedEditing always go together, so the
                    // highlighter does not treat the next click as an edit in progress.
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void IgnoreInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.IgnoreWord();
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void IgnoreAllInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    // Unlike plain Ignore, Ignore All also ends any edit in progress and resets
                    // HasStartedEditing after ignoring.
                    this.spellCheckDialog.IgnoreAllWords();
                    this.dialogForm.EndEditing();

                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void ChangeInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    // When the user has started editing, the edited text in _suggText is applied
                    // and editing is closed. Otherwise the selected suggestion is used.
                    if (this.spellCheckDialog.m_highlighter.HasStartedEditing)
                    {
                        this.spellCheckDialog.ChangeWord(this.spellCheckDialog._suggText);
                        this.dialogForm.EndEditing();

                        this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                    }
                    else
                    {
                        if (this.dialogForm.m_suggestionList.SelectedItem != null)
                        {
                            this.spellCheckDialog.ChangeWord(this.dialogForm.m_suggestionList.SelectedItem.ToString());
                        }
                        else
                        {
                            // With no edit in progress and no suggestion selected there is nothing
                            // to change to, so an ArgumentException with the localized message is
                            // thrown.
                            throw new ArgumentException(this.resourceManager.GetString("ERR_NO_SUGGESTION"));
                        }
                    }
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void ChangeAllInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
                return;
            }
            if (this.buttonType != ButtonType.UndoEdit)
            {
                if (this.spellCheckDialog.m_highlighter.HasStartedEditing)
                {
                    // After changing every occurrence, TakeCurrentPosition and the dialog's own
                    // EndEditing run before the highlighter flag is reset.
                    this.spellCheckDialog.ChangeAllWords(this.spellCheckDialog._suggText);
                    this.spellCheckDialog.TakeCurrentPosition();
                    this.spellCheckDialog.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
                else
                {
                    if (this.dialogForm.m_suggestionList.SelectedItem != null)
                    {
                        this.spellCheckDialog.ChangeAllWords(this.dialogForm.m_suggestionList.SelectedItem.ToString());
                    }
                    else
                    {
                        throw new ArgumentException(this.resourceManager.GetString("ERR_NO_SUGGESTION"));
                    }
                }
            }
            else
            {
                this.dialogForm.EndEditing();
                this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
            }
        }

        /// <summary>
        /// For an UndoEdit type nothing happens here, unlike the other actions, which end editing
        /// for that type.
        /// </summary>
        private void AddInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    // Adding the word also resets HasStartedEditing, discarding any edit in
                    // progress without calling EndEditing.
                    this.spellCheckDialog.AddWordToDictionary();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        /// <summary>
        /// Any type other than Delete, including the default UndoEdit type, ends editing and resets
        /// the highlighter flag.
        /// </summary>
        private void UndoEditInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                this.dialogForm.EndEditing();
                this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
            }
        }

        /// <summary>
        /// Any type other than UndoEdit deletes the word; only an UndoEdit type ends editing
        /// instead.
        /// </summary>
        private void DeleteInControlMode()
        {
            if (this.buttonType != ButtonType.UndoEdit)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                this.dialogForm.EndEditing();
                this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
            }
        }

        /// <summary>
        /// User buttons act only when their type is Delete; otherwise the click does nothing here.
        /// </summary>
        private void UserInControlMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
        }

        /// <summary>
        /// Same decision as OptionsInControlMode; the text-mode methods below repeat the
        /// control-mode steps one for one.
        /// </summary>
        private void OptionsInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.ShowOptions();
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void IgnoreInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.IgnoreWord();
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void IgnoreAllInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.IgnoreAllWords();
                    this.dialogForm.EndEditing();

                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void ChangeInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    // Same rule as in control mode: apply _suggText while an edit is in progress,
                    // otherwise require a selected suggestion or throw.
                    if (this.spellCheckDialog.m_highlighter.HasStartedEditing)
                    {
                        this.spellCheckDialog.ChangeWord(this.spellCheckDialog._suggText);
                        this.dialogForm.EndEditing();

                        this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                    }
                    else
                    {
                        if (this.dialogForm.m_suggestionList.SelectedItem != null)
                        {
                            this.spellCheckDialog.ChangeWord(this.dialogForm.m_suggestionList.SelectedItem.ToString());
                        }
                        else
                        {
                            throw new ArgumentException(this.resourceManager.GetString("ERR_NO_SUGGESTION"));
                        }
                    }
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void ChangeAllInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    // Same sequence as ChangeAllInControlMode, including TakeCurrentPosition and
                    // the dialog's EndEditing.
                    if (this.spellCheckDialog.m_highlighter.HasStartedEditing)
                    {
                        this.spellCheckDialog.ChangeAllWords(this.spellCheckDialog._suggText);
                        this.spellCheckDialog.TakeCurrentPosition();
                        this.spellCheckDialog.EndEditing();
                        this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                    }
                    else
                    {
                        if (this.dialogForm.m_suggestionList.SelectedItem != null)
                        {
                            this.spellCheckDialog.ChangeAllWords(this.dialogForm.m_suggestionList.SelectedItem.ToString());
                        }
                        else
                        {
                            throw new ArgumentException(this.resourceManager.GetString("ERR_NO_SUGGESTION"));
                        }
                    }
                }
                else
                {
                    this.dialogForm.EndEditing();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void AddInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                if (this.buttonType != ButtonType.UndoEdit)
                {
                    this.spellCheckDialog.AddWordToDictionary();
                    this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
                }
            }
        }

        private void UndoEditInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                this.dialogForm.EndEditing();
                this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
            }
        }

        private void DeleteInTextMode()
        {
            if (this.buttonType != ButtonType.UndoEdit)
            {
                this.spellCheckDialog.DeleteWord();
            }
            else
            {
                this.dialogForm.EndEditing();
                this.spellCheckDialog.m_highlighter.HasStartedEditing = false;
            }
        }

        /// <summary>
        /// As in control mode, only a Delete type triggers an action.
        /// </summary>
        private void UserInTextMode()
        {
            if (this.buttonType == ButtonType.Delete)
            {
                this.spellCheckDialog.DeleteWord();
            }
        }
        #endregion
    }
}
