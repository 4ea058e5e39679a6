using System;
using System.Collections.Generic;
using System.Text;
using NorvoZo.Proofing;

namespace NorvoZo.WPF.Proofing
{
	public sealed class SuggestionDictionaryComboBox
	{
		internal bool AllItemEnabledState;
		private SpellCheckDialog m_scdDialog;

		internal SuggestionDictionaryComboBox()
		{

		}
		
		internal SuggestionDictionaryComboBox(SpellCheckDialog p_scdDialog)
		{
			this.m_scdDialog = p_scdDialog;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the "All" item is enabled in the suggestion dictionary drop-down list.
		/// </summary>
		public bool IsAllItemEnabled
		{
			get { return this.AllItemEnabledState; }
			set { this.AllItemEnabledState = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the "All" item is selected in the suggestion dictionary drop-down list.
		/// </summary>
		public bool IsAllItemSelected
		{
			get
			{
				if (this.m_scdDialog.m_DialogForm != null)
					this.m_scdDialog.m_bIsAllSelected = this.m_scdDialog.m_bIsAllSelected && this.AllItemEnabledState && this.m_scdDialog.m_lstSuggestionDictionaries.Count > 1;
				return this.m_scdDialog.m_bIsAllSelected;
			}

			set
			{
				// The raw value is kept first, so a request made before the form exists survives
				// until the form applies the limits.
				this.m_scdDialog.m_bIsAllSelected = value;
				if (this.m_scdDialog.m_DialogForm != null)
					this.m_scdDialog.m_bIsAllSelected = value && this.AllItemEnabledState && this.m_scdDialog.m_lstSuggestionDictionaries.Count > 1;
			}
		}

		/// <summary>
		/// Gets or sets the selected suggestion dictionary. The dictionary must exist in the Dictionaries collection.
		/// </summary>
		public Dictionary SuggestionDictionary
		{
			get
			{
				// With "All" selected there is no single dictionary, so null is returned.
				if (this.IsAllItemSelected == true)
					this.m_scdDialog.m_dictSuggDictionary = null;
				else
				{
					if (this.m_scdDialog.m_dictSuggDictionary == null)
					{
						// Falls back to the default dictionary if the list contains it, otherwise
						// to the first suggestion dictionary.
						Dictionary sugDictionary = Helper.GetDefaultDictionary(this.m_scdDialog.m_spchecSpellChecker.Dictionaries);

						if (sugDictionary != null && m_scdDialog.IsContainItem(sugDictionary) == true)
							this.m_scdDialog.m_dictSuggDictionary = sugDictionary;
						else
							this.m_scdDialog.m_dictSuggDictionary = this.m_scdDialog.GetFirstSuggestionDictionary();
					}
				}

				return this.m_scdDialog.m_dictSuggDictionary;
			}
			set
			{
				if (value != null)
				{
					this.m_scdDialog.SelectSuggestionDictionary(value);
					// The value is kept only if the dictionary left by SelectSuggestionDictionary
					// has suggestions enabled. Otherwise null is stored, and "All" is cleared
					// either way.
					this.m_scdDialog.m_dictSuggDictionary = this.m_scdDialog.m_dictSuggDictionary.IsGetSuggestionsEnabled == true ? value : null;
					this.m_scdDialog.m_bIsAllSelected = false;
				}
				else
					throw new NullReferenceException(this.m_scdDialog.resMan.GetString("ERR_DICTIONARY_IS_NULL"));
			}
		}
	}
}
