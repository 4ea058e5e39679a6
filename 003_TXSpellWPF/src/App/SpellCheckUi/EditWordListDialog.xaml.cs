/*
 * Edits the word list of a user dictionary in a list box that acts as a working copy. The
 * constructor fills captions, copies the dictionary's words into the list and sets the button
 * states. The add, delete and delete-all handlers change only the list, and ButtonControl
 * re-evaluates which buttons are enabled and which is the default after each change. Only the OK
 * handler writes back, by clearing the dictionary and adding every listed word. As in the name
 * dialog, the system menu is removed and stray keys outside the word box are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;
using System.Text.RegularExpressions;

using System.Runtime.InteropServices;
using NorvoZo.Proofing;

namespace App.SpellCheckUi
{
    /// <summary>
    /// Interaction logic for EditWordListDialog.xaml
    /// </summary>
    internal partial class EditWordListDialog : Window
    {
        const int GWL_STYLE = -16;
        const UInt32 WS_SYSMENU = 0x80000;

        UserDictionary Dictionary;
        ResourceManager rm;
        /// <summary>
        /// Matches any single whitespace character; ButtonControl uses it to refuse entries that
        /// are not one word.
        /// </summary>
        Regex WhiteSpaceRegex = new Regex(@"\s");

        [DllImport("user32.dll", SetLastError = true)]
        static extern UInt32 GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, UInt32 dwNewLong);

        // ##
        // ## GetResourceText:
        // ##
        // ## GetString returns a resource string in the .resx file of the specified type.
        // ## this function replaces the & with _ in order to get proper shortcut facility
        // ## (does not work with Content="&xxx")
        // ##
        internal string GetResourceText(ResourceManager resourceManager, string strName)
        {
            // Every key passed here must exist in the resources, because a null result from
            // GetString would make Replace throw.
            string strOut = resourceManager.GetString(strName);
            return strOut.Replace("&", "_");
        }

        internal EditWordListDialog(UserDictionary Dictionary)
        {
            this.Dictionary = Dictionary;
            InitializeComponent();

            rm = new ResourceManager(typeof(TXSpell));

            Title = GetResourceText(rm, "HDR_EDIT_WORD_LIST_DIALOG");
            AddButton.Content = GetResourceText(rm, "BTN_ADD_WORD");
            CancelButton.Content = GetResourceText(rm, "BTN_CANCEL");
            DeleteButton.Content = GetResourceText(rm, "BTN_DELETE_WORD");
            DeleteAllButton.Content = GetResourceText(rm, "BTN_DELETE_ALL_WORDS");
            OkButton.Content = GetResourceText(rm, "BTN_OK");
            this.WordGroup.Header = GetResourceText(rm, "LBL_WORD");
            this.DictionaryGroup.Header = GetResourceText(rm, "LBL_USER_DICTIONARY");

            Title = Title + " " + Dictionary.Name;

            // The list is filled before ButtonControl runs, so the delete buttons reflect the
            // loaded word count.
            ListWords();
            ButtonControl();
            WordBox.Focus();
        }

        private void txtWord_TextChanged(object sender, EventArgs e)
        {
            ButtonControl();
        }

        private void btnAddWord_Click(object sender, EventArgs e)
        {
            // Items.Add returns the new item's index, so the added word becomes the selection;
            // there is no duplicate check, so the same word can be listed twice.
            WordList.SelectedIndex = WordList.Items.Add(WordBox.Text);
            WordBox.Clear();
            WordBox.Focus();
            // The word box is now empty, so this call disables Add and makes OK the default button
            // again.
            ButtonControl();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            WordList.Items.Remove(WordList.SelectedItem);
            ButtonControl();
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            WordList.Items.Clear();
            ButtonControl();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The dictionary ends up holding exactly the listed words in list order, duplicates
            // included; edits in the list reach it only here.
            Dictionary.RemoveAllWords();
            foreach (String s in WordList.Items)
            {
                Dictionary.AddWord(s);
            }
            Close();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            // to hide the minimize, maximize and restore buttons
            UInt32 styles = GetWindowLong(hWnd, GWL_STYLE);

            // remove style for the X icon in dialog
            SetWindowLong(hWnd, GWL_STYLE, styles & (~WS_SYSMENU));

            // call base implementation
            base.OnSourceInitialized(e);
        }

        private void ListWords()
        {
            if (Dictionary != null)
            {
                // The words are copied into the list once; if Dictionary is null, the list stays
                // empty.
                string[] Words = Dictionary.ToArray();
                foreach (String s in Words)
                {
                    WordList.Items.Add(s);
                }
            }
        }

        private void ButtonControl()
        {
            // Both delete buttons are enabled whenever the list has any item, whether or not one
            // is selected.
            DeleteButton.IsEnabled = DeleteAllButton.IsEnabled = !(WordList.Items.Count == 0);
            // "colour" enables Add, while an empty box or "two words" disables it.
            AddButton.IsEnabled = WordBox.Text.Length > 0 && !WhiteSpaceRegex.IsMatch(WordBox.Text);
            // Exactly one of Add and OK is the default, so Enter adds a valid word being typed and
            // otherwise confirms the dialog.
            if (AddButton.IsEnabled)
            {
                AddButton.IsDefault = true;
                OkButton.IsDefault = false;
            }
            else
            {
                OkButton.IsDefault = true;
                AddButton.IsDefault = false;
            }
        }

        private void EditWordListDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Same key filter as in the name dialog: outside the word box, only navigation keys,
            // Enter, Escape, Space and Alt combinations get through.
            if (!WordBox.IsFocused)
            {
                switch (e.Key)
                {
                    case Key.Tab:
                    case Key.Enter:
                    case Key.Escape:
                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:
                    case Key.Space:
                        break;
                    default:
                        if ((Keyboard.Modifiers & ModifierKeys.Alt) == 0)
                            e.Handled = true;
                        break;
                }
            }
        }
    }
}
