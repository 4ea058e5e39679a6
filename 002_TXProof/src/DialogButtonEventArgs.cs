using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Provides data for the
	/// <see cref="DialogButtonHandler">DialogButton</see> event.
	/// </summary>
	public sealed class DialogButtonEventArgs : EventArgs
	{
		#region Members
		DialogButton m_txSpellButton;
		SpellCheckDialogStateManager m_stateManager;
		#endregion

		#region Constructors
		/// <summary>
		/// Only this assembly creates instances. Both values are stored as passed, without checks,
		/// and no setter exists, so every handler sees the same button and state manager.
		/// </summary>
		internal DialogButtonEventArgs(
			DialogButton txSpellButton,
			SpellCheckDialogStateManager stateManager)
		{
			m_txSpellButton = txSpellButton;
			m_stateManager = stateManager;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the <see cref="DialogButton"/> with which the user clicked.
		/// </summary>
		public DialogButton DialogButton
		{
			get
			{
				return m_txSpellButton;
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
}
