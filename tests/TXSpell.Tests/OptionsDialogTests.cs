/*
 * Drives the options dialog and the user dictionary dialogs through their controls, then checks
 * what the changed settings do to a checker: ignore rules, user dictionaries, hyphenation points,
 * synonyms and a recheck from the spell-check dialog. Drive blocks in the modal call while a timer
 * runs one step per tick. On, Click, Find and ListCombo locate the topmost form and its controls
 * by type and by resource text. Since controls are matched by their displayed text, the tests
 * depend on the resource strings the dialogs show.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using ProofingGrids;
using Xunit;
using Tabs = NorvoZo.Proofing.TXSpell.OptionsDialogTabs;

namespace NorvoZo.Proofing.Tests
{
    /// <summary>
    /// Tests in this collection run one after another, since every test drives the process-wide set
    /// of open forms.
    /// </summary>
    [CollectionDefinition("OptionsDialog", DisableParallelization = true)]
    public class OptionsDialogCollection
    {
    }

    // The modal options dialog of the Windows Forms component and its user dictionary dialogs, driven as a user
    // would from a timer (needs the X display that xvfb-run gives the test command).
    [Collection("OptionsDialog")]
    public class OptionsDialogTests
    {
        /// <summary>
        /// Resource strings of the component, used to find controls by their displayed text and to
        /// compare error messages.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager(typeof(TXSpell));

        // Opens a modal dialog and runs the steps one after another from a timer; a step returns false until it
        // can act. Trial dialogs are closed; forms still open after the last step are closed and their names returned.
        private static List<string> Drive(Action open, params Func<bool>[] steps)
        {
            List<string> leftOpen = new List<string>();
            Exception failure = null;
            int step = 0;
            Stopwatch watch = Stopwatch.StartNew();

            // The timer ticks inside the message loop of the modal call, so open() only returns
            // once the tick handler has closed the forms the call opened.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    List<Form> forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                    forms.OfType<TrialDialog>().ToList().ForEach(f => f.Close());
                    try
                    {
                        if (failure == null && step < steps.Length && watch.Elapsed.TotalSeconds < 60)
                        {
                            // A step that returns false is tried again on the next tick, 50 ms
                            // later. One that returns true moves on to the next step.
                            step += steps[step]() ? 1 : 0;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    // This point is reached when all steps are done, a step threw, or 60 seconds
                    // have passed. The visible forms are then closed topmost first, so a dialog
                    // goes before the form that opened it, and their type names are kept.
                    foreach (Form form in forms.Where(f => !(f is TrialDialog)).Reverse())
                    {
                        leftOpen.Add(form.GetType().Name);
                        form.Close();
                    }
                };
                timer.Start();
                open();
            }

            if (failure != null)
            {
                // step still holds the index of the step that threw, because the failed call never
                // adds to it, so a failing first step reports "Step 0".
                throw new Exception("Step " + step + " failed", failure);
            }
            // This also fails when time ran out before every step had acted.
            Assert.Equal(steps.Length, step);
            return leftOpen;
        }

        // a step acting on the form of type T once it is the topmost one (posted, so that it may open a modal dialog)
        private static Func<bool> On<T>(Func<T, bool> ready, Action<T> action) where T : Form
        {
            return () =>
            {
                // The last visible form is taken as the topmost. If it is not a T, the cast gives
                // null and the step waits.
                T form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible) as T;
                if (form == null || !ready(form))
                {
                    return false;
                }
                form.BeginInvoke(action, form);
                // True is returned right after posting, so the next step's lookup waits for
                // whatever form the action leaves on top.
                return true;
            };
        }

        private static Func<bool> On<T>(Action<T> action) where T : Form
        {
            return On<T>(f => true, action);
        }

        private static Func<bool> Click<T>(string key) where T : Form
        {
            // The step waits while the button is disabled and clicks it once it is enabled.
            return On<T>(f => Find<Button>(f, key).Enabled, f => Find<Button>(f, key).PerformClick());
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Flattens the control tree depth first, each control before its children, so nested
            // panels and tab pages are searched too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static T Find<T>(Control parent, string key) where T : Control
        {
            // First throws when no control of type T shows that text. Inside a step, that
            // exception becomes the failure Drive rethrows.
            return All(parent).OfType<T>().First(c => c.Text == Resources.GetString(key));
        }

        private static ComboBox ListCombo(Form form, string prefix)
        {
            // Picks the first combo box with an item starting with the prefix, such as "th_" for
            // the synonym list or the uppercase-all label in the general options.
            return All(form).OfType<ComboBox>().First(c => c.Items.Cast<object>().Any(i => i.ToString().StartsWith(prefix)));
        }

        private static string[] Incorrect(TXSpellChecker checker, string text)
        {
            // Runs through Drive with no steps, so a trial dialog shown during the call is closed
            // by the timer.
            Drive(() => checker.Check(text));
            return checker.IncorrectWords.Cast<IncorrectWord>().Select(w => w.Text).ToArray();
        }

        private static SynonymGroup[] Synonyms(TXSpellChecker checker, string text)
        {
            SynonymGroup[] groups = null;
            Drive(() => groups = checker.CreateSynonyms(text));
            return groups;
        }

        private static void SetSpellChecking(Form form, string dictionary, bool enabled)
        {
            DataGridView grid = All(form).OfType<OptionsGrid>().Single();
            // Column 0 holds the dictionary name and column 1 its spell-checking flag. Single
            // throws unless exactly one row has that name.
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == dictionary).Cells[1].Value = enabled;
        }

        [Fact]
        public void OpensUnlessCancelledWithTheTabsAskedForWhereTheSettingsPlaceIt()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();
            int opening = 0;
            bool cancel = true;
            checker.OptionsDialogOpening += (s, e) => { opening++; e.Cancel = cancel; };

            // With no steps, the cancelled event must keep the dialog from showing, so nothing is
            // left open for Drive to close.
            Assert.Empty(Drive(() => checker.OptionsDialog()));
            Assert.Equal(1, opening);

            cancel = false;
            string[] tabs = null;
            Point location = Point.Empty;
            ShowDialogSettings settings = new ShowDialogSettings { StartPosition = FormStartPosition.Manual, Location = new Point(40, 50) };
            // Only the general options tab is asked for, and the manual start position must place
            // the dialog at (40, 50).
            Drive(() => checker.OptionsDialog(settings, new[] { (int)Tabs.Options }),
                On<OptionsDialog>(f =>
                {
                    tabs = All(f).OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                    location = f.Location;
                    f.Close();
                }));

            Assert.Equal(2, opening);
            Assert.Equal(new[] { Resources.GetString("LBL_TAB_GENERAL_SETTINGS") }, tabs);
            Assert.Equal(new Point(40, 50), location);
        }

        [Fact]
        public void RefusesASetWithoutAKnownTab()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();

            ArgumentException error = Assert.Throws<ArgumentException>(() => checker.OptionsDialog(new int[0]));

            Assert.Equal(Resources.GetString("ERR_PARAMETER_OPTIONSDIALOG"), error.Message);
        }

        [Fact]
        public void GeneralOptionsMapToIgnoreWordAndIgnoreCaseAsTheCoreWantsThem()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();

            // all words flagged: IgnoreWord must be Never alone; capitals only when correct: AllUpper goes to IgnoreCase
            Drive(() => checker.OptionsDialog(new[] { (int)Tabs.Options }),
                On<OptionsDialog>(f =>
                {
                    foreach (string key in new[] { "LBL_IGNORE_WORD_WITH_NUMBERS", "LBL_IGNORE_INTERNET_ADDRESSES", "LBL_IGNORE_EMAIL_ADDRESSES", "LBL_IGNORE_CASE" })
                    {
                        Find<CheckBox>(f, key).Checked = false;
                    }
                    ListCombo(f, Resources.GetString("ITM_UPPERCASE_ALL")).SelectedIndex = 1;
                    f.Close();
                }));

            Assert.Equal(TXSpell.IgnoreWordSettings.Never, checker.IgnoreWord);
            Assert.Equal(TXSpell.IgnoreCaseSettings.Never | TXSpell.IgnoreCaseSettings.AllUpper, checker.IgnoreCase);
            // With AllUpper, "HELLO" passes as the all-capital form of a correct word, while
            // "HELO" is still flagged.
            Assert.Equal(new[] { "HELO" }, Incorrect(checker, "HELLO HELO"));
        }

        [Fact]
        public void NewUserDictionaryGetsAWordThatPassesUntilItsSpellCheckingIsTurnedOff()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();
            // The made-up word is flagged before any user dictionary exists.
            Assert.Equal(new[] { "blorptastic" }, Incorrect(checker, "blorptastic"));

            Drive(() => checker.OptionsDialog(new[] { (int)Tabs.Dictionary }),
                Click<OptionsDialog>("BTN_USER_DICTIONARIES"),
                Click<UserDictionaryDialog>("BTN_NEW_USER_DICTIONARY"),
                On<DictNameDialog>(f =>
                {
                    // the language preselected is one with a name, or "(no language)"
                    Assert.NotEqual("", All(f).OfType<ComboBox>().Single().Text);
                    All(f).OfType<TextBox>().Single().Text = "Mine";
                    Find<Button>(f, "BTN_OK").PerformClick();
                }),
                Click<UserDictionaryDialog>("BTN_EDIT_WORD_LIST"),
                On<EditWordListDialog>(f =>
                {
                    All(f).OfType<TextBox>().Single().Text = "blorptastic";
                    Find<Button>(f, "BTN_ADD_WORD").PerformClick();
                    Find<Button>(f, "BTN_OK").PerformClick();
                }),
                On<UserDictionaryDialog>(f => f.Close()),
                On<OptionsDialog>(f => f.Close()));

            // The dialogs must have added exactly one user dictionary, under the name typed in.
            Assert.Equal("Mine", checker.Dictionaries.Cast<Dictionary>().OfType<UserDictionary>().Single().Name);
            Assert.Empty(Incorrect(checker, "blorptastic"));

            Drive(() => checker.OptionsDialog(),
                On<OptionsDialog>(f =>
                {
                    // Turning spell checking off for this dictionary makes its word count as
                    // misspelled again.
                    SetSpellChecking(f, "Mine", false);
                    f.Close();
                }));

            Assert.Equal(new[] { "blorptastic" }, Incorrect(checker, "blorptastic"));
        }

        [Fact]
        public void ListTabsSetTheHyphenationListItsSettingsAndTheSynonymList()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();
            // For the 11-letter "hyphenation", the points are the word bounds 0 and 11 plus the
            // inner breaks 2 and 6.
            Assert.Equal(new[] { 0, 2, 6, 11 }, checker.GetHyphenationPoints("hyphenation"));
            Assert.NotEmpty(Synonyms(checker, "happy"));

            Drive(() => checker.OptionsDialog(new[] { (int)Tabs.Hyphenation, (int)Tabs.Synonym }),
                On<OptionsDialog>(f =>
                {
                    All(f).OfType<NumericUpDown>().First().Value = 6;  // minimum characters at word end
                    ListCombo(f, "th_").SelectedItem = "(none)";
                    f.Close();
                }));

            // With at least 6 characters needed at the word end, point 6 leaves only 11 - 6 = 5
            // and is dropped, while point 2 leaves 9 and stays.
            Assert.Equal(new[] { 0, 2, 11 }, checker.GetHyphenationPoints("hyphenation"));
            Assert.Empty(Synonyms(checker, "happy"));

            Drive(() => checker.OptionsDialog(new[] { (int)Tabs.Hyphenation }),
                On<OptionsDialog>(f =>
                {
                    ListCombo(f, "hyph_").SelectedItem = "(none)";
                    f.Close();
                }));

            // With no hyphenation list, only the bounds 0 and 11 remain.
            Assert.Equal(new[] { 0, 11 }, checker.GetHyphenationPoints("hyphenation"));
        }

        [Fact]
        public void TheSpellCheckDialogsOptionsButtonOpensItAndTheTextIsCheckedWithTheNewOptions()
        {
            TXSpellChecker checker = Debian.CreateEnglishChecker();
            SpellCheckDialog dialog = checker.SpellCheckDialog;
            List<string> words = new List<string>();
            // Each click records the word the dialog is on, then clicks the first ignore or option
            // button of the given type.
            Func<TXSpell.ButtonType, Action<SpellCheckDialogForm>> click = type => f =>
            {
                words.Add(dialog._incorrectWord.Text);
                dialog.IgnoreButtons.Cast<DialogButton>().Concat(dialog.OptionButtons.Cast<DialogButton>()).First(b => b.Type == type).button.PerformClick();
            };

            Drive(() => dialog.Show("Teh abc123 word."),
                On(click(TXSpell.ButtonType.Options)),
                On<OptionsDialog>(f =>
                {
                    Find<CheckBox>(f, "LBL_IGNORE_WORD_WITH_NUMBERS").Checked = false;
                    f.Close();
                }),
                On(click(TXSpell.ButtonType.Ignore)),
                On<SpellCheckDialogForm>(f => words.Add(dialog._incorrectWord.Text)));

            // The two "Teh" entries come from the Options and Ignore clicks. "abc123" is flagged
            // afterwards only because the check goes on with words containing numbers no longer
            // ignored.
            Assert.Equal(new[] { "Teh", "Teh", "abc123" }, words);
        }
    }
}
