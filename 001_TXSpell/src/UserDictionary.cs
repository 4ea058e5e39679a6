#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using LanguageDetection;

#endregion

namespace NorvoZo.Proofing
{
	/// <summary>A user dictionary: a word list, kept in a .txd file with one word a line.</summary>
	public class UserDictionary : Dictionary
	{
		#region Global declarations

		/// <summary>The next line of m_rstrDicLines to add to the word trie.</summary>
		internal int index = 0;

		/// <summary>The lengths of the lines of m_rstrDicLines.</summary>
		internal List<int> m_rstrDicLinesLengths = new List<int>();

		private List<string> m_lstWords = new List<string>();

		/// <summary>
		/// When false, Save skips writing, so added or removed words change only the in-memory
		/// list.
		/// </summary>
		private bool m_bIsEditable = true;

		#endregion

		#region Properties

		/// <summary>Gets or sets whether words may be added to the dictionary.</summary>
		public bool IsEditable
		{
			get { return m_bIsEditable; }
			set { m_bIsEditable = value; }
		}

		#endregion

		#region Constructor

		/// <summary>Constructs an empty user dictionary that is not kept in a file.</summary>
		public UserDictionary()
		{
		}

		/// <summary>Constructs a user dictionary from a .txd file.</summary>
		/// <param name="fileName">The .txd file: a name in the dictionaries directory, or a path.</param>
		public UserDictionary(string fileName)
		{
			m_strDictPath = fileName;
			Name = Path.GetFileName(fileName);
			m_ciLanguage = Helper.GetFileCulture(fileName);
		}

		#endregion

		#region Methods

		/// <summary>Adds a word to the dictionary and its file.</summary>
		/// <returns>False if the dictionary already contains the word.</returns>
		public bool AddWord(string word)
		{
			// The check is ordinal and case-sensitive, so "Word" and "word" can both be stored.
			if (m_lstWords.Contains(word))
				return false;
			m_lstWords.Add(word);
			// Before initialization there is no trie; CheckAndInitialize builds one later from the
			// full list.
			if (m_bDictionaryInitialized)
				AddString(word);
			Save();
			if (m_txSpell != null)
				m_txSpell.RaiseUserDictionaryWordAdded(new UserDictionaryWordAddedEventArgs(this, word));
			return true;
		}

		/// <summary>Removes a word from the dictionary and its file.</summary>
		public void RemoveWord(string word)
		{
			if (m_lstWords.Remove(word))
			{
				// The whole trie is rebuilt from the list rather than having this one word taken
				// out of it.
				if (m_bDictionaryInitialized)
					CreateTrie(true);
				Save();
				if (m_txSpell != null)
					m_txSpell.RaiseUserDictionaryWordRemoved(new UserDictionaryWordRemovedEventArgs(this, word));
			}
		}

		/// <summary>Removes all words from the dictionary and its file.</summary>
		public void RemoveAllWords()
		{
			// Copied before clearing so that an event can be raised for each removed word.
			string[] rstrWords = m_lstWords.ToArray();
			m_lstWords.Clear();
			if (m_bDictionaryInitialized)
				CreateTrie(true);
			Save();
			if (m_txSpell != null)
			{
				foreach (string strWord in rstrWords)
					m_txSpell.RaiseUserDictionaryWordRemoved(new UserDictionaryWordRemovedEventArgs(this, strWord));
			}
		}

		/// <summary>Gets the words of the dictionary.</summary>
		public string[] ToArray()
		{
			return m_lstWords.ToArray();
		}

		internal override void CheckAndInitialize(TXSpell txSpell)
		{
			// Taken on every call, even when already initialized, so events go to the latest
			// TXSpell.
			m_txSpell = txSpell;
			if (m_bDictionaryInitialized)
				return;
			if (m_strDictPath.Length > 0)
			{
				// Other extensions return here and leave the dictionary uninitialized: no trie is
				// built and Save never writes.
				if (!m_strDictPath.EndsWith(".txd", StringComparison.OrdinalIgnoreCase))
					return;
				if (!Path.IsPathRooted(m_strDictPath) && txSpell != null)
					m_strDictPath = Path.Combine(txSpell.DictionariesDirectoryFullPath, m_strDictPath);
				// UTF-8 without a byte order mark when no encoding was set; reading and Save both
				// use it.
				if (m_encEncoding == null)
					m_encEncoding = new UTF8Encoding(false);
				if (File.Exists(m_strDictPath))
				{
					foreach (string strLine in File.ReadAllLines(m_strDictPath, m_encEncoding))
					{
						// Lines are trimmed, and blank or repeated lines are dropped; " cat ", ""
						// and "cat" give one entry.
						string strWord = strLine.Trim();
						if (strWord.Length > 0 && !m_lstWords.Contains(strWord))
							m_lstWords.Add(strWord);
					}
				}
			}
			Initialize();
			CreateTrie(false);
			// Set last, so AddWord and RemoveWord touch the trie and the file only once both
			// exist.
			m_bDictionaryInitialized = true;
		}

		/// <summary>Creates the empty tries and hands the words to the trie completion;
		/// completeTrie: adds them at once.</summary>
		internal override void CreateTrie(bool completeTrie)
		{
			if (m_wcnWordTreeRoot == null)
			{
				m_wcnWordTreeRoot = new TrieTerminal { m_rndChildren = new TrieTerminal[0] };
				m_acnPFXTreeRoot = new TrieBranch { m_rndChildren = new TrieBranch[0] };
				m_acnSFXTreeRoot = new TrieBranch { m_rndChildren = new TrieBranch[0] };
			}
			else
			{
				Parser.ClearUserDictionaryTrees(this);
			}
			m_rstrDicLines = m_lstWords.ToArray();
			m_rstrDicLinesLengths.Clear();
			foreach (string strLine in m_rstrDicLines)
				m_rstrDicLinesLengths.Add(strLine.Length);
			// Restart at the first line so the completion adds every word of the new snapshot.
			index = 0;
			m_bTrieCreated = false;
			if (completeTrie)
				m_tcTrieCompletion.BuildTrie(true);
		}

		/// <summary>Adds a line of the dictionary to the word trie.</summary>
		internal void AddString(string line)
		{
			Parser.AddWordToRoot(this, line, false, -1, true, null);
		}

		/// <summary>Whether the dictionary contains a word.</summary>
		/// <param name="word">The word.</param>
		/// <param name="ignoreCase">Upper and lower case do not matter.</param>
		/// <param name="initUpper">The case of the first letter does not matter.</param>
		internal bool ContainsWord(string word, bool ignoreCase, bool initUpper)
		{
			foreach (string strWord in m_lstWords)
			{
				// An exact match is the only way an empty word can match.
				if (strWord == word)
					return true;
				if (strWord.Length != word.Length || word.Length == 0)
					continue;
				// ignoreCase wins over initUpper. initUpper ignores case only in the first letter
				// and compares the rest ordinally, so "apple" matches "Apple" but not "APPLE".
				if (ignoreCase)
				{
					if (string.Compare(strWord, word, StringComparison.CurrentCultureIgnoreCase) == 0)
						return true;
				}
				else if (initUpper && char.ToLower(strWord[0]) == char.ToLower(word[0]) &&
					string.CompareOrdinal(strWord, 1, word, 1, word.Length - 1) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Writes the words to the dictionary's file.</summary>
		private void Save()
		{
			if (m_bIsEditable && m_bDictionaryInitialized && m_strDictPath.Length > 0)
				File.WriteAllLines(m_strDictPath, m_lstWords.ToArray(), m_encEncoding);
		}

		#endregion
	}
}
