#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using LanguageDetection;
using System.ComponentModel;

#endregion

namespace NorvoZo.Proofing
{
	/// <summary>Base class for all dictionaries.</summary>
	public abstract class Dictionary
	{
		#region Global declarations

		internal TrieTerminal m_wcnWordTreeRoot = null;
		internal TrieBranch m_acnSFXTreeRoot = null;
		internal TrieBranch m_acnPFXTreeRoot = null;
		protected internal bool m_bIsSelectedAsDefault = false;
		internal Encoding m_encEncoding = null;
		internal AffixConditions m_cndConditions = new AffixConditions();

		private bool m_bDisplayNameSet = false;
		internal string[] m_rstrDicLines;

		protected bool m_bIsSpellCheckingEnabled = true;
		protected bool m_bIsGetSuggestionsEnabled = true;
		internal bool m_bIsInternalGetSuggestionsEnabled = true;
		internal CultureInfo m_ciLanguage = null;
		private string m_strName = "";
		private string m_strDisplayName = "";

		internal string m_strDictPath = "";
		internal int m_iLoadDepth = 4;
		internal bool m_bTrieCreated = false;
		internal DictionaryLoader m_tcTrieCompletion = null;
		internal bool m_bCanCreateCompounds = false;

		private bool m_bShowInOptionsDialog = true;
		private bool m_bResumeLater = false;
		private System.ComponentModel.BackgroundWorker backgroundWorker = null;
		/// <summary>
		/// Starts signalled because no worker has run yet; SuspendTrieCompletion must not block
		/// before the first run.
		/// </summary>
		private System.Threading.ManualResetEvent m_evtWorkerIdle = new System.Threading.ManualResetEvent(true);

		internal bool m_bDictionaryInitialized = false;
		protected bool m_bIntialized = false;

		protected TXSpell m_txSpell;

		protected string m_strDictionaryPath;

		#endregion

		#region Properties

		/// <summary>Gets or sets the encodings used for spell checking.
		/// </summary>
		public Encoding DictionaryEncoding
		{
			get
			{
				return m_encEncoding;
			}
			set
			{
				m_encEncoding = value;
			}
		}

		/// <summary>Gets or sets the name of the dictionary.
		/// If the property will not be called the name of the dictionay
		/// will be used for display purpose.
		/// </summary>
		public string DisplayName
		{
			get { return m_strDisplayName; }
			set
			{
				m_strDisplayName = value;
				// Once a display name is set, later Name assignments no longer overwrite it.
				m_bDisplayNameSet = true;
			}
		}

		/// <summary>Gets or sets a flag if get suggestions is enabled.</summary>
		public bool IsGetSuggestionsEnabled
		{
			get { return m_bIsGetSuggestionsEnabled; }
			set { m_bIsGetSuggestionsEnabled = value; }
		}

		/// <summary>Gets a flag that indicates whether the dictionary is selected 
		/// as default or not.</summary>
		public bool IsSelectedAsDefault
		{
			get { return m_bIsSelectedAsDefault; }
		}

		/// <summary>Gets or sets a flag if spell checking is enabled.</summary>
		public bool IsSpellCheckingEnabled
		{
			get { return m_bIsSpellCheckingEnabled; }
			set
			{
				m_bIsSpellCheckingEnabled = value;
			}
		}

		/// <summary>
		/// Gets information about the dictionary language.
		/// </summary>
		public CultureInfo Language
		{
			get
			{
				return m_ciLanguage;
			}
			set
			{
				m_ciLanguage = value;
			}
		}

		/// <summary>Gets the dictionaries technical name.</summary>
		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;

