/*
 * Wraps a WPF Button as one spell-check dialog button and routes its clicks to the owning dialog.
 * Each On…Clicked handler first branches on Dialog.ObteZoMode to an ObteZo… or Dialog… twin; the
 * twins call ObteZo_btn… or Button_btn… methods but are otherwise alike. Inside each twin,
 * ButtonKind can override the handler's own action: a Delete kind triggers the delete click, and
 * an UndoEdit kind resets the selection and clears the highlighter's edited flag. Caption and font
 * setters ask the dialog form to recompute button widths, and every size change asks DialogWindow
 * to sync widths. Dialog, DialogWindow and SpellChecker are not set here and must be assigned
 * before the button is laid out or clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Resources;

using App.SpellCheckUi;
using ButtonType = NorvoZo.Proofing.TXSpell.ButtonType;

namespace NorvoZo.WPF.Proofing
{
	/// <summary>
	/// Represents a button of the SpellCheckDialog.
	/// </summary>
	public sealed class DialogButton
	{
		/// <summary>
		/// Current kind, read by every click twin. It can drift from OriginalButtonKind, and
		/// turning IsDeleteButton off copies the original back.
		/// </summary>
		internal ButtonType ButtonKind;
		private bool isUndoEditButton = false;
		/// <summary>
		/// When Dialog is set, this mirrors whether this button is in Dialog.deleteButtons.
		/// </summary>
		private bool _isDeleteButton = false;
		internal TXSpellChecker SpellChecker;
		internal SpellCheckDialog Dialog;
		internal bool IsLocked = false;
		/// <summary>
		/// Kind passed to the constructor, restored when the button leaves the delete list.
		/// </summary>
		internal ButtonType OriginalButtonKind;
		/// <summary>
		/// Only ever set to true here, by the Enabled setter, so it records that Enabled was
		/// assigned at least once.
		/// </summary>
		internal bool EnabledSet = false;
		internal Button ButtonControl;
		internal SpellCheckWindow DialogWindow;
		/// <summary>
		/// Set by any of the four font setters and never cleared here.
		/// </summary>
		internal bool FontChanged = false;
		internal bool PendingRefresh = false;
				
		/// <summary>
		/// Last caption given through Text (or the default). Content can be changed elsewhere, and
		/// this copy is what the delete reset puts back.
		/// </summary>
		internal string buttonText = "Button";
		
		/// <summary>
		/// Initializes a new instance of the DialogButton class.
		/// </summary>
		/// <param name="type">The Type of the button.</param>
		public DialogButton(ButtonType type)
		{
			this.ButtonKind = type;
			this.OriginalButtonKind = type;
			this.ButtonControl = new Button();
			this.ButtonControl.Content = this.buttonText;
			this.ButtonControl.MinWidth = 75;
			this.ButtonControl.MinHeight = 23;
			// NaN width lets WPF size the button to its content, so 75 by 23 act only as minimums.
			this.ButtonControl.Width = double.NaN;
			// Used only to load the localized message thrown when Change or Change All has nothing
			// to apply.
			rm = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));
			// Every size change triggers a width sync across the dialog's buttons.
			ButtonControl.SizeChanged += new SizeChangedEventHandler(controlButton_SizeChanged);
		}

		void controlButton_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// DialogWindow is dereferenced without a null check, so it must be assigned before the
			// control is first measured.
			DialogWindow.SyncButtonWidths();
		}

		/// <summary>
		/// Determines whether the button is enabled or not.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.ButtonControl.IsEnabled;
			}

			set
			{
				EnabledSet = true;
				this.ButtonControl.IsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the font family of the text.
		/// </summary>
		public FontFamily FontFamily
		{
			get
			{
				return this.ButtonControl.FontFamily;
			}

			set
			{
				FontChanged = true;
				// Widths are reset before the new font is applied. Without an attached dialog and
				// form, only the flag and the font change.
				if (Dialog != null && Dialog.m_DialogForm != null)
					Dialog.m_DialogForm.ResetButtonWidths();
				this.ButtonControl.FontFamily = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the text.
		/// </summary>
		public double FontSize
		{
			get
			{
				return this.ButtonControl.FontSize;
			}

			set
			{
				FontChanged = true;
				// Same order as FontFamily: flag, width reset if attached, then the value.
				if (Dialog != null && Dialog.m_DialogForm != null)
					Dialog.m_DialogForm.ResetButtonWidths();
				this.ButtonControl.FontSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the font style of the text.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				return this.ButtonControl.FontStyle;
			}

			set
			{
				FontChanged = true;
				if (Dialog != null && Dialog.m_DialogForm != null)
					Dialog.m_DialogForm.ResetButtonWidths();
				this.ButtonControl.FontStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the font weight of the text.
		/// </summary>
		public FontWeight FontWeight
		{
			get
			{
				return this.ButtonControl.FontWeight;
			}

			set
			{
				FontChanged = true;
				if (Dialog != null && Dialog.m_DialogForm != null)
					Dialog.m_DialogForm.ResetButtonWidths();
				this.ButtonControl.FontWeight = value;
			}
		}
			
		/// <summary>
		/// Determines whether the button triggers a delete event.
		/// </summary>
		public bool IsDeleteButton
		{
			get
			{
				return this._isDeleteButton;
			}

			set
			{
				// With no Dialog attached, only the private flag changes and no list is touched.
				// The later dialog attachment is not synced from this flag here.
				if (this.Dialog != null)
				{
					// The contains check keeps deleteButtons free of duplicates when the same
					// value is set twice.
					bool contains = this.Dialog.deleteButtons.Contains(this);

					if(value)
					{
						if(!contains)
							this.Dialog.deleteButtons.Add(this);
					}
					else
					{
						if(contains)
						{
							// Reset the button to factory startup
							this.Dialog.deleteButtons.Remove(this);
							// Only when the button was actually in the list is it restored:
							// caption from buttonText, enabled, and original kind.
							this.ButtonControl.Content = (string)this.buttonText;
							this.ButtonControl.IsEnabled = true;
							this.ButtonKind = this.OriginalButtonKind;
						}
					}
				}
				this._isDeleteButton = value;
			}
		}

		/// <summary>
		/// Determines whether the button triggers an undo or edit event.
		/// </summary>
		public bool IsUndoEditButton
		{
			get
			{
				return this.isUndoEditButton;
			}

			set
			{
				// Keeps undoEditButtons in step like IsDeleteButton, but removal does not reset
				// caption, state or kind.
				if (this.Dialog != null)
				{
					bool contains = this.Dialog.undoEditButtons.Contains(this);

					if(value)
					{
						if(!contains)
							this.Dialog.undoEditButtons.Add(this);
					}
					else
					{
						if(contains)
							this.Dialog.undoEditButtons.Remove(this);
					}
				}
				this.isUndoEditButton = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the dialog button.
		/// </summary>
		public string Text
		{

			get
			{
				return (string)this.ButtonControl.Content;
			}

			set
			{
				// Storing into buttonText too means a later delete-list reset restores this
				// caption rather than the default.
				this.ButtonControl.Content = this.buttonText = (string)value;
				if (this.Dialog != null && Dialog.m_DialogForm != null)
					Dialog.m_DialogForm.ResetButtonWidths();
			}
		}

		/// <summary>
		/// Gets the type of the dialog button.
		/// </summary>
		public ButtonType Type
		{
			get
			{
				return this.ButtonKind;
			}
		}
	
		private ResourceManager rm;

		internal void OnOptionsClicked(object sender, EventArgs e)
		{
			// Dialog must be set, and ObteZoMode picks which family of dialog methods handles the
			// click.
			if (Dialog.ObteZoMode)
			{
				ObteZoOptions();
				return;
			}
			DialogOptions();
		}

		internal void OnIgnoreClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoIgnore();
				return;
			}
			DialogIgnore();
		}

		internal void OnIgnoreAllClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoIgnoreAll();
				return;
			}
			DialogIgnoreAll();
		}

		internal void OnChangeClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoChange();
				return;
			}
			DialogChange();
		}

		internal void OnChangeAllClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoChangeAll();
				return;
			}
			DialogChangeAll();
		}

		internal void OnAddClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoAdd();
				return;
			}
			DialogAdd();
		}

		internal void OnUndoEditClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoUndoEdit();
				return;
			}
			DialogUndoEdit();
		}

		internal void OnDeleteClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoDelete();
				return;
			}
			DialogDelete();
		}

		internal void OnUserClicked(object sender, EventArgs e)
		{
			if (Dialog.ObteZoMode)
			{
				ObteZoUser();
				return;
			}
			DialogUser();
		}

		internal void OnButtonRaised(object sender, EventArgs e)
		{
			// Passes this button and the dialog's StateManager to the checker's
			// DialogButtonClicked event.
			SpellChecker.RaiseDialogButtonClicked(new DialogButtonEventArgs(this, Dialog.StateManager));
		}

		internal void OnDialogFinished(object sender, EventArgs e)
		{
			// Options buttons never end the check.
			if (this.Type != ButtonType.Options)
			{
				this.Dialog.FinishCheck();
				this.Dialog.AfterFinishCheck();
				// The window closes only when it was not accepted, the dialog has neither parent
				// reference and CloseOnFinished is on.
				if (!this.DialogWindow.isAccepted &&
					this.Dialog.parentClass == null &&
					this.Dialog.parentParentClass == null &&
					this.Dialog.CloseOnFinished)
				{
					this.DialogWindow.Close();
				}
				// Cleared on every finish so the next finish starts from "not accepted".
				this.DialogWindow.isAccepted = false;
			}
		}

		private void ObteZoOptions()
		{
			// Example: a button whose kind was changed to Delete deletes even though it is wired
			// to Options. An UndoEdit kind falls through to the reset below.
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.ObteZo_btnOptions_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoIgnore()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.ObteZo_btnIgnore_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoIgnoreAll()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.ObteZo_btnIgnoreAll_Click();
				// Unlike plain Ignore, Ignore All also resets the selection and edited flag
				// afterwards.
				this.DialogWindow.ResetSelection();
				this.Dialog.m_Highlighter.IsWordEdited = false;
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoChange()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				// A word typed into the text area takes priority over the suggestion list. If the
				// user edited the text, the last valid selected text is the replacement even when
				// a suggestion is highlighted.
				if (this.Dialog.m_Highlighter.IsWordEdited)
				{
					this.Dialog.ObteZo_btnChange_Click(this.Dialog.m_SpellingView_LastValidSelectedText);
					this.DialogWindow.ResetSelection();
					this.Dialog.m_Highlighter.IsWordEdited = false;
					return;
				}
				if (this.DialogWindow.suggestionsListBox.SelectedItem != null)
				{
					// The suggestion path leaves the selection and edited flag as they are.
					this.Dialog.ObteZo_btnChange_Click(this.DialogWindow.suggestionsListBox.SelectedItem.ToString());
					return;
				}
				// Reached when nothing was edited and no suggestion is selected.
				throw new ArgumentException(rm.GetString("ERR_NO_SUGGESTION"));
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoChangeAll()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				if (this.Dialog.m_Highlighter.IsWordEdited)
				{
					// After an edited Change All, the dialog is refreshed and the change-all
					// completed, but the selection is not reset as in Change.
					this.Dialog.ObteZo_btnChangeAll_Click(this.Dialog.m_SpellingView_LastValidSelectedText);
					this.Dialog.RefreshAfterChangeAll();
					this.Dialog.CompleteChangeAll();
					this.Dialog.m_Highlighter.IsWordEdited = false;
					return;
				}
				if (this.DialogWindow.suggestionsListBox.SelectedItem != null)
				{
					// Only the edited path above calls RefreshAfterChangeAll and
					// CompleteChangeAll.
					this.Dialog.ObteZo_btnChangeAll_Click(this.DialogWindow.suggestionsListBox.SelectedItem.ToString());
					return;
				}
				throw new ArgumentException(rm.GetString("ERR_NO_SUGGESTION"));
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoAdd()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				// Adding also clears the edited flag. An UndoEdit kind does nothing at all here,
				// not even the reset.
				this.Dialog.ObteZo_btnAdd_Click();
				this.Dialog.m_Highlighter.IsWordEdited = false;
			}
		}

		private void ObteZoUndoEdit()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			// Every kind except Delete resets, so this handler ignores Options, Change and the
			// other kinds.
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoDelete()
		{
			// Inverse of the undo handler: every kind except UndoEdit deletes.
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.ObteZo_btnDelete_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void ObteZoUser()
		{
			// Only a Delete kind acts. Any other kind makes a user button click do nothing here.
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.ObteZo_btnDelete_Click();
			}
		}

		/// <summary>
		/// Same routing as ObteZoOptions, calling the Button_btn… methods instead.
		/// </summary>
		private void DialogOptions()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.Button_btnOptions_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogIgnore()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.Button_btnIgnore_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogIgnoreAll()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.Button_btnIgnoreAll_Click();
				this.DialogWindow.ResetSelection();
				this.Dialog.m_Highlighter.IsWordEdited = false;
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogChange()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				if (this.Dialog.m_Highlighter.IsWordEdited)
				{
					// Same precedence as ObteZoChange: an edited word wins over a selected
					// suggestion.
					this.Dialog.Button_btnChange_Click(this.Dialog.m_SpellingView_LastValidSelectedText);
					this.DialogWindow.ResetSelection();
					this.Dialog.m_Highlighter.IsWordEdited = false;
					return;
				}
				if (this.DialogWindow.suggestionsListBox.SelectedItem != null)
				{
					this.Dialog.Button_btnChange_Click(this.DialogWindow.suggestionsListBox.SelectedItem.ToString());
					return;
				}
				throw new ArgumentException(rm.GetString("ERR_NO_SUGGESTION"));
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogChangeAll()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				if (this.Dialog.m_Highlighter.IsWordEdited)
				{
					// Edited-word Change All refreshes and completes. The suggestion path below
					// does not.
					this.Dialog.Button_btnChangeAll_Click(this.Dialog.m_SpellingView_LastValidSelectedText);
					this.Dialog.RefreshAfterChangeAll();
					this.Dialog.CompleteChangeAll();
					this.Dialog.m_Highlighter.IsWordEdited = false;
					return;
				}
				if (this.DialogWindow.suggestionsListBox.SelectedItem != null)
				{
					this.Dialog.Button_btnChangeAll_Click(this.DialogWindow.suggestionsListBox.SelectedItem.ToString());
					return;
				}
				throw new ArgumentException(rm.GetString("ERR_NO_SUGGESTION"));
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogAdd()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				// UndoEdit kind skips both the add and the flag clear.
				this.Dialog.Button_btnAdd_Click();
				this.Dialog.m_Highlighter.IsWordEdited = false;
			}
		}

		private void DialogUndoEdit()
		{
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogDelete()
		{
			// Any kind but UndoEdit deletes.
			if (this.ButtonKind != ButtonType.UndoEdit)
			{
				this.Dialog.Button_btnDelete_Click();
				return;
			}
			this.DialogWindow.ResetSelection();
			this.Dialog.m_Highlighter.IsWordEdited = false;
		}

		private void DialogUser()
		{
			// Non-Delete kinds make this a no-op.
			if (this.ButtonKind == ButtonType.Delete)
			{
				this.Dialog.Button_btnDelete_Click();
			}
		}
	}
}
