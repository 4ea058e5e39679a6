using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace NorvoZo.WPF.Proofing
{
	#region EventArgs Class
	/// <summary>
	/// The event arguments for the MenuItemClicked event.
	/// </summary>
	/// <seealso cref="TXSpellChecker.MenuItemClicked">TXSpellChecker event: MenuItemClicked</seealso>
	public sealed class MenuItemClickedEventArgs : EventArgs
	{
		private MenuItem m_txMenuItem;
		
		/// <summary>
		/// The clicked MenuItem is handed on as the same WPF object, not a copy.
		/// </summary>
		internal MenuItemClickedEventArgs(MenuItem txMenuItem)
		{
			this.m_txMenuItem = txMenuItem;
		}

		/// <summary>
		/// The parameters of the MenuItem that was clicked.
		/// </summary>
		public MenuItem MenuItem
		{
			get { return this.m_txMenuItem; }
		}
	}

	#region DialogButtonEventArgs Class
	/// <summary>
	/// The event arguments for the DialogButtonClicked event.
	/// <seealso cref="TXSpellChecker.DialogButtonClicked">TXSpellChecker event: DialogButtonClicked</seealso>
	/// </summary>
	public sealed class DialogButtonEventArgs : EventArgs
	{
		private DialogButton m_txSpellDialogButton;
		private SpellCheckDialogStateManager m_stateManager;
		
		/// <summary>
		/// Handlers receive the dialog's live state manager together with the button that was
		/// clicked.
		/// </summary>
		internal DialogButtonEventArgs(DialogButton txSpellButton, SpellCheckDialogStateManager stateManager)
		{
			this.m_txSpellDialogButton = txSpellButton;
			this.m_stateManager = stateManager;
		}

		/// <summary>
		/// Represents the parameters of the DialogButtonClicked that was clicked.
		/// </summary>
		public DialogButton DialogButton
		{
			get { return this.m_txSpellDialogButton; }
		}

		/// <summary>
		/// Represents the state manager of the SpellCheckDialog.
		/// </summary>
		/// <seealso cref="SpellCheckDialogStateManager">SpellCheckDialog auxiliary: SpellCheckDialogStateManager</seealso>
		public SpellCheckDialogStateManager StateManager
		{
			get {return this.m_stateManager;}
		}
	}
	#endregion

	#region SpellCheckDialogOpeningEventArgs Class
	/// <summary>
	/// The event arguments for the SpellCheckDialogOpening event.
	/// </summary>
	/// <seealso cref="TXSpellChecker.SpellCheckDialogOpening">TXSpellChecker event: SpellCheckDialogOpening</seealso>
	public sealed class SpellCheckDialogOpeningEventArgs : EventArgs
	{
		private SpellCheckDialogStateManager m_stateManager;

		internal SpellCheckDialogOpeningEventArgs(SpellCheckDialogStateManager stateManager)
		{
			this.m_stateManager = stateManager;
		}

		/// <summary>
		/// Represents the state manager of the SpellCheckDialog.
		/// </summary>
		/// <seealso cref="SpellCheckDialogStateManager">SpellCheckDialog auxiliary: SpellCheckDialogStateManager</seealso>
		public SpellCheckDialogStateManager StateManager
		{
			get { return this.m_stateManager; }
		}
	}
	#endregion

	#region OptionsDialogOpeningEventArgs Class
	/// <summary>
	/// The event arguments for the OptionsDialogOpening event.
	/// </summary>
	/// <seealso cref="TXSpellChecker.OptionsDialogOpening">TXSpellChecker event: OptionsDialogOpening</seealso>
	public sealed class OptionsDialogOpeningEventArgs : EventArgs
	{
		private bool m_cancel;
		private global::App.SpellCheckUi.OptionsDialog m_optionsDialog;

		/// <summary>
		/// Only this assembly can create these arguments. The dialog passed in is the one that
		/// Cancel updates.
		/// </summary>
		internal OptionsDialogOpeningEventArgs(global::App.SpellCheckUi.OptionsDialog optionsDialog)
		{
			this.m_optionsDialog = optionsDialog;
		}

		/// <summary>
		/// Specifies whether or not the OptionsDialog can be opened. Set to true to prevent the dialog from opening or false to allow the dialog to open.<br></br>
		/// <example>
		///     This example disallows opening the OptionsDialog in the OptionsDialogOpening event handler.
		///     <code lang="VB">
		///         Private Sub TXSpellChecker1_OptionsDialogOpening(ByVal sender As Object, ByVal e As NorvoZo.WPF.Proofing.OptionsDialogOpeningEventArgs) Handles TXSpellChecker1.OptionsDialogOpening
		///             e.Cancel = True
		///         End Sub
		///     </code>
		///     <code lang="C#">
		///         private void TXSpellChecker1_OptionsDialogOpening(object sender, NorvoZo.WPF.Proofing.OptionsDialogOpeningEventArgs e)
		///         {
		///         	e.Cancel = true;
		///         }
		///     </code>
		/// </example></summary>
		public bool Cancel
		{
			get { return this.m_cancel; }
			set
			{
				// The field only backs the getter. It starts false, so the dialog opens unless a
				// handler sets Cancel to true.
				this.m_cancel = value;
				// The value must also reach the dialog, because the dialog reads its own Cancelled
				// flag, not this object. Handlers that change Cancel therefore steer the dialog
				// directly.
				this.m_optionsDialog.Cancelled = value;
			}
		}
	}
	#endregion

	#region SpellCheckDialogClosingEventArgs Class
	/// <summary>
	/// The event arguments for the SpellCheckDialogClosing event.
	/// </summary>
	/// <seealso cref="TXSpellChecker.SpellCheckDialogClosing">TXSpellChecker event: SpellCheckDialogClosing</seealso>
	public sealed class SpellCheckDialogClosingEventArgs : EventArgs
	{
		private SpellCheckDialogStateManager m_stateManager;
		private CancelEventArgs m_cancel;

		/// <summary>
		/// Both arguments are kept as given. The state manager is the dialog's own, not a snapshot.
		/// </summary>
		internal SpellCheckDialogClosingEventArgs(SpellCheckDialogStateManager stateManager, CancelEventArgs e)
		{
			// This keeps the caller's CancelEventArgs by reference. If it were replaced with a
			// copy, setting Cancel could no longer stop the dialog from closing.
			this.m_cancel = e;
			this.m_stateManager = stateManager;
		}

		/// <summary>
		/// Specifies whether or not the SpellCheckDialog can be closed. Set to true to prevent the dialog from closing or false to allow the dialog to close.<br></br>
		/// <example>
		///     This example disallows closing the SpellCheckDialog in the SpellCheckDialogClosing event handler.
		///     <code lang="VB">
		///         Private Sub TXSpellChecker1_SpellCheckDialogClosing(ByVal sender As Object, ByVal e As NorvoZo.WPF.Proofing.SpellCheckDialogClosingEventArgs) Handles TXSpellChecker1.SpellCheckDialogClosing
		///             e.Cancel = True
		///         End Sub
		///     </code>
		///     <code lang="C#">
		///         private void TXSpellChecker1_SpellCheckDialogClosing(object sender, NorvoZo.WPF.Proofing.SpellCheckDialogClosingEventArgs e)
		///         {
		///         	e.Cancel = true;
		///         }
		///     </code>
		/// </example></summary>
		public bool Cancel
		{
			// Cancel keeps no copy of its own. It reads and writes the CancelEventArgs given to
			// the constructor, so whoever raised the event sees a handler's choice on that same
			// object once the handler returns.
			get	{ return this.m_cancel.Cancel; }
			set { this.m_cancel.Cancel = value; }
		}

		/// <summary>
		/// Represents the state manager of the SpellCheckDialog.
		/// </summary>
		/// <seealso cref="SpellCheckDialogStateManager">SpellCheckDialog auxiliary: SpellCheckDialogStateManager</seealso>
		public SpellCheckDialogStateManager StateManager
		{
			get { return this.m_stateManager; }
		}
	}
	#endregion
	#endregion EventArgs Class
}