				// if no display name was set, use Name as default
				if (m_bDisplayNameSet == false)
					m_strDisplayName = m_strName;
			}
		}

		/// <summary>Gets or sets a flag if the dictionary should be show in the
		/// Spell Checking dialog or not. Default is true.</summary>
		public bool ShowInOptionsDialog
		{
			get { return m_bShowInOptionsDialog; }
			set { m_bShowInOptionsDialog = value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a dictionary.
		/// </summary>
		protected Dictionary()
		{
		}

		/// <summary>
		/// Initializes the dictionary.
		/// </summary>
		protected void Initialize()
		{
			// Must run before trie completion starts, because DoWork calls into
			// m_tcTrieCompletion.
			m_tcTrieCompletion = new DictionaryLoader(this);
			m_bIntialized = true;
		}
		#endregion

		#region Methods

		internal abstract void CheckAndInitialize(TXSpell txSpell);

		internal abstract void CreateTrie(bool completeTrie);

		/// <summary>
		/// Cancellation support is required so SuspendTrieCompletion can stop a run. The handlers
		/// are attached once for each new worker instance.
		/// </summary>
		private void InitializeBackgroundWorker()
		{
			backgroundWorker = new System.ComponentModel.BackgroundWorker();
			backgroundWorker.WorkerSupportsCancellation = true;
			backgroundWorker.DoWork +=
				new System.ComponentModel.DoWorkEventHandler(
				BackgroundWorker_DoWork);
			backgroundWorker.RunWorkerCompleted +=
				new System.ComponentModel.RunWorkerCompletedEventHandler(
				BackgroundWorker_RunWorkerCompleted);
		}
		
		/// <summary>
		/// Only one worker exists at a time. A worker that already exists, running or cancelled, is
		/// left alone here; ResumeTrieCompletion restarts a cancelled one.
		/// </summary>
		internal void StartTrieCompletion()
		{
			if (m_bTrieCreated == false)
			{
				if (backgroundWorker == null)
				{
					InitializeBackgroundWorker();
					backgroundWorker.RunWorkerAsync();
				}
			}
		}

		/// <summary>
		/// Cancelling is cooperative, so the wait lasts until BuildTrieInBackground notices
		/// CancellationPending and DoWork returns. Clearing m_bResumeLater drops any pending
		/// restart so the cancelled run stays stopped during a check.
		/// </summary>
		internal void SuspendTrieCompletion()
		{
			if (m_bTrieCreated == false)
			{
				if (backgroundWorker != null)
				{
					m_bResumeLater = false;
					backgroundWorker.CancelAsync();
					// the trie must not change while it is read or learnt into
					m_evtWorkerIdle.WaitOne();
				}
			}
		}

		internal void ResumeTrieCompletion()
		{
			if (m_bTrieCreated == false)
			{
				m_bResumeLater = false;
				if (backgroundWorker == null)
				{
					StartTrieCompletion();
					return;
				}
				// RunWorkerAsync throws InvalidOperationException while IsBusy is still true. The
				// restart is therefore left to the completed handler of the cancelled run.
				if (backgroundWorker.IsBusy)
				{
					m_bResumeLater = true;
					return;
				}
				backgroundWorker.RunWorkerAsync();
			}
		}

		/// <summary>Returns a <see cref="System.String"/> that represents the current Object.</summary>
		/// <returns>The <see cref="Dictionary.DisplayName"/> property value.</returns>
		public override string ToString()
		{
			return m_strDisplayName;
		}
		#endregion

		#region Events handler

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Unsignalled while the trie is being built. The finally block signals it even when
			// building throws, so waiters never stay blocked.
			m_evtWorkerIdle.Reset();
			try
			{
				m_tcTrieCompletion.BuildTrieInBackground(sender as BackgroundWorker, e);
			}
			finally
			{
				m_evtWorkerIdle.Set();
			}
		}

		private void BackgroundWorker_RunWorkerCompleted(
			object sender, RunWorkerCompletedEventArgs e)
		{
			// Only an uncancelled run marks the trie complete and drops the worker. After that,
			// Start, Suspend and Resume do nothing.
			if (e.Cancelled == false)
			{
				m_bTrieCreated = true;
				backgroundWorker.Dispose();
				backgroundWorker = null;
			}
			else
			{
				// A resume that was requested while the cancelled run was still busy starts the
				// run again now.
				if (m_bResumeLater == true)
				{
					backgroundWorker.RunWorkerAsync();
					m_bResumeLater = false;
				}
			}
		}
		#endregion
	}
}
