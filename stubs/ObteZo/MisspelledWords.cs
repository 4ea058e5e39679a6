// Stand-in for the vendor's ObteZo rich-text control: misspelled words.
using System;
using System.Collections;
using System.Globalization;

namespace NorvoZo
{
	/// <summary>Kinds of misspelled words, combinable: NotIgnored | Duplicate are the words still to correct.</summary>
	[Flags]
	public enum MisspelledWordKind
	{
		NotIgnored = 1,
		Ignored = 2,
		Duplicate = 4
	}

	/// <summary>A misspelled word of a text part; Start counts from 1.</summary>
	public class MisspelledWord
	{
		private MainText m_mtTextPart;

		internal MisspelledWord(MainText textPart, int start, int length, string text, bool isDuplicate, CultureInfo culture)
		{
			m_mtTextPart = textPart;
			Start = start;
			Length = length;
			Text = text;
			IsDuplicate = isDuplicate;
			Culture = culture;
		}

		public int Start { get; internal set; }
		public int Length { get; internal set; }
		public string Text { get; internal set; }
		public CultureInfo Culture { get; }
		public bool IsDuplicate { get; set; }
		public bool IsIgnored { get; set; }

		/// <summary>Gets the number of the word in its collection, counted from 1 (0: no longer misspelled).</summary>
		public int Number
		{
			get { return m_mtTextPart.MisspelledWords.IndexOf(this) + 1; }
		}

		internal MisspelledWordKind Kind
		{
			get { return IsIgnored ? MisspelledWordKind.Ignored : (IsDuplicate ? MisspelledWordKind.Duplicate : MisspelledWordKind.NotIgnored); }
		}

		/// <summary>Selects the word.</summary>
		public void Select()
		{
			m_mtTextPart.Selection.Start = Start - 1;
			m_mtTextPart.Selection.Length = Length;
		}
	}

	/// <summary>The misspelled words of a text part, ordered by position.</summary>
	public class MisspelledWordCollection : ICollection
	{
		private MainText m_mtTextPart;
		private ArrayList m_alWords = new ArrayList();

		internal MisspelledWordCollection(MainText textPart)
		{
			m_mtTextPart = textPart;
		}

		public int Count
		{
			get { return m_alWords.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		/// <summary>Gets a word by its number, counted from 1.</summary>
		public MisspelledWord this[int number]
		{
			get { return (MisspelledWord)m_alWords[number - 1]; }
		}

		public void CopyTo(Array array, int index)
		{
			m_alWords.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return new MisspelledWordEnumerator(this);
		}

		/// <summary>Gets the word at the input position.</summary>
		public MisspelledWord GetItem()
		{
			int position = m_mtTextPart.Selection.Start + 1;
			foreach (MisspelledWord word in m_alWords)
			{
				if (word.Start <= position && position < word.Start + word.Length)
				{
					return word;
				}
			}
			return null;
		}

		/// <summary>Gets the first word starting at or behind a text position (counted from 1).</summary>
		public MisspelledWord GetItem(int textPosition)
		{
			return GetItem(textPosition, MisspelledWordKind.NotIgnored | MisspelledWordKind.Ignored | MisspelledWordKind.Duplicate);
		}

		/// <summary>Gets the first word of a kind starting at or behind the input position.</summary>
		public MisspelledWord GetItem(MisspelledWordKind kind)
		{
			return GetItem(m_mtTextPart.Selection.Start + 1, kind);
		}

		/// <summary>Gets the first word of a kind starting at or behind a text position (counted from 1).</summary>
		public MisspelledWord GetItem(int textPosition, MisspelledWordKind kind)
		{
			foreach (MisspelledWord word in m_alWords)
			{
				if (word.Start >= textPosition && (word.Kind & kind) != 0)
				{
					return word;
				}
			}
			return null;
		}

		public int GetCount(MisspelledWordKind kind)
		{
			int count = 0;
			foreach (MisspelledWord word in m_alWords)
			{
				if ((word.Kind & kind) != 0)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>Takes a word off the misspelled words.</summary>
		public bool Remove(MisspelledWord word)
		{
			if (!m_alWords.Contains(word))
			{
				return false;
			}
			m_alWords.Remove(word);
			return true;
		}

		/// <summary>Replaces a word in the text and takes it off the misspelled words.</summary>
		public bool Remove(MisspelledWord word, string text)
		{
			if (!m_alWords.Contains(word))
			{
				return false;
			}
			Replace(word, text);
			m_alWords.Remove(word);
			return true;
		}

		/// <summary>Replaces a word in the text and keeps it as an ignored misspelled word.</summary>
		public bool Ignore(MisspelledWord word, string text)
		{
			if (!m_alWords.Contains(word))
			{
				return false;
			}
			Replace(word, text);
			word.IsIgnored = true;
			return true;
		}

		internal int IndexOf(MisspelledWord word)
		{
			return m_alWords.IndexOf(word);
		}

		internal void SetWords(ArrayList words)
		{
			m_alWords = words;
		}

		private void Replace(MisspelledWord word, string text)
		{
			m_mtTextPart.Control.ReplaceText(word.Start - 1, word.Length, text);
			foreach (MisspelledWord other in m_alWords)
			{
				if (other.Start > word.Start)
				{
					other.Start += text.Length - word.Length;
				}
			}
			word.Text = text;
			word.Length = text.Length;
		}

		/// <summary>Enumerates the misspelled words.</summary>
		public class MisspelledWordEnumerator : IEnumerator
		{
			private MisspelledWordCollection m_mwcWords;
			private int m_iIndex = -1;

			internal MisspelledWordEnumerator(MisspelledWordCollection words)
			{
				m_mwcWords = words;
			}

			public object Current
			{
				get { return m_mwcWords.m_alWords[m_iIndex]; }
			}

			public bool MoveNext()
			{
				return ++m_iIndex < m_mwcWords.m_alWords.Count;
			}

			public void Reset()
			{
				m_iIndex = -1;
			}
		}
	}
}
