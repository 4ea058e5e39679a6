using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using NorvoZo.Proofing;

namespace NorvoZo.WPF.Proofing
{
	/// <summary>
	/// TXSpellChecker creates spelling suggestions and detects incorrectly spelled words.
	/// </summary>
	[LicenseProvider(typeof(LicenseKeyProvider))]
	public sealed class TXSpellChecker : ILicenseInfo
	{
		#region Members

		/// <summary>
		/// Used internally for the spelling engine.
		/// </summary>
		internal NorvoZo.Proofing.TXSpell spellEngine;

		/// <summary>
		/// Set true, if the runtime license needs to be validated.
		/// </summary>
		internal bool hasLicense = false;

		/// <summary>
		/// Set true once the trial reminder has been shown and its timer is running.
		/// </summary>
		private bool pAbout = false;

		/// <summary>
		/// The timer used for the trail reminder dialog.
		/// </summary>
		private System.Timers.Timer pTimer;

		/// <summary>
		/// The dispatcher of the thread that started the trial reminder timer.
		/// </summary>
		private System.Windows.Threading.Dispatcher pDispatcher;

		/// <summary>
		/// Needed for localization
		/// </summary>
		private ResourceManager pRM;

		/// <summary>
		/// This flag determines whether the Check method can be called.
		/// </summary>
		internal bool isDialogMode = false;

		/// <summary>
		/// The spelling dialog.
		/// </summary>
		private SpellCheckDialog pSpellCheckDialog;

		/// <summary>
		/// Backing fields for the events whose accessors are written out below. The other events
		/// keep their handlers on spellEngine. Null means no subscriber.
		/// </summary>
		private DialogButtonHandler m_DialogButtonClicked;
		private MenuItemClickedHandler m_MenuItemClicked;
		private OptionsDialogOpeningHandler m_OptionsDialogOpening;
		private SpellCheckDialogClosingHandler m_SpellCheckDialogClosing;
		private SpellCheckDialogOpeningHandler m_SpellCheckDialogOpening;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public TXSpellChecker()
		{
			// Starts empty so lastCheckedText is never null before the first Check.
			lastCheckedText = "";
			// The engine must exist before hasLicense reads its trial state.
			spellEngine = new NorvoZo.Proofing.TXSpell(true, this);
			// True means the engine runs in trial mode. This flag gates the trial reminder in
			// Check and CreateSuggestions.
			hasLicense = spellEngine.isTrialMode;

			// The resource base name is TXSpell's full type name, looked up in TXSpell's assembly,
			// so localized texts come from there.
			pRM = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));

