using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the <see cref="System.Windows.Forms.ComboBox"/> which will be filled with available dictionaries and special entries.
	/// </summary>
	public sealed class SuggestionDictionaryComboBox
	{
		#region Constructors and Destructors

		/// <summary>
		/// Leaves the owning dialog unset, so every member below except IsAllItemEnabled and
		/// IsLanguageItemEndabled throws NullReferenceException until the other constructor is
		/// used.
		/// </summary>
		internal SuggestionDictionaryComboBox()
		{

		}
		
		internal SuggestionDictionaryComboBox(SpellCheckDialog p_scdDialog)
		{
			// All selection and dictionary state lives on the dialog, so this object only forwards
			// to it and holds no copy of its own.
			m_scdDialog = p_scdDialog;
		}

		#endregion // Constructors and Destructors
		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the "All" dictionaries value is enabled. 
		/// When this value is true, the <see cref="Dictionary"/> List will show an entry named
		/// "All", which can be selected by the user. Default is <b>false</b>.
		/// </summary>
		public bool IsAllItemEnabled
		{
			get
			{
				return AllItemEnabledValue;
			}
			set
			{
				AllItemEnabledValue = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether <b>All Available</b> has been selected.
		/// This property is read-only if the IsAllItemEnabled property is false.
		/// </summary>
		public bool IsAllItemSelected
		{
			get
			{
				// Only while the dialog form exists is the stored flag clamped: "All" stays
				// selected only when it is enabled and more than one dictionary is loaded. The
				// getter writes the clamped value back.
				if (m_scdDialog._dialogForm != null)
				{
					m_scdDialog.m_fAllItemSelected = m_scdDialog.m_fAllItemSelected && AllItemEnabledValue &&
						m_scdDialog.m_dictionaries.Count > 1;
				}

				return m_scdDialog.m_fAllItemSelected;
			}
			set
			{
				// Before the form exists the value is stored unchecked and is clamped later by the
				// getter.
				m_scdDialog.m_fAllItemSelected = value;

				if (m_scdDialog._dialogForm != null)
				{
					m_scdDialog.m_fAllItemSelected = (value && AllItemEnabledValue && 
						m_scdDialog.m_dictionaries.Count > 1);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the "Language" dictionary value is enabled. 
		/// </summary>
		public bool IsLanguageItemEndabled
		{
			get
			{
				return LanguageItemEnabledValue;
			}
			set
			{
				LanguageItemEnabledValue = value;
			}
		}

        /// <summary>
        /// Gets or sets the <see cref="NorvoZo.Proofing.Dictionary"/> to display suggestions from.
        /// To retrieve suggestions from a streamed dictionary,
        /// <see cref="NorvoZo.Proofing.Dictionary.IsGetSuggestionsEnabled"/>
        /// from the dictionary to be used for suggestions must be set to <b>true</b>.
        /// </summary>
        /// <returns>A <see cref="NorvoZo.Proofing.Dictionary"/> object.</returns>
		public Dictionary SuggestionDictionary
		{
			get
			{
				// A null result stands for "All": suggestions come from every dictionary rather
				// than one.
				if (IsAllItemSelected)
				{
					m_scdDialog.m_dictSuggDict = null; // AllDic
				}
                else if (null == m_scdDialog.m_dictSuggDict)
				{

					// The first read picks a default and caches it. It falls back to the
					// document-language dictionary when there is no default or the default fails
					// the display checks.
					Dictionary dict = Helper.GetDefaultDictionary(m_scdDialog.m_spellChecker.Dictionaries); // BestMatch
					
					if (dict == null || (!m_scdDialog.DictionaryPassesDisplayChecks(dict)))
					{
						m_scdDialog.m_dictSuggDict = m_scdDialog.FindDictBasedOnDocLang();
					}
					else
					{
						m_scdDialog.m_dictSuggDict = dict;
					}
				}

				return m_scdDialog.m_dictSuggDict; 
			}
			set
			{
				if (value != null)
				{
					// Selecting a specific dictionary always clears the "All" selection.
					m_scdDialog.SelectDictionaryInCombo(value);
					m_scdDialog.m_dictSuggDict = (m_scdDialog.m_dictSuggDict.IsGetSuggestionsEnabled) ?  value : null;
					m_scdDialog.m_fAllItemSelected = false;
				}
				else
				{
					// A null dictionary is rejected with a localized NullReferenceException rather
					// than an ArgumentNullException.
					throw new NullReferenceException(m_scdDialog._ResourceMgr.GetString("ERR_DICTIONARY_IS_NULL"));
				}
			}
		}

		#endregion // Properties

		internal bool AllItemEnabledValue = false;
		internal bool LanguageItemEnabledValue = false;

		private SpellCheckDialog m_scdDialog;
	}
}
