using System;
using Microsoft.Win32;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Helper members used by the Windows Forms component and dialogs (TXProof).
	/// </summary>
	internal static partial class Helper
	{
		/// <summary>
		/// Gets the registry key of the installed product (its default value holds the installation directory), or null.
		/// </summary>
		internal static RegistryKey GetRegistryKey()
		{
			// Null when the key does not exist. The caller owns the returned key and must dispose
			// it.
			return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\NorvoZo\TXSpell");
		}

		/// <summary>
		/// Scales a size in pixels by a DPI scale factor.
		/// </summary>
		internal static int AwareOfDPI(int p_iPixels, float p_fDpiScale)
		{
			// Math.Round rounds halves to even: 10 px at 1.25 gives 12.5, which becomes 12.
			return (int)Math.Round(p_iPixels * p_fDpiScale);
		}
	}
}
