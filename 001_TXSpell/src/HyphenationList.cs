#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using LanguageDetection;

#endregion

namespace NorvoZo.Proofing
{
	/// <summary>A hyphenation list: a pattern file such as hyph_de_DE.dic.</summary>
	public sealed class HyphenationList
	{
		#region Global declarations

		internal TrieNode patternTree = null;
		internal string[] patternLines = null;
		internal string patternFilePath = "";
		internal bool isSelectedAsDefault = false;
		internal bool m_bHyphenateUppercase = true;
		internal bool m_bCompound = false;
		internal List<HyphenationPattern> m_objCommonHyphenationList = new List<HyphenationPattern>();

		private string m_strName = "";
		private CultureInfo m_ciLanguage = null;
		/// <summary>
		/// Defaults: at least two characters on each side of a hyphenation point and one syllable
		/// on each side of a compound point.
		/// </summary>
		private int m_iMinCharsAtWordBegin = 2;
		private int m_iMinCharsAtWordEnd = 2;
		private int m_iMinSyllablesBeforeCompoundHyphenationPoint = 1;
		private int m_iMinSyllablesAfterCompoundHyphenationPoint = 1;

		#endregion

		#region Properties

		/// <summary>Gets the file name of the hyphenation list.</summary>
		public string Name
		{
			get { return m_strName; }
		}

		/// <summary>Gets the language of the hyphenation list, taken from its file name.</summary>
		public CultureInfo Language
		{
			get { return m_ciLanguage; }
		}

		/// <summary>Gets a flag that indicates whether the hyphenation list is selected
		/// as default or not.</summary>
		public bool IsSelectedAsDefault
		{
			get { return isSelectedAsDefault; }
		}

		/// <summary>Gets or sets a flag if words written in capital letters only are hyphenated.</summary>
		public bool HyphenateCapitalizedWords
		{
			get { return m_bHyphenateUppercase; }
			set { m_bHyphenateUppercase = value; }
		}

		/// <summary>Gets or sets a flag if compound words are hyphenated at their junctions only.</summary>
		public bool UseOnlyCompoundHyphenationPoints
		{
			get { return m_bCompound; }
			set { m_bCompound = value; }
		}

		/// <summary>Gets or sets the minimum number of characters before a hyphenation point.</summary>
		public int MinCharsAtWordBegin
		{
			get { return m_iMinCharsAtWordBegin; }
			set { m_iMinCharsAtWordBegin = value; }
		}

		/// <summary>Gets or sets the minimum number of characters after a hyphenation point.</summary>
		public int MinCharsAtWordEnd
		{
			get { return m_iMinCharsAtWordEnd; }
			set { m_iMinCharsAtWordEnd = value; }
		}

		/// <summary>Gets or sets the minimum number of syllables before a compound hyphenation point.</summary>
		public int MinSyllablesBeforeCompoundHyphenationPoint
		{
			get { return m_iMinSyllablesBeforeCompoundHyphenationPoint; }
			set { m_iMinSyllablesBeforeCompoundHyphenationPoint = value; }
		}

		/// <summary>Gets or sets the minimum number of syllables after a compound hyphenation point.</summary>
		public int MinSyllablesAfterCompoundHyphenationPoint
		{
			get { return m_iMinSyllablesAfterCompoundHyphenationPoint; }
			set { m_iMinSyllablesAfterCompoundHyphenationPoint = value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a hyphenation list from a pattern file name such as hyph_de_DE.dic.
		/// A name without a folder is looked up in the hyphenation lists folder.
		/// </summary>
		public HyphenationList(string fileName)
		{
			// Name keeps only the file name; patternFilePath keeps the argument as given until
			// HyphenationListCollection.Add places a bare name in the folder.
			m_strName = Path.GetFileName(fileName);
			m_ciLanguage = GetLanguage(m_strName);
			patternFilePath = fileName;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the culture of a file name hyph_ll.dic, hyph_ll_CC.dic or hyph_ll_Script_CC.dic, or null.
		/// </summary>
		internal static CultureInfo GetLanguage(string fileName)
		{
			// Example: "hyph_de_DE" gives de-DE, "hyph_sr_Latn_RS" gives sr-RS (the middle part is
			// skipped), "hyph_de" gives de, "hyph" gives null.
			string[] astrParts = Path.GetFileNameWithoutExtension(fileName).Split('_');
			if (astrParts.Length < 2)
				return null;

			try
			{
				return new CultureInfo(astrParts.Length > 2 ? astrParts[1] + "-" + astrParts[astrParts.Length - 1] : astrParts[1]);
			}
			catch (ArgumentException)
			{
				// When the combined name is not a known culture, the language part alone is tried.
				try
				{
					return new CultureInfo(astrParts[1]);
				}
				catch (ArgumentException)
				{
					return null;
				}
			}
		}

		public override string ToString()
		{
			return m_strName;
		}

		#endregion
	}
}
