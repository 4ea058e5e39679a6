/*
 * Event data for a pending change of an incorrect word; it holds the word and the change type
 * directly and reads or writes the rest on the source object through reflection. The constructor
 * looks up the source's non-public NewWord, ChangedText and SourceText properties and
 * WillBeDuplicateBefore method once, and the public properties call them on each access, so the
 * values reflect the source's current state. Setting CorrectedWord writes back into the source,
 * which lets a handler change the replacement before it is applied.
 */
using System;
using System.Reflection;
using System.Resources;

namespace NorvoZo.Proofing
{
  /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs/CLASS/*" />
  public sealed class IncorrectWordChangingEventArgs:System.EventArgs
  {
    /// <summary>
    /// private fields
    /// </summary>
    object m_iSource;
    IncorrectWord m_incorrectWord;
    TXSpell.ChangeType m_type;
    PropertyInfo m_piNewWord;
    PropertyInfo m_piChangedText;
    PropertyInfo m_piSourceText;
    MethodInfo m_miWillBeDuplicateBefore;
    ResourceManager m_resources;
    private bool m_Cancel = false;

    internal IncorrectWordChangingEventArgs(object oSource, 
      IncorrectWord incorrectWord, TXSpell.ChangeType type)
    {
      // store the source
      m_iSource = oSource;

      // Lookups use the runtime type of oSource, so the source must declare these as non-public
      // instance members; a missing one leaves its field null and the matching property fails when
      // used.
      Type sourceType = oSource.GetType();
      
      m_piNewWord = sourceType.GetProperty("NewWord", 
        BindingFlags.NonPublic | BindingFlags.Instance);
      m_piChangedText = sourceType.GetProperty("ChangedText", 
        BindingFlags.NonPublic | BindingFlags.Instance);
      m_piSourceText = sourceType.GetProperty("SourceText", 
        BindingFlags.NonPublic | BindingFlags.Instance);
      m_miWillBeDuplicateBefore = sourceType.GetMethod("WillBeDuplicateBefore", 
        BindingFlags.NonPublic | BindingFlags.Instance);
      
      // prepare the custom event args
      m_incorrectWord = incorrectWord;
      m_type = type;

      // initialize the resources
      m_resources = new ResourceManager(typeof(TXSpell));
    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs.Cancel/*" />
    public bool Cancel
    {
      get{ return m_Cancel; }
      set{ m_Cancel = value; }
    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs.CorrectedWord/*" />
    public string CorrectedWord
    {
      get
      {
        // Only a Replace change has a new word; for any other ChangeType both this getter and the
        // setter throw ArgumentException with the localized ERR_CHANGETYPE_REPLACE message.
        if (m_type != TXSpell.ChangeType.Replace)
          throw new ArgumentException(
            m_resources.GetString("ERR_CHANGETYPE_REPLACE"));

        return (string)m_piNewWord.GetValue(m_iSource, null);
      }

      set
      {
        if (m_type != TXSpell.ChangeType.Replace)
          throw new ArgumentException(
            m_resources.GetString("ERR_CHANGETYPE_REPLACE"));

        m_piNewWord.SetValue(m_iSource, value, null);
      }

    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs.CorrectedText/*" />
    public string CorrectedText
    {
      get
      {
        return (string)m_piChangedText.GetValue(m_iSource, null);
      }
    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs.IncorrectWord/*" />
    public IncorrectWord IncorrectWord
    {
      get{ return m_incorrectWord; }
    }

    /// <include file="../../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingEventArgs.SourceText/*" />
    public string SourceText
    {
      get
      {
        return (string)m_piSourceText.GetValue(m_iSource, null);
      }
    }

    public TXSpell.ChangeType Type
    {
      get{ return m_type; }
    }

    /// <summary>
    /// Determines whether the selected word causes a duplicate of a word to 
    /// be replaced.
    /// </summary>
    public bool WillBeDuplicate
    {
      get
      {
        // Reads CorrectedWord first, so this also throws ArgumentException unless the change type
        // is Replace; the current incorrect word and the new word are passed to the source's
        // WillBeDuplicateBefore.
        return (bool)m_miWillBeDuplicateBefore.Invoke(m_iSource, new object[]
          {m_incorrectWord, CorrectedWord});
      }
    }
  }
}
