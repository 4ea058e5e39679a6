using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using LanguageDetection;

namespace NorvoZo.Proofing
{
	internal static partial class Helper
	{
		#region Global declarations

		/// <summary>Whether the host of the component is WPF (null: no component).</summary>
		internal static bool? m_bIsWPF = null;

		#endregion

		#region Arrays

		/// <summary>
		/// Appends by copying into an array one longer, so each call copies the whole array; a null
		/// array counts as empty. Example: 3 affixes in, 4 out, with the new one at index 3.
		/// </summary>
		internal static Affix[] AddNewAffix(Affix[] p_rafxAffixes, Affix p_afxAffix)
		{
			Affix[] rafxNew = new Affix[(p_rafxAffixes == null ? 0 : p_rafxAffixes.Length) + 1];
			if (p_rafxAffixes != null)
				p_rafxAffixes.CopyTo(rafxNew, 0);
			rafxNew[rafxNew.Length - 1] = p_afxAffix;
			return rafxNew;
		}

		internal static string[] AddNewString(string[] p_rstrStrings, string p_strString)
		{
			string[] rstrNew = new string[(p_rstrStrings == null ? 0 : p_rstrStrings.Length) + 1];
			if (p_rstrStrings != null)
				p_rstrStrings.CopyTo(rstrNew, 0);
			rstrNew[rstrNew.Length - 1] = p_strString;
			return rstrNew;
		}

		/// <summary>
		/// REP keys are kept in a plain string array; this is the same append as AddNewString.
		/// </summary>
		internal static string[] AddNewREPKey(string[] p_rstrKeys, string p_strKey)
		{
			return AddNewString(p_rstrKeys, p_strKey);
		}

		internal static bool[] AddNewBool(bool[] p_rbValues, bool p_bValue)
		{
			bool[] rbNew = new bool[(p_rbValues == null ? 0 : p_rbValues.Length) + 1];
			if (p_rbValues != null)
				p_rbValues.CopyTo(rbNew, 0);
			rbNew[rbNew.Length - 1] = p_bValue;
			return rbNew;
		}

		/// <summary>
		/// A null or empty array gives a new empty array, never null.
		/// </summary>
		internal static bool[] RemoveLastBool(bool[] p_rbValues)
		{
			if (p_rbValues == null || p_rbValues.Length == 0)
				return new bool[0];
			bool[] rbNew = new bool[p_rbValues.Length - 1];
			Array.Copy(p_rbValues, rbNew, rbNew.Length);
			return rbNew;
		}

		internal static int GetIndex(string[] p_rstrStrings, string p_strString)
		{
			// Array.IndexOf compares with string equality, so the match is ordinal and
			// case-sensitive; a null array gives -1.
			return p_rstrStrings == null ? -1 : Array.IndexOf(p_rstrStrings, p_strString);
		}

		#endregion

		#region Patterns

		/// <summary>
		/// Creates a regex that finds words made of the characters of the affix rules and the word characters.
		/// </summary>
		internal static Regex CreateRegex(AffixConditions p_cndConditions)
		{
			string strAlphabet = "";
			foreach (Affix[] rafxAffixes in new Affix[][] { p_cndConditions.m_rafxPrefixes, p_cndConditions.m_rafxSuffixes })
			{
				foreach (Affix afxAffix in rafxAffixes)
				{
					foreach (string[] rstrRule in afxAffix.m_rstrAffix)
					{
						if (rstrRule == null)
							continue;
						// Only rule[0] and the part of rule[1] before '/' add letters, each kept
						// once. Example: rules {"e","en/X"} and {"","s"} give the alphabet "ens".
						string strChars = rstrRule[0] + rstrRule[1].Split('/')[0];
						foreach (char c in strChars)
						{
							if (strAlphabet.IndexOf(c) == -1)
								strAlphabet += c;
						}
					}
				}
			}
			// With no letters from the rules, \w stands for the alphabet; the special characters
			// are always added. Example: alphabet "ab" and special "-" give "[ab\-]+".
			return CreateRegex("[" + (strAlphabet.Length == 0 ? @"\w" : HandleMetacharacters(strAlphabet)) +
				HandleMetacharacters(p_cndConditions.m_strAlphabetSpecialCharacters) + "]+");
		}

