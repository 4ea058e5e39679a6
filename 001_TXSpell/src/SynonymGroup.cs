/*
 * Holds one meaning line of a thesaurus entry with its synonym words, both fixed at construction
 * and only read afterwards.
 */
using System;

namespace NorvoZo.Proofing
{
	public sealed class SynonymGroup
	{
		private string meaning;

		private string[] synonyms;

		internal SynonymGroup(string meaning, string[] synonyms)
		{
			this.meaning = meaning;
			this.synonyms = synonyms;
		}

		public string Meaning
		{
			get
			{
				return this.meaning;
			}
		}

		public string[] Synonyms
		{
			get
			{
				return this.synonyms;
			}
		}
	}
}
