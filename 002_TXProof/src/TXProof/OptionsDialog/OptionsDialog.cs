// shell: completed by issue 11
// Holds only the members the other 002 files reach, so that TXProof compiles before the dialog exists.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// The options dialog of a TXSpellChecker. // shell: completed by issue 11
	/// </summary>
	internal class OptionsDialog : Form
	{
		internal bool m_cancelDialogOpen;

		internal OptionsDialog(TXSpellChecker p_txsChecker, int[] p_rActiveTabs)
		{
			p_txsChecker.RaiseOptionsDialogOpening(new OptionsDialogOpeningEventArgs(this));
		}
	}

	/// <summary>
	/// Where and over which window a dialog opens. // shell: completed by issue 11
	/// </summary>
	public class ShowDialogSettings
	{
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
