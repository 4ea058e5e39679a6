using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Provides data for the
	/// <see cref="MenuItemClickedHandler">MenuItemClicked</see> event.
	/// </summary>
	public sealed class MenuItemClickedEventArgs : EventArgs
	{
		#region Members
		private MenuItem m_txMenuItem;
		#endregion

		#region Constructors
		/// <summary>
		/// Only this assembly creates instances; the item is stored as passed, unchecked, and
		/// cannot be replaced afterward.
		/// </summary>
		internal MenuItemClickedEventArgs(MenuItem txMenuItem)
		{
			m_txMenuItem = txMenuItem;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the <see cref="MenuItem"/> in the
		/// context menu that just got clicked.
		/// </summary>
		public MenuItem MenuItem
		{
			get
			{
				return m_txMenuItem;
			}
		}
		#endregion
	}
}
