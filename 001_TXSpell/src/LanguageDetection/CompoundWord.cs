using System;

namespace LanguageDetection
{
	/// <summary>
	/// The result of a word analysis: the parts the word has been recognized as.
	/// </summary>
	internal class CompoundWord
	{
		/// <summary>The recognized parts; empty if the word is not recognized.</summary>
		internal WordPart[] Parts = new WordPart[0];

		/// <summary>The number of characters of the word covered by the parts.</summary>
		internal int CoveredLength = 0;

		/// <summary>The texts of the parts, one after the other.</summary>
		internal string m_strText = "";

		/// <summary>The lengths of the parts of a learned compound word.</summary>
		internal int[] Indices = null;

		/// <summary>The recognized parts.</summary>
		internal WordPart[] Segments
		{
			// Returns the Parts array itself, not a copy, so changes made through either name are
			// seen by both.
			get { return Parts; }
		}
	}
}
