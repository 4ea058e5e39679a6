using System;

namespace LanguageDetection
{
	/// <summary>
	/// The affix rules at one node of the affix trie that strip the same characters from the stem.
	/// </summary>
	internal class AffixGroup
	{
		/// <summary>Characters the rules remove from the stem.</summary>
		internal String Strip = "";

		/// <summary>Characters the rules add to the stem.</summary>
		internal String Append = "";

		/// <summary>The rules of the group.</summary>
		internal AffixNodePair[] Rules = new AffixNodePair[0];
	}
}