			// Created once per checker and given this instance; the SpellCheckDialog property
			// always returns this same object.
			this.pSpellCheckDialog = new SpellCheckDialog(this);
		}

		/// <summary>
		/// The text that was passed to the last Check call.
		/// </summary>
		internal string lastCheckedText
		{ get; set; }

		/// <summary>
		/// Constructor that allows the setting of a language.
		/// </summary>
		/// <param name="language">System.String value
		///     representing Language
		/// </param>
		public TXSpellChecker(string language)
		{
			// Same order as the default constructor; only the engine receives the language.
			lastCheckedText = "";
			spellEngine = new NorvoZo.Proofing.TXSpell(language, true, this);
			hasLicense = spellEngine.isTrialMode;

			pRM = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));

			this.pSpellCheckDialog = new SpellCheckDialog(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns a list of strings containing the names of all available user dictionaries in the
		/// specifed search directories.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string[] AvailableDictionaries
		{
			get { return spellEngine.AvailableDictionaries; }
		}

		/// <summary>
		/// Returns a list of strings containing the names of all available hyphenation lists in the
		/// specifed search directories.
		/// </summary>
		public string[] AvailableHyphenationLists
		{
			get { return spellEngine.AvailableHyphenationLists; }
		}

		/// <summary>
		/// Internal pass-through, so classes in this assembly can read and switch the engine's
		/// active hyphenation list.
		/// </summary>
		internal HyphenationList ActiveHyphenationList
		{
			get { return spellEngine.ActiveHyphenationList; }
			set { spellEngine.ActiveHyphenationList = value; }
		}
		
		/// <summary>
		/// Specifies the supported languages of the automatic language detection.
		/// </summary>
		public System.Globalization.CultureInfo[] DetectableLanguageScopes
		{
			get
			{
				return spellEngine.DetectableLanguageScopes;
			}
			set
			{
				spellEngine.DetectableLanguageScopes = value;
			}
		}

		/// <summary>
		/// Returns a list of Dictionaries.
		/// <example>This example is a fragment in whe adding a user dictionary to the Spellchecker.
		/// <code lang="VB">
		/// Dim lDict As Dictionary = New Dictionary()
		/// ' The file must exist
		/// ' or a NorvoZo.Proofing.DictionaryNotFoundException will be thrown
		/// lDict.File = "myfile.dic"
		/// ' Possibility to make this user dictionary a default dictionary
		/// ' when a specific language has been set.
		/// lDict.Language = New CultureInfo("en-US")
		/// ' The ExceptionWhenNotFound property
		/// ' flags the exception when the dictionary could not legally be added.
		/// TXSpellChecker1.Dictionaries.Add(lDict, Dictionary.ExceptionWhenNotFoundSettings.FullCheck)
		/// </code>
		/// <code lang="C#">
		/// Dictionary lDict = new Dictionary();
		/// // The file must exist
		/// // or a NorvoZo.Proofing.DictionaryNotFoundException will be thrown
		/// lDict.File = "myfile.dic";
		/// // Possibility to make this user dictionary a default dictionary
		/// // when a specific language has been set.
		/// lDict.Language = new CultureInfo("en-US");
		/// // The ExceptionWhenNotFound property
		/// // flags the exception when the dictionary could not legally be added.
		/// TXSpellChecker1.Dictionaries.Add(lDict, Dictionary.ExceptionWhenNotFoundSettings.FullCheck);
		/// </code>
		/// </example>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public DictionaryCollection Dictionaries
		{
			get { return spellEngine.Dictionaries; }
		}

		/// <summary>
		/// Specifies the language of the hyphenation list.<br></br>
		/// <example>This example sets hyphenation language.
		/// <code lang="VB">
		/// TXSpellChecker1.HyphenationLanguage = "de-DE"
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.HyphenationLanguage = "de-DE";
		/// </code>
		/// </example>
		/// </summary>
		public string HyphenationLanguage
		{
			get { return spellEngine.HyphenationLanguage; }
			set { spellEngine.HyphenationLanguage = value; }
		}

		/// <summary>
		/// Contains all loaded hyphenation lists
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public HyphenationListCollection HyphenationLists
		{
			get { return spellEngine.HyphenationLists; }
		}

		/// <summary>Specifies if words spelled in any uppercase are like to be excluded from spell checking.<br></br>
		/// <example>This example sets the spell checking ignore case property to IgnoreCaseSettings.Full.
		/// <code lang="VB">
		/// TXSpellChecker1.IgnoreCase = TXSpell.IgnoreCaseSettings.Full
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.IgnoreCase = TXSpell.IgnoreCaseSettings.Full;
		/// </code>
		/// </example></summary>
		[Browsable(false), DefaultValue(NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.AllUpper | NorvoZo.Proofing.TXSpell.IgnoreCaseSettings.WordBeginUpper)]
		public NorvoZo.Proofing.TXSpell.IgnoreCaseSettings IgnoreCase
		{
			get { return spellEngine.IgnoreCase; }
			set { spellEngine.IgnoreCase = value; }
		}

		/// <summary>
		/// Specifies whether or not the spell checker assumes that words containing numbers should always be ignored.<br></br>
		/// <example>This example allows spell checking of words containing numbers.
		/// <code lang="VB">
		/// TXSpellChecker1.IgnoreWord = TXSpell.IgnoreWordSettings.None
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.IgnoreWord = TXSpell.IgnoreWordSettings.None;
		/// </code>
		/// </example></summary>
		[Browsable(false), DefaultValue(NorvoZo.Proofing.TXSpell.IgnoreWordSettings.InUpperCase | NorvoZo.Proofing.TXSpell.IgnoreWordSettings.WithNumbers | NorvoZo.Proofing.TXSpell.IgnoreWordSettings.IsEmail | NorvoZo.Proofing.TXSpell.IgnoreWordSettings.IsURL)]
		public NorvoZo.Proofing.TXSpell.IgnoreWordSettings IgnoreWord
		{
			get { return spellEngine.IgnoreWord; }
			set { spellEngine.IgnoreWord = value; }
		}

		/// <summary>
		/// Contains all currently incorrect words when calling the spellchecker's Check method.<br></br>
		/// <example>This example verifies a string of text and lists the incorrect words result in the
		/// word collection.
		/// <code lang="VB">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.")
		/// Dim LItem as Object
		/// For Each LItem in TXSpellChecker1.IncorrectWords
		/// MessageBox.Show(CType(LItem, IncorrectWord).Text)
		/// Next
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.");
		/// foreach (IncorrectWord LItem in TXSpellChecker1.IncorrectWords)
		/// {
		/// MessageBox.Show(LItem.Text);
		/// }
		/// </code>
		/// </example>
		/// </summary>
		[Browsable(false)]
		public IncorrectWordCollection IncorrectWords
		{
			get { return spellEngine.IncorrectWords; }
		}

		/// <summary>
		/// Gets the language of the current text proofing session.
		/// </summary>
		public string Language
		{
			get { return spellEngine.Language; }
			set { spellEngine.Language = value; }
		}

		/// <summary>
		/// Returns the LanguageScopeCollection object containing all computed language scopes of after calling
		/// the DetectLanguageScopes method.
		/// </summary>
		public LanguageScopeCollection LanguageScopes
		{
			get { return spellEngine.LanguageScopes; }
		}

		/// <summary>
		/// Contains the spelling dialog.
		/// </summary>
		public SpellCheckDialog SpellCheckDialog
		{
			get { return this.pSpellCheckDialog; }
		}

		/// <summary>
		/// Gets an instance of the respective UI provider implementation for the NorvoZo.WPF.Proofing namespace.
		/// </summary>
		public SpellingCorrectionUIProvider SpellingCorrectionUIProvider
		{
			get { return spellEngine.SpellingCorrectionUIProvider; }
		}

		/// <summary>
		/// Returns the pSuggestions as a SuggestionCollection object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public SuggestionCollection Suggestions
		{
			get { return spellEngine.Suggestions; }
		}

		#endregion

		#region Public Methods

		#region Check

		/// <summary>
		/// Checks the text that was passed in to the function.<br></br>
		/// <example>This example verifies a string of text and lists the incorrect words result in the
		/// word collection.
		/// <code lang="VB">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.")
		/// Dim LItem as Object
		/// For Each LItem in TXSpellChecker1.IncorrectWords
		/// MessageBox.Show(CType(LItem, IncorrectWord).Text)
		/// Next
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.");
		/// foreach (IncorrectWord LItem in TXSpellChecker1.IncorrectWords)
		/// {
		/// MessageBox.Show(LItem.Text);
		/// }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="text">Text to be spell checked.</param>
		public void Check(string text)
		{
			// Check is refused while dialog mode is on; the else branch throws instead of
			// checking.
			if (isDialogMode == false)
			{
				// show the trial reminder dialog only
				// when a license is needed
				if (hasLicense && pAbout == false)
				{
					// ShowDialog blocks, so the check waits until the user closes the reminder.
					new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
					this.StartTimer();
				}

				// If the engine throws, lastCheckedText keeps the previous text, because it is
				// assigned only afterwards.
				spellEngine.Check(text);

				lastCheckedText = text;
			}
			else
				throw new System.ArgumentException(pRM.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));
		}

		/// <summary>
		/// Checks the text that was passed in to the function.<br></br>
		/// <example>This example verifies a string of text and lists the incorrect words result in the
		/// word collection.
		/// <code lang="VB">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.")
		/// Dim LItem as Object
		/// For Each LItem in TXSpellChecker1.IncorrectWords
		/// MessageBox.Show(CType(LItem, IncorrectWord).Text)
		/// Next
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.Check("thiss is not the correct spelllng.");
		/// foreach (IncorrectWord LItem in TXSpellChecker1.IncorrectWords)
		/// {
		/// MessageBox.Show(LItem.Text);
		/// }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="text">Text to be spell checked.</param>
		/// <param name="language">Culture information for the language to be used for the spellchecking.</param>
		public void Check(string text, System.Globalization.CultureInfo language)
		{
			// Same rules as Check(string); the culture is passed straight to the engine.
			if (isDialogMode == false)
			{
				// show the trial reminder dialog only
				// when a license is needed
				if (hasLicense && pAbout == false)
				{
					new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
					this.StartTimer();
				}

				spellEngine.Check(text, language);

				lastCheckedText = text;
			}
			else
				throw new System.ArgumentException(pRM.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"));
		}

		#endregion

		#region Create

		/// <summary>
		/// Completes all of the initialization for dictionaries required.
		/// </summary>
		public void Create()
		{
			spellEngine.Create();
		}
		#endregion

		#region CreateSuggestions

		/// <summary>
		/// Creates suggestions for the incorrect word that was passed in to the
		/// method.<br></br>
		/// <example>This example creates suggestions for the supplied word.
		/// <code lang="VB">
		/// TXSpellChecker1.CreateSuggestions("tesd")
		/// Dim LItem as Object
		/// For Each LItem in TXSpellChecker1.Suggestions
		/// MessageBox.Show(CType(LItem, Suggestion).Text)
		/// Next
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.CreateSuggestions("thiss");
		/// foreach (Suggestion LItem in TXSpellChecker1.Suggestions)
		/// {
		/// MessageBox.Show(LItem.Text);
		/// }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="incorrectWord">Word to be spelling-corrected.
		/// </param>
		public void CreateSuggestions(string incorrectWord)
		{
			// The same reminder gate sits in every CreateSuggestions overload. GetMenuItems calls
			// these overloads, so building a menu can also show the reminder.
			if (hasLicense && pAbout == false)
			{
				new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
				this.StartTimer();
			}

			spellEngine.CreateSuggestions(incorrectWord);
		}

		/// <summary>
		/// Used for backwards compatibility.<br></br>
		/// <example>This example creates suggestions for the supplied word.
		/// <code lang="VB">
		/// TXSpellChecker1.CreateSuggestions("tesd", new CultureInfo("pt-PT"))
		/// Dim LItem as Object
		/// For Each LItem in TXSpellChecker1.Suggestions
		/// MessageBox.Show(CType(LItem, Suggestion).Text)
		/// Next
		/// </code>
		/// <code lang="C#">
		/// TXSpellChecker1.CreateSuggestions("thiss", new CultureInfo("pt-PT"));
		/// foreach (Suggestion LItem in TXSpellChecker1.Suggestions)
		/// {
		/// MessageBox.Show(LItem.Text);
		/// }
		/// </code>
		/// </example>
		/// </summary>
		/// <param name="incorrectWord">Word to be spelling-corrected.</param>
		/// <param name="language">Culture information for the language to be used for the spellchecking.</param>
		public void CreateSuggestions(string incorrectWord, System.Globalization.CultureInfo language)
		{
			if (hasLicense && pAbout == false)
			{
				new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
				this.StartTimer();
			}

			spellEngine.CreateSuggestions(incorrectWord, language);
		}

		/// <summary>
		/// Used for backwards compatibility.
		/// </summary>
		/// <param name="incorrectWord">Word to be spelling-corrected.</param>
		/// <param name="max">Maximum number of suggestions.</param>
		public void CreateSuggestions(string incorrectWord, int max)
		{
			if (hasLicense && pAbout == false)
			{
				new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
				this.StartTimer();
			}

			spellEngine.CreateSuggestions(incorrectWord, max);
		}
		
		/// <summary>
		/// Used for backwards compatibility.
		/// </summary>
		/// <param name="incorrectWord">Word to be spelling-corrected.</param>
		/// <param name="max">Maximum number of suggestions.</param>
		/// <param name="language">Culture information for the language to be used for the spellchecking.</param>
		public void CreateSuggestions(string incorrectWord, int max, System.Globalization.CultureInfo language)
		{
			if (hasLicense && pAbout == false)
			{
				new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog();
				this.StartTimer();
			}

			spellEngine.CreateSuggestions(incorrectWord, max, language);
		}
		#endregion

		#region DetectLanguageScopes
		/// <summary>
		/// Detects the language scopes of the specific text.
		/// </summary>
		/// <param name="text">
		/// The text where the language scopes are being computed.
		/// </param>
		public void DetectLanguageScopes(string text)
		{
			spellEngine.DetectLanguageScopes(text);
		}
		#endregion

		#region GetMenuItems

		/// <summary>
		/// Builds a menu that has the spelling suggested for the misspelled word. This method should fit
		/// most purposes.
		/// </summary>
		/// <param name="incorrectWord">
		/// The word from the IncorrectWordCollection. Use IncorrectWords property to get the misspelled word.
		/// </param>
		/// <param name="sourceText">
		/// The text that contains the misspelled word.
		/// </param>
		/// <param name="maxSuggestions">
		/// Maximum suggestions that follow the spelled word in the menu.
		/// </param>
		/// <returns>
		/// MenuItem[] array for a System.Windows.Controls.MenuItem collection
		/// that can be connected to a System.Windows.Controls.ContextMenu object.
		/// </returns>
		public MenuItem[] GetMenuItems(IncorrectWord incorrectWord, string sourceText, int maxSuggestions)
		{
			// A null argument stops the method before any suggestions are created.
			if (incorrectWord == null || sourceText == null)
				throw new ArgumentNullException(pRM.GetString("ERR_PARAMETER_IS_NULL"));

			// Every MenuItem is handed this same list while it is still being filled; by the time
			// the method returns it holds all items in menu order.
			List<MenuItem> menuItems = new List<MenuItem>();

			// A word without its own language uses the overload that takes no culture.
			if (incorrectWord.Language != null)
				this.CreateSuggestions(incorrectWord.Text, maxSuggestions, incorrectWord.Language);
			else
				this.CreateSuggestions(incorrectWord.Text, maxSuggestions);

			// The menu order is fixed: Delete, then the suggestions or a single NoSuggestions
			// entry, then IgnoreOnce, IgnoreAll and AddToDictionary.
			MenuItem menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.Delete, incorrectWord, sourceText, this, menuItems);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLDELETE");
			menuItems.Add(menuItem);

			// Suggestions holds the result of the CreateSuggestions call above, so this test must
			// come after it.
			if (this.Suggestions.Count > 0)
			{
				// Capped at maxSuggestions: 12 suggestions with maxSuggestions 5 give five
				// entries. If maxSuggestions is zero or less and suggestions exist, neither
				// suggestion entries nor the NoSuggestions entry are added.
				for (int i = 0; i < this.Suggestions.Count && i < maxSuggestions; i++)
				{
					menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.Suggestion, incorrectWord, sourceText, this, menuItems);
					// The suggestion text is used as the header as it is, without localization.
					menuItem.Header = Suggestions[i].Text;
					menuItems.Add(menuItem);
				}
			}
			else
			{
				menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.NoSuggestions, incorrectWord, sourceText, this, menuItems);
				menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_NOSUGGESTIONS");
				menuItems.Add(menuItem);
			}

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.IgnoreOnce, incorrectWord, sourceText, this, menuItems);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLIGNORE");
			menuItems.Add(menuItem);

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.IgnoreAll, incorrectWord, sourceText, this, menuItems);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLIGNOREALL");
			menuItems.Add(menuItem);

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.AddToDictionary, incorrectWord, sourceText, this, menuItems);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLADDTODICTIONARY");
			// Enabled only when a user dictionary exists for the word's language, which may be
			// null here.
			menuItem.IsEnabled = this.Dictionaries.HasUserDictionaries(incorrectWord.Language);
			menuItems.Add(menuItem);
			
			// ToArray copies the items, so the returned array does not change if the list changes
			// later.
			return menuItems.ToArray();
		}

		/// <summary>
		/// Builds a menu that has the spelling suggested for the misspelled word. This method should fit
		/// most purposes.
		/// </summary>
		/// <param name="misspelledWord">
		/// Misspelled word that is being queried.
		/// </param>
		/// <param name="obteZo">
		/// Obtezo object that is being queried. Assign the object instance to the menu item in the click
		/// event handler.
		/// </param>
		/// <param name="maxSuggestions">
		/// Maximum suggestions that follow the spelled word in the menu.
		/// </param>
		/// <returns>
		/// MenuItem[] array for a System.Windows.Controls.MenuItem collection
		/// that can be connected to a System.Windows.Controls.ContextMenu object.
		/// </returns>
		public MenuItem[] GetMenuItems(object misspelledWord, object obteZo, int maxSuggestions)
		{
			if (misspelledWord == null || obteZo == null)
				throw new ArgumentNullException(pRM.GetString("ERR_PARAMETER_IS_NULL"));

			List<MenuItem> menuItems = new List<MenuItem>();

			// Every access to the obteZo object goes through this accessor, and the same accessor
			// instance is handed to each menu item.
			LanguageDetection.ObteZoAccessor txwrapper = new LanguageDetection.ObteZoAccessor(obteZo);

			ICollection textParts = txwrapper.GetTextParts(obteZo);

			object textPart = txwrapper.GetTextPartItem(textParts);

			// Any failure while activating the text part is reported as a focus error; the
			// original exception is not kept.
			try
			{
				txwrapper.ActivateTextPart(textParts, textPart);
			}
			catch
			{
				throw new ArgumentException(pRM.GetString("ERR_OBTEZO_NEEDS_FOCUS"));
			}

			// Stays null for versions below 20. AddToDictionary then uses a different test below.
			CultureInfo culture = null;

			// 20 refers to major version.
			if (txwrapper.GetVersion() >= 20)
			{
				// A null culture falls back to the overload that takes no culture.
				culture = txwrapper.GetCulture(misspelledWord);
				if (culture != null)
					this.CreateSuggestions(txwrapper.GetMisspelledText(misspelledWord), maxSuggestions, culture);
				else
					this.CreateSuggestions(txwrapper.GetMisspelledText(misspelledWord), maxSuggestions);
			}
			else
				this.CreateSuggestions(txwrapper.GetMisspelledText(misspelledWord), maxSuggestions);

			MenuItem menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.Delete, misspelledWord, obteZo, this, txwrapper);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLDELETE");
			menuItems.Add(menuItem);

			if (this.Suggestions.Count > 0)
			{
				// Same cap and empty-list behavior as the other GetMenuItems overload.
				for (int i = 0; i < this.Suggestions.Count && i < maxSuggestions; i++)
				{
					menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.Suggestion, misspelledWord, obteZo, this, txwrapper);
					menuItem.Header = Suggestions[i].Text;
					menuItems.Add(menuItem);
				}
			}
			else
			{
				menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.NoSuggestions, misspelledWord, obteZo, this, txwrapper);
				menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_NOSUGGESTIONS");
				menuItems.Add(menuItem);
			}

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.IgnoreOnce, misspelledWord, obteZo, this, txwrapper);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLIGNORE");
			menuItems.Add(menuItem);

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.IgnoreAll, misspelledWord, obteZo, this, txwrapper);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLIGNOREALL");
			menuItems.Add(menuItem);

			menuItem = new MenuItem(NorvoZo.Proofing.TXSpell.MenuItemType.AddToDictionary, misspelledWord, obteZo, this, txwrapper);
			menuItem.Header = Helper.GetLocalizedText(pRM, "MENU_SPELLADDTODICTIONARY");

			// Versions 20 and above ask for user dictionaries of the word's culture; older
			// versions only ask whether any editable user dictionary exists.
			if (txwrapper.GetVersion() >= 20)
				menuItem.IsEnabled = this.Dictionaries.HasUserDictionaries(culture);
			else
				menuItem.IsEnabled = this.Dictionaries.HasEditableUserDictionaries;
			
			menuItems.Add(menuItem);
			
			return menuItems.ToArray();
		}
		#endregion

		#region GetHyphenationPoint
		/// <summary>
		/// Public Method (Function) Get Hyphenation Point
		/// </summary>
		/// <param name="word">The word.</param>
		/// <param name="devidePosition">The position where the word should be divided.</param>
		/// <returns>The position of the hyphenation.</returns>
		public int GetHyphenationPoint(string word, int devidePosition)
		{
			return spellEngine.GetHyphenationPoint(word, devidePosition);
		}
		/// <summary>
		/// Public Method (Function) Get Hyphenation Point
		/// </summary>
		/// <param name="word">The word.</param>
		/// <param name="devidePosition">The position where the word should be divided.</param>
		/// <param name="language">The current language as CultureInfo object.</param>
		/// <returns>The position of the hyphenation.</returns>
		public int GetHyphenationPoint(string word, int devidePosition, System.Globalization.CultureInfo language)
		{
			return spellEngine.GetHyphenationPoint(word, devidePosition, language);
		}
		/// <summary>
		/// Public Method (Function) Get Hyphenation Points
		/// </summary>
		/// <param name="word">The word.</param>
		/// <returns>The positions of the hyphenation.</returns>
		public int[] GetHyphenationPoints(string word)
		{
			return spellEngine.GetHyphenationPoints(word);
		}
		/// <summary>
		/// Public Method (Function) Get Hyphenation Points
		/// </summary>
		/// <param name="word">The word.</param>
		/// <param name="language">The current language as CultureInfo object.</param>
		/// <returns>The positions of the hyphenation.</returns>
		public int[] GetHyphenationPoints(string word, System.Globalization.CultureInfo language)
		{
			return spellEngine.GetHyphenationPoints(word, language);
		}
		#endregion

		#region OptionsDialog

		/// <summary>
		/// Displays the Spelling Options dialog and lets the user configure spell checking
		/// options.
		/// </summary>
		public void OptionsDialog()
		{
			// The default overload shows pages 0, 1 and 2.
			global::App.SpellCheckUi.OptionsDialog optionsDialog =
				new global::App.SpellCheckUi.OptionsDialog(this, new int[] { 0, 1, 2 });

			// Cancelled is read right after construction, before the window is shown, so only what
			// happens in the constructor decides it. When it is true the dialog is never shown.
			if (optionsDialog.Cancelled == false)
				optionsDialog.ShowDialog();
		}

		/// <summary>
		/// Displays the Spelling Options dialog with the specified pages and lets the user configure
		/// spell checking options.
		/// </summary>
		public void OptionsDialog(int[] activeTabs)
		{
			// activeTabs goes to the dialog as is; no null or range test happens here.
			global::App.SpellCheckUi.OptionsDialog optionsDialog =
				new global::App.SpellCheckUi.OptionsDialog(this, activeTabs);

			if (optionsDialog.Cancelled == false)
				optionsDialog.ShowDialog();
		}

		#endregion OptionsDialog

		#endregion

		#region Private Methods

		/// <summary>
		/// The timer that checks if the 15 minutes are over and the trial reminder
		/// must be shown.
		/// </summary>
		private void StartTimer()
		{
			// Set first, so the modal reminder in Check and CreateSuggestions appears at most once
			// per instance; every later reminder comes from the timer.
			this.pAbout = true;
			// Captured here because Elapsed runs on a thread pool thread, and the reminder window
			// must be created on the thread that owns this dispatcher.
			pDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
			// 15 * 60 * 1000 = 900,000 ms, which is 15 minutes. AutoReset keeps its default of
			// true, so the reminder repeats every 15 minutes for as long as the timer exists.
			pTimer = new System.Timers.Timer(15 * 60 * 1000);
			pTimer.Elapsed += new ElapsedEventHandler(TimerElapsedEventHandler);
			pTimer.Enabled = true;
		}

		/// <summary>
		/// Shows the Trial Reminder Dialog.
		/// </summary>
		/// <param name="sender">
		/// Not in use.
		/// </param>
		/// <param name="e">
		/// Not in use.
		/// </param>
		private void TimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
		{
			// BeginInvoke queues the window on the captured dispatcher instead of waiting for it,
			// so the timer thread is not held while the modal reminder is open.
			pDispatcher.BeginInvoke(new Action(() => new global::App.SpellCheckUi.TrialBoxWindow().ShowDialog()));
		}

		#endregion

		#region Events

		#region DialogButtonClicked
		/// <summary>
		/// The DialogButtonClicked event handler.
		/// </summary>
		public event DialogButtonHandler DialogButtonClicked
		{
			add
			{
				// Lock-free add: builds the combined delegate from a snapshot and stores it only
				// if the field still holds that snapshot. Otherwise it retries with the newer
				// value, so concurrent subscribers are not lost.
				DialogButtonHandler handler = m_DialogButtonClicked;
				DialogButtonHandler handler2;
				do
				{
					handler2 = handler;
					DialogButtonHandler handler3 = (DialogButtonHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<DialogButtonHandler>(ref m_DialogButtonClicked, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				// Same compare-and-swap loop for removal. Removing a handler that was never added
				// leaves the invocation list unchanged.
				DialogButtonHandler handler = m_DialogButtonClicked;
				DialogButtonHandler handler2;
				do
				{
					handler2 = handler;
					DialogButtonHandler handler3 = (DialogButtonHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<DialogButtonHandler>(ref m_DialogButtonClicked, handler3, handler2);
				}
				while (handler != handler2);
			}
		}
		#endregion

		#region DictionaryAdded
		/// <summary>
		/// The DictionaryAdded event handler.
		/// </summary>
		public event DictionaryAddedHandler DictionaryAdded
		{
			// The handler is stored on the engine, so the engine raises this event, not this
			// class.
			add { spellEngine.m_hdlDictionaryAddedHandler += value; }
			remove { spellEngine.m_hdlDictionaryAddedHandler -= value; }
		}
		#endregion

		#region DictionaryRemoved
		/// <summary>
		/// The DictionaryRemoved event handler.
		/// </summary>
		public event DictionaryRemovedHandler DictionaryRemoved
		{
			add { spellEngine.m_hdlDictionaryRemovedHandler += value; }
			remove { spellEngine.m_hdlDictionaryRemovedHandler -= value; }
		}
		#endregion

		#region IncorrectWordChanging
		/// <summary>
		/// Custom IncorrectWordChanging event.
		/// </summary>
		public event IncorrectWordChangingHandler IncorrectWordChanging
		{
			add { spellEngine.m_hdlIncorrectWordChanging += value; }
			remove { spellEngine.m_hdlIncorrectWordChanging -= value; }
		}
		#endregion

		#region MenuItemClicked
		/// <summary>
		/// MenuItemClicked event handler.
		/// </summary>
		public event MenuItemClickedHandler MenuItemClicked
		{
			add
			{
				MenuItemClickedHandler handler = m_MenuItemClicked;
				MenuItemClickedHandler handler2;
				do
				{
					handler2 = handler;
					MenuItemClickedHandler handler3 = (MenuItemClickedHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<MenuItemClickedHandler>(ref m_MenuItemClicked, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				MenuItemClickedHandler handler = m_MenuItemClicked;
				MenuItemClickedHandler handler2;
				do
				{
					handler2 = handler;
					MenuItemClickedHandler handler3 = (MenuItemClickedHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<MenuItemClickedHandler>(ref m_MenuItemClicked, handler3, handler2);
				}
				while (handler != handler2);
			}
		}
		#endregion

		#region MisspelledWordChanging
		/// <summary>
		/// The MisspelledWordChanging event handler.
		/// </summary>
		public event MisspelledWordChangingHandler MisspelledWordChanging
		{
			add { spellEngine.m_hdlMisspelledWordChanging += value; }
			remove { spellEngine.m_hdlMisspelledWordChanging -= value; }
		}
		#endregion

		#region OptionsDialogOpening
		/// <summary>
		/// OptionsDialogOpening event handler.
		/// </summary>
		public event OptionsDialogOpeningHandler OptionsDialogOpening
		{
			add
			{
				OptionsDialogOpeningHandler handler = m_OptionsDialogOpening;
				OptionsDialogOpeningHandler handler2;
				do
				{
					handler2 = handler;
					OptionsDialogOpeningHandler handler3 = (OptionsDialogOpeningHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<OptionsDialogOpeningHandler>(ref m_OptionsDialogOpening, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				OptionsDialogOpeningHandler handler = m_OptionsDialogOpening;
				OptionsDialogOpeningHandler handler2;
				do
				{
					handler2 = handler;
					OptionsDialogOpeningHandler handler3 = (OptionsDialogOpeningHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<OptionsDialogOpeningHandler>(ref m_OptionsDialogOpening, handler3, handler2);
				}
				while (handler != handler2);
			}
		}
		#endregion

		#region SpellCheckDialogClosing
		/// <summary>
		/// SpellCheckDialogClosing event handler.
		/// </summary>
		public event SpellCheckDialogClosingHandler SpellCheckDialogClosing
		{
			add
			{
				SpellCheckDialogClosingHandler handler = m_SpellCheckDialogClosing;
				SpellCheckDialogClosingHandler handler2;
				do
				{
					handler2 = handler;
					SpellCheckDialogClosingHandler handler3 = (SpellCheckDialogClosingHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<SpellCheckDialogClosingHandler>(ref m_SpellCheckDialogClosing, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				SpellCheckDialogClosingHandler handler = m_SpellCheckDialogClosing;
				SpellCheckDialogClosingHandler handler2;
				do
				{
					handler2 = handler;
					SpellCheckDialogClosingHandler handler3 = (SpellCheckDialogClosingHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<SpellCheckDialogClosingHandler>(ref m_SpellCheckDialogClosing, handler3, handler2);
				}
				while (handler != handler2);
			}
		}
		#endregion

		#region SpellCheckDialogOpening
		/// <summary>
		/// SpellCheckDialogOpening event handler.
		/// </summary>
		public event SpellCheckDialogOpeningHandler SpellCheckDialogOpening
		{
			add
			{
				SpellCheckDialogOpeningHandler handler = m_SpellCheckDialogOpening;
				SpellCheckDialogOpeningHandler handler2;
				do
				{
					handler2 = handler;
					SpellCheckDialogOpeningHandler handler3 = (SpellCheckDialogOpeningHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<SpellCheckDialogOpeningHandler>(ref m_SpellCheckDialogOpening, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				SpellCheckDialogOpeningHandler handler = m_SpellCheckDialogOpening;
				SpellCheckDialogOpeningHandler handler2;
				do
				{
					handler2 = handler;
					SpellCheckDialogOpeningHandler handler3 = (SpellCheckDialogOpeningHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<SpellCheckDialogOpeningHandler>(ref m_SpellCheckDialogOpening, handler3, handler2);
				}
				while (handler != handler2);
			}
		}
		#endregion

		#region UserDictionaryWordAdded
		/// <summary>
		/// The UserDictionaryWordAdded event handler.
		/// </summary>
		public event UserDictionaryWordAddedHandler UserDictionaryWordAdded
		{
			add { spellEngine.m_hdlUserDictionaryWordAdded += value; }
			remove { spellEngine.m_hdlUserDictionaryWordAdded -= value; }
		}
		#endregion

		#region UserDictionaryWordRemoved
		/// <summary>
		/// The UserDictionaryWordRemoved event handler.
		/// </summary>
		public event UserDictionaryWordRemovedHandler UserDictionaryWordRemoved
		{
			add { spellEngine.m_hdlUserDictionaryWordRemoved += value; }
			remove { spellEngine.m_hdlUserDictionaryWordRemoved -= value; }
		}
		#endregion

		#endregion

		#region event dispatch

		#region RaiseMenuItemClicked
		/// <summary>
		/// This method is used by the MenuItem object to invoke the MenuItemClicked event.
		/// </summary>
		/// <param name="e"></param>
		internal void RaiseMenuItemClicked(MenuItemClickedEventArgs e)
		{
			// Does nothing when no one has subscribed. Handlers run synchronously on the caller's
			// thread, with this checker as the sender.
			if (m_MenuItemClicked != null)
				m_MenuItemClicked(this, e);
		}
		#endregion

		#region RaiseSpellCheckDialogOpening
		/// <summary>
		/// This method is used by the SpellCheckDialog object to invoke the SpellCheckDialogOpening event.
		/// </summary>
		/// <param name="e"></param>
		internal void RaiseSpellCheckDialogOpening(SpellCheckDialogOpeningEventArgs e)
		{
			if (m_SpellCheckDialogOpening != null)
				m_SpellCheckDialogOpening(this, e);
		}
		#endregion

		#region RaiseOptionsDialogOpening
		/// <summary>
		/// This method is used by the OptionsDialog object to invoke the OptionsDialogOpening event.
		/// </summary>
		/// <param name="e"></param>
		internal void RaiseOptionsDialogOpening(OptionsDialogOpeningEventArgs e)
		{
			if (m_OptionsDialogOpening != null)
				m_OptionsDialogOpening(this, e);
		}
		#endregion

		#region RaiseSpellCheckDialogClosing
		/// <summary>
		/// This method is used by the SpellCheckDialog object to invoke the SpellCheckDialogClosing event.
		/// </summary>
		/// <param name="e"></param>
		internal void RaiseSpellCheckDialogClosing(SpellCheckDialogClosingEventArgs e)
		{
			if (m_SpellCheckDialogClosing != null)
				m_SpellCheckDialogClosing(this, e);
		}
		#endregion

		#region RaiseDialogButtonClicked
		/// <summary>
		/// This method is used by the SpellCheckDialog object to invoke the DialogButtonClicked event.
		/// </summary>
		/// <param name="e"></param>
		internal void RaiseDialogButtonClicked(DialogButtonEventArgs e)
		{
			if (m_DialogButtonClicked != null)
				m_DialogButtonClicked(this, e);
		}
		#endregion

		#endregion

		#region Licensing Information
		string ILicenseInfo.GetLicGUID() { return "5b703a86-48f0-11e2-a4f7-0013d350667c"; }
		string ILicenseInfo.GetAltLicGUID() { return string.Empty; }
		string ILicenseInfo.GetTrialSearchString() { return "TCSerialNoXXX"; }
		/// <summary>
		/// Only a 13-character key is evaluated; null or any other length is Unlicensed.
		/// </summary>
		LicenseLevel ILicenseInfo.GetLicenseLevel(string strTest)
		{
			if (strTest == null || strTest.Length != 13)
				return LicenseLevel.Unlicensed;

			// Fetched before the trial test but used only in the version comparison below.
			Assembly m_Assly = System.Reflection.Assembly.GetAssembly(typeof(TXSpellChecker));

			// The trial search string is itself 13 characters long, so it passes the length test
			// and maps to Trial.
			if (strTest == "TCSerialNoXXX")
				return LicenseLevel.Trial;

			// validate the key format and the major version
			if (strTest[0] != 'x' ||
				m_Assly.GetName().Version.Major != strTest[3] - 101 ||
				strTest[4] == 'e')
				return LicenseLevel.Unlicensed;

			// Reached only when the first character, the version character and the fifth character
			// all pass the test above. The key's major version must equal this assembly's major
			// version.
			return LicenseLevel.Redist;
		}
		#endregion
	}
}
