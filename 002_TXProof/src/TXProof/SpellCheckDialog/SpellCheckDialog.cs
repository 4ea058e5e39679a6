// shell: completed by issue 10
// Holds only the members the other 002 files reach, so that TXProof compiles before the dialog exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using ProofingGrids;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the spell-check dialog of a TXSpellChecker. // shell: completed by issue 10
	/// </summary>
	public sealed class SpellCheckDialog
	{
		internal TXSpellChecker m_spellChecker;
		internal SpellCheckDialogForm _dialogForm;
		internal SpellCheckDialogStateManager cj;
		internal SpellCheckHighlighter ck;
		internal ResourceManager _ResourceMgr = new ResourceManager(typeof(TXSpell));
		internal List<DialogButton> bx = new List<DialogButton>();
		internal List<DialogButton> bz = new List<DialogButton>();
		internal object ᜰ;
		internal object ds;
		internal string ᝀ;
		internal bool cw;
		internal bool _isObteZo;
		internal IncorrectWord _incorrectWord;
		internal object _nextIFormattedText;
		internal object _nextMisspelledWord;
		internal ICollection _nextMisspelledCollection;
		internal int _nextIFCollectionIndex;
		internal bool _lastMisspelledCollection;
		internal bool _closeOnEventReturn;
		internal bool m_fRangeOrLinesPerPage;
		internal string m_iMisspelledWordCount;
		internal int m_iMisspelledWordPosition;
		internal int m_iMisspelledWordLength;
		internal ObteZoApiShell m_apiWrapper;
		internal string _suggText;
		internal Dictionary m_dictSuggDict;
		internal List<Dictionary> m_dictionaries = new List<Dictionary>();
		internal bool m_fDisplayAvailable;
		private Preview m_preview;

		internal SpellCheckDialog(TXSpellChecker p_txsChecker)
		{
			m_spellChecker = p_txsChecker;
			m_preview = new Preview(this);
			cj = new SpellCheckDialogStateManager(this);
		}

		/// <summary>
		/// Gets the preview settings of the dialog.
		/// </summary>
		public Preview Preview
		{
			get { return m_preview; }
		}

		/// <summary>
		/// Gets or sets whether the dialog closes when no word is left.
		/// </summary>
		public bool CloseOnFinished { get; set; }

		internal bool DictionaryPassesDisplayChecks(Dictionary p_dicDictionary) { return m_dictionaries.Contains(p_dicDictionary); }
		internal Dictionary FindDictBasedOnDocLang() { return null; }
		internal void SelectDictionaryInCombo(Dictionary p_dicDictionary) { m_dictSuggDict = p_dicDictionary; }
		internal void FillData() { }
		internal void UpdateButtons() { }
		internal void ShowDialogForm() { }
		internal void SpellCheck(object p_oObteZo) { }
		internal void FillData_SpellCheck() { }
		internal void UpdateIncorrectWord() { }
		internal void ee() { }
		internal void ef() { }
		internal void ec() { }
		internal void ᜂ(string p_strWord) { }
		internal void ᜃ(string p_strWord) { }
		internal void ᜟ() { }
		internal void ed() { }
		internal void ᜑ() { }
		internal void dt() { }
		internal void ᜏ() { }
		internal void hf(string p_strWord) { }
		internal void ᜁ(string p_strWord) { }
		internal void du() { }
		internal void ᜐ() { }
		internal void ᜇ() { }
		internal void ᜌ() { }
		internal void ᜊ() { }

		// shell: the ObteZo access as SpellCheckDialogStateManager and SpellCheckHighlighter call it
		internal class ObteZoApiShell
		{
			internal Type MisspelledWordType;
			internal Type LineType;
			internal Type CharacterType;
			internal Type TextRangeType;
			internal ICollection GetItems(object o) { return new ArrayList(); }
			internal object GetItem(object o) { return null; }
			internal object GetItem(object o, int i) { return null; }
			internal void SetInt(object o, int i) { }
			internal int GetInt(object o) { return 0; }
			internal object GetFirstItem(object o) { return null; }
			internal int GetStart(object o) { return 0; }
			internal object GetDocLinePosition(object o) { return null; }
			internal System.Drawing.Point GetDocLinePos(object o) { return System.Drawing.Point.Empty; }
			internal System.Drawing.Size GetDocLineSize(object o) { return System.Drawing.Size.Empty; }
			internal object GetRange(object o) { return null; }
			internal int GetObjectCount(object o) { return 0; }
			internal string GetMisspelledWord(object o) { return ""; }
			internal string GetMisspelledWordCount(object o) { return ""; }
			internal int GetMisspelledWordPosition(object o) { return 0; }
			internal int GetMisspelledWordLength(object o) { return 0; }
			internal int GetMisspelledWordNumber(object o) { return 0; }
		}
	}

	/// <summary>
	/// The form of the spell-check dialog. // shell: completed by issue 10
	/// </summary>
	internal class SpellCheckDialogForm : Form
	{
		internal RichTextBox m_previewTextBox = new RichTextBox();
		internal ListBox m_suggestionList = new ListBox();
		internal ListBox ᜎ = new ListBox();
		internal bool ej;

		internal void hi() { }
	}
}
