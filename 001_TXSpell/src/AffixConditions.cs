using System;
using System.Text.RegularExpressions;

namespace NorvoZo.Proofing
{
	using LanguageDetection;

	/// <summary>
	/// The settings of an OpenOffice affix file and the patterns derived from them.
	/// </summary>
	internal class AffixConditions
	{
		#region Affix file

		/// <summary>
		/// Empty arrays, not null, so an affix file with no PFX or SFX lines leaves nothing to
		/// check for null.
		/// </summary>
		internal Affix[] m_rafxPrefixes = new Affix[0];
		internal Affix[] m_rafxSuffixes = new Affix[0];

		internal FlagMode m_eFlagMode = FlagMode.Char;
		internal bool m_bUseFlagAF = false;
		internal string[] m_rAFFlags = new string[0];
		internal string[] m_rstrAffFlags = new string[0];
		internal string[] m_rstrAffixCharactersFromAF = new string[0];

		internal bool m_bForcedUTF8 = false;
		internal bool m_bIsSlovakian = false;

		internal string m_strAlphabetSpecialCharacters = "";
		internal string m_strBreakChar = "-";

		internal string m_strCompoundBegin = "";
		internal string m_strCompoundEnd = "";
		internal string m_strCompoundFlag = "";
		internal string m_strCompoundLast = "";
		internal string m_strCompoundMiddle = "";
		internal string m_strCompoundPermit = "";
		internal string m_strCompoundForbid = "";
		internal string m_strOnlyInCompound = "";
		internal string m_strNeedaffix = "";
		internal string m_strCircumfix = "";

		internal int m_iMinCompoundLength = 3;
		internal int m_iCompoundmax = 0;

		/// <summary>
		/// Parallel arrays: the string at index i of ReplaceFrom is replaced by the string at the
		/// same index of ReplaceTo.
		/// </summary>
		internal string[] m_rstrStringFromICONVToSearch = new string[0];
		internal string[] m_rstrStringFromICONVToReplaceWith = new string[0];
		internal string[] m_rstrREPKeysToSearch = new string[0];
		internal string[] m_rstrReplacementsToREPPairs = new string[0];

		internal Regex m_regConditionsRegex = null;
		/// <summary>
		/// Until a pattern is derived from the affix file, a word is any run of letters, digits or
		/// underscores (\w in .NET covers Unicode letters).
		/// </summary>
		internal Regex m_regAlphabetRegex = new Regex(@"[\w]+");

		#endregion

		#region Properties

		/// <summary>Finds the words of a text.</summary>
		internal Regex WordPattern
		{
			get { return m_regAlphabetRegex; }
		}

		/// <summary>The source of <see cref="WordPattern"/>.</summary>
		internal string regularExpression
		{
			// Read from the regex on every call, so assigning m_regAlphabetRegex changes this
			// value too.
			get { return m_regAlphabetRegex.ToString(); }
		}

		/// <summary>Characters at which a word may be split into words that are checked on their own (BREAK).</summary>
		internal string BreakChars
		{
			get { return m_strBreakChar; }
		}

		/// <summary>The break characters, as combined over several dictionaries.</summary>
		internal string propertyConditions
		{
			// Same field as BreakChars.
			get { return m_strBreakChar; }
		}

		/// <summary>Input conversion (ICONV): strings to replace.</summary>
		internal string[] ReplaceFrom
		{
			get { return m_rstrStringFromICONVToSearch; }
		}

		/// <summary>Input conversion (ICONV): replacements.</summary>
		internal string[] ReplaceTo
		{
			get { return m_rstrStringFromICONVToReplaceWith; }
		}

		/// <summary>Minimum length of a part of a compound word (COMPOUNDMIN).</summary>
		internal int MinWordLength
		{
			get { return m_iMinCompoundLength; }
		}

		#endregion
	}
}
