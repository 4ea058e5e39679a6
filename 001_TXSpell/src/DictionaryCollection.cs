#region Using directives

using System;
using System.Collections;
using System.Globalization;

using LanguageDetection;

#endregion

namespace NorvoZo.Proofing
{
	/// <summary>The dictionaries a TXSpell object checks with and creates suggestions from.</summary>
	public class DictionaryCollection : CollectionBase
	{
		#region Global declarations

		internal TXSpell owner = null;

		/// <summary>Dictionaries are initialized when they are needed, not when they are added.</summary>
		internal bool LoadDictionaryDelayed = false;

		#endregion

		#region Constructor

		internal DictionaryCollection()
		{
		}

		#endregion

		#region Properties

		/// <summary>Gets the dictionary at the specified index.</summary>
		public Dictionary this[int index]
		{
			get { return (Dictionary)List[index]; }
		}

		/// <summary>Gets whether the collection contains an editable user dictionary.</summary>
		public bool HasEditableUserDictionaries
		{
			get
			{
				foreach (Dictionary dicDictionary in List)
				{
					if (dicDictionary is UserDictionary && ((UserDictionary)dicDictionary).IsEditable)
						return true;
				}
				return false;
			}
		}

		#endregion

		#region Methods

		/// <summary>Adds a dictionary and initializes it.</summary>
		/// <param name="dictionary">The dictionary to add.</param>
		/// <returns>The index of the dictionary, or -1 if its files are not valid.</returns>
		public int Add(Dictionary dictionary)
		{
			// Adding the same instance again returns its current index, without loading it or
			// raising DictionaryAdded a second time.
			int iIndex = List.IndexOf(dictionary);
			if (iIndex != -1)
				return iIndex;
			// With delayed loading, the dictionary is added uninitialized. BeginCheck loads it
			// later if spell checking is enabled for it.
			if (LoadDictionaryDelayed == false)
			{
				LoadDictionary(dictionary);
				// A dictionary that fails to load is not added, and no event is raised for it.
				if (dictionary.m_bDictionaryInitialized == false)
					return -1;
			}
			iIndex = List.Add(dictionary);
			// Without an owner, no DictionaryAdded event is raised.
			if (owner != null)
				owner.RaiseDictionaryAdded(new DictionaryAddedEventArgs(dictionary));
			return iIndex;
		}

		/// <summary>Removes a dictionary.</summary>
		/// <param name="dictionary">The dictionary to remove.</param>
		public void Remove(Dictionary dictionary)
		{
			// CollectionBase throws ArgumentException for a dictionary that is not in the list, so
			// the event is raised only after a real removal.
			List.Remove(dictionary);
			if (owner != null)
				owner.RaiseDictionaryRemoved(new DictionaryRemovedEventArgs(dictionary));
		}

		/// <summary>Gets the dictionary with the specified file name, or null.</summary>
		public Dictionary GetItem(string fileName)
		{
			foreach (Dictionary dicDictionary in List)
			{
				// String == compares ordinally and case-sensitively.
				if (dicDictionary.Name == fileName)
					return dicDictionary;
			}
			return null;
		}

		/// <summary>Gets whether there is an editable user dictionary for a language (null: for any language).</summary>
		public bool HasUserDictionaries(CultureInfo language)
		{
			foreach (Dictionary dicDictionary in List)
			{
				// A user dictionary without a language counts for every language.
				if (dicDictionary is UserDictionary && ((UserDictionary)dicDictionary).IsEditable &&
					(language == null || dicDictionary.Language == null ||
					dicDictionary.Language.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName))
					return true;
			}
			return false;
		}

		/// <summary>Adds a dictionary to the list only.</summary>
		internal void AddInternal(Dictionary dictionary)
		{
			// No load, no duplicate check and no DictionaryAdded event.
			List.Add(dictionary);
		}

		/// <summary>Initializes a dictionary that has not been initialized yet.</summary>
		internal void LoadDictionary(Dictionary dictionary)
		{
			// Runs only while uninitialized, so a dictionary whose load failed is tried again on
			// every call.
			if (dictionary.m_bDictionaryInitialized == false)
				dictionary.CheckAndInitialize(owner);
		}

		/// <summary>Gets the number of dictionaries spell checking is enabled for.</summary>
		internal int GetEnabledCount()
		{
			int iCount = 0;
			foreach (Dictionary dicDictionary in List)
			{
				if (dicDictionary.IsSpellCheckingEnabled)
					iCount++;
			}
			return iCount;
		}

		/// <summary>Prepares a check: loads the enabled dictionaries and stops the background trie completion,
		/// which changes the tries the check reads and learns into.</summary>
		internal void BeginCheck()
		{
			foreach (Dictionary dicDictionary in List)
			{
				// Disabled dictionaries are not loaded, but one that is already loaded still has
				// its background completion suspended.
				if (dicDictionary.IsSpellCheckingEnabled)
					LoadDictionary(dicDictionary);
				if (dicDictionary.m_bDictionaryInitialized)
					dicDictionary.SuspendTrieCompletion();
			}
		}

		/// <summary>Ends a check: the background trie completion goes on.</summary>
		internal void EndCheck()
		{
			foreach (Dictionary dicDictionary in List)
			{
				if (dicDictionary.m_bDictionaryInitialized)
					dicDictionary.ResumeTrieCompletion();
			}
		}

		#endregion

		#region Events handler

		/// <summary>Completes the trie of an added dictionary in the background.</summary>
		internal void OnDictionaryAdded(object sender, DictionaryAddedEventArgs e)
		{
			// A dictionary added uninitialized gets no completion here. EndCheck's
			// ResumeTrieCompletion starts it once the dictionary has been loaded.
			if (e.Dictionary.m_bDictionaryInitialized)
				e.Dictionary.StartTrieCompletion();
		}

		#endregion
	}
}
