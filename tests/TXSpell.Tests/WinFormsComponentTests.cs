/*
 * Drives the Windows Forms side of the checker: context-menu items built for an incorrect word,
 * the trial dialog, the dictionary-name and word-list dialogs, and design-time helpers. Most tests
 * first run a check under ClosingTrialDialogs so the trial dialog, expected on the first check
 * only, cannot block the test. Menu items are then taken from GetMenuItems for one incorrect word
 * and clicked with PerformClick. The tests then assert the events raised, the corrected text and
 * the incorrect words left. Dialog tests show the form, set its controls by name and confirm with
 * the OK button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using WinFormsMenuItem = NorvoZo.Proofing.MenuItem;

namespace NorvoZo.Proofing.Tests
{
    // The Windows Forms component (TXProof): needs the X display that xvfb-run gives the test command.
    public class WinFormsComponentTests
    {
        /// <summary>
        /// Contains two misspellings, "Thiss" and "tset", which the tests locate by their text.
        /// </summary>
        private const string Text = "Thiss is a tset";

        // runs an action while a timer closes every trial dialog it opens; returns how many opened
        private static int ClosingTrialDialogs(Action action)
        {
            // A Windows Forms timer ticks only while a message loop runs, such as the one a modal
            // dialog pumps inside action, so forms are closed while action is still blocked.
            int shown = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The matching forms are copied with ToList first because closing a form
                    // removes it from Application.OpenForms, which would break the enumeration.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is ProofingGrids.TrialDialog).ToList())
                    {
                        shown++;
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private static TXSpellChecker CreateChecker(string text)
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();
            // Runs the first check here so its trial dialog is closed before the test body uses
            // the checker.
            ClosingTrialDialogs(() => checker.Check(text));
            return checker;
        }

        private static IncorrectWord Word(TXSpellChecker checker, string text)
        {
            // Reads IncorrectWords through its Count and indexer and takes the first word with
            // exactly this text; First throws if none matches, which fails the test.
            return Enumerable.Range(0, checker.IncorrectWords.Count).Select(i => checker.IncorrectWords[i]).First(w => w.Text == text);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all nested controls, and Single fails the test unless exactly one control
            // has that name.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TrialDialogOpensOnTheFirstCheckOnly()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();

            // One dialog across a suggestion call and two checks: the later checks must not show
            // it again.
            Assert.Equal(1, ClosingTrialDialogs(() =>
            {
                checker.CreateSuggestions("tset");
                checker.Check(Text);
                checker.Check(Text);
            }));
        }

        [Fact]
        public void SuggestionItemChangesTheText()
        {
            TXSpellChecker checker = CreateChecker(Text);
            List<string> corrected = new List<string>();
            int clicks = 0;
            checker.IncorrectWordChanging += (s, e) => corrected.Add(e.CorrectedText);
            checker.MenuItemClicked += (s, e) => clicks++;

            WinFormsMenuItem[] items = checker.GetMenuItems(Word(checker, "tset"), Text, 5);
            // For "tset" the first item is Delete and the first suggestion follows at index 1.
            Assert.Equal(TXSpell.MenuItemType.Delete, items[0].Type);
            Assert.Equal("test", items[1].Text);

            // The click raises IncorrectWordChanging with the whole corrected text, raises
            // MenuItemClicked once, and drops "tset" from IncorrectWords.
            items[1].PerformClick();

            Assert.Equal(new[] { "Thiss is a test" }, corrected);
            Assert.Equal(1, clicks);
            Assert.Equal(new[] { "Thiss" }, Enumerable.Range(0, checker.IncorrectWords.Count).Select(i => checker.IncorrectWords[i].Text));
        }

        [Fact]
        public void AddToDictionaryItemAddsTheWord()
        {
            TXSpellChecker checker = CreateChecker(Text);
            UserDictionary userDictionary = new UserDictionary();
            List<object> events = new List<object>();
            checker.DictionaryAdded += (s, e) => events.Add(e.Dictionary);
            checker.UserDictionaryWordAdded += (s, e) => events.Add(e.AddedWord);
            // Adding the dictionary raises DictionaryAdded first, which is why it leads the
            // expected event list.
            checker.Dictionaries.Add(userDictionary);

            WinFormsMenuItem add = checker.GetMenuItems(Word(checker, "Thiss"), Text, 5).Single(i => i.Type == TXSpell.MenuItemType.AddToDictionary);
            Assert.True(add.Enabled);
            add.PerformClick();

            Assert.Equal(new[] { "Thiss" }, userDictionary.ToArray());
            Assert.Equal(new object[] { userDictionary, "Thiss" }, events);
            // The recheck no longer reports "Thiss" because the user dictionary now holds it.
            checker.Check(Text);
            Assert.Equal(new[] { "tset" }, Enumerable.Range(0, checker.IncorrectWords.Count).Select(i => checker.IncorrectWords[i].Text));
        }

        [Fact]
        public void SuggestionItemChangesTheObteZo()
        {
            // Checking empty text uses up the trial dialog before ObteZo checks anything.
            TXSpellChecker checker = CreateChecker("");
            int changes = 0;
            checker.MisspelledWordChanging += (s, e) => changes++;
            NorvoZo.ObteZo obteZo = new NorvoZo.ObteZo();
            obteZo.SpellChecker = checker;
            obteZo.Text = Text;

            // In "Thiss is a tset" the word starts at index 11, so the lookup passes 12, a
            // position inside the word.
            WinFormsMenuItem[] items = checker.GetMenuItems(obteZo.MisspelledWords.GetItem(Text.IndexOf("tset") + 1), obteZo, 5);
            Assert.Equal("test", items[1].Text);
            items[1].PerformClick();

            Assert.Equal("Thiss is a test", obteZo.Text);
            // MisspelledWordChanging is counted, and must fire once for one click.
            Assert.Equal(1, changes);
            Assert.Equal(new[] { "Thiss" }, obteZo.MisspelledWords.Cast<NorvoZo.MisspelledWord>().Select(w => w.Text));
        }

        // deleting shifts the words after it by the deleted length
        [Fact]
        public void DeleteItemRemovesARepeatedWord()
        {
            const string repeated = "It it tset";
            TXSpellChecker checker = CreateChecker(repeated);
            string corrected = null;
            checker.IncorrectWordChanging += (s, e) => corrected = e.CorrectedText;

            WinFormsMenuItem delete = checker.GetMenuItems(Word(checker, "it"), repeated, 5).First();
            Assert.Equal(TXSpell.MenuItemType.Delete, delete.Type);
            // Removes the second "it" together with one space, 3 characters in all.
            delete.PerformClick();

            Assert.Equal("It tset", corrected);
            // "tset" started at 6 in "It it tset" and now starts at 3 in "It tset".
            Assert.Equal(3, Word(checker, "tset").Start);
        }

        [Fact]
        public void DictNameDialogRenamesTheDictionary()
        {
            UserDictionary userDictionary = new UserDictionary();
            userDictionary.Name = "Old";
            userDictionary.Language = new CultureInfo("en-US");
            using (DictNameDialog dialog = new DictNameDialog(userDictionary, true))
            {
                // Shown so the controls exist and can be found by name; the values land in the
                // dictionary only through the OK click.
                dialog.Show();
                ComboBox languages = Find<ComboBox>(dialog, "m_cmbxLanguage");
                Assert.Equal("en-US", ((CultureInfo)languages.SelectedItem).Name);

                Find<TextBox>(dialog, "m_tbxName").Text = "New";
                languages.SelectedItem = new CultureInfo("de-DE");
                Find<Button>(dialog, "m_btnOK").PerformClick();
            }

            Assert.Equal("New", userDictionary.Name);
            Assert.Equal("de-DE", userDictionary.Language.Name);
        }

        [Fact]
        public void EditWordListDialogChangesTheWords()
        {
            UserDictionary userDictionary = new UserDictionary();
            userDictionary.AddWord("alpha");
            userDictionary.AddWord("beta");
            using (ProofingGrids.EditWordListDialog dialog = new ProofingGrids.EditWordListDialog(userDictionary))
            {
                dialog.Show();
                Find<TextBox>(dialog, "m_tbxAddWord").Text = "gamma";
                Find<Button>(dialog, "m_btnAdd").PerformClick();
                Find<ListBox>(dialog, "m_lbxWordList").SelectedItem = "alpha";
                Find<Button>(dialog, "m_btnDelete").PerformClick();
                // Add and Delete change only the dialog's list; the dictionary keeps its words
                // until OK.
                Assert.Equal(new[] { "alpha", "beta" }, userDictionary.ToArray());
                Find<Button>(dialog, "m_btnOK").PerformClick();
            }

            Assert.Equal(new[] { "beta", "gamma" }, userDictionary.ToArray());
        }

        [Fact]
        public void LanguagePropertyListsTheDictionaryFiles()
        {
            TXSpellChecker checker = new TXSpellChecker();
            checker.DictionariesDirectoryPath = Debian.NewDirectory("/usr/share/hunspell/en_US.dic", "/usr/share/hunspell/en_US.aff");
            PropertyDescriptor language = TypeDescriptor.GetProperties(checker)["Language"];
            // The converter receives the checker through the context's Instance; the list is the
            // two fixed entries followed by each .dic file in the folder.
            TypeConverter.StandardValuesCollection values = language.Converter.GetStandardValues(new Context(checker));

            Assert.Equal(new[] { "(none)", "(Auto)", "en_US.dic" }, values.Cast<string>());
        }

        // the designer's editor of DetectableLanguageScopes: each language code once
        [Fact]
        public void LanguageEditorTakesEachLanguageCodeOnce()
        {
            LanguageEditor editor = new LanguageEditor();
            editor.Open(new CultureInfo("de"));

            editor.New().LanguageCode = "fr";
            // Record.Exception returns the exception instead of throwing it; if none occurs, twice
            // is null and the next assert fails.
            Exception twice = Record.Exception(() => editor.New().LanguageCode = "fr");

            Assert.Equal("Culture info is already added.", twice.Message);
        }

        private class LanguageEditor : TXSpellChecker.MyCollectionEditor
        {
            /// <summary>
            /// Exposes the base editor's protected GetItems and CreateInstance so the test can load
            /// languages and add entries without a designer.
            /// </summary>
            public LanguageEditor() : base(typeof(CultureInfo[])) { }
            public void Open(params CultureInfo[] languages) { GetItems(languages); }
            public MyCultureInfo New() { return (MyCultureInfo)CreateInstance(typeof(object)); }
        }

        /// <summary>
        /// Minimal design-time context: only Instance carries a value, services and container are
        /// null, and OnComponentChanging returns true so changes are allowed.
        /// </summary>
        private class Context : ITypeDescriptorContext
        {
            public Context(object instance) { Instance = instance; }
            public object Instance { get; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }
    }
}
