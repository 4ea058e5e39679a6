// Stand-in for the vendor's ObteZo rich-text control: paragraphs and selection.
using System;

namespace NorvoZo
{
	/// <summary>A paragraph: the text up to a line feed; Start counts from 1.</summary>
	public class Paragraph
	{
		private int m_iStart;
		private string m_strText;

		internal Paragraph(int start, string text)
		{
			m_iStart = start;
			m_strText = text;
		}

		public int Start
		{
			get { return m_iStart; }
		}

		public int Length
		{
			get { return m_strText.Length; }
		}

		public string Text
		{
			get { return m_strText; }
		}
	}

	/// <summary>The paragraphs of a text.</summary>
	public class ParagraphCollection
	{
		private string m_strText;

		internal ParagraphCollection(string text)
		{
			m_strText = text;
		}

		/// <summary>Gets the paragraph holding a text position (counted from 0).</summary>
		public Paragraph GetItem(int textPosition)
		{
			int start = 0;
			int end;
			while ((end = m_strText.IndexOf('\n', start)) >= 0 && textPosition > end)
			{
				start = end + 1;
			}
			if (end < 0)
			{
				end = m_strText.Length;
			}
			return new Paragraph(start + 1, m_strText.Substring(start, end - start));
		}
	}

	/// <summary>The selection of a text part; Start counts from 0. Setting its text checks the text again.</summary>
	public class Selection
	{
		private ObteZo m_ozControl;
		private int m_iStart;
		private int m_iLength;

		internal Selection(ObteZo control)
		{
			m_ozControl = control;
		}

		public int Start
		{
			get { return m_iStart; }
			set { m_iStart = value; }
		}

		public int Length
		{
			get { return m_iLength; }
			set { m_iLength = value; }
		}

		public string Text
		{
			get { return m_ozControl.Text.Substring(m_iStart, m_iLength); }
			set
			{
				m_ozControl.ReplaceText(m_iStart, m_iLength, value);
				m_iStart += value.Length;
				m_iLength = 0;
				m_ozControl.Proof();
			}
		}
	}
}
