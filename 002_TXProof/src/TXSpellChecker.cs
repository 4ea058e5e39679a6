#region Namespaces

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

using Microsoft.Win32;

using ProofingGrids;
#endregion

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the NorvoZo spell-check component that checks the spelling of a text string.
	/// </summary>
	
	[LicenseProvider(typeof(LicenseKeyProvider))]
	[ToolboxBitmap(typeof(TXSpellChecker))]
	public sealed class TXSpellChecker : System.ComponentModel.Component, ILicenseInfo
	{
		private TXSpell m_TXSpell;
		internal bool nagEnabled;
		private bool m_bCheckRights;
		private System.Windows.Forms.Timer m_oTmpTimer;
		private ResourceManager m_ResourceManager;
		private SpellCheckDialog m_oSpellCheckDialog;
		internal bool isDialogActive;

		/// <summary>
		/// Initializes a new instance of the TXSpellChecker class.
		/// </summary>
		public TXSpellChecker()
		{
			this.m_TXSpell = new TXSpell(false, this);
			// Trial mode is fixed at construction. The check, suggestion and synonym calls below
			// only show the trial dialog when this is set.
			this.nagEnabled = m_TXSpell.isTrialMode;

            // Error and menu texts come from the resources attached to the TXSpell type, not this
            // class.
            m_ResourceManager = new ResourceManager(typeof(TXSpell));
			m_oSpellCheckDialog = new SpellCheckDialog(this);
		}

		/// <summary>
		/// Initializes a new instance of the TXSpellChecker class for a given language.
		/// </summary>
		/// <param name="language">The language that will be loaded. The language is represented by one of the available dictionaries. See also <see cref="AvailableDictionaries">AvailableDictionaries</see>.</param>
		public TXSpellChecker(string language)
		{
			this.m_TXSpell = new TXSpell(language, false, this);
			this.nagEnabled = m_TXSpell.isTrialMode;

            m_ResourceManager = new ResourceManager(typeof(TXSpell));
            m_oSpellCheckDialog = new SpellCheckDialog(this);
		}

        internal string lastCheckedText = "";
		
		[System.Reflection.Obfuscation(Exclude = true)]
		internal TXSpell TXSpell
		{
			get
			{
				return this.m_TXSpell;
			}
		}

        internal HyphenationList Hyphenation
        {
            get
            {
                return this.m_TXSpell.ActiveHyphenationList;
            }
            set
            {
                this.m_TXSpell.ActiveHyphenationList = value;
            }
        }

        #region Public Properties & Events

        #region DictionaryCollection
        /// <summary>
		/// Gets the collection of dictionaries of the spell checking component.
		/// </summary>
		[Browsable(false)]
		public DictionaryCollection Dictionaries
		{
			get
			{
				return this.m_TXSpell.Dictionaries;
			}
		}

		#endregion

		#region HyphenationListCollection
		/// <summary>
		/// Gets the collection of hyphenation lists of the spell checking component.
		/// </summary>
		[Browsable(false)]
		public HyphenationListCollection HyphenationLists
		{
			get
			{
				return this.m_TXSpell.HyphenationLists;
			}
		}

		#endregion

		#region IgnoreCase
		/// <summary>
		/// Gets or sets a value that indicates how the TXSpellChecker object handles case while the Check, SpellCheckDialog and CreateSuggestions methods run.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(TXSpell.IgnoreCaseSettings.AllUpper | TXSpell.IgnoreCaseSettings.WordBeginUpper)]
		public TXSpell.IgnoreCaseSettings IgnoreCase
		{
			get
			{
				return this.m_TXSpell.IgnoreCase;
			}
			set
			{
				this.m_TXSpell.IgnoreCase = value;
			}
		}

		#endregion

		#region IgnoreWord
		/// <summary>
		/// Gets or sets a value that indicates what words are suppressed in spell checking of the TXSpellChecker object.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(TXSpell.IgnoreWordSettings.InUpperCase | TXSpell.IgnoreWordSettings.WithNumbers | TXSpell.IgnoreWordSettings.IsEmail | TXSpell.IgnoreWordSettings.IsURL)]
		public TXSpell.IgnoreWordSettings IgnoreWord
		{
			get
			{
				return this.m_TXSpell.IgnoreWord;
			}
			set
			{
				this.m_TXSpell.IgnoreWord = value;
			}
		}

		#endregion

		#region LanguageScopeCollection
		/// <summary>
		/// Gets the collection of all language scopes the spell checking component found in the last checked text.
		/// </summary>
		[Browsable(false)]
		public LanguageScopeCollection LanguageScopes
		{
			get
			{
				return this.m_TXSpell.LanguageScopes;
			}
		}

		#endregion

		#region SuggestionCollection
		/// <summary>
		/// Gets the suggestion collection.
		/// </summary>
		[Browsable(false)]
		public SuggestionCollection Suggestions
		{
			get
			{
				return this.m_TXSpell.Suggestions;
			}
		}

		#endregion

		#region IncorrectWordCollection
		/// <summary>
		/// Gets the collection of incorrect words.
		/// </summary>
		[Browsable(false)]
		public IncorrectWordCollection IncorrectWords
		{
			get
			{
				return this.m_TXSpell.IncorrectWords;
			}
		}

		#endregion

		#region AvailableDictionaries
		/// <summary>
		/// Returns a list of available dictionaries. This will only contain dictionaries found in the dictionaries directory.
		/// </summary>
		[Browsable(false)]
		public string[] AvailableDictionaries
		{
			get
			{
				return this.m_TXSpell.AvailableDictionaries;
			}
		}

		#endregion

		#region AvailableHyphenationLists
		/// <summary>
		/// Returns a list of available hyphenation lists. This will only contain hyphenation lists found in the dictionaries directory.
		/// </summary>
		[Browsable(false)]
		public string[] AvailableHyphenationLists
		{
			get
			{
				return this.m_TXSpell.AvailableHyphenationLists;
			}
		}

		#endregion

		#region AvailableSynonymLists
		/// <summary>
		/// Returns a list of available synonym lists. This will only contain synonym lists found in the dictionaries directory.
		/// </summary>
		[Browsable(false)]
		public string[] AvailableSynonymLists
		{
			get
			{
				return this.m_TXSpell.AvailableSynonymLists;
			}
		}

		#endregion

		#region SpellCheckDialog
		/// <summary>
		/// Gets a reference to the spell-check dialog. To show it, call the SpellCheckDialog() method.
		/// </summary>
		[Browsable(false)]
		public SpellCheckDialog SpellCheckDialog
		{
			get
			{
				return m_oSpellCheckDialog;
			}
		}

		#endregion

		#region SpellingCorrectionUIProvider
		/// <summary>
		/// Gets a reference to the spellchecker's context menu item provider.
		/// </summary>
		[Browsable(false)]
		public SpellingCorrectionUIProvider SpellingCorrectionUIProvider
		{
			get
			{
				return this.m_TXSpell.SpellingCorrectionUIProvider;
			}
		}

		#endregion

		#region SynonymListCollection
		/// <summary>
		/// Gets the collection of synonym lists of the spell checking component.
		/// </summary>
		[Browsable(false)]
		public SynonymListCollection SynonymLists
		{
			get
			{
				return this.m_TXSpell.SynonymLists;
			}
		}

		#endregion

		#region Language
		/// <summary>
		/// Gets or sets the dictionary file of the default language, "(Auto)" or "(none)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(DictionaryListConverter))]
		public string Language
		{
			get
			{
				return this.m_TXSpell.Language;
			}
			set
			{
				this.m_TXSpell.Language = value;
			}
		}

		#endregion

		#region HyphenationLanguage
		/// <summary>
		/// Gets or sets the hyphenation list file of the default language, "(Auto)" or "(none)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(HyphenationListConverter))]
		public string HyphenationLanguage
		{
			get
			{
				return this.m_TXSpell.HyphenationLanguage;
			}
			set
			{
				this.m_TXSpell.HyphenationLanguage = value;
			}
		}

		#endregion

		#region SynonymLanguage
		/// <summary>
		/// Gets or sets the synonym list file of the default language, "(Auto)" or "(none)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(SynonymListConverter))]
		public string SynonymLanguage
		{
			get
			{
				return this.m_TXSpell.SynonymLanguage;
			}
			set
			{
				this.m_TXSpell.SynonymLanguage = value;
			}
		}

		#endregion

		#region DictionariesDirectoryPath
		/// <summary>
		/// Gets or sets the directory the dictionaries are loaded from, or "(Auto)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(AutoValueConverter))]
		public string DictionariesDirectoryPath
		{
			get
			{
				return this.m_TXSpell.DictionariesDirectoryPath;
			}
			set
			{
				this.m_TXSpell.DictionariesDirectoryPath = value;
			}
		}

		#endregion

		#region HyphenationListsDirectoryPath
		/// <summary>
		/// Gets or sets the directory the hyphenation lists are loaded from, or "(Auto)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(AutoValueConverter))]
		public string HyphenationListsDirectoryPath
		{
			get
			{
				return this.m_TXSpell.HyphenationListsDirectoryPath;
			}
			set
			{
				this.m_TXSpell.HyphenationListsDirectoryPath = value;
			}
		}

		#endregion

		#region SynonymListsDirectoryPath
		/// <summary>
		/// Gets or sets the directory the synonym lists are loaded from, or "(Auto)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(AutoValueConverter))]
		public string SynonymListsDirectoryPath
		{
			get
			{
				return this.m_TXSpell.SynonymListsDirectoryPath;
			}
			set
			{
				this.m_TXSpell.SynonymListsDirectoryPath = value;
			}
		}

		#endregion

		#region LanguageRecognitionDirectoryPath
		/// <summary>
		/// Gets or sets the directory the language recognition data is loaded from, or "(Auto)".
		/// </summary>
		[DefaultValue("(Auto)")]
		[TypeConverter(typeof(AutoValueConverter))]
		public string LanguageRecognitionDirectoryPath
		{
			get
			{
				return this.m_TXSpell.LanguageRecognitionDirectoryPath;
			}
			set
			{
				this.m_TXSpell.LanguageRecognitionDirectoryPath = value;
			}
		}

		#endregion

		#region DetectableLanguageScopes
		/// <summary>
		/// Gets or sets the languages the DetectLanguageScopes method can detect.
		/// </summary>
		[Editor(typeof(MyCollectionEditor), typeof(UITypeEditor))]
		public CultureInfo[] DetectableLanguageScopes
		{
			get
			{
				return this.m_TXSpell.DetectableLanguageScopes;
			}
			set
			{
				this.m_TXSpell.DetectableLanguageScopes = value;
			}
		}

		#endregion

		#region Check
		/// <summary>
		/// Checks the spelling of a text string and fires the SpellCheckDialogOpening, SpellCheckDialogClosing and DialogButtonClicked events.
		/// The Check method does not work while the SpellCheckDialog is being displayed.
		/// </summary>
		/// <param name="text">The text to be checked.</param>
		public void Check(string text)
		{
            // Checking is refused while the spell-check dialog is open, because both would work on
            // the same TXSpell state.
            if (isDialogActive)
            {
                throw new ArgumentException(m_ResourceManager.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));
            }

            // The trial dialog is shown only on the first call. CreateTimer sets m_bCheckRights,
            // and from then on the timer shows it periodically.
            if (nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            // check the spelling of the text
            this.m_TXSpell.Check(text);

            // Recorded only after the check returns, so a throwing check leaves the previous text
            // in place.
            this.lastCheckedText = text;
		}

		/// <summary>
		/// Checks the spelling of a text string in a specified language.
		/// </summary>
		/// <param name="text">The text to be checked.</param>
		/// <param name="language">The language that will be used to check the spelling of text.</param>
		public void Check(string text, CultureInfo language)
		{
			// Same rules as the single-argument overload: refused while the dialog is open, trial
			// dialog only on the first call.
			if (isDialogActive)
			{
                throw new ArgumentException(m_ResourceManager.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));
			}

			if (nagEnabled && m_bCheckRights == false)
			{
                new TrialDialog().ShowDialog();
                CreateTimer();
			}

			// check the spelling of the text
            this.m_TXSpell.Check(text, language);

            this.lastCheckedText = text;
        }

        #endregion

        #region Create
        /// <summary>
		/// Creates a text file that stores all the incorrect words from the last check process.
		/// </summary>
		public void Create()
		{
			this.m_TXSpell.Create();
		}

		#endregion

        #region IncorrectWord

        #region CreateSuggestions

        #region 1
        /// <summary>
        /// Generates a list of possible corrections for an incorrect word from the last check. The list depends on the default language for this spell-check component.
        /// </summary>
        /// <param name="incorrectWord">The incorrect word to be checked.</param>
        public void CreateSuggestions(string incorrectWord)
        {
            // Same first-call trial handling as Check. The results are read afterwards through the
            // Suggestions property.
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            this.m_TXSpell.CreateSuggestions(incorrectWord);
        }

        #endregion

        #region 2
        /// <summary>
        /// Generates a list of possible corrections for a given incorrect word in a specified language.
        /// </summary>
        /// <param name="incorrectWord">The incorrect word to be checked.</param>
        /// <param name="language">The language that will be used to check the spelling of incorrectWord. This must be one of the listed languages in the AvailableLanguages property.</param>
        public void CreateSuggestions(string incorrectWord, CultureInfo language)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            this.m_TXSpell.CreateSuggestions(incorrectWord, language);
        }

        #endregion

        #region 3
        /// <summary>
        /// Generates a list of possible corrections for an incorrect word using the default language and a given maximum number of suggestions in the list.
        /// </summary>
        /// <param name="incorrectWord">The incorrect word to be checked.</param>
        /// <param name="max">The maximum number of suggestions to generate.</param>
        public void CreateSuggestions(string incorrectWord, int max)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            this.m_TXSpell.CreateSuggestions(incorrectWord, max);
        }
        #endregion

        #region 4
        /// <summary>
        /// Generates a list of possible corrections for an incorrect word and a given maximum number of suggestions in the list using a specified language.
        /// </summary>
        /// <param name="incorrectWord">The incorrect word to be checked.</param>
        /// <param name="max">The maximum number of suggestions to generate.</param>
        /// <param name="language">The language that will be used to check the spelling of incorrectWord. This must be one of the listed languages in the AvailableLanguages property.</param>
        public void CreateSuggestions(string incorrectWord, int max, CultureInfo language)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            this.m_TXSpell.CreateSuggestions(incorrectWord, max, language);
        }
        #endregion

        #endregion

        #endregion

        #region CreateSynonyms

        #region 1
        /// <summary>
        /// Generates a list of all synonym groups for a specific synonym using the default language
        /// </summary>
        /// <param name="text">The text to be checked.</param>
        /// <returns></returns>
        public SynonymGroup[] CreateSynonyms(string text)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            return this.m_TXSpell.CreateSynonyms(text);
        }
        #endregion

        #region 2
        /// <summary>
        /// Generates a list of all synonym groups using a specified language.
        /// </summary>
        /// <param name="text">The text to be checked.</param>
        /// <param name="language">The language that will be used to check the synonyms of the given text. This must be one of the listed languages in the AvailableSynonymLists property.</param>
        /// <returns></returns>
        public SynonymGroup[] CreateSynonyms(string text, CultureInfo language)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            return this.m_TXSpell.CreateSynonyms(text, language);
        }
        #endregion

        #region 3
        /// <summary>
        /// Generates a list of all synonym groups using a specified synonym list.
        /// </summary>
        /// <param name="text">The text to be checked.</param>
        /// <param name="synonymList">The synonym list that will be used to check the synonyms of the given text.</param>
        /// <returns></returns>
        public SynonymGroup[] CreateSynonyms(string text, SynonymList synonymList)
        {
            if (this.nagEnabled && m_bCheckRights == false)
            {
                new TrialDialog().ShowDialog();
                CreateTimer();
            }

            return this.m_TXSpell.CreateSynonyms(text, synonymList);
        }
        #endregion

        #endregion

        #region DetectLanguageScopes
        /// <summary>
        /// Creates a language scopes collection for a given text. The language scopes are available in the LanguageScopes property.
        /// </summary>
        /// <param name="text">The text the language scopes are taken from</param>
        public void DetectLanguageScopes(string text)
        {
            this.m_TXSpell.DetectLanguageScopes(text);
        }
        #endregion

        #region GetHyphenationPoint
        /// <summary>
        /// Returns the position of the best hyphenation point for a given word and devidePosition value using the defaut language.
        /// </summary>
        /// <param name="word">The word to hyphenate.</param>
        /// <param name="devidePosition">The devide position.</param>
        /// <returns></returns>
        public int GetHyphenationPoint(string word, int devidePosition)
        {
            return this.m_TXSpell.GetHyphenationPoint(word, devidePosition);
        }
        /// <summary>
        /// Returns the position of the best hyphenation point for a given word, devidePosition and language
        /// </summary>
        /// <param name="word">The word to hyphenate.</param>
        /// <param name="devidePosition">The devide position.</param>
        /// <param name="language">The language in which the word has been written.</param>
        /// <returns></returns>
        public int GetHyphenationPoint(string word, int devidePosition, CultureInfo language)
        {
            return this.m_TXSpell.GetHyphenationPoint(word, devidePosition, language);
        }
        #endregion

        #region GetHyphenationPoints

        /// <summary>
        /// Returns an array of integers. Each element contains the position of possible hyphenation point for the given word.
        /// The default language will be used.
        /// </summary>
        /// <param name="word">The word to hyphenate.</param>
        /// <returns></returns>
        public int[] GetHyphenationPoints(string word)
        {
            return this.m_TXSpell.GetHyphenationPoints(word);
        }

        /// <summary>
        /// Returns an array of integers. Each element contains the position of possible hyphenation point for the given word and language.
        /// </summary>
        /// <param name="word">The word to hyphenate.</param>
        /// <param name="language">The language in which the word has been written.</param>
        /// <returns></returns>
        public int[] GetHyphenationPoints(string word, CultureInfo language)
        {
            return this.m_TXSpell.GetHyphenationPoints(word, language);
        }
        #endregion

        #region OptionsDialog
        /// <summary>
        /// Shows the option dialog and fires OptionsDialogOpening and DialogButtonClicked event. The option dialog has all four tabs enabled.
        /// </summary>
        public void OptionsDialog()
        {
            // All four tabs are enabled, in this order.
            OptionsDialog oOptionsDialog = new OptionsDialog(
                this,
                new int[] { 
                    (int)TXSpell.OptionsDialogTabs.Dictionary, 
                    (int)TXSpell.OptionsDialogTabs.Options, 
                    (int)TXSpell.OptionsDialogTabs.Hyphenation, 
                    (int)TXSpell.OptionsDialogTabs.Synonym 
                }
            );

            // When the constructor leaves m_cancelDialogOpen set, the dialog is never shown and
            // nothing is displayed.
            if (!oOptionsDialog.m_cancelDialogOpen)
            {
                // A default ShowDialogSettings supplies the owner and start position when the
                // caller gives none.
                ShowDialogSettings oShowDialogSettings = new ShowDialogSettings();
                oOptionsDialog.StartPosition = oShowDialogSettings.StartPosition;

                oOptionsDialog.ShowDialog(oShowDialogSettings.Owner);
            }
        }

        /// <summary>
        /// Shows the option dialog with specified tabs and fires OptionsDialogOpening and DialogButtonClicked event. 
        /// </summary>
        /// <param name="activeTabs"></param>
        public void OptionsDialog(int[] activeTabs)
        {
            OptionsDialog oOptionsDialog = new OptionsDialog(this, activeTabs);

            if (!oOptionsDialog.m_cancelDialogOpen)
            {
                ShowDialogSettings oShowDialogSettings = new ShowDialogSettings();
                oOptionsDialog.StartPosition = oShowDialogSettings.StartPosition;

                oOptionsDialog.ShowDialog(oShowDialogSettings.Owner);
            }
        }

        /// <summary>
        /// Shows the option dialog and fires OptionsDialogOpening and DialogButtonClicked event. The option dialog has all four tabs enabled.
        /// </summary>
        public void OptionsDialog(ShowDialogSettings showDialogSettings)
        {
            OptionsDialog oOptionsDialog = new OptionsDialog(
                this,
                new int[] { 
                    (int)TXSpell.OptionsDialogTabs.Dictionary, 
                    (int)TXSpell.OptionsDialogTabs.Options, 
                    (int)TXSpell.OptionsDialogTabs.Hyphenation, 
                    (int)TXSpell.OptionsDialogTabs.Synonym 
                }
            );

            if (!oOptionsDialog.m_cancelDialogOpen)
            {
                oOptionsDialog.StartPosition = showDialogSettings.StartPosition;
                // Windows Forms uses Location only for a manual start position, so it is copied
                // only in that case.
                if (showDialogSettings.StartPosition == FormStartPosition.Manual)
                {
                    oOptionsDialog.Location = showDialogSettings.Location;
                }

                oOptionsDialog.ShowDialog(showDialogSettings.Owner);
            }
        }

        /// <summary>
        /// Shows the option dialog with specified tabs and fires OptionsDialogOpening and DialogButtonClicked event. 
        /// </summary>
        /// <param name="activeTabs"></param>
        public void OptionsDialog(ShowDialogSettings showDialogSettings, int[] activeTabs)
        {
            OptionsDialog oOptionsDialog = new OptionsDialog(this, activeTabs);
            if (!oOptionsDialog.m_cancelDialogOpen)
            {
                oOptionsDialog.StartPosition = showDialogSettings.StartPosition;
                if (showDialogSettings.StartPosition == FormStartPosition.Manual)
                {
                    oOptionsDialog.Location = showDialogSettings.Location;
                }

                oOptionsDialog.ShowDialog(showDialogSettings.Owner);
            }
        }

		#endregion

		#region GetMenuItems

        #region 1

        #region GetMenuItems
		/// <summary>
		/// Creates an array of MenuItem objects from given parameters. This method is only useful if the text is not rendered in a NorvoZo component.
		/// </summary>
		/// <param name="incorrectWord">The incorrect word to be checked.</param>
		/// <param name="sourceText">The source text that contains the incorrect word.</param>
		public MenuItem[] GetMenuItems(IncorrectWord incorrectWord, string sourceText, int maxSuggestions)
		{
			// Both arguments are required. The message comes from resources, so it is passed where
			// ArgumentNullException expects a parameter name.
			if (incorrectWord == null || sourceText==null)
			{
                throw new ArgumentNullException(m_ResourceManager.GetString("ERR_PARAMETER_IS_NULL"));
			}

            // Each menu item receives this list while it is still being filled. By the time the
            // array is returned, the list holds every item.
            List<MenuItem> oList = new List<MenuItem>();

            // Uses the word's own language when known, otherwise the component's default language.
            if (incorrectWord.m_ciLanguage != null)
            {
                this.CreateSuggestions(incorrectWord.Text, maxSuggestions, incorrectWord.m_ciLanguage);
            }
            else
            {
                this.CreateSuggestions(incorrectWord.Text, maxSuggestions);
            }

            // Menu order is fixed: Delete, then suggestions or a single NoSuggestions entry, then
            // IgnoreOnce, IgnoreAll and AddToDictionary.
            MenuItem oMenuItem = new MenuItem(TXSpell.MenuItemType.Delete, incorrectWord, sourceText, this, oList);
            oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLDELETE");
			oList.Add(oMenuItem);

            // Suggestions is filled by the CreateSuggestions call above, so the two steps must
            // stay in this order.
            if (this.Suggestions.Count > 0)
            {
                // suggestions
                for (int i = 0; i < this.Suggestions.Count && i < maxSuggestions; i++)
                {
                    oMenuItem = new MenuItem(TXSpell.MenuItemType.Suggestion, incorrectWord, sourceText, this, oList);
                    oMenuItem.Text = this.Suggestions[i].Text;
                    oList.Add(oMenuItem);
                }
            }
            else
            {
                oMenuItem = new MenuItem(TXSpell.MenuItemType.NoSuggestions, incorrectWord, sourceText, this, oList);
                oMenuItem.Text = m_ResourceManager.GetString("MENU_NOSUGGESTIONS");
                oList.Add(oMenuItem);
			}

            oMenuItem = new MenuItem(TXSpell.MenuItemType.IgnoreOnce, incorrectWord, sourceText, this, oList);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLIGNORE");
			oList.Add(oMenuItem);

            oMenuItem = new MenuItem(TXSpell.MenuItemType.IgnoreAll, incorrectWord, sourceText, this, oList);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLIGNOREALL");
			oList.Add(oMenuItem);

            oMenuItem = new MenuItem(TXSpell.MenuItemType.AddToDictionary, incorrectWord, sourceText, this, oList);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLADDTODICTIONARY");
			// Adding is possible only when a user dictionary exists for the word's language. A
			// null language is passed through unchanged.
			oMenuItem.Enabled = this.m_TXSpell.Dictionaries.HasUserDictionaries(incorrectWord.m_ciLanguage);
			oList.Add(oMenuItem);

			return oList.ToArray();
        }
        #endregion

        #endregion

        #region 2

        #region GetMenuItems
        /// <summary>
		/// Creates an array of MenuItem objects from given parameters.
		/// </summary>
		/// <param name="misspelledWord">The incorrect word to be checked.</param>
		/// <param name="obteZo">The instance of NorvoZo whoose text is checked.</param>
		public MenuItem[] GetMenuItems(object misspelledWord, object obteZo, int maxSuggestions)
		{
			// Both the word and the text control are required.
			if (misspelledWord == null || obteZo==null)
			{
                throw new ArgumentNullException(m_ResourceManager.GetString("ERR_PARAMETER_IS_NULL"));
			}

			List<MenuItem> oList = new List<MenuItem>();
			
            // get obtezo helper
            LanguageDetection.ObteZoAccessor oObteZoHelper = new LanguageDetection.ObteZoAccessor(obteZo);

            // The current text part has to be activated before the misspelled word is read. If
            // activation fails, the error is reported as a focus problem.
            ICollection oCollection = oObteZoHelper.GetTextParts(obteZo);
            object oTextRange = oObteZoHelper.GetTextPartItem(oCollection);

			try
			{
                oObteZoHelper.ActivateTextPart(oCollection, oTextRange);
			}
			catch
			{
                throw new System.ArgumentException(m_ResourceManager.GetString("ERR_OBTEZO_NEEDS_FOCUS"));
			}

            // Stays null when the control cannot report a culture. Suggestions then use the
            // default language, and AddToDictionary is checked with a null language.
            CultureInfo oIncorrectWordCulture = null;

            // Culture lookup is used only for a control version of 20 or higher. Older versions
            // always use the default language.
            if (oObteZoHelper.GetVersion() >= 20)
            {
                oIncorrectWordCulture = oObteZoHelper.GetCulture(misspelledWord);
				
				// create suggestions
                if (oIncorrectWordCulture != null)
                {
                    this.CreateSuggestions(oObteZoHelper.GetMisspelledText(misspelledWord), maxSuggestions, oIncorrectWordCulture);
                }
                else
                {
                    this.CreateSuggestions(oObteZoHelper.GetMisspelledText(misspelledWord), maxSuggestions);
                }
            }
            else
            {
                this.CreateSuggestions(oObteZoHelper.GetMisspelledText(misspelledWord), maxSuggestions);
            }

            MenuItem oMenuItem = new MenuItem(
                TXSpell.MenuItemType.Delete,
                misspelledWord, obteZo, this, oObteZoHelper);
            oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLDELETE");
			oList.Add(oMenuItem);

            // Same ordering and maxSuggestions cap as the overload above.
            if (this.Suggestions.Count > 0)
            {
                // suggestions
                for (int i = 0; i < this.Suggestions.Count && i < maxSuggestions; i++)
                {
                    oMenuItem = new MenuItem(
                        TXSpell.MenuItemType.Suggestion,
                        misspelledWord, obteZo, this, oObteZoHelper);
                    oMenuItem.Text = this.Suggestions[i].Text;
                    oList.Add(oMenuItem);
                }
            }
            else
            {
                oMenuItem = new MenuItem(
                    TXSpell.MenuItemType.NoSuggestions,
                    misspelledWord, obteZo, this, oObteZoHelper);
                oMenuItem.Text = m_ResourceManager.GetString("MENU_NOSUGGESTIONS");
                oList.Add(oMenuItem);
			}

            oMenuItem = new MenuItem(
                TXSpell.MenuItemType.IgnoreOnce,
                misspelledWord, obteZo, this, oObteZoHelper);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLIGNORE");
			oList.Add(oMenuItem);

            oMenuItem = new MenuItem(
                TXSpell.MenuItemType.IgnoreAll,
                misspelledWord, obteZo, this, oObteZoHelper);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLIGNOREALL");
			oList.Add(oMenuItem);

            oMenuItem = new MenuItem(
                TXSpell.MenuItemType.AddToDictionary,
                misspelledWord, obteZo, this, oObteZoHelper);
			oMenuItem.Text = m_ResourceManager.GetString("MENU_SPELLADDTODICTIONARY");
			oMenuItem.Enabled = this.m_TXSpell.Dictionaries.HasUserDictionaries(oIncorrectWordCulture);
			oList.Add(oMenuItem);

			return oList.ToArray();
		}

		#endregion

        #endregion

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// The application's own base directory takes precedence over the registry location.
		/// </summary>
		private static string GetDirectory(string strSubFolder)
		{
			// ClickOnce check
            string localDict = AppDomain.CurrentDomain.BaseDirectory + strSubFolder + Path.DirectorySeparatorChar;

			if (Directory.Exists(localDict))
			{
				return localDict;
			}

			//retrieve from registry
            RegistryKey oRegistryKey = Helper.GetRegistryKey();
            // Returns an empty string when neither location exists, or when no registry key is
            // found.
            string sRegistryKey = "";

            if (oRegistryKey != null)
            {
                // The default value of the registry key is the base folder, and the subfolder and
                // a trailing separator are appended. For example, "C:\X" and "dict" give
                // "C:\X\dict\".
                sRegistryKey = (string)oRegistryKey.GetValue(null) + Path.DirectorySeparatorChar + strSubFolder + Path.DirectorySeparatorChar;
            }
            else
            {
                return "";
            }

			if (Directory.Exists(sRegistryKey))
			{
				return sRegistryKey;
			}

			return "";
		}

        /// <summary>
        /// sPath must end with a directory separator, because the companion file name is built by
        /// plain concatenation.
        /// </summary>
        private static List<string> GetDictionaries(string sPath)
        {
            List<string> oList = new List<string>();

            DirectoryInfo oDirectoryInfo = new DirectoryInfo(sPath);
            FileInfo[] oFileInfo1 = oDirectoryInfo.GetFiles("*.dic", SearchOption.TopDirectoryOnly);
            // A .dic file is listed only when a matching .aff file sits beside it. .txd files need
            // no companion. All .dic entries come before all .txd entries.
            foreach (FileInfo oFileInfo in oFileInfo1)
            {
                string fileName = Path.GetFileNameWithoutExtension(oFileInfo.Name);
                if (File.Exists(sPath + fileName + ".aff"))
                {
                    oList.Add(Path.GetFileName(oFileInfo.Name));
                }
            }
            FileInfo[] oFileInfo2 = oDirectoryInfo.GetFiles("*.txd", SearchOption.TopDirectoryOnly);
            foreach (FileInfo oFileInfo in oFileInfo2)
            {
                oList.Add(Path.GetFileName(oFileInfo.Name));
            }

            return oList;
        }

        private static List<string> GetHyphenationLists(string sPath)
        {
            List<string> oList = new List<string>();

            DirectoryInfo oDirectoryInfo = new DirectoryInfo(sPath);
			FileInfo[] oFileInfo = oDirectoryInfo.GetFiles("*.dic", SearchOption.TopDirectoryOnly);

			foreach (FileInfo oFile in oFileInfo)
			{
                string sFileName = Path.GetFileName(oFile.Name);

				if (sFileName.EndsWith(".dic") && sFileName.StartsWith("hyph_"))
				{
					oList.Add(sFileName);
				}
			}

            return oList;
        }

        /// <summary>
        /// Setting m_bCheckRights first ensures that later calls skip the immediate trial dialog.
        /// </summary>
        private void CreateTimer()
        {
            this.m_bCheckRights = true;
            m_oTmpTimer = new System.Windows.Forms.Timer();
            // 900000 ms is 15 minutes. A Windows Forms timer raises Tick on the UI thread through
            // the message loop.
            m_oTmpTimer.Interval = 900000;
            m_oTmpTimer.Tick += new EventHandler(this.TempTimerTick);
            m_oTmpTimer.Enabled = true;
        }

        private static List<string> GetSynonymLists(string sPath)
        {
			List<string> oList = new List<string>();

			DirectoryInfo oDirectoryInfo = new DirectoryInfo(sPath);
			FileInfo[] oFileInfo = oDirectoryInfo.GetFiles("*.dat", SearchOption.TopDirectoryOnly);

			foreach (FileInfo oFile in oFileInfo)
			{
                string sFileName = Path.GetFileName(oFile.Name);

                if (sFileName.EndsWith(".dat"))
				{
					oList.Add(sFileName);
				}
			}

            return oList;
        }

        /// <summary>
        /// Runs on every tick for the lifetime of the component. The timer is never stopped here.
        /// </summary>
        private void TempTimerTick(object myObject, EventArgs myEventArgs)
        {
            new TrialDialog().ShowDialog();
        }
        #endregion

        #region Events

        private DialogButtonHandler m_DialogButtonClickedList;

        /// <summary>
        /// Occurs when a button in the SpellCheckDialog or OptionsDialog is clicked.
        /// </summary>
        public event DialogButtonHandler DialogButtonClicked
        {
            add
            {
                // Lock-free subscribe: the combined delegate is stored only if the field still
                // holds the value read. Otherwise the loop retries with the newer value, so no
                // concurrent add or remove is lost.
                DialogButtonHandler handler = m_DialogButtonClickedList;
                DialogButtonHandler handler2;
                do
                {
                    handler2 = handler;
                    DialogButtonHandler value2 = (DialogButtonHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<DialogButtonHandler>(ref m_DialogButtonClickedList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove. Removing a handler that was never
                // added leaves the list unchanged.
                DialogButtonHandler handler = m_DialogButtonClickedList;
                DialogButtonHandler handler2;
                do
                {
                    handler2 = handler;
                    DialogButtonHandler value2 = (DialogButtonHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<DialogButtonHandler>(ref m_DialogButtonClickedList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
        }

        /// <summary>
        /// Occurs when a new user dictionary is added.
        /// </summary>
        public event DictionaryAddedHandler DictionaryAdded
        {
            add
            {
                // These events are stored on TXSpell, which raises them. This class only forwards
                // subscriptions.
                m_TXSpell.m_hdlDictionaryAddedHandler += value;
            }
            remove
            {
                m_TXSpell.m_hdlDictionaryAddedHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when a user dictionary is removed.
        /// </summary>
        public event DictionaryRemovedHandler DictionaryRemoved
        {
            add
            {
                m_TXSpell.m_hdlDictionaryRemovedHandler += value;
            }
            remove
            {
                m_TXSpell.m_hdlDictionaryRemovedHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when a misspelled word is about to change.
        /// </summary>
        public event IncorrectWordChangingHandler IncorrectWordChanging
        {
            add
            {
                m_TXSpell.m_hdlIncorrectWordChanging += value;
            }
            remove
            {
                m_TXSpell.m_hdlIncorrectWordChanging -= value;
            }
        }

        private MenuItemClickedHandler m_MenuItemClickedList;

        /// <summary>
        /// Occurs when a spellcheck menu item is clicked. The className property of the MisspelledWord object containing the misspelled word must be defined and must be equal to NorvoZo.ObteZo
        /// </summary>
        public event MenuItemClickedHandler MenuItemClicked
        {
            add
            {
                // Same lock-free add and remove pattern as DialogButtonClicked.
                MenuItemClickedHandler handler = m_MenuItemClickedList;
                MenuItemClickedHandler handler2;
                do
                {
                    handler2 = handler;
                    MenuItemClickedHandler value2 = (MenuItemClickedHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MenuItemClickedHandler>(ref m_MenuItemClickedList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
            remove
            {
                MenuItemClickedHandler handler = m_MenuItemClickedList;
                MenuItemClickedHandler handler2;
                do
                {
                    handler2 = handler;
                    MenuItemClickedHandler value2 = (MenuItemClickedHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<MenuItemClickedHandler>(ref m_MenuItemClickedList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
        }

        /// <summary>
        /// Occurs when a misspelled word is about to change.
        /// </summary>
        public event MisspelledWordChangingHandler MisspelledWordChanging
        {
            add
            {
                m_TXSpell.m_hdlMisspelledWordChanging += value;
            }
            remove
            {
                m_TXSpell.m_hdlMisspelledWordChanging -= value;
            }
        }

        private OptionsDialogOpeningHandler m_OptionsDialogOpeningList;

        /// <summary>
        /// Occurs when the option dialog is opening.
        /// </summary>
        public event OptionsDialogOpeningHandler OptionsDialogOpening
        {
            add
            {
                OptionsDialogOpeningHandler handler = m_OptionsDialogOpeningList;
                OptionsDialogOpeningHandler handler2;
                do
                {
                    handler2 = handler;
                    OptionsDialogOpeningHandler value2 = (OptionsDialogOpeningHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<OptionsDialogOpeningHandler>(ref m_OptionsDialogOpeningList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
            remove
            {
                OptionsDialogOpeningHandler handler = m_OptionsDialogOpeningList;
                OptionsDialogOpeningHandler handler2;
                do
                {
                    handler2 = handler;
                    OptionsDialogOpeningHandler value2 = (OptionsDialogOpeningHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<OptionsDialogOpeningHandler>(ref m_OptionsDialogOpeningList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
        }

        private SpellCheckDialogClosingHandler m_SpellCheckDialogClosingList;

        /// <summary>
        /// Occurs when the SpellCheckDialog is closed.
        /// </summary>
        public event SpellCheckDialogClosingHandler SpellCheckDialogClosing
        {
            add
            {
                SpellCheckDialogClosingHandler handler = m_SpellCheckDialogClosingList;
                SpellCheckDialogClosingHandler handler2;
                do
                {
                    handler2 = handler;
                    SpellCheckDialogClosingHandler value2 = (SpellCheckDialogClosingHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<SpellCheckDialogClosingHandler>(ref m_SpellCheckDialogClosingList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
            remove
            {
                SpellCheckDialogClosingHandler handler = m_SpellCheckDialogClosingList;
                SpellCheckDialogClosingHandler handler2;
                do
                {
                    handler2 = handler;
                    SpellCheckDialogClosingHandler value2 = (SpellCheckDialogClosingHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<SpellCheckDialogClosingHandler>(ref m_SpellCheckDialogClosingList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
        }

        private SpellCheckDialogOpeningHandler m_SpellCheckDialogOpeningList;

        /// <summary>
        /// Occurs when the SpellCheckDialog is opening.
        /// </summary>
        public event SpellCheckDialogOpeningHandler SpellCheckDialogOpening
        {
            add
            {
                SpellCheckDialogOpeningHandler handler = m_SpellCheckDialogOpeningList;
                SpellCheckDialogOpeningHandler handler2;
                do
                {
                    handler2 = handler;
                    SpellCheckDialogOpeningHandler value2 = (SpellCheckDialogOpeningHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<SpellCheckDialogOpeningHandler>(ref m_SpellCheckDialogOpeningList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
            remove
            {
                SpellCheckDialogOpeningHandler handler = m_SpellCheckDialogOpeningList;
                SpellCheckDialogOpeningHandler handler2;
                do
                {
                    handler2 = handler;
                    SpellCheckDialogOpeningHandler value2 = (SpellCheckDialogOpeningHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<SpellCheckDialogOpeningHandler>(ref m_SpellCheckDialogOpeningList, value2, handler2);
                } while ((object)handler != (object)handler2);
            }
        }

        /// <summary>
        /// Occurs when a new word is added to the user dictionary.
        /// </summary>
        public event UserDictionaryWordAddedHandler UserDictionaryWordAdded
        {
            add
            {
                m_TXSpell.m_hdlUserDictionaryWordAdded += value;
            }
            remove
            {
                m_TXSpell.m_hdlUserDictionaryWordAdded -= value;
            }
        }

        /// <summary>
        /// Occurs when a word is removed from the user dictionary.
        /// </summary>
        public event UserDictionaryWordRemovedHandler UserDictionaryWordRemoved
        {
            add
            {
                m_TXSpell.m_hdlUserDictionaryWordRemoved += value;
            }
            remove
            {
                m_TXSpell.m_hdlUserDictionaryWordRemoved -= value;
            }
        }

        #endregion

        #region raiseEvents

        internal void RaiseMenuItemClicked(MenuItemClickedEventArgs e)
		{
			// A null field means there are no subscribers, and then nothing is raised.
			if (m_MenuItemClickedList != null)
			{
				m_MenuItemClickedList(this, e);
			}
		}

		internal void RaiseSpellCheckDialogOpening(SpellCheckDialogOpeningEventArgs e)
		{
			if (m_SpellCheckDialogOpeningList != null)
			{
				m_SpellCheckDialogOpeningList(this, e);
			}
		}

		internal void RaiseOptionsDialogOpening(OptionsDialogOpeningEventArgs e)
		{
			if (m_OptionsDialogOpeningList != null)
			{
				m_OptionsDialogOpeningList(this, e);
			}
		}

		internal void RaiseSpellCheckDialogClosing(SpellCheckDialogClosingEventArgs e)
		{
            if (m_SpellCheckDialogClosingList != null)
            {
                m_SpellCheckDialogClosingList(this, e);
            }
		}

        internal void RaiseDialogButtonClicked(DialogButtonEventArgs e)
		{
			if (m_DialogButtonClickedList != null)
			{
				m_DialogButtonClickedList(this, e);
			}
		}
        #endregion

        string ILicenseInfo.GetLicGUID()
        {
            return "dc5ef836-b74a-11ec-bab5-7085c299db80";
        }

        string ILicenseInfo.GetAltLicGUID()
        {
            return string.Empty;
        }

        string ILicenseInfo.GetTrialSearchString()
        {
            return "TCSerialNoXXX";
        }

        LicenseLevel ILicenseInfo.GetLicenseLevel(string controlKey)
        {
            if (controlKey == null || controlKey.Length != 13)
                return LicenseLevel.None;

            Assembly assm = Assembly.GetAssembly(typeof(TXSpellChecker));

            if (controlKey == "TCSerialNoXXX")
                return LicenseLevel.Trial;

            if (controlKey[0] != 't' || (assm.GetName().Version.Major % 10 != controlKey[3] - 'e') ||
                controlKey[4] == 'e')
                return LicenseLevel.None;

            return LicenseLevel.Full;
        }

		#region AutoValueConverter
		/// <summary>
		/// Accepts any string, and offers "(Auto)" as the only suggestion. Because the list is not
		/// exclusive, any path can still be typed.
		/// </summary>
		class AutoValueConverter : TypeConverter
		{
			public override bool IsValid(ITypeDescriptorContext context, object value)
			{
				return base.IsValid (context, value);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
			{
				if(t==typeof(string))
					return true;
				else
					return base.CanConvertFrom(context, t);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if(value is string)
					return value;
				else
					return base.ConvertFrom(context, culture, value);
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{	
				return new StandardValuesCollection(new string[]{"(Auto)"});
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return false;
			}
		}
		#endregion

		#region DictionaryListConverter
		class DictionaryListConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
			{
				if(t==typeof(string))
					return true;
				else
					return base.CanConvertFrom(context, t);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if(value is string)
					return value;
				else
					return base.ConvertFrom(context, culture, value);
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{	
				List<string> oList = new List<string>();
                oList.Add("(none)");

                // context.Instance holds a single component, or an array when several are selected
                // in the designer. In the array case the first component's directory supplies the
                // list.
                TXSpellChecker oSpellChecker = (context.Instance as TXSpellChecker) ?? (TXSpellChecker)((object[])context.Instance)[0];

                string sPath = oSpellChecker.TXSpell.DictionariesDirectoryFullPath;

                // "(none)" is always offered. "(Auto)" and the file names are offered only when a
                // directory is set and contains at least one usable dictionary.
                if (sPath.Length > 0)
                {
                    List<string> oDictionaryFiles = TXSpellChecker.GetDictionaries(sPath);
                    if (oDictionaryFiles.Count > 0)
                    {
                        oList.Add("(Auto)");
                        oList.AddRange(oDictionaryFiles);
                    }
                }

				return new StandardValuesCollection(oList.ToArray());
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				// Not exclusive, so a value outside the listed files can still be entered.
				return false;
			}
		}
		#endregion

		#region HyphenationListConverter
		class HyphenationListConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
			{
				if(t==typeof(string))
					return true;
				else
					return base.CanConvertFrom(context, t);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if(value is string)
					return value;
				else
					return base.ConvertFrom(context, culture, value);
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{	
				List<string> oList = new List<string>();
                oList.Add("(none)");

                // Same single-or-array instance handling as DictionaryListConverter.
                TXSpellChecker oSpellChecker = (context.Instance as TXSpellChecker) ?? (TXSpellChecker)((object[])context.Instance)[0];

                string sPath = oSpellChecker.TXSpell.HyphenationListsDirectoryFullPath;

                // "(Auto)" is offered only when at least one hyphenation list is found.
                if (sPath.Length > 0)
                {
                    List<string> oHyphenationListFiles = Helper.GetHyphernationListNames(sPath);
                    if (oHyphenationListFiles.Count > 0)
                    {
                        oList.Add("(Auto)");
                        oList.AddRange(oHyphenationListFiles);
                    }
                }

				return new StandardValuesCollection(oList.ToArray());
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return false;
			}
		}
		#endregion

		#region SynonymListConverter
		class SynonymListConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
			{
				if(t==typeof(string))
					return true;
				else
					return base.CanConvertFrom(context, t);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if(value is string)
					return value;
				else
					return base.ConvertFrom(context, culture, value);
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{	
				List<string> oList = new List<string>();
				oList.Add("(none)");

                // Same single-or-array instance handling as DictionaryListConverter.
                TXSpellChecker oSpellChecker = (context.Instance as TXSpellChecker) ?? (TXSpellChecker)((object[])context.Instance)[0];
                string sPath = oSpellChecker.TXSpell.SynonymListsDirectoryFullPath;

                // "(Auto)" is offered only when at least one synonym list is found.
                if (sPath.Length > 0)
				{
					List<string> oSynonymListFiles = Helper.GetSynonymListNames(sPath);
					if (oSynonymListFiles.Count > 0)
					{
						oList.Add("(Auto)");
						oList.AddRange(oSynonymListFiles);
					}
				}

				return new StandardValuesCollection(oList.ToArray());
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return false;
			}
		}
        #endregion

        #region MyCollectionEditor
        /// <summary>
        /// MyCollectionEditor class
        /// </summary>
        public class MyCollectionEditor : ArrayEditor
        {
            /// <summary>
            /// Names of the cultures currently in the edited array. It is used to reject
            /// duplicates, and GetItems rebuilds it each time editing starts.
            /// </summary>
            private List<string> m_oActiveLanguages = new List<string>();

            /// <summary>
            /// Only exact, case-sensitive matches are accepted. "oc-FR" must be given with its
            /// region, and "de-DE" is rejected.
            /// </summary>
            internal string[] supportedLanguages = new string[] { 
				"ar",
				"bg",
				"ca",
				"cs",
				"da",
				"de",
				"el",
				"en",
				"es",
				"fr",
				"he",
				"it",
				"nl",
				"no",
				"pl",
				"pt",
				"ro",
				"ru",
				"hr",
				"sk",
				"sv",
				"ur",
				"uk",
                "be", 
                "sl",
                "et",
                "lt",
                "fa",
                "vi",
                "hy",
                "af",
                "gl",
                "sr",
                "oc-FR"
        };

            /// <summary>
            /// Initializes a new instance of the MyCollectionEditor class
            /// </summary>
            /// <param name="type">The type</param>
            public MyCollectionEditor(Type type)
                : base(type)
            {
            }


            /// <summary>
            /// MyCultureInfo class
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            internal class MyCultureInfo
            {
                private string m_strName;
                internal object cultureValue;
                private MyCollectionEditor m_myEditor;
                /// <summary>
                /// After a rejected value throws, the next assignment is ignored and only clears
                /// this flag.
                /// </summary>
                private bool m_bRecursion;

                /// <summary>
                /// To string
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // A set culture reads as, for example, "Italian (it)". An unset entry shows
                    // its placeholder text.
                    if (cultureValue is CultureInfo)
                        return ((CultureInfo)cultureValue).EnglishName + " (" + ((CultureInfo)cultureValue).Name + ")";
                    else
                        return cultureValue.ToString();
                }

                /// <summary>
                /// MyCultureInfo Constructor.
                /// </summary>
                internal MyCultureInfo(CultureInfo original, MyCollectionEditor myEditor)
                {
                    m_strName = original.Name;
                    cultureValue = original;
                    m_myEditor = myEditor;
                }

                /// <summary>
                /// MyCultureInfo Constructor.
                /// </summary>
                /// <param name="name"></param>
                /// <param name="myEditor"></param>
                internal MyCultureInfo(string name, MyCollectionEditor myEditor)
                {
                    m_strName = name;
                    // An entry created without a culture keeps a string placeholder. Such entries
                    // are dropped when EditValue converts back to CultureInfo[].
                    cultureValue = "CultureInfo undefined.";
                    m_myEditor = myEditor;
                }

                /// <summary>
                /// CultureInfo Property
                /// </summary>
                [System.Reflection.Obfuscation(Exclude = true)]
                public object CultureInfo
                {
                    get
                    {
                        return this.ToString();
                    }
                }

                /// <summary>
                /// LanguageCode Property
                /// </summary>
                [System.Reflection.Obfuscation(Exclude = true)]
                public string LanguageCode
                {
                    get
                    {
                        return m_strName;
                    }
                    set
                    {
                        // check for 'recursion'
                        if (m_bRecursion == false)
                        {
                            // An empty code clears the entry and frees its culture name, so that
                            // culture can be added again elsewhere.
                            if (value == "")
                            {
                                // remove item from active languages list
                                if (cultureValue is System.Globalization.CultureInfo
                                    && m_myEditor.m_oActiveLanguages.Contains(((System.Globalization.CultureInfo)cultureValue).Name))
                                {
                                    m_myEditor.m_oActiveLanguages.Remove(((System.Globalization.CultureInfo)cultureValue).Name);
                                }

                                m_strName = string.Empty;
                                cultureValue = "CultureInfo undefined.";
                                return;
                            }

                            // check for duplicated cultureinfo
                            foreach (string s in m_myEditor.m_oActiveLanguages)
                            {
                                // Rejects a code already used by another entry. Re-entering this
                                // entry's own current code is rejected too.
                                if (s == value)
                                {
                                    // set recursion flag
                                    m_bRecursion = true;

                                    throw new Exception("Culture info is already added.");
                                }
                            }


                            // check if culture info available
                            bool bCountryFound = false;
                            foreach (string s in m_myEditor.supportedLanguages)
                            {
                                if (s == value)
                                {
                                    bCountryFound = true;
                                    cultureValue = new CultureInfo(value);
                                    // The old code is released before the new one is recorded, so
                                    // changing an entry does not leave its previous culture
                                    // blocked.
                                    m_myEditor.m_oActiveLanguages.Remove(m_strName);
                                    m_strName = value;
                                    m_myEditor.m_oActiveLanguages.Add(value);
                                }
                            }

                            // An unknown code leaves the entry and the active list unchanged.
                            if (bCountryFound == false)
                            {
                                // set recursion flag
                                m_bRecursion = true;

                                throw new Exception("Not supported culture info. Please enter a valid language code (e.g. \"it\" for Italian).");
                            }
                        }
                        else
                        {
                            m_bRecursion = false;
                        }
                    }
                }
            }

            /// <summary>
            /// GetItems method
            /// </summary>
            /// <param name="editValue"></param>
            /// <returns></returns>
            protected override object[] GetItems(object editValue)
            {
                object[] myItems = (object[])editValue;

                if (myItems.Length != 0)
                {
                    // The incoming array holds CultureInfo objects, which are wrapped so the grid
                    // can edit their LanguageCode. Wrapping happens only when the first element is
                    // a CultureInfo.
                    if (myItems[0] is CultureInfo)
                    {
                        MyCultureInfo[] myCultureArray = new MyCultureInfo[myItems.Length];
                        for (int i = 0; i < myItems.Length; i++)
                            if (myItems.Length != 0 && myItems[0] is CultureInfo)
                                myCultureArray[i] = new MyCultureInfo((CultureInfo)myItems[i], this);

                        myItems = myCultureArray;
                    }
                }

                // create active languages list
                m_oActiveLanguages.Clear();
                // Rebuilt from the items being edited, so duplicate checks reflect only this
                // session's array.
                foreach (MyCultureInfo myCulture in myItems)
                {
                    if (myCulture.cultureValue is CultureInfo)
                    {
                        m_oActiveLanguages.Add(((CultureInfo)myCulture.cultureValue).Name);
                    }
                }

                return base.GetItems(myItems);
            }

            /// <summary>
            /// SetItems method
            /// </summary>
            /// <param name="editValue"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            protected override object SetItems(object editValue, object[] value)
            {
                // The wrapped items are returned as they are. EditValue unwraps them afterwards.
                return value;
            }

            /// <summary>
            /// CreateInstance method
            /// </summary>
            /// <param name="itemType">Type of the item</param>
            /// <returns></returns>
            protected override object CreateInstance(System.Type itemType)
            {
                // New rows start with no culture. LanguageCode must be set before the row counts.
                return new MyCultureInfo(string.Empty, this);
            }

            /// <summary>
            /// EditValue method
            /// </summary>
            /// <param name="context">The context</param>
            /// <param name="provider">Service provider</param>
            /// <param name="value">The value</param>
            /// <returns></returns>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                object[] myItems = (object[])base.EditValue(context, provider, value);
                // Unwraps to CultureInfo[] and skips entries with no culture set. For example,
                // three rows with one left blank give two cultures.
                if (myItems.Length != 0 && myItems[0] is MyCultureInfo)
                {
                    List<CultureInfo> l = new List<CultureInfo>();

                    foreach (MyCultureInfo myCulture in myItems)
                    {
                        if (myCulture.cultureValue is CultureInfo)
                        {
                            CultureInfo c = (CultureInfo)myCulture.cultureValue;
                            l.Add(c);
                        }
                    }

                    return l.ToArray();
                }
                else
                {
                    // An empty result is returned as an empty CultureInfo array, so the property
                    // type is kept.
                    if (myItems.Length == 0)
                        return new CultureInfo[0];
                    else
                        return myItems;
                }
            }
        }
        #endregion
    }
}
