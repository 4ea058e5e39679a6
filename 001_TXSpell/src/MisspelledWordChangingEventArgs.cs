/*
 * Event data for a pending change of a misspelled word raised from a dialog object; it keeps the
 * word and formatted-text objects as given and reaches the dialog's non-public NewWord property
 * and WillBeDuplicate method through reflection. CorrectedWord reads and writes the dialog's
 * NewWord, so a handler can alter the replacement, but only for a Replace change.
 */
using System;
using System.Reflection;
using System.Resources;

namespace NorvoZo.Proofing
{
	/// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs/CLASS/*" />
	public sealed class MisspelledWordChangingEventArgs:System.EventArgs
	{
		/// <summary>
		/// private fields
		/// </summary>
		private object m_oSCDDialog;
		private object m_oMisspelledWord;
		private object m_oIFormattedText;
		private TXSpell.ChangeType m_type;
		private PropertyInfo m_piNewWord;
		private MethodInfo m_miWillBeDuplicate;
		private ResourceManager m_resources;
    private bool m_Cancel = false;
		
		internal MisspelledWordChangingEventArgs(object scdDialog, 
			object misspelledWord, object iFormattedText, TXSpell.ChangeType type)
		{
			// store the source
			m_oSCDDialog	= scdDialog;

			// Members are looked up on the dialog's runtime type with non-public instance binding;
			// if either is absent its field stays null and CorrectedWord or WillBeDuplicate fail
			// when used.
			Type sourceType = scdDialog.GetType();

			m_piNewWord = sourceType.GetProperty("NewWord", BindingFlags.NonPublic | BindingFlags.Instance);
			m_miWillBeDuplicate = sourceType.GetMethod("WillBeDuplicate", BindingFlags.NonPublic | BindingFlags.Instance);
			
			// prepare the custom event args
			m_oMisspelledWord	= misspelledWord;
			m_oIFormattedText	= iFormattedText;
			m_type						= type;

			// initialize the resources
			m_resources = new ResourceManager(typeof(TXSpell));
		}

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.Cancel/*" />
    public bool Cancel
    {
      get{ return m_Cancel; }
      set{ m_Cancel = value; }
    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.CorrectedWord/*" />
		public string CorrectedWord
		{
			get
			{
				// Both getter and setter throw ArgumentException for any change type other than
				// Replace, so handlers must check Type before touching this property.
				if(m_type != TXSpell.ChangeType.Replace)
					throw new ArgumentException(m_resources.GetString("ERR_CHANGETYPE_REPLACE"));

				return (string)m_piNewWord.GetValue(m_oSCDDialog, null);
			}

			set
			{
				if(m_type != TXSpell.ChangeType.Replace)
					throw new ArgumentException(m_resources.GetString("ERR_CHANGETYPE_REPLACE"));

				m_piNewWord.SetValue(m_oSCDDialog, value, null);
			}
		}

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.IFormattedText/*" />
		public object IFormattedText
		{
			get{ return m_oIFormattedText; }
		}

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.MisspelledWord/*" />
    public object MisspelledWord
		{
			get{ return m_oMisspelledWord; }
		}

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.Type/*" />
		public TXSpell.ChangeType Type
		{
			get{ return m_type; }
		}

    /// <include file="../../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingEventArgs.WillBeDuplicate/*" />
    public bool WillBeDuplicate
		{
			get
			{
				// Goes through CorrectedWord, so it throws unless Type is Replace; the dialog
				// decides duplication from the misspelled word and the proposed new word.
				return (bool)m_miWillBeDuplicate.Invoke(m_oSCDDialog, new object[]{m_oMisspelledWord, CorrectedWord});
			}
		}
	}
}