		/// <summary>
		/// Creates a regex from a pattern; an empty pattern gives a regex that finds words.
		/// </summary>
		internal static Regex CreateRegex(string p_strPattern)
		{
			return new Regex(string.IsNullOrEmpty(p_strPattern) ? @"[\w]+" : p_strPattern);
		}

		/// <summary>
		/// Escapes the characters that have a meaning inside a regex character class.
		/// </summary>
		internal static string HandleMetacharacters(string p_strCharacters)
		{
			string strResult = "";
			foreach (char c in p_strCharacters)
			{
				// Only characters that are special inside [...] are escaped, because the result is
				// always placed in a character class. Example: "a-z]" becomes "a\-z\]".
				if (c == '\\' || c == ']' || c == '[' || c == '^' || c == '-')
					strResult += "\\";
				strResult += c;
			}
			return strResult;
		}

		/// <summary>
		/// Combines the word patterns ("[...]+") or the break characters of two dictionaries,
		/// so that the result accepts what either of them accepts.
		/// </summary>
		internal static string CreateLogicalDisjunction(string p_strFirst, string p_strSecond)
		{
			if (string.IsNullOrEmpty(p_strFirst))
				return p_strSecond ?? "";
			if (string.IsNullOrEmpty(p_strSecond) || p_strFirst == p_strSecond)
				return p_strFirst;
			// Two classes are merged by dropping "]+" of the first and "[" of the second: "[ab]+"
			// and "[bc]+" give "[abbc]+"; a repeated character is allowed in a class.
			if (p_strFirst.StartsWith("[") && p_strFirst.EndsWith("]+") && p_strSecond.StartsWith("[") && p_strSecond.EndsWith("]+"))
				return p_strFirst.Substring(0, p_strFirst.Length - 2) + p_strSecond.Substring(1);
			// Otherwise the strings are taken as character sets: "-'" and "'." give "-'.".
			string strResult = p_strFirst;
			foreach (char c in p_strSecond)
			{
				if (strResult.IndexOf(c) == -1)
					strResult += c;
			}
			return strResult;
		}

		#endregion

		#region Tries

		/// <summary>
		/// Gets the child of a trie node for a character (the keys are stored in lower case).
		/// </summary>
		internal static Node GetChildNode(Node p_ndNode, char p_cKey)
		{
			int iIndex;
			return GetChildNode(p_ndNode, p_cKey, out iIndex);
		}

