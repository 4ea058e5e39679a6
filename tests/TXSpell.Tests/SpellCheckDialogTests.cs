/*
 * Drives the spell-check dialog through its buttons, suggestion list and preview box. The tests
 * check the corrected text, the order of the dialog's events, and how the host can cancel a close
 * or feed new text through the state manager. Drive posts one step each time the dialog is visible
 * and idle, and collects the texts of message boxes. Button, Click, Select and Type act on fields
 * of the dialog and its form. While the dialog is open, a check, a change to its button lists and
 * a close inside the closing event must fail with resource messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;
using ButtonType = NorvoZo.Proofing.TXSpell.ButtonType;

namespace NorvoZo.Proofing.Tests
{
    /// <summary>
    /// Tests in this collection run one after another, since every test drives the process-wide set
    /// of open forms.
    /// </summary>
    [CollectionDefinition("SpellCheckDialog", DisableParallelization = true)]
    public class SpellCheckDialogCollection
    {
    }

    // The modal spell-check dialog of the Windows Forms component, driven through its buttons from a timer
    // (needs the X display that xvfb-run gives the test command).
    [Collection("SpellCheckDialog")]
    public class SpellCheckDialogTests
    {
        /// <summary>
        /// Two sentences with three errors: "Thiss", "tset" and the doubled "It it".
        /// </summary>
        private const string Text = "Thiss is a tset. It it works.";
        private static readonly ResourceManager Resources = new ResourceManager(typeof(TXSpell));

        // Opens the dialog and runs one step each time the dialog waits for the user; the trial dialog is closed,
        // message boxes are closed and their texts returned. The dialog is closed after the last step.
        private static List<string> Drive(Action open, params Action<SpellCheckDialogForm>[] steps)
        {
            List<string> messages = new List<string>();
            Exception failure = null;
            int step = 0;
            bool busy = false;
            Stopwatch watch = Stopwatch.StartNew();

            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Trial dialogs and message boxes are handled on every tick, even while a step
                    // runs, so a message box shown by a step gets closed and the step can go on.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form is ProofingGrids.TrialDialog)
                        {
                            form.Close();
                        }
                        else if (form.GetType().Name == "MessageBoxForm")
                        {
                            // The message box form keeps its text in a non-public field named
                            // msgbox_text, read by reflection.
                            messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                            form.Close();
                        }
                    }

                    SpellCheckDialogForm dialog = Application.OpenForms.OfType<SpellCheckDialogForm>().FirstOrDefault();
                    // Nothing is posted while a step runs or while the dialog is absent or hidden.
                    if (busy || dialog == null || !dialog.Visible)
                    {
                        return;
                    }

                    // the step runs outside the tick: the timer goes on ticking while a step shows a message box
                    busy = true;
                    dialog.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (step < steps.Length && failure == null && watch.Elapsed.TotalSeconds < 60)
                            {
                                // step is raised before the step runs, so a failure reports its
                                // one-based number: a failing first step gives "Step 1".
                                steps[step++](dialog);
                            }
                            else
                            {
                                // After the last step, a failure, or 60 seconds, the dialog is
                                // closed, which lets the modal call return.
                                dialog.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                            dialog.Close();
                        }
                        finally
                        {
                            busy = false;
                        }
                    }));
                };
                timer.Start();
                open();
            }

            if (failure != null)
            {
                throw new Exception("Step " + step + " failed", failure);
            }
            // Each step must have been started; a timeout before that fails here.
            Assert.Equal(steps.Length, step);
            return messages;
        }

        private static DialogButton Button(SpellCheckDialog dialog, ButtonType type)
        {
            // Searched in the order ignore, change, option buttons; the first of the type wins.
            return dialog.IgnoreButtons.Cast<DialogButton>().Concat(dialog.ChangeButtons.Cast<DialogButton>())
                .Concat(dialog.OptionButtons.Cast<DialogButton>()).First(b => b.Type == type);
        }

        private static void Click(SpellCheckDialog dialog, ButtonType type)
        {
            DialogButton button = Button(dialog, type);
            // Fails with the button type in the message when the button is disabled.
            Assert.True(button.Enabled, type + " is disabled");
            button.button.PerformClick();
        }

        private static void Select(SpellCheckDialogForm form, string suggestion)
        {
            // Matches the suggestion by its displayed text; First throws when it is not in the
            // list.
            form.m_suggestionList.SelectedItem = form.m_suggestionList.Items.Cast<object>().First(o => o.ToString() == suggestion);
        }

        // what the user does in the preview: a key typed behind the word (inserted text) or Backspace (null)
        private static void Type(SpellCheckDialogForm form, SpellCheckDialog dialog, int wordEnd, string text)
        {
            RichTextBox preview = form.m_previewTextBox;
            Keys key = text == null ? Keys.Back : Keys.X;
            // For example, wordEnd 5 in "Thiss is a tset." puts the caret after "Thiss". Typing
            // "x" gives "Thissx", while Backspace selects index 4 and removes it, giving "This".
            preview.Select(wordEnd, 0);
            // The highlighter gets the key down before the text changes and the key up after, as
            // with real typing.
            dialog.m_highlighter.OnKeyDown(preview, new KeyEventArgs(key));
            if (text == null)
            {
                preview.Select(wordEnd - 1, 1);
            }
            preview.SelectedText = text ?? "";
            dialog.m_highlighter.OnKeyUp(preview, new KeyEventArgs(key));
        }

        [Theory]
        [InlineData(ButtonType.Ignore, "This is a tset. It works.")]
        [InlineData(ButtonType.Change, "This is a test. It works.")]
        public void CorrectsATextWordByWord(ButtonType onTset, string expected)
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                SpellCheckDialog dialog = checker.SpellCheckDialog;
                string text = Text;
                List<string> events = new List<string>();
                Exception checkWhileOpen = null;
                checker.SpellCheckDialogOpening += (s, e) => { events.Add("Opening"); checkWhileOpen = Record.Exception(() => checker.Check("x")); };
                checker.OptionsDialogOpening += (s, e) => { events.Add("OptionsDialog"); e.Cancel = true; };
                checker.DialogButtonClicked += (s, e) => events.Add(e.DialogButton.Type.ToString());
                checker.IncorrectWordChanging += (s, e) => text = e.CorrectedText;
                checker.SpellCheckDialogClosing += (s, e) => events.Add("Closing");

                Drive(() => dialog.Show(text),
                    form =>
                    {
                        // The preview shows only the sentence holding the current word, with its
                        // trailing space.
                        Assert.Equal("Thiss is a tset. ", form.m_previewTextBox.Text);
                        form.m_previewTextBox.Select(0, 5);
                        Assert.Equal(dialog.Preview.IncorrectWordColor, form.m_previewTextBox.SelectionColor);
                        Assert.Contains("This", form.m_suggestionList.Items.Cast<object>().Select(o => o.ToString()));
                        // While the dialog is open, its button lists refuse changes.
                        ArgumentException locked = Assert.Throws<ArgumentException>(() => dialog.IgnoreButtons.Add(new DialogButton(ButtonType.User)));
                        Assert.Equal(Resources.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"), locked.Message);

                        // Options is clicked even though its opening is cancelled, so the click
                        // event still fires and the same word stays current.
                        Click(dialog, ButtonType.Options);
                        Select(form, "This");
                        Click(dialog, ButtonType.Change);
                    },
                    form =>
                    {
                        Assert.Equal("This is a tset. ", form.m_previewTextBox.Text);
                        // Ignore keeps "tset", while Change takes the suggestion selected by
                        // default, which must be "test".
                        Click(dialog, onTset);
                    },
                    // the repeated word: "Change" has turned into "Delete"
                    form => Click(dialog, ButtonType.Delete));

                // text follows each IncorrectWordChanging, so it holds the final corrected text,
                // with "It it" reduced to "It".
                Assert.Equal(expected, text);
                Assert.Equal(Resources.GetString("ERR_CHECK_NOT_WITH_SPELLCHECKDIALOG"), checkWhileOpen.Message);
                // The options dialog's opening event comes before the Options click event, and the
                // closing event comes last.
                Assert.Equal(new[] { "Opening", "OptionsDialog", "Options", "Change", onTset.ToString(), "Delete", "Closing" }, events);
                // After closing, the Delete button has turned back into Change, and the button
                // lists and Check accept calls again.
                Assert.Equal(ButtonType.Change, dialog.ChangeButtons[0].Type);
                dialog.IgnoreButtons.Add(new DialogButton(ButtonType.User));
                checker.Check(text);
            }
        }

        [Fact]
        public void UsesTheWordEditedInThePreview()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                SpellCheckDialog dialog = checker.SpellCheckDialog;
                DialogButton ignoreButton = dialog.IgnoreButtons[0];
                string text = "Thiss is a tset.";
                List<string> clicked = new List<string>();
                checker.IncorrectWordChanging += (s, e) => text = e.CorrectedText;
                checker.DialogButtonClicked += (s, e) => clicked.Add(e.DialogButton.Type.ToString());

                Drive(() => dialog.Show(text),
                    form =>
                    {
                        // Typing behind "Thiss" turns the first ignore button into UndoEdit.
                        // Undoing restores the preview and the button and leaves text as it was.
                        Type(form, dialog, 5, "x");
                        Assert.Equal("Thissx is a tset.", form.m_previewTextBox.Text);
                        Assert.Equal(ButtonType.UndoEdit, ignoreButton.Type);

                        Click(dialog, ButtonType.UndoEdit);
                        Assert.Equal("Thiss is a tset.", form.m_previewTextBox.Text);
                        Assert.Equal(ButtonType.Ignore, ignoreButton.Type);
                        Assert.Equal("Thiss is a tset.", text);

                        Type(form, dialog, 5, null);
                        // Change takes the edited "This" from the preview rather than a
                        // suggestion.
                        Click(dialog, ButtonType.Change);
                    },
                    form => Assert.Equal("This is a tset.", form.m_previewTextBox.Text));

                Assert.Equal("This is a tset.", text);
                // the event names the button that was clicked, not what it has turned into since
                Assert.Equal(new[] { "UndoEdit", "Change" }, clicked);
            }
        }

        [Fact]
        public void AddsTheWordToTheDictionary()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                checker.Dictionaries.Add(new UserDictionary());
                // The dialog stays open when nothing is left to correct, so the last step can look
                // at the buttons.
                checker.SpellCheckDialog.CloseOnFinished = false;

                Drive(() => checker.SpellCheckDialog.Show("A tset is a tset."),
                    form => Click(checker.SpellCheckDialog, ButtonType.AddToDictionary),
                    // nothing left: the dialog stays open with every button off
                    form => Assert.False(Button(checker.SpellCheckDialog, ButtonType.Ignore).Enabled));

                // Adding "tset" to the user dictionary covers both of its places and later checks
                // too.
                checker.Check("Another tset.");
                Assert.Empty(checker.IncorrectWords);
            }
        }

        [Fact]
        public void CorrectsAnObteZo()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                NorvoZo.ObteZo obteZo = new NorvoZo.ObteZo();
                List<string> changes = new List<string>();
                // Each change of the ObteZo's text is logged as its kind and the word concerned.
                checker.MisspelledWordChanging += (s, e) => changes.Add(e.Type + " " + ((NorvoZo.MisspelledWord)e.MisspelledWord).Text);

                // the stand-in checks its text with the component, again after the deletion
                Drive(() =>
                    {
                        obteZo.SpellChecker = checker;
                        obteZo.Text = Text;
                        checker.SpellCheckDialog.Show(obteZo);
                    },
                    form =>
                    {
                        Assert.Equal("Thiss is a tset. ", form.m_previewTextBox.Text);
                        // The selection stays visible while the dialog works on the ObteZo, and
                        // HideSelection is set back once the dialog closes.
                        Assert.False(obteZo.HideSelection);
                        Select(form, "This");
                        Click(checker.SpellCheckDialog, ButtonType.Change);
                    },
                    form => Click(checker.SpellCheckDialog, ButtonType.Ignore),
                    form => Click(checker.SpellCheckDialog, ButtonType.Delete));

                Assert.Equal("This is a tset. It works.", obteZo.Text);
                // Delete acts on the second, lower-case "it" of "It it".
                Assert.Equal(new[] { "Replace Thiss", "Ignore tset", "Delete it" }, changes);
                Assert.True(obteZo.HideSelection);
            }
        }

        [Fact]
        public void ChangeWithoutASuggestionShowsTheMessage()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                int clicked = 0;
                checker.DialogButtonClicked += (s, e) => clicked++;

                List<string> messages = Drive(() => checker.SpellCheckDialog.Show(Text),
                    form =>
                    {
                        form.m_suggestionList.ClearSelected();
                        // With no suggestion selected, Change shows a message box instead of
                        // changing the word; Drive closes the box and returns its text.
                        Click(checker.SpellCheckDialog, ButtonType.Change);
                    },
                    form => Assert.Equal("Thiss is a tset. ", form.m_previewTextBox.Text));

                Assert.Equal(new[] { Resources.GetString("ERR_NO_SUGGESTION") }, messages);
                // The refused click raises no DialogButtonClicked.
                Assert.Equal(0, clicked);
            }
        }

        [Fact]
        public void TheHostSteersTheDialogThroughTheStateManager()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                SpellCheckDialog dialog = checker.SpellCheckDialog;
                DialogButton next = new DialogButton(ButtonType.User) { Text = "Next" };
                // A user button on the option row, handled only by the host's event.
                dialog.OptionButtons.Add(next);
                int closing = 0;
                Exception closeInClosing = null;
                checker.DialogButtonClicked += (s, e) =>
                {
                    // The first click feeds new text to the dialog; once a close has been
                    // cancelled, the click closes it instead.
                    if (closing == 0) e.StateManager.SetNext("Anothr text.");
                    else e.StateManager.Close();
                };
                checker.SpellCheckDialogClosing += (s, e) =>
                {
                    closeInClosing = Record.Exception(() => e.StateManager.Close());
                    // A close from inside the closing event must throw. The first closing is
                    // cancelled and the second is allowed.
                    e.Cancel = ++closing == 1;
                };

                Drive(() => dialog.Show(Text),
                    form =>
                    {
                        next.button.PerformClick();
                        Assert.Equal("Anothr text.", form.m_previewTextBox.Text);
                        // Closing the form raises the closing event, which cancels it, so the
                        // dialog stays for the next step.
                        form.Close();
                    },
                    // the host has cancelled the closing; its button closes the dialog now
                    form => next.button.PerformClick());

                // There are two closings: one from form.Close and one from the host's Close.
                Assert.Equal(2, closing);
                Assert.Equal(Resources.GetString("ERR_CLOSE_ON_CLOSING_EVENT"), closeInClosing.Message);
            }
        }

        [Fact]
        public void OpensOnlyWhenThereIsAWordToCorrect()
        {
            using (TXSpellChecker checker = Debian.CreateEnglishChecker())
            {
                int opening = 0, closing = 0;
                // Every opening is closed at once by the host.
                checker.SpellCheckDialogOpening += (s, e) => { opening++; e.StateManager.Close(); };
                checker.SpellCheckDialogClosing += (s, e) => closing++;

                // a correct text, then a close in the opening event: the form does not open
                Drive(() => checker.SpellCheckDialog.Show("This works."));
                // The first text is correct, so no opening event is raised. The second opens, is
                // closed in its event, and raises no closing.
                Drive(() => checker.SpellCheckDialog.Show(Text));

                Assert.Equal(1, opening);
                Assert.Equal(0, closing);
                // The dialog counts as closed again, so Check no longer throws.
                checker.Check(Text);
            }
        }
    }
}
