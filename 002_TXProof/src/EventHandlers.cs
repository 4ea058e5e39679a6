using System;
using System.Windows.Forms;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// The OptionsDialogOpening event handler used by the <see cref="TXSpell"/> object.
	/// </summary>
	/// <param name="sender">
	/// The sender object.
	/// </param>
	/// <param name="e">
	/// <see cref="OptionsDialogOpeningEventArgs"/> containing the event data.
	/// </param>
	public delegate void OptionsDialogOpeningHandler(object sender, OptionsDialogOpeningEventArgs e);

	/// <summary>
	/// Provides data for the
	/// <see cref="TXSpell.OptionsDialogOpening">OptionsDialogOpening</see> event.
	/// </summary>
	public sealed class OptionsDialogOpeningEventArgs : EventArgs
	{
		bool m_bCancel;
		OptionsDialog m_optionsDialog;

		/// <summary>
		/// optionsDialog must be non-null, because the Cancel setter writes to it.
		/// </summary>
		internal OptionsDialogOpeningEventArgs(OptionsDialog optionsDialog)
		{
			m_optionsDialog = optionsDialog;
		}

		/// <summary>
		/// Gets a boolean value which determines whether or not
		/// the <see cref="TXSpell.OptionsDialog"/> gets opened.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return m_bCancel;
			}
			set
			{
				m_bCancel = value;
				// Also passes the value straight to the dialog, so the flag it checks changes
				// immediately. The getter reads only the local copy.
				m_optionsDialog.m_cancelDialogOpen = value;
			}
		}
	}



	/// <summary>
	/// The MenuItemClicked event handler used by the <see cref="TXSpell"/> object.
	/// </summary>
	/// <param name="sender">
	/// The sender object.
	/// </param>
	/// <param name="e">
	/// <see cref="MenuItemClickedEventArgs"/> containing the event data.
	/// </param>
	public delegate void MenuItemClickedHandler(object sender, MenuItemClickedEventArgs e);



	/// <summary>
	/// The SpellCheckDialogClosing event handler used by the <see cref="TXSpell"/> object.
	/// </summary>
	/// <param name="sender">
	/// The sender object.
	/// </param>
	/// <param name="e">
	/// <see cref="SpellCheckDialogClosingEventArgs"/> containing the event data.
	/// </param>
	public delegate void SpellCheckDialogClosingHandler(object sender, SpellCheckDialogClosingEventArgs e);

	/// <summary>
	/// Provides data for the
	/// <see cref="SpellCheckDialogClosingHandler">SpellCheckDialogClosing</see> event of the
	/// <see cref="TXSpell"/> object.
	/// </summary>
	public sealed class SpellCheckDialogClosingEventArgs : EventArgs
	{
		#region Members
		SpellCheckDialogStateManager m_stateManager;
		FormClosingEventArgs m_txFormClosingEventArgs;
		#endregion

		#region Constructors
		/// <summary>
		/// Keeps a reference to the form's own closing arguments, so Cancel and CloseReason read
		/// and write that object directly.
		/// </summary>
		internal SpellCheckDialogClosingEventArgs(SpellCheckDialogStateManager stateManager, FormClosingEventArgs e)
		{
			m_txFormClosingEventArgs = e;

			m_stateManager = stateManager;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a boolean value which determines whether or not to cancel the closing
		/// of the <see cref="TXSpell.SpellCheckDialog"/>. If set to true, the dialog won't be closed.
		/// </summary>
		public bool Cancel
		{
			get
			{
				// There is no separate field, so this reflects whatever any other handler of the
				// same FormClosing event has set.
				return m_txFormClosingEventArgs.Cancel;
			}
			set
			{
				// Setting true here stops the form from closing. Setting false can undo an earlier
				// handler's cancel.
				m_txFormClosingEventArgs.Cancel = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.CloseReason"/> object which indicates the reason
		/// why the <see cref="TXSpell"/> object is about to close.
		/// </summary>
		public CloseReason CloseReason
		{
			get
			{
				return m_txFormClosingEventArgs.CloseReason;
			}
		}

		/// <summary>
		/// Gets the <see cref="SpellCheckDialogStateManager"/>
		/// of the spell check dialog.
		/// </summary>
		public SpellCheckDialogStateManager StateManager
		{
			get
			{
				return m_stateManager;
			}
		}
		#endregion
	}



	/// <summary>
	/// The SpellCheckDialogOpening event handler used by the <see cref="TXSpell"/> object.
	/// </summary>
	/// <param name="sender">
	/// The sender object.
	/// </param>
	/// <param name="e">
	/// <see cref="SpellCheckDialogOpeningEventArgs"/> containing the event data.
	/// </param>
	public delegate void SpellCheckDialogOpeningHandler(object sender, SpellCheckDialogOpeningEventArgs e);

	/// <summary>
	/// Provides data for the
	/// <see cref="SpellCheckDialogOpeningHandler">SpellCheckDialogOpening</see> event.
	/// </summary>
	public sealed class SpellCheckDialogOpeningEventArgs : EventArgs
	{
		#region Members
		SpellCheckDialogStateManager m_stateManager;
		#endregion

		#region Constructors
		internal SpellCheckDialogOpeningEventArgs(
			SpellCheckDialogStateManager stateManager)
		{
			// Handed through unchanged. The same manager is seen by every handler of the event.
			m_stateManager = stateManager;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the <see cref="SpellCheckDialogStateManager"/>
		/// of the spell check dialog.
		/// </summary>
		public SpellCheckDialogStateManager StateManager
		{
			get
			{
				return m_stateManager;
			}
		}
		#endregion
	}



	/// <summary>
	/// The DialogButton event handler used by the <see cref="TXSpell"/> object.
	/// </summary>
	/// <param name="sender">
	/// The sender object.
	/// </param>
	/// <param name="e">
	/// <see cref="DialogButtonEventArgs"/> containing the event data.
	/// </param>
	public delegate void DialogButtonHandler(object sender, DialogButtonEventArgs e);
}
