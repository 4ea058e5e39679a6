// Stand-in for the vendor's ObteZo rich-text control: the text parts (only the main text is used).
using System;
using System.Collections;
using System.Drawing;

namespace NorvoZo
{
	/// <summary>A part of the text of the control.</summary>
	public interface IFormattedText
	{
		MisspelledWordCollection MisspelledWords { get; }
		ParagraphCollection Paragraphs { get; }
		Selection Selection { get; }
	}

	/// <summary>The main text of the control.</summary>
	public class MainText : IFormattedText
	{
		private ObteZo m_ozControl;
		private MisspelledWordCollection m_mwcMisspelledWords;
		private Selection m_selSelection;

		internal MainText(ObteZo control)
		{
			m_ozControl = control;
			m_mwcMisspelledWords = new MisspelledWordCollection(this);
			m_selSelection = new Selection(control);
		}

		internal ObteZo Control
		{
			get { return m_ozControl; }
		}

		public MisspelledWordCollection MisspelledWords
		{
			get { return m_mwcMisspelledWords; }
		}

		public ParagraphCollection Paragraphs
		{
			get { return new ParagraphCollection(m_ozControl.Text); }
		}

		public Selection Selection
		{
			get { return m_selSelection; }
		}
	}

	/// <summary>The text parts of the control.</summary>
	public class TextPartCollection : ICollection
	{
		private MainText m_mtMainText;

		internal TextPartCollection(MainText mainText)
		{
			m_mtMainText = mainText;
		}

		public int Count
		{
			get { return 1; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public void CopyTo(Array array, int index)
		{
			array.SetValue(m_mtMainText, index);
		}

		public IEnumerator GetEnumerator()
		{
			return new object[] { m_mtMainText }.GetEnumerator();
		}

		/// <summary>Makes a text part the one that takes the input; only the main text can.</summary>
		public bool Activate(object textPart)
		{
			return textPart == m_mtMainText;
		}

		/// <summary>Gets the text part that takes the input.</summary>
		public IFormattedText GetItem()
		{
			return m_mtMainText;
		}

		public MainText GetMainText()
		{
			return m_mtMainText;
		}
	}

	/// <summary>A text frame (the control holds none).</summary>
	public class TextFrame
	{
		public Point Location { get; }
		public Size Size { get; }
		public int TextPosition { get; }
	}

	/// <summary>A header or footer (the control holds none).</summary>
	public class HeaderFooter
	{
		public int Section { get; }
		public object Type { get; }
	}
}
