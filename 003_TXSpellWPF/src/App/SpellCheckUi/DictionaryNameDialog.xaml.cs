/*
 * Lets the user name a user dictionary and pick its language, either for a new dictionary or for
 * editing an existing one. The constructor fills captions from the TXSpell resources and, when
 * editing, the current name. The Loaded handler then fills the language list and preselects an
 * entry. The OK handler writes name and language back into the same UserDictionary object the
 * caller passed in and closes the dialog with a true result. The system menu is stripped once the
 * native window exists, and stray keystrokes outside the name box are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Runtime.InteropServices;
using System.Resources;
using System.Globalization;
using NorvoZo.Proofing;
using LanguageDetection;

namespace App.SpellCheckUi
{
    /// <summary>
    /// Interaction logic for DictionaryNameDialog.xaml
    /// </summary>
    internal partial class DictionaryNameDialog : Window
    {
        /// <summary>
        /// Win32 index of the window style value and the style bit for the title-bar system menu;
        /// clearing that bit also removes the close button.
        /// </summary>
        const int GWL_STYLE      = -16 ;
        const UInt32 WS_SYSMENU  = 0x80000 ;

        /// <summary>
        /// The caller's dictionary object; the OK handler writes name and language straight into
        /// it.
        /// </summary>
        UserDictionary Dictionary;
        ResourceManager rm;
        /// <summary>
        /// Chooses how the language list is preselected: from the dictionary's language when true,
        /// from the current keyboard input language when false.
        /// </summary>
        bool ExistingDictionary;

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

        internal DictionaryNameDialog(UserDictionary Dictionary, bool ExistingDict)
        {
            InitializeComponent();

            // instanciate resource manager
            rm = new ResourceManager(typeof(TXSpell));

            this.Dictionary = Dictionary;
            Title = ExistingDict ? GetResourceText(rm, "HDR_EDIT_USER_DICTIONARY_DIALOG") :
                GetResourceText(rm, "HDR_NEW_USER_DICTIONARY_DIALOG");

            this.EditGroup.Header = GetResourceText(rm, "LBL_EDIT_USER_DICTIONARY");
            this.NameLabel.Content = GetResourceText(rm, "LBL_NAME");
            CancelButton.Content = GetResourceText(rm, "BTN_CANCEL");
            OkButton.Content = GetResourceText(rm, "BTN_OK");
            LanguageLabel.Content = GetResourceText(rm, "LBL_LANGUAGE");

            ExistingDictionary = ExistingDict;

            // For a new dictionary the name box stays empty; the language preselection happens
            // later, in the Loaded handler.
            if (ExistingDict)
            {
                NameBox.Text = Dictionary.Name;
            }

            // set the focus to the text window
            NameBox.Focus();
        }


        protected override void OnSourceInitialized(EventArgs e)
        {
            // The handle is available here because OnSourceInitialized runs after the native
            // window has been created.
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            // to hide the minimize, maximize and restore buttons
            UInt32 styles = GetWindowLong(hWnd, GWL_STYLE);

            // remove style for the X icon in dialog
            SetWindowLong(hWnd, GWL_STYLE, styles & (~WS_SYSMENU));

            // call base implementation
            base.OnSourceInitialized(e);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 is the "no language" placeholder added first in the Loaded handler, so it
            // maps to a null language; every other index holds a LocaleItem.
            if (LanguageBox.SelectedIndex == 0)
                Dictionary.Language = null;
            else
                Dictionary.Language = ((LocaleItem)LanguageBox.SelectedItem).Culture;
            Dictionary.Name = NameBox.Text;
            // Setting DialogResult closes a window shown with ShowDialog, and ShowDialog then
            // returns true to the caller.
            DialogResult = true;
        }

        private void DictNameDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Outside the name box only navigation keys, Enter, Escape and Space pass through; all
            // other keys are marked handled unless Alt is held, which keeps the underscore access
            // keys from the resource captions working.
            if (! NameBox.IsFocused)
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

        private void DictNameDialog_Loaded(object sender, RoutedEventArgs e)
        {
            List<CultureInfo> InstalledCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.FrameworkCultures));
            // Sorting by culture name gives the list a fixed alphabetical order.
            InstalledCultures.Sort(new CultureNameComparer());
            LanguageBox.Items.Add(rm.GetString("LBL_NO_LANGUAGE"));
            // i counts items after the placeholder, so it equals the culture's index in
            // LanguageBox; if the third sorted culture matches, iSelected becomes 3 and item 3 is
            // that culture. No match leaves 0, the placeholder, and if several cultures match, the
            // last one wins.
            int iSelected = 0;
            int i = 0;
            LocaleItem localeItem;
            foreach (System.Globalization.CultureInfo culture in InstalledCultures)
            {
                i++;
                localeItem = new LocaleItem(culture);
                if (!ExistingDictionary)
                {
                    if (InputLanguageManager.Current.CurrentInputLanguage.IetfLanguageTag == localeItem.Culture.IetfLanguageTag)
                    {
                        iSelected = i;
                    }
                }
                else
                {
                    // A dictionary with no language matches nothing, so it opens with the "no
                    // language" entry selected.
                    if ((Dictionary.Language != null) && (localeItem.Culture.IetfLanguageTag == Dictionary.Language.IetfLanguageTag))
                    {
                        iSelected = i;
                    }
                }
                LanguageBox.Items.Add(new LocaleItem(culture));
            }
            LanguageBox.SelectedIndex = iSelected;
        }

        private class CultureNameComparer : IComparer<CultureInfo>
        {
            public int Compare(CultureInfo x, CultureInfo y)
            {
                // string.CompareTo is culture-sensitive; names such as "de-DE" sort before
                // "en-US", and the invariant culture's empty name sorts first.
                return x.Name.CompareTo(y.Name);
            }
        }
    }
}
