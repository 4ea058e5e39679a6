// Stand-in for the vendor's ObteZo rich-text control: only the members TXSpell reaches by reflection, and
// OnPaint/OnTextChanged, which draw the text for examples/WinForms.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace NorvoZo
{
	/// <summary>
	/// Text control whose misspelled words come from checking its text with the checker set as its SpellChecker
	/// (any object with Check(string) and IncorrectWords, e.g. TXSpell or TXSpellChecker).
	/// </summary>
	public class ObteZo : Control
	{
		private object m_oSpellChecker;
		private bool m_bIsSpellCheckingEnabled = true;
		private bool m_bHideSelection = true;
		private MainText m_mtMainText;
		private TextPartCollection m_tpcTextParts;

		public ObteZo()
		{
			m_mtMainText = new MainText(this);
			m_tpcTextParts = new TextPartCollection(m_mtMainText);
		}

		/// <summary>Gets or sets the checker which finds the misspelled words.</summary>
		public object SpellChecker
		{
			get { return m_oSpellChecker; }
			set
			{
				m_oSpellChecker = value;
				Proof();
			}
		}

		/// <summary>Gets or sets whether the text is checked; switching it on checks the text again.</summary>
		public bool IsSpellCheckingEnabled
		{
			get { return m_bIsSpellCheckingEnabled; }
			set
			{
				m_bIsSpellCheckingEnabled = value;
				Proof();
			}
		}

		/// <summary>Gets or sets whether the selection is hidden while the control has no focus.</summary>
		public bool HideSelection
		{
			get { return m_bHideSelection; }
			set { m_bHideSelection = value; }
		}

		/// <summary>Gets the misspelled words of the main text.</summary>
		public MisspelledWordCollection MisspelledWords
		{
			get { return m_mtMainText.MisspelledWords; }
		}

		/// <summary>Gets the text parts of the control.</summary>
		public TextPartCollection TextParts
		{
			get { return m_tpcTextParts; }
		}

		/// <summary>Gets or sets the text; setting it checks the text again.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Proof();
			}
		}

		/// <summary>Replaces a part of the text without checking it again.</summary>
		internal void ReplaceText(int start, int length, string text)
		{
			string current = base.Text;
			base.Text = current.Substring(0, start) + text + current.Substring(start + length);
		}

		/// <summary>Checks the text with the spell checker and takes its incorrect words as the misspelled words.</summary>
		internal void Proof()
		{
			ArrayList words = new ArrayList();
			if (m_bIsSpellCheckingEnabled && m_oSpellChecker != null)
			{
				Type checkerType = m_oSpellChecker.GetType();
				checkerType.GetMethod("Check", new Type[] { typeof(string) }).Invoke(m_oSpellChecker, new object[] { base.Text });
				IList incorrectWords = (IList)checkerType.GetProperty("IncorrectWords").GetValue(m_oSpellChecker, null);
				for (int i = 0; i < incorrectWords.Count; i++)
				{
					object incorrectWord = incorrectWords[i];
					Type wordType = incorrectWord.GetType();
					words.Add(new MisspelledWord(m_mtMainText,
						(int)wordType.GetProperty("Start").GetValue(incorrectWord, null) + 1,
						(int)wordType.GetProperty("Length").GetValue(incorrectWord, null),
						(string)wordType.GetProperty("Text").GetValue(incorrectWord, null),
						(bool)wordType.GetProperty("IsDuplicate").GetValue(incorrectWord, null),
						(CultureInfo)wordType.GetProperty("Language").GetValue(incorrectWord, null)));
				}
			}
			m_mtMainText.MisspelledWords.SetWords(words);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		/// <summary>Draws the text.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			TextRenderer.DrawText(e.Graphics, base.Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
		}
	}
}
