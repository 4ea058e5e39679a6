using System;
using System.Globalization;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// A word of the checked text that has been found incorrect, or has been marked as a duplicate.
	/// </summary>
	public sealed class IncorrectWord
	{
		internal String m_strText = "";
		/// <summary>
		/// The collection shifts Start when the text of an earlier word is replaced.
		/// </summary>
		internal Int32 m_iStart;
		internal Int32 m_iLength;
		/// <summary>
		/// Kept equal to the position in IncorrectWordCollection; the collection renumbers it on
		/// insert, removal and SetCulture.
		/// </summary>
		internal Int32 m_iIndex;
		/// <summary>
		/// Both IsDuplicate and IsSuggestion read and write this field.
		/// </summary>
		internal Boolean m_bIsDuplicate;
		internal CultureInfo m_ciLanguage;

		private String m_strOriginalText;
		private Boolean m_bIsPosSuggestion;

		internal IncorrectWord()
		{
		}

		/// <summary>Gets the text of the incorrect word.</summary>
		public String Text
		{
			get { return m_strText; }
		}

		/// <summary>Gets the position of the incorrect word in the checked text.</summary>
		public Int32 Start
		{
			get { return m_iStart; }
		}

		/// <summary>Gets the length of the incorrect word.</summary>
		public Int32 Length
		{
			get { return m_iLength; }
		}

		/// <summary>Gets the index of the incorrect word in the IncorrectWords collection.</summary>
		public Int32 Index
		{
			get { return m_iIndex; }
		}

		/// <summary>Gets or sets whether the word is a repetition of the word before it.</summary>
		public Boolean IsDuplicate
		{
			get { return m_bIsDuplicate; }
			set { m_bIsDuplicate = value; }
		}

		/// <summary>Gets the language the text has been checked with, or null.</summary>
		public CultureInfo Language
		{
			get { return m_ciLanguage; }
		}

		/// <summary>The text as the word pattern found it, before punctuation was trimmed.</summary>
		internal String OriginalText
		{
			get { return m_strOriginalText; }
			set { m_strOriginalText = value; }
		}

		/// <summary>The word repeats the word before it.</summary>
		internal Boolean IsSuggestion
		{
			get { return m_bIsDuplicate; }
			set { m_bIsDuplicate = value; }
		}

		/// <summary>The word has been flagged in trial mode because it begins with 'z'.</summary>
		internal Boolean IsPosSuggestion
		{
			get { return m_bIsPosSuggestion; }
			set { m_bIsPosSuggestion = value; }
		}
	}
}
