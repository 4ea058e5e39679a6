/*
 * Looks up words in a MyThes thesaurus. FindEntries loads the .idx file into a map from entry text
 * to a byte offset in the .dat file, then matches the text as given or lower-cased.
 * GetSynonymGroups seeks to that offset and reads the entry's meaning lines. The map, data path
 * and data encoding are cached together and filled only by LoadIndex, so GetSynonymGroups relies
 * on a FindEntries call having loaded them and on being given an entry that call returned. The
 * language comes from the file name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// An OpenOffice MyThes thesaurus: th_ll_CC[_v2].idx (encoding, entry count, "entry|offset" lines)
	/// with its .dat (encoding, then at each offset "entry|count" followed by count meaning lines "(pos)|word|word...").
	/// </summary>
	public sealed class SynonymList
	{
		private string fileName;

		private CultureInfo language;

		private bool isCreateSynonymsEnabled = true;

		private bool isSelectedAsDefault;

		private string dataFilePath;

		private Encoding dataEncoding;

		private Dictionary<string, long> entries;

		public SynonymList(string fileName)
		{
			this.fileName = fileName;
			this.language = SynonymList.GetLanguage(fileName);
		}

		public string Name
		{
			get
			{
				return Path.GetFileName(this.fileName);
			}
		}

		public CultureInfo Language
		{
			get
			{
				return this.language;
			}
		}

		public bool IsCreateSynonymsEnabled
		{
			get
			{
				return this.isCreateSynonymsEnabled;
			}
			set
			{
				this.isCreateSynonymsEnabled = value;
			}
		}

		public bool IsSelectedAsDefault
		{
			get
			{
				return this.isSelectedAsDefault;
			}
			internal set
			{
				this.isSelectedAsDefault = value;
			}
		}

		internal string[] FindEntries(TXSpell spell, string text)
		{
			this.LoadIndex(Path.Combine(spell.SynonymListsDirectoryFullPath, this.fileName));
			List<string> list = new List<string>();
			// The exact text wins, and the lower-cased form is tried only when it fails, so at
			// most one entry is returned; for example, "House" absent but "house" present gives
			// ["house"].
			if (this.entries.ContainsKey(text))
			{
				list.Add(text);
			}
			else
			{
				// When the file name yields no culture, invariant lower-casing is used instead.
				string lowerText = (this.language != null) ? text.ToLower(this.language) : text.ToLowerInvariant();
				if (this.entries.ContainsKey(lowerText))
				{
					list.Add(lowerText);
				}
			}
			return list.ToArray();
		}

		internal IEnumerable<SynonymGroup> GetSynonymGroups(string entry)
		{
			List<SynonymGroup> list = new List<SynonymGroup>();
			using (FileStream stream = new FileStream(this.dataFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// The offset comes from the index, so entry must be a key of the loaded map;
				// seeking before the reader is created makes reading start at the entry's header
				// line.
				stream.Seek(this.entries[entry], SeekOrigin.Begin);
				// Byte-order-mark detection is off, so only the encoding named on the .dat file's
				// first line decides how the text is read.
				using (StreamReader reader = new StreamReader(stream, this.dataEncoding, false))
				{
					string line = reader.ReadLine();
					// The count follows the last '|', so "run|3" gives 3 meaning lines to read.
					int count = int.Parse(line.Substring(line.LastIndexOf('|') + 1), CultureInfo.InvariantCulture);
					// Stops early if the file ends before count lines have been read.
					for (int i = 0; i < count && (line = reader.ReadLine()) != null; i++)
					{
						string[] fields = line.Split('|');
						// The first field, such as "(noun)", becomes the meaning and the rest
						// become synonyms, so "(noun)|a|b" gives ["a", "b"].
						string[] synonyms = new string[fields.Length - 1];
						Array.Copy(fields, 1, synonyms, 0, synonyms.Length);
						list.Add(new SynonymGroup(fields[0], synonyms));
					}
				}
			}
			return list;
		}

		private void LoadIndex(string path)
		{
			string dataFilePath = Path.ChangeExtension(path, ".dat");
			// Reloads only when a different data file is asked for.
			if (this.entries != null && this.dataFilePath == dataFilePath)
			{
				return;
			}
			string indexFilePath = Path.ChangeExtension(path, ".idx");
			Dictionary<string, long> entries = new Dictionary<string, long>();
			using (StreamReader reader = new StreamReader(indexFilePath, SynonymList.GetEncoding(indexFilePath)))
			{
				// Skips the encoding line and the entry-count line.
				reader.ReadLine();
				reader.ReadLine();
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// The last '|' is used, so an entry text that contains '|' stays whole; lines
					// without '|' or starting with it are skipped, and a repeated entry keeps its
					// last offset.
					int separator = line.LastIndexOf('|');
					if (separator > 0)
					{
						entries[line.Substring(0, separator)] = long.Parse(line.Substring(separator + 1), CultureInfo.InvariantCulture);
					}
				}
			}
			// The fields are set only after the whole index has been read, so a failed load leaves
			// the previous cache unchanged.
			this.dataEncoding = SynonymList.GetEncoding(dataFilePath);
			this.entries = entries;
			this.dataFilePath = dataFilePath;
		}

		// the first line of the .idx and the .dat names the encoding of the file
		private static Encoding GetEncoding(string filePath)
		{
			string charset;
			using (StreamReader reader = new StreamReader(filePath, Encoding.GetEncoding("ISO-8859-1")))
			{
				charset = reader.ReadLine().Trim();
			}
			// Turns "ISO8859-1" into "ISO-8859-1"; any name the platform does not know falls back
			// to Latin-1.
			if (charset.StartsWith("ISO8859"))
			{
				charset = "ISO-8859" + charset.Substring(7);
			}
			try
			{
				return Encoding.GetEncoding(charset);
			}
			catch (ArgumentException)
			{
				return Encoding.GetEncoding("ISO-8859-1");
			}
		}

		// th_ll_CC[_v2].dat / .idx
		internal static CultureInfo GetLanguage(string fileName)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			// For example, "th_de_DE_v2" becomes parts [de, DE, v2], giving "de-DE"; an unknown
			// culture gives null.
			if (name.StartsWith("th_"))
			{
				name = name.Substring(3);
			}
			string[] parts = name.Split('_');
			try
			{
				if (parts.Length > 1 && parts[1].Length == 2)
				{
					return new CultureInfo(parts[0] + "-" + parts[1]);
				}
				return new CultureInfo(parts[0]);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