		/// <summary>
		/// Gets the child of a trie node for a character and its index (-1 if there is none).
		/// </summary>
		internal static Node GetChildNode(Node p_ndNode, char p_cKey, out int p_iIndex)
		{
			p_iIndex = -1;
			if (p_ndNode == null || p_ndNode.m_rndChildren == null)
				return null;
			// Only the query is lowered, with the current culture, so child keys must already be
			// lower case to be found; the first matching child wins.
			char cKey = char.ToLower(p_cKey);
			Node[] rndChildren = p_ndNode.m_rndChildren;
			for (int i = 0; i < rndChildren.Length; i++)
			{
				if (rndChildren[i].m_cKey == cKey)
				{
					p_iIndex = i;
					return rndChildren[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the number of characters of the checked word that the analysis result covers.
		/// </summary>
		internal static int GetCorrectWordLength(CompoundWord p_cwWord)
		{
			return p_cwWord.m_strText.Length;
		}

		/// <summary>
		/// Removes a loaded branch from the index of the words not loaded yet. Branches that become empty are
		/// removed as well, except the nodes of the first level: their emptied child arrays become null.
		/// </summary>
		internal static void RemoveLoadedBranch(Node p_ndRoot, string p_strPath)
		{
			// Paths shorter than two characters, or not fully present in the trie, leave it
			// unchanged.
			if (p_ndRoot == null || p_strPath.Length < 2)
				return;
			Node[] rndPath = new Node[p_strPath.Length + 1];
			rndPath[0] = p_ndRoot;
			for (int i = 0; i < p_strPath.Length; i++)
			{
				if ((rndPath[i + 1] = GetChildNode(rndPath[i], p_strPath[i])) == null)
					return;
			}
			// Walks up from the deepest node, removing each node from its parent, and stops at the
			// first parent that keeps other children. The first-level node is never removed from
			// the root; only its child array becomes null. Example: for "abc", if 'b' has no other
			// child and 'a' has another, 'c' and 'b' go and 'a' keeps the rest.
			for (int i = p_strPath.Length; i >= 2; i--)
			{
				Node ndParent = rndPath[i - 1];
				List<Node> lstChildren = new List<Node>(ndParent.m_rndChildren);
				lstChildren.Remove(rndPath[i]);
				if (lstChildren.Count > 0)
				{
					ndParent.m_rndChildren = lstChildren.ToArray();
					return;
				}
				ndParent.m_rndChildren = null;
			}
		}

		#endregion

		#region Dictionaries

		/// <summary>
		/// Gets the dictionaries of a language: the loaded ones, else new ones from the dictionaries directory.
		/// The language's own region is preferred to other regions of the language.
		/// </summary>
		internal static List<Dictionary> GetLanguageDictionaries(TXSpell p_txSpell, DictionaryCollection p_dcDictionaries, CultureInfo p_ciLanguage)
		{
			List<Dictionary> lstResult = new List<Dictionary>();
			// The full name ("de-DE") is tried before the bare language ("de"); the first pass
			// that finds any loaded dictionary decides.
			foreach (string strLanguage in new string[] { p_ciLanguage.Name, p_ciLanguage.TwoLetterISOLanguageName })
			{
				foreach (Dictionary dicDictionary in p_dcDictionaries)
				{
					if (p_txSpell.ScoreLanguageMatch(strLanguage, dicDictionary) > 0)
						lstResult.Add(dicDictionary);
				}
				if (lstResult.Count > 0)
					return lstResult;
			}
			List<string> lstNames = GetDictionaryNames(p_txSpell.DictionariesDirectoryFullPath);
			// Files of the same region are preferred; other regions of the language are taken only
			// when none match exactly.
			foreach (bool bSameRegion in new bool[] { true, false })
			{
				foreach (string strName in lstNames)
				{
					CultureInfo ciFile = GetFileCulture(strName);
					if (ciFile != null && (bSameRegion ? ciFile.Name == p_ciLanguage.Name
						: ciFile.TwoLetterISOLanguageName == p_ciLanguage.TwoLetterISOLanguageName))
					{
						// Names ending in ".dic" are OpenOffice dictionaries; every other name is
						// taken as a user dictionary.
						if (strName.EndsWith(".dic"))
							lstResult.Add(new OpenOfficeDictionary(strName));
						else
							lstResult.Add(new UserDictionary(strName));
					}
				}
				if (lstResult.Count > 0)
					break;
			}
			return lstResult;
		}

		/// <summary>
		/// Gets the language of a dictionary from its file name ("ll_RR...", "ll-RR...", "ll...").
		/// </summary>
		internal static CultureInfo GetFileCulture(string p_strFileName)
		{
			string strName = Path.GetFileNameWithoutExtension(p_strFileName);
			// Examples: "de_DE_frami" and "de-DE" give de-DE, "en_US (x)" gives en-US, "de" and
			// "de_frami" give de, "german" gives null.
			if (strName.Length >= 2 && (strName.Length == 2 || strName[2] == '_' || strName[2] == '-'))
			{
				string strRegion = "";
				if (strName.Length == 5 || (strName.Length > 5 && (strName[5] == '_' || strName[5] == ' ' || strName[5] == '(' || strName[5] == '-')))
					strRegion = "-" + strName.Substring(3, 2).ToUpper();
				// An unknown culture name throws an ArgumentException (CultureNotFoundException
				// derives from it), which gives null.
				try
				{
					return new CultureInfo(strName.Substring(0, 2).ToLower() + strRegion);
				}
				catch (ArgumentException)
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the names of the dictionaries of a directory: OpenOffice dictionaries (.dic with .aff) and user dictionaries (.txd).
		/// </summary>
		internal static List<string> GetDictionaryNames(string p_strPath)
		{
			List<string> lstNames = new List<string>();
			// An empty path gives an empty list instead of searching the working directory.
			if (p_strPath.Length == 0 || !Directory.Exists(p_strPath))
				return lstNames;
			foreach (string strFile in Directory.GetFiles(p_strPath, "*.dic", SearchOption.TopDirectoryOnly))
			{
				// A .dic file counts only with an .aff file of the same name beside it.
				if (File.Exists(Path.ChangeExtension(strFile, ".aff")))
					lstNames.Add(Path.GetFileName(strFile));
			}
			foreach (string strFile in Directory.GetFiles(p_strPath, "*.txd", SearchOption.TopDirectoryOnly))
			{
				lstNames.Add(Path.GetFileName(strFile));
			}
			// Ordinal sorting keeps the order independent of the file system and the current
			// culture.
			lstNames.Sort(StringComparer.Ordinal);
			return lstNames;
		}

		/// <summary>
		/// Gets the dictionary names of the current culture, or null if there are none.
		/// </summary>
		internal static string[] GetCultureDictionary(List<string> p_lstNames)
		{
			List<string> lstResult = new List<string>();
			foreach (string strName in p_lstNames)
			{
				CultureInfo ciFile = GetFileCulture(strName);
				// The full culture name must match, so with de-DE as current culture a file
				// "de.dic" is not taken.
				if (ciFile != null && ciFile.Name == CultureInfo.CurrentCulture.Name)
					lstResult.Add(strName);
			}
			return lstResult.Count == 0 ? null : lstResult.ToArray();
		}

		/// <summary>
		/// Gets the dictionary selected as default, or null.
		/// </summary>
		internal static Dictionary GetDefaultDictionary(DictionaryCollection p_dcDictionaries)
		{
			foreach (Dictionary dicDictionary in p_dcDictionaries)
			{
				if (dicDictionary.IsSelectedAsDefault)
					return dicDictionary;
			}
			return null;
		}

		#endregion

		#region Directories

		/// <summary>
		/// Whether the default directory of a kind of files exists (always, if it is not to be checked).
		/// </summary>
		internal static bool IsDefaultDirectoryAvailable(string p_strSubFolder, ref bool p_bCheck)
		{
			// When p_bCheck is false the directory is not looked at.
			return !p_bCheck || GetDirectoryPath(p_strSubFolder).Length != 0;
		}

		/// <summary>
		/// Whether a directory path exists. "(Auto)" stands for the default directory (full path "");
		/// a relative path is relative to the application's directory. The full path ends with a separator.
		/// </summary>
		internal static bool IsValidDirectoryPath(string p_strPath, out string p_strFullPath)
		{
			if (p_strPath == "(Auto)")
			{
				p_strFullPath = "";
				return true;
			}
			// Path.Combine returns a rooted p_strPath unchanged, so absolute paths do not use the
			// application's directory.
			p_strFullPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_strPath));
			// The trailing separator lets callers append file names directly.
			if (!p_strFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				p_strFullPath += Path.DirectorySeparatorChar;
			return Directory.Exists(p_strFullPath);
		}

		/// <summary>
		/// Gets the default directory of a kind of files: the sub folder of the application's directory, or "".
		/// </summary>
		internal static string GetDirectoryPath(string p_strSubFolder)
		{
			string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_strSubFolder) + Path.DirectorySeparatorChar;
			return Directory.Exists(strPath) ? strPath : "";
		}

		#endregion
	}
}
