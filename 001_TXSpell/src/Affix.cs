using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// A prefix or suffix class of an OpenOffice affix file (PFX/SFX).
	/// </summary>
	internal class Affix
	{
		/// <summary>The flag of the class.</summary>
		internal string m_eFlag;

		/// <summary>The rules of the class: {characters to strip, characters to append[/flags], condition}.</summary>
		internal string[][] m_rstrAffix = new string[0][];
	}
}
