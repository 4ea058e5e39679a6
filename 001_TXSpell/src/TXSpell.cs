/*
 * Checks spelling, builds correction suggestions, looks up synonyms and finds hyphenation points,
 * using dictionary, synonym-list and hyphenation-list files found in configurable directories.
 * Each constructor validates a license and wires the spell checker, suggestion engine, hyphenator
 * and owned collections together. Create must run before Check, CreateSuggestions, CreateSynonyms
 * or the hyphenation methods; all of them throw ArgumentException until it has. Create resolves
 * the Language, HyphenationLanguage and SynonymLanguage strings into default dictionary and list
 * objects. Results are kept in shared state rather than returned: Check replaces the spell
 * checker's IncorrectWords, and CreateSuggestions replaces Suggestions. The culture-taking
 * overloads fetch per-language dictionaries or lists through Helper and add them to the owned
 * collections before using them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using LanguageDetection;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// LicenseManager.Validate in every constructor relies on this attribute to pick the provider,
	/// and the license level it returns decides trial mode and whether default dictionaries and
	/// lists may be loaded.
	/// </summary>
	[LicenseProvider(typeof(LicenseKeyProvider))]
	public sealed class TXSpell : ILicenseInfo
	{
		/// <summary>
		/// Receives a language index before each dictionary is queried in CollectSuggestions; its
		/// letterTable is refreshed with the input language on every CreateSuggestions call.
		/// </summary>
		private SuggestionEngine suggestionEngine;

		/// <summary>
		/// Its Level sets isTrialMode. The language setters create default dictionaries and lists
		/// only when its Restrictions value is zero.
		/// </summary>
		private ProofingLicense license;

		/// <summary>
		/// Holds the caller's IgnoreCase while CreateSuggestions runs with
		/// IgnoreCaseSettings.Never, and is written back once the suggestions are collected.
		/// </summary>
		internal TXSpell.IgnoreCaseSettings savedIgnoreCase;

		private ResourceManager resources;

		/// <summary>
		/// Set once by Create and never cleared; the public operations and the language setters
		/// check it before loading anything.
		/// </summary>
		private bool isCreated;

		/// <summary>
		/// Stays false while Create assigns Language, so that first assignment does not also
		/// resolve hyphenation before HyphenationLanguage is assigned explicitly; afterwards
		/// Language changes re-resolve an "(Auto)" hyphenation language.
		/// </summary>
		private bool hyphenationReady;

		/// <summary>
		/// Same role as hyphenationReady, for the synonym language.
		/// </summary>
		private bool synonymsReady;

		/// <summary>
		/// Mirrored into spellChecker.MarkZWords. While it is set, the suggestion and synonym
		/// methods return nothing for empty words and for words starting with 'z' or 'Z'.
		/// </summary>
		internal bool isTrialMode;

		/// <summary>
		/// Passed as the sender to every event handler. It stays null when one of the public
		/// constructors is used.
		/// </summary>
		internal object component;

		/// <summary>
		/// Written only through ActiveHyphenationList, whose setter loads the list's patterns
		/// before the hyphenator uses them.
		/// </summary>
		private HyphenationList activeHyphenationList;

		/// <summary>
		/// Chosen by the HyphenationLanguage setter. It is null after "(none)", when no list
		/// matches, or before Create.
		/// </summary>
		internal HyphenationList defaultHyphenationList;

		internal SynonymList defaultSynonymList;

		internal Hyphenator hyphenator;

		private LanguageRecognizer languageRecognizer;

		internal bool isReady;

		/// <summary>
		/// The four full-path fields are filled through Helper.IsValidDirectoryPath's out
		/// parameter. When one is blank, the matching FullPath property falls back to
		/// Helper.GetDirectoryPath.
		/// </summary>
		private string dictionariesFullPath;

		private string hyphenationListsFullPath;

		private string languageRecognitionFullPath;

		private string synonymListsFullPath;

		/// <summary>
		/// Passed by reference to Helper.GetInputLanguage, so the helper can change it between
		/// calls.
		/// </summary>
		private bool detectInputLanguage = true;

		/// <summary>
		/// Passed by reference to Helper.IsDefaultDirectoryAvailable by every directory setter.
		/// </summary>
		private bool checkDefaultDirectory = true;

		private DictionaryCollection dictionaries = new DictionaryCollection();

		/// <summary>
		/// Matches runs of word characters, dots and hyphens; RankDictionaries uses it to pick a
		/// sample of words from the text.
		/// </summary>
		private Regex wordPattern = new Regex("[\\w\\.-]+");

		private SuggestionCollection suggestions = new SuggestionCollection();

		/// <summary>
		/// "(Auto)" lets the setter pick a dictionary, "(none)" disables the default dictionary,
		/// and any other value is a dictionary file name.
		/// </summary>
		private string language = "(Auto)";

		private string hyphenationLanguage = "(Auto)";

		private string synonymLanguage = "(Auto)";

		/// <summary>
		/// Its IncorrectWords collection is the result of Check, and its case and ignore options
		/// are set by the IgnoreCase and IgnoreWord setters.
		/// </summary>
		internal SpellChecker spellChecker = new SpellChecker();

		internal SpellChecker secondaryChecker = new SpellChecker();

		/// <summary>
		/// Exactly one of Always, Never, WordBegin and WordBeginUpper must be set; AllLower and
		/// AllUpper may be added to it.
		/// </summary>
		private TXSpell.IgnoreCaseSettings ignoreCase = TXSpell.IgnoreCaseSettings.AllUpper | TXSpell.IgnoreCaseSettings.WordBeginUpper;

		private TXSpell.IgnoreWordSettings ignoreWord = TXSpell.IgnoreWordSettings.InUpperCase | TXSpell.IgnoreWordSettings.WithNumbers | TXSpell.IgnoreWordSettings.IsEmail | TXSpell.IgnoreWordSettings.IsURL;

		private HyphenationListCollection hyphenationLists = new HyphenationListCollection();

		internal bool isEnabled = true;

		private LanguageScopeCollection languageScopes = new LanguageScopeCollection();

		/// <summary>
		/// The text passed to the last Check call.
		/// </summary>
		internal string currentText = "";

		private SpellingCorrectionUIProvider spellingCorrectionUIProvider = new SpellingCorrectionUIProvider();

		private SynonymListCollection synonymLists = new SynonymListCollection();

		/// <summary>
		/// The four directory-path fields hold what callers assigned, with "(Auto)" meaning the
		/// default directory.
		/// </summary>
		private string dictionariesDirectoryPath = "(Auto)";

		private string hyphenationListsDirectoryPath = "(Auto)";

		private string languageRecognitionDirectoryPath = "(Auto)";

		private string synonymListsDirectoryPath = "(Auto)";

		/// <summary>
		/// Validates the license first, because trial mode is derived from it. IgnoreCase and
		/// IgnoreWord are assigned to themselves so their setters push the default flags into
		/// spellChecker. The owned collections get this instance as owner before the correction UI
		/// provider is initialized.
		/// </summary>
		public TXSpell()
		{
			this.license = (ProofingLicense)LicenseManager.Validate(typeof(TXSpell), this);
			this.resources = new ResourceManager(typeof(TXSpell));
			this.spellChecker.MarkZWords = (this.isTrialMode = (this.license.Level == LicenseLevel.Trial));
			this.languageRecognizer = new LanguageRecognizer();
			this.suggestionEngine = new SuggestionEngine(this);
			this.suggestionEngine.letterTable = new InputLanguageResolver();
			this.hyphenator = new Hyphenator(this);
			this.IgnoreCase = this.ignoreCase;
			this.IgnoreWord = this.ignoreWord;
			this.dictionaries.owner = this;
			this.hyphenationLists.owner = this;
			this.synonymLists.owner = this;
			this.spellingCorrectionUIProvider.Initialize(this);
		}

		/// <summary>
		/// Same wiring as the parameterless constructor. The language string is stored unchecked;
		/// it is validated and resolved only when Create assigns it to Language.
		/// </summary>
		public TXSpell(string language)
		{
			this.license = (ProofingLicense)LicenseManager.Validate(typeof(TXSpell), this);
			this.resources = new ResourceManager(typeof(TXSpell));
			this.spellChecker.MarkZWords = (this.isTrialMode = (this.license.Level == LicenseLevel.Trial));
			this.languageRecognizer = new LanguageRecognizer();
			this.suggestionEngine = new SuggestionEngine(this);
			this.suggestionEngine.letterTable = new InputLanguageResolver();
			this.hyphenator = new Hyphenator(this);
			this.IgnoreCase = this.ignoreCase;
			this.IgnoreWord = this.ignoreWord;
			this.dictionaries.owner = this;
			this.hyphenationLists.owner = this;
			this.synonymLists.owner = this;
			this.language = language;
			this.spellingCorrectionUIProvider.Initialize(this);
		}

		/// <summary>
		/// Validates the license against the component's own type. It sets the shared
		/// Helper.m_bIsWPF flag, records the component as the event sender, and subscribes
		/// Dictionaries.OnDictionaryAdded to the dictionary-added event.
		/// </summary>
		internal TXSpell(bool p_bIsWPF, object p_oTxSpellComponent)
		{
			this.license = (ProofingLicense)LicenseManager.Validate(p_oTxSpellComponent.GetType(), p_oTxSpellComponent);
			Helper.m_bIsWPF = new bool?(p_bIsWPF);
			this.component = p_oTxSpellComponent;
			this.resources = new ResourceManager(typeof(TXSpell));
			this.spellChecker.MarkZWords = (this.isTrialMode = (this.license.Level == LicenseLevel.Trial));
			this.languageRecognizer = new LanguageRecognizer();
			this.suggestionEngine = new SuggestionEngine(this);
			this.suggestionEngine.letterTable = new InputLanguageResolver();
			this.hyphenator = new Hyphenator(this);
			this.IgnoreCase = this.ignoreCase;
			this.IgnoreWord = this.ignoreWord;
			this.dictionaries.owner = this;
			this.hyphenationLists.owner = this;
			this.synonymLists.owner = this;
			this.m_hdlDictionaryAddedHandler += new DictionaryAddedHandler(Dictionaries.OnDictionaryAdded);
			this.spellingCorrectionUIProvider.Initialize(this);
		}

		/// <summary>
		/// Component constructor that also stores an initial language; like the other constructors,
		/// it leaves the language unresolved until Create.
		/// </summary>
		internal TXSpell(string p_strLanguage, bool p_bIsWPF, object p_oTxSpellComponent)
		{
			this.license = (ProofingLicense)LicenseManager.Validate(p_oTxSpellComponent.GetType(), p_oTxSpellComponent);
			Helper.m_bIsWPF = new bool?(p_bIsWPF);
			this.component = p_oTxSpellComponent;
			this.resources = new ResourceManager(typeof(TXSpell));
			this.spellChecker.MarkZWords = (this.isTrialMode = (this.license.Level == LicenseLevel.Trial));
			this.languageRecognizer = new LanguageRecognizer();
			this.suggestionEngine = new SuggestionEngine(this);
			this.suggestionEngine.letterTable = new InputLanguageResolver();
			this.hyphenator = new Hyphenator(this);
			this.IgnoreCase = this.ignoreCase;
			this.IgnoreWord = this.ignoreWord;
			this.dictionaries.owner = this;
			this.hyphenationLists.owner = this;
			this.synonymLists.owner = this;
			this.language = p_strLanguage;
			this.m_hdlDictionaryAddedHandler += new DictionaryAddedHandler(Dictionaries.OnDictionaryAdded);
			this.spellingCorrectionUIProvider.Initialize(this);
		}

		/// <summary>
		/// Merges suggestions for word from every dictionary whose public and internal suggestion
		/// flags are both set. A null maxCount means no limit, while a value of zero or less
		/// returns an empty collection at once, as does an empty word.
		/// </summary>
		private SuggestionCollection CollectSuggestions(string word, int? maxCount, DictionaryCollection dictionaryCollection)
		{
			SuggestionCollection suggestionCollection = new SuggestionCollection();
			int? num = maxCount;
			int num2 = 0;
			SuggestionCollection result;
			// True only when maxCount has a value that is not positive, e.g. 0 or -3.
			if (!(num.GetValueOrDefault() > num2 & num.HasValue) && maxCount.HasValue)
			{
				result = suggestionCollection;
			}
			else
			{
				if (word.Length == 0)
				{
					result = suggestionCollection;
				}
				else
				{
					SuggestionCollection suggestionCollection2 = new SuggestionCollection();
					int num3 = 0;
					for (int i = 0; i < dictionaryCollection.Count; i++)
					{
						Dictionary dictionary = dictionaryCollection[i];
						if (dictionary.IsGetSuggestionsEnabled && dictionary.m_bIsInternalGetSuggestionsEnabled)
						{
							string langTag = (dictionary.Language != null) ? dictionary.Language.Name : "";
							// The engine is told which letter set fits this dictionary's culture
							// relative to the component's Language before it is queried.
							this.suggestionEngine.languageIndex = this.suggestionEngine.letterTable.GetLanguageIndex(langTag, this.Language);
							suggestionCollection2.AddRange(this.suggestionEngine.GetSuggestions(word, dictionary));
							num3++;
						}
					}
					// The duplicate removal below compares each entry only with the one before it,
					// so it depends on this sort placing equal texts next to each other.
					suggestionCollection2.Sort();
					// With one contributing dictionary there is nothing to merge, so this pass is
					// skipped.
					if (num3 > 1)
					{
						string text = "";
						int j = 0;
						while (j < suggestionCollection2.Count)
						{
							// Removing an entry leaves j in place, so the next entry moves into
							// slot j and is compared with the same text.
							if (text == suggestionCollection2[j].text)
							{
								suggestionCollection2.Remove(suggestionCollection2[j]);
							}
							else
							{
								text = suggestionCollection2[j].text;
								j++;
							}
						}
					}
					// Copies at most maxCount entries, e.g. maxCount 3 with 5 merged suggestions
					// keeps the first 3; AddUnique guards against any duplicate that is left.
					int num4 = suggestionCollection2.Count;
					if (maxCount.HasValue)
					{
						num4 = maxCount.Value;
					}
					for (int k = 0; k < num4; k++)
					{
						if (k >= suggestionCollection2.Count)
						{
							break;
						}
						suggestionCollection.AddUnique(suggestionCollection2[k]);
					}
					result = suggestionCollection;
				}
			}
			return result;
		}

		/// <summary>
		/// Orders the enabled dictionaries by how many words each rejects in a sample of the text,
		/// fewest first, and returns their indexes. It also ORs together the enabled dictionaries'
		/// regular-expression and property conditions into the two out strings. Disabled
		/// dictionaries are left out, so the result has one entry per enabled dictionary.
		/// </summary>
		private int[] RankDictionaries(string checkedText, DictionaryCollection dictionaryCollection, out string regularExpression, out string propertyConditions)
		{
			MatchCollection matchCollection = this.wordPattern.Matches(checkedText);
			string text = "";
			// Samples every 50th word: a text of 120 words gives words 0, 50 and 100 joined by
			// spaces.
			for (int i = 0; i < matchCollection.Count; i += 50)
			{
				text = text + matchCollection[i].ToString() + " ";
			}
			int[] array = new int[dictionaryCollection.Count];
			int num = 0;
			regularExpression = "";
			propertyConditions = "";
			for (int j = 0; j < dictionaryCollection.Count; j++)
			{
				Dictionary dictionary = dictionaryCollection[j];
				if (dictionary.IsSpellCheckingEnabled)
				{
					regularExpression = Helper.CreateLogicalDisjunction(regularExpression, dictionary.m_cndConditions.regularExpression);
					propertyConditions = Helper.CreateLogicalDisjunction(propertyConditions, dictionary.m_cndConditions.propertyConditions);
					num++;
					// Each enabled dictionary is loaded, and its trie completion is started and
					// then suspended, before it checks the sample. The Check overloads resume or
					// start completion afterwards.
					dictionaryCollection.LoadDictionary(dictionary);
					dictionary.StartTrieCompletion();
					dictionary.SuspendTrieCompletion();
					this.spellChecker.Check(text, dictionary);
					// This check replaces spellChecker.IncorrectWords; the caller's full check
					// that follows sets it again.
					array[j] = this.spellChecker.IncorrectWords.Count;
				}
				else
				{
					// -1 marks a disabled dictionary, so the selection below never picks it: every
					// enabled count is at least 0.
					array[j] = -1;
				}
			}
			int[] array2 = new int[num];
			// Fills the result from the back with the highest remaining count each round, giving
			// ascending order. Counts [2,0,2] produce [1,2,0]: the tie at 2 picks index 0 first,
			// so it lands last.
			for (int k = array2.Length - 1; k >= 0; k--)
			{
				int num2 = -1;
				int num3 = 0;
				for (int l = 0; l < array.Length; l++)
				{
					if (array[l] > num2)
					{
						num2 = array[l];
						num3 = l;
					}
				}
				array[num3] = -1;
				array2[k] = num3;
			}
			return array2;
		}

		/// <summary>
		/// Scores how well languageName fits a dictionary's culture name: 2 for an exact match, 1
		/// when a two-letter name equals the first two characters (e.g. "de" against "de-DE"), and
		/// 0 otherwise or when the dictionary has no culture.
		/// </summary>
		internal int ScoreLanguageMatch(string languageName, Dictionary dictionary)
		{
			int result;
			if (dictionary.Language != null)
			{
				if (languageName == dictionary.Language.Name)
				{
					result = 2;
					return result;
				}
				if (languageName.Length == 2 && languageName == dictionary.Language.Name.Substring(0, 2))
				{
					result = 1;
					return result;
				}
			}
			result = 0;
			return result;
		}

		/// <summary>
		/// Identifier the license infrastructure reads for this component.
		/// </summary>
		string ILicenseInfo.GetLicGUID()
		{
			return "dc5ef836-b74a-11ec-bab5-7085c299db80";
		}

		string ILicenseInfo.GetAltLicGUID()
		{
			return "dc5ef837-b74a-11ec-bab5-7085c299db80";
		}

		/// <summary>
		/// GetLicenseLevel compares keys against this same literal to recognise a trial license.
		/// </summary>
		string ILicenseInfo.GetTrialSearchString()
		{
			return "TSSerialNoXXX";
		}

		/// <summary>
		/// A null key or one that is not 13 characters long maps to the default level, and the
		/// trial literal maps to Trial. Any other key is Licensed only if it passes character
		/// checks, one of which depends on this assembly's major version number.
		/// </summary>
		LicenseLevel ILicenseInfo.GetLicenseLevel(string lic)
		{
			LicenseLevel result;
			if (lic == null || lic.Length != 13)
			{
				result = default(LicenseLevel);
			}
			else
			{
				Assembly assembly = Assembly.GetAssembly(typeof(TXSpell));
				if (lic == "TSSerialNoXXX")
				{
					result = LicenseLevel.Trial;
				}
				else
				{
					if ((lic[0] != 't' && lic[0] != 'x') || assembly.GetName().Version.Major % 10 != (int)(lic[3] - 'e') || lic[4] == 'e')
					{
						result = default(LicenseLevel);
					}
					else
					{
						result = LicenseLevel.Licensed;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// These internal events are raised through the Raise methods below, each of which passes
		/// component as the sender.
		/// </summary>
		internal event UserDictionaryWordAddedHandler m_hdlUserDictionaryWordAdded;

		internal event UserDictionaryWordRemovedHandler m_hdlUserDictionaryWordRemoved;

		internal event DictionaryAddedHandler m_hdlDictionaryAddedHandler;

		internal event DictionaryRemovedHandler m_hdlDictionaryRemovedHandler;

		internal event IncorrectWordChangingHandler m_hdlIncorrectWordChanging;

		internal event MisspelledWordChangingHandler m_hdlMisspelledWordChanging;

		internal void RaiseUserDictionaryWordAdded(UserDictionaryWordAddedEventArgs e)
		{
			if (this.m_hdlUserDictionaryWordAdded != null)
			{
				this.m_hdlUserDictionaryWordAdded(this.component, e);
			}
		}

		internal void RaiseUserDictionaryWordRemoved(UserDictionaryWordRemovedEventArgs e)
		{
			if (this.m_hdlUserDictionaryWordRemoved != null)
			{
				this.m_hdlUserDictionaryWordRemoved(this.component, e);
			}
		}

		internal void RaiseDictionaryAdded(DictionaryAddedEventArgs e)
		{
			if (this.m_hdlDictionaryAddedHandler != null)
			{
				this.m_hdlDictionaryAddedHandler(this.component, e);
			}
		}

		internal void RaiseDictionaryRemoved(DictionaryRemovedEventArgs e)
		{
			if (this.m_hdlDictionaryRemovedHandler != null)
			{
				this.m_hdlDictionaryRemovedHandler(this.component, e);
			}
		}

		/// <summary>
		/// Lets handlers veto a change: returns the args' Cancel value after the handlers run, or
		/// false when nobody is subscribed.
		/// </summary>
		internal bool RaiseIncorrectWordChanging(IncorrectWordChangingEventArgs e)
		{
			bool result;
			if (this.m_hdlIncorrectWordChanging != null)
			{
				this.m_hdlIncorrectWordChanging(this.component, e);
				result = e.Cancel;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Same veto pattern as RaiseIncorrectWordChanging, for misspelled-word changes.
		/// </summary>
		internal bool RaiseMisspelledWordChanging(MisspelledWordChangingEventArgs e)
		{
			bool result;
			if (this.m_hdlMisspelledWordChanging != null)
			{
				this.m_hdlMisspelledWordChanging(this.component, e);
				result = e.Cancel;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Replaces LanguageScopes with the recognizer's split of text into language regions; a
		/// null text throws ArgumentNullException.
		/// </summary>
		public void DetectLanguageScopes(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			this.languageScopes = this.languageRecognizer.GetLanguageScopes(this, text);
		}

		/// <summary>
		/// Spell-checks text against the enabled dictionaries and leaves the result in
		/// IncorrectWords. With no enabled dictionary the result is an empty collection. Otherwise
		/// dictionaries run in RankDictionaries order, bracketed by BeginCheck and EndCheck.
		/// </summary>
		public void Check(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			this.currentText = text;
			int num = this.dictionaries.GetEnabledCount();
			if (num == 0)
			{
				this.spellChecker.IncorrectWords = new IncorrectWordCollection();
			}
			else
			{
				this.dictionaries.BeginCheck();
				string regularExpression = "";
				string propertyConditions = "";
				int[] array;
				// A single dictionary needs no ranking; new int[1] holds index 0, and the combined
				// conditions stay empty.
				if (this.dictionaries.Count == 1)
				{
					array = new int[1];
				}
				else
				{
					array = this.RankDictionaries(text, this.dictionaries, out regularExpression, out propertyConditions);
				}
				// One enabled dictionary among several is still ranked first, so array[0] is its
				// index.
				if (num == 1)
				{
					Dictionary dictionary = this.dictionaries[array[0]];
					this.spellChecker.Check(text, dictionary);
					if (!dictionary.m_bTrieCreated)
					{
						dictionary.StartTrieCompletion();
					}
				}
				else
				{
					// The best-ranked dictionary checks the whole text under the combined
					// conditions. Every later one is handed the current incorrect-word collection
					// instead of the text, so it only reconsiders words the earlier dictionaries
					// rejected.
					Regex checkingExpression = Helper.CreateRegex(regularExpression);
					for (int i = 0; i < array.Length; i++)
					{
						Dictionary dictionary2 = this.dictionaries[array[i]];
						if (dictionary2.IsSpellCheckingEnabled)
						{
							if (i == 0)
							{
								this.spellChecker.Check(text, dictionary2, checkingExpression, propertyConditions);
							}
							else
							{
								this.spellChecker.Check(this.spellChecker.IncorrectWords, dictionary2, propertyConditions);
							}
						}
						// Trie completion is started for any dictionary that has not built its
						// trie yet.
						if (!dictionary2.m_bTrieCreated)
						{
							dictionary2.StartTrieCompletion();
						}
					}
				}
				this.dictionaries.EndCheck();
				this.spellChecker.IncorrectWords.SetCulture(null);
			}
		}

		/// <summary>
		/// Checks text using only the dictionaries Helper finds for the given culture. The
		/// invariant culture, whose IETF tag is empty, falls back to the plain Check. The found
		/// dictionaries are also added to Dictionaries, and the enabled ones go into a temporary
		/// collection that is ranked and checked like the main one. The result's culture is set to
		/// language.
		/// </summary>
		public void Check(string text, CultureInfo language)
		{
			if (text == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			this.currentText = text;
			this.dictionaries.BeginCheck();
			List<Dictionary> list = new List<Dictionary>();
			if (language.IetfLanguageTag.Length == 0)
			{
				this.Check(text);
			}
			else
			{
				list = Helper.GetLanguageDictionaries(this, this.dictionaries, language);
				DictionaryCollection dictionaryCollection = new DictionaryCollection();
				// The temporary collection gets this owner and the main collection's delayed-load
				// setting, so RankDictionaries can load dictionaries through it.
				dictionaryCollection.owner = this;
				dictionaryCollection.LoadDictionaryDelayed = Dictionaries.LoadDictionaryDelayed;
				foreach (Dictionary dictionary in list)
				{
					this.dictionaries.Add(dictionary);
					if (dictionary.IsSpellCheckingEnabled)
					{
						dictionaryCollection.AddInternal(dictionary);
					}
				}
				int count = dictionaryCollection.Count;
				if (count == 0)
				{
					this.spellChecker.IncorrectWords = new IncorrectWordCollection();
					this.dictionaries.EndCheck();
				}
				else
				{
					string regularExpression = "";
					string propertyConditions = "";
					int[] array;
					if (dictionaryCollection.Count == 1)
					{
						array = new int[1];
					}
					else
					{
						array = this.RankDictionaries(text, dictionaryCollection, out regularExpression, out propertyConditions);
					}
					if (count == 1)
					{
						Dictionary dictionary2 = dictionaryCollection[array[0]];
						this.spellChecker.Check(text, dictionary2);
						// Resumes the completion that RankDictionaries suspended once this
						// dictionary has finished checking.
						dictionary2.ResumeTrieCompletion();
					}
					else
					{
						Regex checkingExpression = Helper.CreateRegex(regularExpression);
						for (int i = 0; i < array.Length; i++)
						{
							Dictionary dictionary3 = dictionaryCollection[array[i]];
							if (dictionary3.IsSpellCheckingEnabled)
							{
								if (i == 0)
								{
									this.spellChecker.Check(text, dictionary3, checkingExpression, propertyConditions);
								}
								else
								{
									this.spellChecker.Check(this.spellChecker.IncorrectWords, dictionary3, propertyConditions);
								}
								dictionary3.ResumeTrieCompletion();
							}
						}
					}
					this.dictionaries.EndCheck();
					this.spellChecker.IncorrectWords.SetCulture(language);
				}
			}
		}

		/// <summary>
		/// Calling it more than once does nothing. isCreated is set first because the language
		/// setters create dictionaries and lists only after creation.
		/// </summary>
		public void Create()
		{
			if (!this.isCreated)
			{
				this.isCreated = true;
				// Assigning the stored strings to their properties runs each setter's resolution,
				// which turns "(Auto)" or a file name into a default object.
				this.Language = this.language;
				this.HyphenationLanguage = this.hyphenationLanguage;
				this.SynonymLanguage = this.synonymLanguage;
				this.hyphenationReady = true;
				this.synonymsReady = true;
				// A throwaway suggestion pass on a fixed word runs the suggestion path once;
				// Suggestions is cleared again so it starts empty.
				this.CreateSuggestions("aaaa");
				this.suggestions.Clear();
			}
		}

		/// <summary>
		/// Fills Suggestions for incorrectWord from all loaded dictionaries, with no limit. The
		/// input language is detected and passed to the letter table before the created check.
		/// </summary>
		public void CreateSuggestions(string incorrectWord)
		{
			if (incorrectWord == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			CultureInfo cultureInfo = Helper.GetInputLanguage(ref this.detectInputLanguage);
			this.suggestionEngine.letterTable.SetInputLanguage(this.detectInputLanguage, cultureInfo);
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (this.isTrialMode && incorrectWord.Length == 0)
			{
				this.suggestions = new SuggestionCollection();
			}
			else if (this.isTrialMode && incorrectWord.Length > 0 && char.ToLower(incorrectWord[0]) == 'z')
			{
				this.suggestions = new SuggestionCollection();
			}
			else
			{
				// Suggestions are collected with IgnoreCaseSettings.Never, which the IgnoreCase
				// setter accepts as a single case mode, and the caller's setting is restored
				// afterwards.
				this.savedIgnoreCase = this.IgnoreCase;
				this.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
				this.dictionaries.BeginCheck();
				this.suggestions = this.CollectSuggestions(incorrectWord, null, this.dictionaries);
				this.dictionaries.EndCheck();
				this.IgnoreCase = this.savedIgnoreCase;
			}
		}

		/// <summary>
		/// Like CreateSuggestions(string), but it uses only the dictionaries Helper finds for the
		/// culture; the invariant culture falls back to the all-dictionaries overload. Each found
		/// dictionary is added to Dictionaries. Those with suggestions enabled get their trie built
		/// if needed and are gathered into a temporary collection.
		/// </summary>
		public void CreateSuggestions(string incorrectWord, CultureInfo language)
		{
			if (incorrectWord == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			this.dictionaries.BeginCheck();
			List<Dictionary> list = new List<Dictionary>();
			if (language.IetfLanguageTag.Length == 0)
			{
				this.CreateSuggestions(incorrectWord);
			}
			else
			{
				list = Helper.GetLanguageDictionaries(this, this.dictionaries, language);
				DictionaryCollection dictionaryCollection = new DictionaryCollection();
				dictionaryCollection.owner = this;
				using (List<Dictionary>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Dictionary dictionary = enumerator.Current;
						this.dictionaries.Add(dictionary);
						if (dictionary.IsGetSuggestionsEnabled)
						{
							if (!dictionary.m_bTrieCreated)
							{
								dictionary.m_tcTrieCompletion.BuildTrie(dictionary is UserDictionary);
							}
							dictionaryCollection.AddInternal(dictionary);
						}
					}
				}
				this.dictionaries.EndCheck();
				// The given culture is offered to input-language detection, so the letter table
				// can follow the requested language.
				CultureInfo cultureInfo = Helper.GetInputLanguage(ref this.detectInputLanguage, new CultureInfo[]
				{
					language
				});
				this.suggestionEngine.letterTable.SetInputLanguage(this.detectInputLanguage, cultureInfo);
				if (!this.isCreated)
				{
					throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
				}
				if (this.isTrialMode && incorrectWord.Length == 0)
				{
					this.suggestions = new SuggestionCollection();
				}
				else if (this.isTrialMode && incorrectWord.Length > 0 && char.ToLower(incorrectWord[0]) == 'z')
				{
					this.suggestions = new SuggestionCollection();
				}
				else
				{
					this.savedIgnoreCase = this.IgnoreCase;
					this.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
					this.suggestions = this.CollectSuggestions(incorrectWord, null, dictionaryCollection);
					this.IgnoreCase = this.savedIgnoreCase;
				}
			}
		}

		/// <summary>
		/// Same as CreateSuggestions(string) but keeps at most max suggestions; a max of zero or
		/// less yields an empty collection.
		/// </summary>
		public void CreateSuggestions(string incorrectWord, int max)
		{
			if (incorrectWord == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			CultureInfo cultureInfo = Helper.GetInputLanguage(ref this.detectInputLanguage);
			this.suggestionEngine.letterTable.SetInputLanguage(this.detectInputLanguage, cultureInfo);
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (this.isTrialMode && incorrectWord.Length == 0)
			{
				this.suggestions = new SuggestionCollection();
			}
			else if (this.isTrialMode && incorrectWord.Length > 0 && char.ToLower(incorrectWord[0]) == 'z')
			{
				this.suggestions = new SuggestionCollection();
			}
			else
			{
				this.savedIgnoreCase = this.IgnoreCase;
				this.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
				this.dictionaries.BeginCheck();
				this.suggestions = this.CollectSuggestions(incorrectWord, new int?(max), this.dictionaries);
				this.dictionaries.EndCheck();
				this.IgnoreCase = this.savedIgnoreCase;
			}
			// Resets every dictionary's internal suggestions flag to its public setting.
			// CollectSuggestions needs both flags set, so a dictionary disabled only internally is
			// skipped for one call at most. The reset also runs after a trial-mode early return.
			foreach (Dictionary dictionary in this.Dictionaries)
			{
				dictionary.m_bIsInternalGetSuggestionsEnabled = dictionary.IsGetSuggestionsEnabled;
			}
		}

		/// <summary>
		/// Culture-specific form of CreateSuggestions(string, int). The invariant-culture branch
		/// leaves the flag reset to the overload it calls.
		/// </summary>
		public void CreateSuggestions(string incorrectWord, int max, CultureInfo language)
		{
			if (incorrectWord == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			this.dictionaries.BeginCheck();
			List<Dictionary> list = new List<Dictionary>();
			if (language.IetfLanguageTag.Length == 0)
			{
				this.CreateSuggestions(incorrectWord, max);
			}
			else
			{
				list = Helper.GetLanguageDictionaries(this, this.dictionaries, language);
				DictionaryCollection dictionaryCollection = new DictionaryCollection();
				dictionaryCollection.owner = this;
				using (List<Dictionary>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Dictionary dictionary = enumerator.Current;
						this.dictionaries.Add(dictionary);
						if (dictionary.IsGetSuggestionsEnabled)
						{
							if (!dictionary.m_bTrieCreated)
							{
								dictionary.m_tcTrieCompletion.BuildTrie(dictionary is UserDictionary);
							}
							dictionaryCollection.AddInternal(dictionary);
						}
					}
				}
				this.dictionaries.EndCheck();
				CultureInfo cultureInfo = Helper.GetInputLanguage(ref this.detectInputLanguage, new CultureInfo[]
				{
					language
				});
				this.suggestionEngine.letterTable.SetInputLanguage(this.detectInputLanguage, cultureInfo);
				if (!this.isCreated)
				{
					throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
				}
				if (this.isTrialMode && incorrectWord.Length == 0)
				{
					this.suggestions = new SuggestionCollection();
				}
				else if (this.isTrialMode && incorrectWord.Length > 0 && char.ToLower(incorrectWord[0]) == 'z')
				{
					this.suggestions = new SuggestionCollection();
				}
				else
				{
					this.savedIgnoreCase = this.IgnoreCase;
					this.IgnoreCase = TXSpell.IgnoreCaseSettings.Never;
					this.suggestions = this.CollectSuggestions(incorrectWord, new int?(max), dictionaryCollection);
					this.IgnoreCase = this.savedIgnoreCase;
				}
				foreach (Dictionary dictionary3 in this.Dictionaries)
				{
					dictionary3.m_bIsInternalGetSuggestionsEnabled = dictionary3.IsGetSuggestionsEnabled;
				}
			}
		}

		/// <summary>
		/// Collects synonym groups for text from every list in SynonymLists with synonyms enabled,
		/// in list order. A list whose FindEntries returns null contributes nothing.
		/// </summary>
		public SynonymGroup[] CreateSynonyms(string text)
		{
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			List<SynonymGroup> list = new List<SynonymGroup>();
			if (this.isTrialMode && text.Length == 0)
			{
				return list.ToArray();
			}
			if (this.isTrialMode && text.Length > 0 && char.ToLower(text[0]) == 'z')
			{
				return list.ToArray();
			}
			foreach (SynonymList synonymList in this.SynonymLists)
			{
				if (synonymList.IsCreateSynonymsEnabled)
				{
					string[] array = synonymList.FindEntries(this, text);
					if (array != null)
					{
						foreach (string text2 in array)
						{
							list.AddRange(synonymList.GetSynonymGroups(text2));
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Unlike CreateSynonyms(string), this searches only the lists Helper finds for the
		/// culture, after adding them to SynonymLists; the invariant culture falls back to
		/// searching all lists.
		/// </summary>
		public SynonymGroup[] CreateSynonyms(string text, CultureInfo language)
		{
			if (text == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (language.IetfLanguageTag.Length == 0)
			{
				return this.CreateSynonyms(text);
			}
			List<SynonymGroup> list = new List<SynonymGroup>();
			if (this.isTrialMode && text.Length == 0)
			{
				return list.ToArray();
			}
			if (this.isTrialMode && text.Length > 0 && char.ToLower(text[0]) == 'z')
			{
				return list.ToArray();
			}
			List<SynonymList> languageSynonymnLists = Helper.GetLanguageSynonymnLists(this, this.SynonymLists, language);
			foreach (SynonymList item in languageSynonymnLists)
			{
				this.SynonymLists.Add(item);
			}
			foreach (SynonymList synonymList in languageSynonymnLists)
			{
				if (synonymList.IsCreateSynonymsEnabled)
				{
					string[] array = synonymList.FindEntries(this, text);
					if (array != null)
					{
						foreach (string text2 in array)
						{
							list.AddRange(synonymList.GetSynonymGroups(text2));
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Searches one caller-supplied list. A list with synonyms disabled returns an empty array.
		/// </summary>
		public SynonymGroup[] CreateSynonyms(string text, SynonymList synonymList)
		{
			if (text == null || synonymList == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (!synonymList.IsCreateSynonymsEnabled)
			{
				return new SynonymGroup[0];
			}
			if (this.isTrialMode && text.Length == 0)
			{
				return new SynonymGroup[0];
			}
			if (this.isTrialMode && text.Length > 0 && char.ToLower(text[0]) == 'z')
			{
				return new SynonymGroup[0];
			}
			List<SynonymGroup> list = new List<SynonymGroup>();
			string[] array = synonymList.FindEntries(this, text);
			if (array != null)
			{
				foreach (string text2 in array)
				{
					list.AddRange(synonymList.GetSynonymGroups(text2));
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// A negative position is rejected before word is checked for null. Assigning the default
		/// list to ActiveHyphenationList loads its patterns before the hyphenator runs. With no
		/// list, "example" at position 10 returns 7, and at position 3 returns 0.
		/// </summary>
		public int GetHyphenationPoint(string word, int devidePosition)
		{
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (devidePosition < 0)
			{
				throw new ArgumentException(this.resources.GetString("ERR_NEGATIVE_DEVIDE_POSITION"));
			}
			if (word == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			this.ActiveHyphenationList = this.defaultHyphenationList;
			if (this.ActiveHyphenationList == null)
			{
				if (devidePosition >= word.Length)
				{
					return word.Length;
				}
				return 0;
			}
			else
			{
				bool flag;
				return this.hyphenator.FindPreviousBreak(word, devidePosition, out flag);
			}
		}

		/// <summary>
		/// Uses the culture's hyphenation list, or the default list for the invariant culture, and
		/// follows the same no-list rule as the single-argument overload.
		/// </summary>
		public int GetHyphenationPoint(string word, int devidePosition, CultureInfo language)
		{
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (devidePosition < 0)
			{
				throw new ArgumentException(this.resources.GetString("ERR_NEGATIVE_DEVIDE_POSITION"));
			}
			if (word == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			HyphenationList hyphenationList = (language.IetfLanguageTag.Length == 0) ? this.defaultHyphenationList : Helper.GetLanguageHyphenationList(this, this.HyphenationLists, language);
			this.ActiveHyphenationList = hyphenationList;
			if (this.ActiveHyphenationList == null)
			{
				if (devidePosition >= word.Length)
				{
					return word.Length;
				}
				return 0;
			}
			else
			{
				this.hyphenationLists.Add(hyphenationList);
				bool flag;
				return this.hyphenator.FindPreviousBreak(word, devidePosition, out flag);
			}
		}

		/// <summary>
		/// With no list, a word such as "table" gives {0, 5}, the bounds of the whole word.
		/// Otherwise it returns the hyphenator's break points and discards the quality flags.
		/// </summary>
		public int[] GetHyphenationPoints(string word, CultureInfo language)
		{
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (word == null || language == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			HyphenationList hyphenationList = (language.IetfLanguageTag.Length == 0) ? this.defaultHyphenationList : Helper.GetLanguageHyphenationList(this, this.HyphenationLists, language);
			this.ActiveHyphenationList = hyphenationList;
			if (this.ActiveHyphenationList != null)
			{
				this.hyphenationLists.Add(hyphenationList);
				bool[] qualityFlags;
				return this.hyphenator.GetBreakPoints(word, out qualityFlags);
			}
			return new int[]
			{
				0,
				word.Length
			};
		}

		/// <summary>
		/// Default-list form of GetHyphenationPoints, with the same {0, word.Length} result when no
		/// list is active.
		/// </summary>
		public int[] GetHyphenationPoints(string word)
		{
			if (!this.isCreated)
			{
				throw new ArgumentException(this.resources.GetString("ERR_CREATE_TX_SPELL"));
			}
			if (word == null)
			{
				throw new ArgumentNullException(this.resources.GetString("ERR_PARAMETER_IS_NULL"));
			}
			this.ActiveHyphenationList = this.defaultHyphenationList;
			if (this.ActiveHyphenationList != null)
			{
				bool[] qualityFlags;
				return this.hyphenator.GetBreakPoints(word, out qualityFlags);
			}
			return new int[]
			{
				0,
				word.Length
			};
		}

		/// <summary>
		/// Lists the cultures of the loaded dictionaries, then adds cultures parsed from the
		/// dictionary file names, skipping any already present by CultureInfo equality.
		/// </summary>
		internal CultureInfo[] GetAvailableCultures()
		{
			string[] availableDictionaries = this.AvailableDictionaries;
			List<CultureInfo> list = new List<CultureInfo>();
			foreach (object obj in this.Dictionaries)
			{
				CultureInfo language = ((Dictionary)obj).Language;
				if (language != null && !list.Contains(language))
				{
					list.Add(language);
				}
			}
			foreach (string text in availableDictionaries)
			{
				// Parses the name without its extension. "en_US.dic" becomes "en" plus "-US",
				// giving en-US. "de_DE_frami.dic" gives de-DE because its sixth character is '_'.
				// "fr.dic" gives fr. A name such as "english.dic" is skipped because its third
				// character is not '_' or '-'.
				string text2 = text.Substring(0, text.LastIndexOf('.'));
				if (text2.Length >= 2)
				{
					if (text2.Length == 2 || text2[2] == '_' || text2[2] == '-')
					{
						string text3 = text2.Substring(0, 2).ToLower();
						string text4 = "";
						if (text2.Length >= 5)
						{
							if ((text2.Length > 5 && (text2[5] == '_' || text2[5] == ' ' || text2[5] == '(' || text2[5] == '-')) || text2.Length == 5)
							{
								text4 = "-" + text2.Substring(3, 2).ToUpper();
							}
						}
						// Names that do not form a valid culture are dropped silently by the empty
						// catch.
						try
						{
							CultureInfo item = new CultureInfo(text3 + text4);
							if (!list.Contains(item))
							{
								list.Add(item);
							}
						}
						catch
						{
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// File names that Helper reports in the resolved dictionaries directory; the value is
		/// recomputed on every read.
		/// </summary>
		public string[] AvailableDictionaries
		{
			get
			{
				return Helper.GetDictionaryNames(this.DictionariesDirectoryFullPath).ToArray();
			}
		}

		public string[] AvailableHyphenationLists
		{
			get
			{
				return Helper.GetHyphernationListNames(this.HyphenationListsDirectoryFullPath).ToArray();
			}
		}

		public string[] AvailableSynonymLists
		{
			get
			{
				return Helper.GetSynonymListNames(this.SynonymListsDirectoryFullPath).ToArray();
			}
		}

		internal HyphenationList ActiveHyphenationList
		{
			get
			{
				return this.activeHyphenationList;
			}
			// Accepts null. A non-null list is added to HyphenationLists if missing, and its
			// pattern tree is built once, from in-memory lines when present, otherwise from its
			// pattern file.
			set
			{
				this.activeHyphenationList = value;
				if (this.activeHyphenationList != null)
				{
					if (!this.hyphenationLists.ContainsList(value))
					{
						this.hyphenationLists.Add(value);
					}
					if (this.activeHyphenationList.patternTree == null)
					{
						if (this.activeHyphenationList.patternLines != null)
						{
							this.activeHyphenationList.patternTree = this.hyphenator.LoadPatternsFromLines(this.activeHyphenationList.patternLines);
						}
						else
						{
							this.activeHyphenationList.patternTree = this.hyphenator.LoadPatterns(this.activeHyphenationList.patternFilePath);
						}
					}
				}
			}
		}

		public DictionaryCollection Dictionaries
		{
			get
			{
				return this.dictionaries;
			}
		}

		/// <summary>
		/// "(Auto)" is accepted only when the default Dictionaries directory exists. The old
		/// resolved path is captured first so a real directory change can be detected.
		/// </summary>
		public string DictionariesDirectoryPath
		{
			get
			{
				return this.dictionariesDirectoryPath;
			}
			set
			{
				bool flag = Helper.IsDefaultDirectoryAvailable("Dictionaries", ref this.checkDefaultDirectory);
				if (value == "(Auto)" && !flag)
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_DICTIONARIES_DIRECTORY_NOT_EXIST"));
				}
				string text = (!string.IsNullOrWhiteSpace(this.dictionariesFullPath) || flag) ? this.DictionariesDirectoryFullPath : "";
				// The helper writes the resolved full path even when it rejects value. That path
				// appears in the error: if it differs from value plus a trailing separator, the
				// message reports a relative path resolved to it.
				if (!Helper.IsValidDirectoryPath(value, out this.dictionariesFullPath))
				{
					char directorySeparatorChar = Path.DirectorySeparatorChar;
					string arg;
					if (value.EndsWith(directorySeparatorChar.ToString()))
					{
						arg = value;
					}
					else
					{
						directorySeparatorChar = Path.DirectorySeparatorChar;
						arg = value + directorySeparatorChar.ToString();
					}
					string value2;
					if (this.dictionariesFullPath != arg)
					{
						value2 = string.Format(this.resources.GetString("ERR_RELATIVE_DIRECTORY_PATH_DOES_NOT_EXIST"), arg, this.dictionariesFullPath);
					}
					else
					{
						value2 = string.Format(this.resources.GetString("ERR_DIRECTORY_PATH_DOES_NOT_EXIST"), value);
					}
					throw new ArgumentException(value2);
				}
				this.dictionariesDirectoryPath = value;
				// A changed directory re-runs the Language setter, so the default dictionary is
				// picked again from the new directory.
				if (text != this.DictionariesDirectoryFullPath)
				{
					this.Language = this.Language;
				}
			}
		}

		/// <summary>
		/// A blank custom path falls back to Helper's default Dictionaries directory.
		/// </summary>
		[Obfuscation(Exclude = true)]
		internal string DictionariesDirectoryFullPath
		{
			get
			{
				string result;
				if (!string.IsNullOrWhiteSpace(this.dictionariesFullPath))
				{
					result = this.dictionariesFullPath;
				}
				else
				{
					result = Helper.GetDirectoryPath("Dictionaries");
				}
				return result;
			}
		}

		/// <summary>
		/// Path.GetFileName keeps only the file name of the value, and a name not found in the
		/// directory becomes "(Auto)". The field stores the chosen name or "(Auto)", never the list
		/// that "(Auto)" resolves to. With a default dictionary, "(Auto)" follows its culture or
		/// becomes "(none)". With Language set to "(none)", it follows the UI culture or falls back
		/// to the first list.
		/// </summary>
		[DefaultValue("Auto")]
		public string HyphenationLanguage
		{
			get
			{
				return this.hyphenationLanguage;
			}
			set
			{
				Dictionary defaultDictionary = Helper.GetDefaultDictionary(this.dictionaries);
				string fileName = Path.GetFileName(value);
				// The previous default list is unmarked first, so every path through this setter,
				// including "(none)", drops it.
				if (this.defaultHyphenationList != null)
				{
					this.defaultHyphenationList.isSelectedAsDefault = false;
					this.defaultHyphenationList = null;
				}
				if (fileName == "(none)")
				{
					this.hyphenationLanguage = "(none)";
					return;
				}
				string hyphenationListsDirectoryFullPath = this.HyphenationListsDirectoryFullPath;
				if (hyphenationListsDirectoryFullPath.Length == 0)
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_DICTIONARIES_DIRECTORY_NOT_EXIST"));
				}
				List<string> hyphernationListNames = Helper.GetHyphernationListNames(hyphenationListsDirectoryFullPath);
				if (hyphernationListNames.Count == 0)
				{
					this.hyphenationLanguage = "(none)";
					return;
				}
				while (fileName != "(Auto)")
				{
					if (hyphernationListNames.Contains(fileName))
					{
						break;
					}
					fileName = "(Auto)";
				}
				this.hyphenationLanguage = fileName;
				if (fileName == "(Auto)")
				{
					if (defaultDictionary != null)
					{
						string str = Helper.GetLanguageHyphenationList(hyphernationListNames, defaultDictionary.Language);
						if (str == null)
						{
							this.hyphenationLanguage = "(none)";
						}
						else
						{
							fileName = str;
						}
					}
					else if (this.language == "(none)")
					{
						string str2 = Helper.GetLanguageHyphenationList(hyphernationListNames, Helper.GetCurrentUICulture());
						if (str2 == null)
						{
							if (hyphernationListNames.Count > 0)
							{
								fileName = hyphernationListNames[0];
							}
							else
							{
								this.hyphenationLanguage = "(none)";
							}
						}
						else
						{
							fileName = str2;
						}
					}
				}
				// Default lists are created only after Create and under an unrestricted license.
				// An existing list becomes the default; otherwise only a ".dic" name creates and
				// adds a new one, so an unresolved "(Auto)" leaves no default.
				if (this.isCreated && 0 == (int)this.license.Restrictions)
				{
					HyphenationList item = this.hyphenationLists.GetItem(fileName);
					if (item == null)
					{
						if (fileName.EndsWith(".dic"))
						{
							item = new HyphenationList(fileName);
							this.defaultHyphenationList = item;
							this.defaultHyphenationList.isSelectedAsDefault = true;
							this.hyphenationLists.Add(item);
							return;
						}
					}
					else
					{
						this.defaultHyphenationList = item;
						item.isSelectedAsDefault = true;
					}
					return;
				}
			}
		}

		public HyphenationListCollection HyphenationLists
		{
			get
			{
				return this.hyphenationLists;
			}
		}

		/// <summary>
		/// Same validation and error messages as DictionariesDirectoryPath. A changed directory
		/// re-runs the HyphenationLanguage setter.
		/// </summary>
		public string HyphenationListsDirectoryPath
		{
			get
			{
				return this.hyphenationListsDirectoryPath;
			}
			set
			{
				bool flag = Helper.IsDefaultDirectoryAvailable("HyphenationLists", ref this.checkDefaultDirectory);
				if (value == "(Auto)" && !flag)
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_HYPHENATIONLISTS_DIRECTORY_NOT_EXIST"));
				}
				string text = (!string.IsNullOrWhiteSpace(this.hyphenationListsFullPath) || flag) ? this.HyphenationListsDirectoryFullPath : "";
				if (!Helper.IsValidDirectoryPath(value, out this.hyphenationListsFullPath))
				{
					char directorySeparatorChar = Path.DirectorySeparatorChar;
					string arg;
					if (value.EndsWith(directorySeparatorChar.ToString()))
					{
						arg = value;
					}
					else
					{
						directorySeparatorChar = Path.DirectorySeparatorChar;
						arg = value + directorySeparatorChar.ToString();
					}
					string value2;
					if (this.hyphenationListsFullPath != arg)
					{
						value2 = string.Format(this.resources.GetString("ERR_RELATIVE_DIRECTORY_PATH_DOES_NOT_EXIST"), arg, this.hyphenationListsFullPath);
					}
					else
					{
						value2 = string.Format(this.resources.GetString("ERR_DIRECTORY_PATH_DOES_NOT_EXIST"), value);
					}
					throw new ArgumentException(value2);
				}
				this.hyphenationListsDirectoryPath = value;
				if (text != this.HyphenationListsDirectoryFullPath)
				{
					this.HyphenationLanguage = this.HyphenationLanguage;
				}
			}
		}

		[Obfuscation(Exclude = true)]
		internal string HyphenationListsDirectoryFullPath
		{
			get
			{
				string result;
				if (!string.IsNullOrWhiteSpace(this.hyphenationListsFullPath))
				{
					result = this.hyphenationListsFullPath;
				}
				else
				{
					result = Helper.GetDirectoryPath("HyphenationLists");
				}
				return result;
			}
		}

		/// <summary>
		/// AllUpper|WordBeginUpper is accepted. Always|Never fails with the more-than-one error,
		/// and AllLower alone fails with the none-chosen error. Each flag maps onto a spellChecker
		/// option, and the field is stored only after those options are set.
		/// </summary>
		[DefaultValue(TXSpell.IgnoreCaseSettings.AllUpper | TXSpell.IgnoreCaseSettings.WordBeginUpper)]
		public TXSpell.IgnoreCaseSettings IgnoreCase
		{
			get
			{
				return this.ignoreCase;
			}
			set
			{
				bool allLower = (value & TXSpell.IgnoreCaseSettings.AllLower) == TXSpell.IgnoreCaseSettings.AllLower;
				bool allUpper = (value & TXSpell.IgnoreCaseSettings.AllUpper) == TXSpell.IgnoreCaseSettings.AllUpper;
				int num = 0;
				num += (((value & TXSpell.IgnoreCaseSettings.Always) == TXSpell.IgnoreCaseSettings.Always) ? 1 : 0);
				num += (((value & TXSpell.IgnoreCaseSettings.Never) == TXSpell.IgnoreCaseSettings.Never) ? 1 : 0);
				num += (((value & TXSpell.IgnoreCaseSettings.WordBegin) == TXSpell.IgnoreCaseSettings.WordBegin) ? 1 : 0);
				num += (((value & TXSpell.IgnoreCaseSettings.WordBeginUpper) == TXSpell.IgnoreCaseSettings.WordBeginUpper) ? 1 : 0);
				if (num != 1)
				{
					if (num > 1)
					{
						throw new ArgumentException(this.resources.GetString("ERR_IGNORE_CASE"));
					}
					throw new ArgumentException(this.resources.GetString("ERR_IGNORE_CASE_ALL"));
				}
				else
				{
					this.spellChecker.IgnoreCaseIfAllLower = allLower;
					this.spellChecker.IgnoreCaseIfAllUpper = allUpper;
					this.spellChecker.IgnoreCase = ((value & TXSpell.IgnoreCaseSettings.Always) == TXSpell.IgnoreCaseSettings.Always);
					this.spellChecker.SentenceStart = ((value & TXSpell.IgnoreCaseSettings.WordBegin) == TXSpell.IgnoreCaseSettings.WordBegin);
					this.spellChecker.AllowCapitalizedWords = ((value & TXSpell.IgnoreCaseSettings.WordBeginUpper) == TXSpell.IgnoreCaseSettings.WordBeginUpper);
					this.ignoreCase = value;
					return;
				}
			}
		}

		/// <summary>
		/// Never must stand alone: Never|WithNumbers throws, while any mix of the other flags,
		/// including none, is accepted. Each flag is copied to its matching spellChecker option.
		/// </summary>
		[DefaultValue(TXSpell.IgnoreWordSettings.InUpperCase | TXSpell.IgnoreWordSettings.WithNumbers | TXSpell.IgnoreWordSettings.IsEmail | TXSpell.IgnoreWordSettings.IsURL)]
		public TXSpell.IgnoreWordSettings IgnoreWord
		{
			get
			{
				return this.ignoreWord;
			}
			set
			{
				bool inUpperCase = (value & TXSpell.IgnoreWordSettings.InUpperCase) == TXSpell.IgnoreWordSettings.InUpperCase;
				bool never = (value & TXSpell.IgnoreWordSettings.Never) == TXSpell.IgnoreWordSettings.Never;
				bool withNumbers = (value & TXSpell.IgnoreWordSettings.WithNumbers) == TXSpell.IgnoreWordSettings.WithNumbers;
				bool duplicated = (value & TXSpell.IgnoreWordSettings.Duplicated) == TXSpell.IgnoreWordSettings.Duplicated;
				bool isEmail = (value & TXSpell.IgnoreWordSettings.IsEmail) == TXSpell.IgnoreWordSettings.IsEmail;
				bool isUrl = (value & TXSpell.IgnoreWordSettings.IsURL) == TXSpell.IgnoreWordSettings.IsURL;
				int num = 0;
				num += (inUpperCase ? 1 : 0);
				num += (never ? 1 : 0);
				num += (withNumbers ? 1 : 0);
				num += (duplicated ? 1 : 0);
				num += (isEmail ? 1 : 0);
				num += (isUrl ? 1 : 0);
				if (never && num != 1)
				{
					throw new ArgumentException(this.resources.GetString("ERR_IGNORE_WORD"));
				}
				this.spellChecker.IgnoreAllCapsWords = inUpperCase;
				this.spellChecker.ReservedOption = never;
				this.spellChecker.IgnoreWordsWithNumbers = withNumbers;
				this.spellChecker.IgnoreRepeatedWords = duplicated;
				this.spellChecker.IgnoreEmails = isEmail;
				this.spellChecker.IgnoreUrls = isUrl;
				this.ignoreWord = value;
			}
		}

		/// <summary>
		/// The collection is replaced by every Check call, so a reference kept by a caller does not
		/// follow later checks.
		/// </summary>
		public IncorrectWordCollection IncorrectWords
		{
			get
			{
				return this.spellChecker.IncorrectWords;
			}
		}

		/// <summary>
		/// The previous default dictionary is unmarked first. An unknown name becomes "(Auto)" and
		/// is stored that way. "(Auto)" resolves to Helper's culture match, then "en_US.dic", then
		/// the first file. After Create, an unrestricted license makes the resolved dictionary the
		/// default: an existing one is marked, a ".dic" name becomes an OpenOfficeDictionary, and
		/// any other name becomes a UserDictionary.
		/// </summary>
		[DefaultValue("Auto")]
		public string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				Dictionary defaultDictionary = Helper.GetDefaultDictionary(this.dictionaries);
				if (defaultDictionary != null)
				{
					defaultDictionary.m_bIsSelectedAsDefault = false;
				}
				string fileName = Path.GetFileName(value);
				if (fileName == "(none)")
				{
					this.language = "(none)";
				}
				else
				{
					string dictionariesDirectoryFullPath = this.DictionariesDirectoryFullPath;
					if (dictionariesDirectoryFullPath.Length == 0)
					{
						throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_DICTIONARIES_DIRECTORY_NOT_EXIST"));
					}
					List<string> dictionaryNames = Helper.GetDictionaryNames(dictionariesDirectoryFullPath);
					if (dictionaryNames.Count == 0)
					{
						this.language = "(none)";
					}
					else
					{
						while (fileName != "(Auto)")
						{
							if (dictionaryNames.Contains(fileName))
							{
								break;
							}
							fileName = "(Auto)";
						}
						this.language = fileName;
						if (fileName == "(Auto)")
						{
							string[] cultureDictionary = Helper.GetCultureDictionary(dictionaryNames);
							if (cultureDictionary != null)
							{
								fileName = cultureDictionary[0];
							}
							else if (dictionaryNames.Contains("en_US.dic"))
							{
								fileName = "en_US.dic";
							}
							else
							{
								fileName = dictionaryNames[0];
							}
						}
						if (this.isCreated && 0 == (int)this.license.Restrictions)
						{
							Dictionary item = this.dictionaries.GetItem(fileName);
							if (item != null)
							{
								item.m_bIsSelectedAsDefault = true;
							}
							else if (fileName.EndsWith(".dic"))
							{
								item = new OpenOfficeDictionary(fileName);
								item.m_bIsSelectedAsDefault = true;
								this.dictionaries.Add(item);
							}
							else
							{
								item = new UserDictionary(fileName);
								item.m_bIsSelectedAsDefault = true;
								this.dictionaries.Add(item);
							}
						}
					}
				}
				// After Create, a language change, "(none)" included, also re-resolves hyphenation
				// and synonyms when they are still "(Auto)".
				if (this.hyphenationReady && this.hyphenationLanguage == "(Auto)")
				{
					this.HyphenationLanguage = "(Auto)";
				}
				if (this.synonymsReady && this.synonymLanguage == "(Auto)")
				{
					this.SynonymLanguage = "(Auto)";
				}
			}
		}

		public LanguageScopeCollection LanguageScopes
		{
			get
			{
				return this.languageScopes;
			}
		}

		/// <summary>
		/// Validated like the other directory setters, but nothing is re-resolved after a change.
		/// </summary>
		public string LanguageRecognitionDirectoryPath
		{
			get
			{
				return this.languageRecognitionDirectoryPath;
			}
			set
			{
				if (value == "(Auto)" && !Helper.IsDefaultDirectoryAvailable("LanguageRecognition", ref this.checkDefaultDirectory))
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_LANGUAGERECOGNITION_DIRECTORY_NOT_EXIST"));
				}
				if (!Helper.IsValidDirectoryPath(value, out this.languageRecognitionFullPath))
				{
					char directorySeparatorChar = Path.DirectorySeparatorChar;
					string arg;
					if (value.EndsWith(directorySeparatorChar.ToString()))
					{
						arg = value;
					}
					else
					{
						directorySeparatorChar = Path.DirectorySeparatorChar;
						arg = value + directorySeparatorChar.ToString();
					}
					string value2;
					if (this.languageRecognitionFullPath != arg)
					{
						value2 = string.Format(this.resources.GetString("ERR_RELATIVE_DIRECTORY_PATH_DOES_NOT_EXIST"), arg, this.languageRecognitionFullPath);
					}
					else
					{
						value2 = string.Format(this.resources.GetString("ERR_DIRECTORY_PATH_DOES_NOT_EXIST"), value);
					}
					throw new ArgumentException(value2);
				}
				this.languageRecognitionDirectoryPath = value;
			}
		}

		[Obfuscation(Exclude = true)]
		internal string LanguageRecognitionDirectoryFullPath
		{
			get
			{
				string result;
				if (!string.IsNullOrWhiteSpace(this.languageRecognitionFullPath))
				{
					result = this.languageRecognitionFullPath;
				}
				else
				{
					result = Helper.GetDirectoryPath("LanguageRecognition");
				}
				return result;
			}
		}

		public SpellingCorrectionUIProvider SpellingCorrectionUIProvider
		{
			get
			{
				return this.spellingCorrectionUIProvider;
			}
		}

		public SuggestionCollection Suggestions
		{
			get
			{
				return this.suggestions;
			}
		}

		/// <summary>
		/// The recognizer owns the culture set, so reads and writes go straight to it; null is
		/// rejected.
		/// </summary>
		public CultureInfo[] DetectableLanguageScopes
		{
			get
			{
				return this.languageRecognizer.GetCultures();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(this.resources.GetString("ERR_VALUE_IS_NULL"));
				}
				this.languageRecognizer.SetCultures(value);
			}
		}

		/// <summary>
		/// Follows the HyphenationLanguage pattern, with three differences: the default
		/// dictionary's culture is matched through the nearest-language lookup, the "(none)"
		/// language case goes through SelectSynonymList, and only ".dat" or ".idx" names create a
		/// new list.
		/// </summary>
		[DefaultValue("Auto")]
		public string SynonymLanguage
		{
			get
			{
				return this.synonymLanguage;
			}
			set
			{
				Dictionary defaultDictionary = Helper.GetDefaultDictionary(this.dictionaries);
				string fileName = Path.GetFileName(value);
				// Both the list marked default in SynonymLists and the tracked default field are
				// unmarked before the new choice.
				SynonymList defaultSynonymList = Helper.GetDefaultSynonymList(this.SynonymLists);
				if (defaultSynonymList != null)
				{
					defaultSynonymList.IsSelectedAsDefault = false;
				}
				if (this.defaultSynonymList != null)
				{
					this.defaultSynonymList.IsSelectedAsDefault = false;
				}
				if (fileName == "(none)")
				{
					this.synonymLanguage = "(none)";
					return;
				}
				string synonymListsDirectoryFullPath = this.SynonymListsDirectoryFullPath;
				if (synonymListsDirectoryFullPath.Length == 0)
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_DICTIONARIES_DIRECTORY_NOT_EXIST"));
				}
				List<string> synonymListNames = Helper.GetSynonymListNames(synonymListsDirectoryFullPath);
				if (synonymListNames.Count == 0)
				{
					this.synonymLanguage = "(none)";
					return;
				}
				while (fileName != "(Auto)")
				{
					if (synonymListNames.Contains(fileName))
					{
						break;
					}
					fileName = "(Auto)";
				}
				this.synonymLanguage = fileName;
				if (fileName == "(Auto)")
				{
					if (defaultDictionary != null)
					{
						string text = Helper.GetNearestLanguageSynonymList(synonymListNames, defaultDictionary.Language);
						if (text != null)
						{
							fileName = text;
						}
						else
						{
							this.synonymLanguage = "(none)";
						}
					}
					else if (this.language == "(none)")
					{
						string text3 = this.SelectSynonymList(synonymListNames, Helper.GetCurrentUICulture());
						if (text3 != null)
						{
							fileName = text3;
						}
						else if (synonymListNames.Count > 0)
						{
							fileName = synonymListNames[0];
						}
						else
						{
							this.synonymLanguage = "(none)";
						}
					}
				}
				if (this.isCreated && 0 == (int)this.license.Restrictions)
				{
					SynonymList item = this.synonymLists.GetItem(fileName);
					if (item == null)
					{
						if (fileName.EndsWith(".dat") || fileName.EndsWith(".idx"))
						{
							item = new SynonymList(fileName);
							this.defaultSynonymList = item;
							item.IsSelectedAsDefault = true;
							this.synonymLists.Add(item);
							return;
						}
					}
					else
					{
						this.defaultSynonymList = item;
						item.IsSelectedAsDefault = true;
					}
					return;
				}
			}
		}

		public SynonymListCollection SynonymLists
		{
			get
			{
				return this.synonymLists;
			}
		}

		/// <summary>
		/// Same validation as the other directory setters; a changed directory re-runs the
		/// SynonymLanguage setter.
		/// </summary>
		public string SynonymListsDirectoryPath
		{
			get
			{
				return this.synonymListsDirectoryPath;
			}
			set
			{
				bool flag = Helper.IsDefaultDirectoryAvailable("SynonymLists", ref this.checkDefaultDirectory);
				if (value == "(Auto)" && !flag)
				{
					throw new ArgumentException(this.resources.GetString("ERR_DEFAULT_SYNONYMLISTS_DIRECTORY_NOT_EXIST"));
				}
				string text = (!string.IsNullOrWhiteSpace(this.synonymListsFullPath) || flag) ? this.SynonymListsDirectoryFullPath : "";
				if (!Helper.IsValidDirectoryPath(value, out this.synonymListsFullPath))
				{
					char directorySeparatorChar = Path.DirectorySeparatorChar;
					string arg;
					if (value.EndsWith(directorySeparatorChar.ToString()))
					{
						arg = value;
					}
					else
					{
						directorySeparatorChar = Path.DirectorySeparatorChar;
						arg = value + directorySeparatorChar.ToString();
					}
					string value2;
					if (this.synonymListsFullPath != arg)
					{
						value2 = string.Format(this.resources.GetString("ERR_RELATIVE_DIRECTORY_PATH_DOES_NOT_EXIST"), arg, this.synonymListsFullPath);
					}
					else
					{
						value2 = string.Format(this.resources.GetString("ERR_DIRECTORY_PATH_DOES_NOT_EXIST"), value);
					}
					throw new ArgumentException(value2);
				}
				this.synonymListsDirectoryPath = value;
				if (text != this.SynonymListsDirectoryFullPath)
				{
					this.SynonymLanguage = this.SynonymLanguage;
				}
			}
		}

		[Obfuscation(Exclude = true)]
		internal string SynonymListsDirectoryFullPath
		{
			get
			{
				string result;
				if (!string.IsNullOrWhiteSpace(this.synonymListsFullPath))
				{
					result = this.synonymListsFullPath;
				}
				else
				{
					result = Helper.GetDirectoryPath("SynonymLists");
				}
				return result;
			}
		}

		/// <summary>
		/// Picks the list nearest to culture, then the en-US list, then the first name. With no
		/// names at all it stores "(none)" in synonymLanguage and returns it; the setter never
		/// reaches that case because it stops on an empty list first.
		/// </summary>
		private string SelectSynonymList(List<string> synonymListNames, CultureInfo culture)
		{
			string nearestLanguageSynonymList = Helper.GetNearestLanguageSynonymList(synonymListNames, culture);
			string result;
			if (nearestLanguageSynonymList == null)
			{
				if (synonymListNames.Count > 0)
				{
					nearestLanguageSynonymList = Helper.GetLanguageSynonymList(synonymListNames, new CultureInfo("en-US"));
					if (nearestLanguageSynonymList == null)
					{
						result = synonymListNames[0];
						return result;
					}
					result = nearestLanguageSynonymList;
					return result;
				}
				else
				{
					nearestLanguageSynonymList = (this.synonymLanguage = "(none)");
				}
			}
			result = nearestLanguageSynonymList;
			return result;
		}

		public enum ButtonType
		{
			AddToDictionary,
			Change,
			ChangeAll,
			Delete,
			Ignore,
			IgnoreAll,
			Options,
			UndoEdit,
			User
		}

		public enum ChangeType
		{
			Delete,
			Ignore,
			Replace
		}

		public enum DialogStartPosition
		{
			Manual,
			CenterScreen = 1,
			CenterOwner = 4
		}

		public enum OptionsDialogTabs
		{
			Dictionary,
			Options,
			Hyphenation,
			Synonym
		}

		/// <summary>
		/// Values are combined bitwise; the IgnoreCase setter enforces the one-main-mode rule.
		/// </summary>
		public enum IgnoreCaseSettings
		{
			AllLower = 1,
			AllUpper = 2,
			Always = 4,
			Never = 8,
			WordBegin = 32,
			WordBeginUpper = 64
		}

		/// <summary>
		/// Values are combined bitwise; the IgnoreWord setter rejects Never combined with anything
		/// else.
		/// </summary>
		public enum IgnoreWordSettings
		{
			InUpperCase = 1,
			Never = 2,
			WithNumbers = 8,
			Duplicated = 0x10,
			IsEmail = 0x20,
			IsURL = 0x40
		}

		/// <summary>
		/// Each member is a separate bit, so members can be OR-ed together.
		/// </summary>
		public enum MenuItemType
		{
			AddToDictionary = 1,
			Delete = 2,
			IgnoreAll = 4,
			IgnoreOnce = 8,
			NoSuggestions = 16,
			Suggestion = 32
		}

		public enum SpellingCorrectionMode
		{
			NoWordsToCorrectFound,
			NoWordToCorrectSelected,
			WordToCorrectEditing,
			NoSuggestionsCreated,
			SuggestionsCreated,
			WordToCorrectIsDuplicate,
			InitialState,
			CorrectionCompleted,
			OptionsSettings
		}
	}
}
