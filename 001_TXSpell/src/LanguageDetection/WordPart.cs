using System;

namespace LanguageDetection
{
	/// <summary>
	/// A recognized part of a word with the affix rules it has been recognized with.
	/// </summary>
	internal class WordPart
	{
		/// <summary>The text of the part as it stands in the word.</summary>
		internal string Text = "";

		/// <summary>The prefix rule, or null.</summary>
		internal AffixNodePair PrefixRule = null;

		/// <summary>The suffix rule, or null.</summary>
		internal AffixNodePair SuffixRule = null;

		/// <summary>The dictionary entry options the part has been accepted with.</summary>
		internal ConditionsPair Capability = null;
	}
}
