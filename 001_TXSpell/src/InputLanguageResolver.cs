using System;
using System.Globalization;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Letter tables (keyboard rows) per language and the current keyboard input language.
	/// The suggestion engine takes its alphabet from the table of the dictionary language
	/// and weights letters lying side by side on the keyboard in use.
	/// </summary>
	internal class InputLanguageResolver
	{
		/// <summary>
		/// Table 0 is the fallback for languages not listed. Spaces only pad columns so letters
		/// line up with the keys below: in the German table 'ß' sits at column 10, above 'ü'.
		/// </summary>
		private static readonly string[][] m_rLetterTables = new string[][]
		{
			new string[] { "qwertyuiop", "asdfghjkl", "zxcvbnm" },
			new string[] { "          ß", "qwertzuiopü", "asdfghjklöä", "yxcvbnm" },
			new string[] { " é    è çà", "azertyuiop", "qsdfghjklmù", "wxcvbn" },
			new string[] { "йцукенгшщзхъ", "фывапролджэ", "ячсмитьбю" }
		};

		/// <summary>
		/// Entry 0 is never searched. Each code is two letters separated by spaces, so a two-letter
		/// probe matches only a whole code.
		/// </summary>
		private static readonly string[] m_rTableLanguages = new string[] { "", "de cs sk hu hr sl bs", "fr", "ru uk be" };

		private int m_iInputIndex = -1;

		/// <summary>Index of the letter table for a dictionary language; without one, for the TXSpell language setting.</summary>
		internal int GetLanguageIndex(string dictionaryLanguageTag, string languageSetting)
		{
			string tag = dictionaryLanguageTag;
			if (tag.Length == 0)
			{
				// A null setting or one beginning with "(" falls back to the current culture.
				tag = (languageSetting == null || languageSetting.StartsWith("(")) ? CultureInfo.CurrentCulture.Name : languageSetting;
			}
			return GetTableIndex(tag);
		}

		/// <summary>Sets the keyboard language whose neighbouring keys are weighted; ignored when it is not detected.</summary>
		internal void SetInputLanguage(bool detectInputLanguage, CultureInfo inputLanguage)
		{
			// -1 means no keyboard table, so the language table is used.
			m_iInputIndex = (detectInputLanguage && inputLanguage != null && inputLanguage.Name.Length > 0) ? GetTableIndex(inputLanguage.Name) : -1;
		}

		/// <summary>The letters of a table.</summary>
		internal string GetLetters(int languageIndex)
		{
			return string.Concat(m_rLetterTables[languageIndex]).Replace(" ", "");
		}

		/// <summary>Whether two letters lie side by side on the keyboard in use (else on the table of the language).</summary>
		internal bool IsNeighbour(int languageIndex, char a, char b)
		{
			string[] table = m_iInputIndex >= 0 ? m_rLetterTables[m_iInputIndex] : m_rLetterTables[languageIndex];
			int rowA, colA, rowB, colB;
			// If either letter is missing from the keyboard table, both are looked up in the
			// language table instead.
			if (!Find(table, a, out rowA, out colA) || !Find(table, b, out rowB, out colB))
			{
				table = m_rLetterTables[languageIndex];
				if (!Find(table, a, out rowA, out colA) || !Find(table, b, out rowB, out colB))
				{
					return false;
				}
			}
			// Adjacent includes diagonals and the letter itself; columns are compared by index,
			// e.g. 'q' (0,0) and 's' (1,1) are neighbours.
			return Math.Abs(rowA - rowB) <= 1 && Math.Abs(colA - colB) <= 1;
		}

		private static bool Find(string[] table, char c, out int row, out int col)
		{
			c = char.ToLower(c);
			for (row = 0; row < table.Length; row++)
			{
				// Spaces are padding and never match.
				if (c != ' ' && (col = table[row].IndexOf(c)) >= 0)
				{
					return true;
				}
			}
			col = -1;
			return false;
		}

		private static int GetTableIndex(string tag)
		{
			// Example: "ru-RU" gives 3, "en-US" gives 0.
			string lang = tag.Length >= 2 ? tag.Substring(0, 2).ToLower() : "";
			for (int i = 1; i < m_rTableLanguages.Length && lang.Length == 2; i++)
			{
				if (m_rTableLanguages[i].Contains(lang))
				{
					return i;
				}
			}
			return 0;
		}
	}
}
