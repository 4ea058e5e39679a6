#region Using directives

using System;
using System.IO;
using System.Text;

using LanguageDetection;

#endregion

namespace NorvoZo.Proofing
{
	/// <summary>An OpenOffice/Hunspell dictionary: a .dic word list with the .aff file of the same name.</summary>
	public class OpenOfficeDictionary : Dictionary
	{
		#region Global declarations

		/// <summary>Index of the .dic lines whose words are not in the word trie yet.</summary>
		internal TrieRoot m_wcnWordIndices = null;

		/// <summary>The lines of the .dic file.</summary>
		internal string[] m_rstrDictionaryLines = null;

		/// <summary>The lines of the .aff file; null: read the file.</summary>
		internal string[] m_rstrAffLines = null;

		internal string m_strAffPath = "";

		#endregion

		#region Properties

		/// <summary>
		/// PendingRoot and m_rndRoot both read and write m_wcnWordIndices.
		/// </summary>
		internal TrieRoot PendingRoot
		{
			get { return m_wcnWordIndices; }
			set { m_wcnWordIndices = value; }
		}

		internal TrieRoot m_rndRoot
		{
			get { return m_wcnWordIndices; }
			set { m_wcnWordIndices = value; }
		}

		/// <summary>
		/// WordList and m_dicLines both expose the loaded .dic lines; a line's index here is the
		/// line number that the index trie stores.
		/// </summary>
		internal string[] WordList
		{
			get { return m_rstrDictionaryLines; }
		}

		internal string[] m_dicLines
		{
			get { return m_rstrDictionaryLines; }
		}

		#endregion

		#region Constructor

		/// <summary>Constructs an OpenOffice dictionary.</summary>
		/// <param name="fileName">The .dic file: a name in the dictionaries directory, or a path.</param>
		public OpenOfficeDictionary(string fileName)
		{
			m_strDictPath = fileName;
			Name = Path.GetFileName(fileName);
			m_ciLanguage = Helper.GetFileCulture(fileName);
		}

		#endregion

		#region Methods

		internal override void CheckAndInitialize(TXSpell txSpell)
		{
			m_txSpell = txSpell;
			if (m_bDictionaryInitialized)
				return;
			// A relative name is resolved only when a TXSpell is given; the TXSpell is stored even
			// when the dictionary is already initialized.
			if (!Path.IsPathRooted(m_strDictPath) && txSpell != null)
				m_strDictPath = Path.Combine(txSpell.DictionariesDirectoryFullPath, m_strDictPath);
			m_strAffPath = Path.ChangeExtension(m_strDictPath, ".aff");
			// If a file is missing, the method returns and the dictionary stays uninitialized, so
			// the next call tries again.
			if ((m_rstrDicLines == null && !File.Exists(m_strDictPath)) || (m_rstrAffLines == null && !File.Exists(m_strAffPath)))
				return;
			// The encoding must be known before CreateConditions reads the .aff and
			// PrepareWordAdding reads the .dic.
			if (m_encEncoding == null)
				m_encEncoding = GetAffixFileEncoding();

			// Affix rules and flags come first: PrepareWordAdding builds the affix trees from them
			// and loads the lines that CreateTrie walks.
			Parser.CreateConditions(this);
			Parser.PrepareWordAdding(this);
			CreateTrie(false);

			Initialize();
			m_bDictionaryInitialized = true;
		}

		/// <summary>Creates the word trie from the .dic lines: complete, or down to the load depth
		/// with an index of the lines to load later.</summary>
		internal override void CreateTrie(bool completeTrie)
		{
			// In partial mode an index trie records the line numbers of words deeper than the load
			// depth; if it stays empty, the trie counts as complete.
			m_wcnWordIndices = completeTrie ? null : new TrieRoot { m_rndChildren = new TrieRoot[0] };
			Parser.CreateWordTree(this, m_rstrDictionaryLines, completeTrie);
			if (m_wcnWordIndices != null && m_wcnWordIndices.m_rndChildren.Length == 0)
				m_wcnWordIndices = null;
			m_bTrieCreated = m_wcnWordIndices == null;
		}

		/// <summary>Gets the encoding the SET line of the .aff file names (default ISO8859-1).</summary>
		private Encoding GetAffixFileEncoding()
		{
			// Code page 28591 maps every byte to a character, so the SET line can be read before
			// the real encoding is known.
			string[] rstrLines = m_rstrAffLines ?? File.ReadAllLines(m_strAffPath, Encoding.GetEncoding(28591));
			foreach (string strLine in rstrLines)
			{
				string[] rstrParts = strLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (rstrParts.Length >= 2 && rstrParts[0] == "SET")
				{
					string strName = rstrParts[1].ToUpperInvariant();
					// Maps Hunspell names to .NET names, for example ISO8859-15 to ISO-8859-15 and
					// MICROSOFT-CP1251 to windows-1251. Only the first SET line counts, and an
					// unknown name falls back to 28591.
					if (strName.StartsWith("ISO8859"))
						strName = "ISO-8859" + strName.Substring(7);
					else if (strName.StartsWith("MICROSOFT-CP"))
						strName = "windows-" + strName.Substring(12);
					else if (strName.StartsWith("TIS620"))
						strName = "TIS-620";
					try
					{
						return Encoding.GetEncoding(strName);
					}
					catch (ArgumentException)
					{
					}
					break;
				}
			}
			return Encoding.GetEncoding(28591);
		}

		#endregion
	}
}
