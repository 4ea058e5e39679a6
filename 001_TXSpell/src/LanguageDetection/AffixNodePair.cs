using System;

namespace LanguageDetection
{
	/// <summary>
	/// One prefix or suffix rule in the affix trie.
	/// </summary>
	internal class AffixNodePair
	{
		/// <summary>Flag of the affix class the rule belongs to.</summary>
		internal String Key = "";

		/// <summary>[0] characters to strip, [1] characters to append, [2] condition.</summary>
		internal String[] Parts = new String[] { "", "", "" };

		/// <summary>Continuation flags of the rule.</summary>
		internal String AllowedKeys = "";

		/// <summary>Whether each character of the affix is upper case.</summary>
		internal Boolean[] CaseMask = new Boolean[0];

		/// <summary>Circumfix, compound begin, end, flag, forbid, last, middle, permit, needaffix, only in compound.</summary>
		internal Boolean[] Options = new Boolean[10];
	}
}
