/*
 * Shows the user dictionaries of a spell checker and lets the user open a dictionary file, create
 * or rename one, remove one, or edit its word list. The constructor loads every caption from a
 * resource manager. Window_Loaded measures the column headers to size the columns, then fills the
 * list. Each button handler changes the checker's Dictionaries collection directly and then calls
 * FillList, which rebuilds the list and resets which buttons are enabled. The list items and
 * legend row are given this dialog, which exposes ColumnHeaders and the column widths as internal
 * fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using Microsoft.Win32;
using System.Resources;
using NorvoZo.WPF.Proofing;

using NorvoZo.Proofing;

namespace App.SpellCheckUi
{

    /// <summary>
    /// UserDictionaryDialog
    /// </summary>
    internal partial class UserDictionaryDialog : Window
    {

        #region Dll Import

        /// <summary>
        /// These Win32 calls are used only in OnSourceInitialized to read the window style and
        /// write it back.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hwnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int nIndex, uint dwNewLong);

        #endregion


        #region Private Members

        /// <summary>
        /// The dialog has no separate working copy, so every add and remove goes straight into this
        /// checker's collection.
        /// </summary>
        private TXSpellChecker _spellChecker;
        private ResourceManager _resourceManager;
        /// <summary>
        /// Add sets this to the index of the new dictionary, and remove sets it to the index that
        /// was selected.
        /// </summary>
        private int _iModifyIndex;

        /// <summary>
        /// GWL_STYLE is the Win32 index of the window style, and WS_SYSMENU is the style bit for
        /// the title-bar system menu.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const uint WS_SYSMENU = 0x00080000;
        
        /// <summary>
        /// These are set in Window_Loaded before FillList builds the items that are handed this
        /// dialog.
        /// </summary>
        internal int StatusColumnWidth;
        internal int NameColumnWidth;
        internal int EditableColumnWidth;

        #endregion

        #region Textual Members

        /// <summary>
        /// Index 0 is the dictionary header, 1 is the editable header, and 2 and 3 are the enabled
        /// and disabled captions that the checkbox handlers swap in.
        /// </summary>
        internal string[] ColumnHeaders = new string[4];
    
        #endregion


        #region Constructors

        internal UserDictionaryDialog(TXSpellChecker spellChecker)
        {
            _spellChecker = spellChecker;

            // This must run before the named controls below are used, because they are created
            // here.
            this.InitializeComponent();

            _resourceManager = new ResourceManager(typeof(TXSpell));

            this.Title = GetLocalizedString(_resourceManager, "HDR_USER_DICTIONARY_DIALOG");

            AddDictionaryButton.Content = GetLocalizedString(_resourceManager, "BTN_ADD_USER_DICTIONARY");
            EditWordListButton.Content = GetLocalizedString(_resourceManager, "BTN_EDIT_WORD_LIST");
            EditDictionaryButton.Content = GetLocalizedString(_resourceManager, "BTN_EDIT_USER_DICTIONARY");
            NewDictionaryButton.Content = GetLocalizedString(_resourceManager, "BTN_NEW_USER_DICTIONARY");
            OkButton.Content = GetLocalizedString(_resourceManager, "BTN_OK");
            RemoveDictionaryButton.Content = GetLocalizedString(_resourceManager, "BTN_REMOVE_USER_DICTIONARY");

            DictionariesGroup.Header = GetLocalizedString(_resourceManager, "LBL_USER_DICTIONARIES");

            // Headers are read with GetString directly, so any & in them is kept and not turned
            // into an access key.
            ColumnHeaders[0] = _resourceManager.GetString("DGV_USER_DICTIONARIES_DICTIONARY");
            ColumnHeaders[1] = _resourceManager.GetString("DGV_USER_DICTIONARIES_EDITABLE");
            ColumnHeaders[2] = _resourceManager.GetString("DGV_USER_DICTIONARIES_ENABLED");
            ColumnHeaders[3] = _resourceManager.GetString("DGV_USER_DICTIONARIES_DISABLED");
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The window handle first exists at this point. ANDing with the inverted WS_SYSMENU bit
        /// clears only that bit and keeps the other style bits, which removes the system menu and
        /// its close box.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU));

            base.OnSourceInitialized(e);
        }

        #endregion

        #region Private Methods

            #region Event Handlers

        /// <summary>
        /// btnAdd_Click
        /// 
        /// (Used to edit the word list of the dictionary)
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // This needs a selected item. FillList disables this button whenever the list is
            // empty.
            EditWordListDialog dlgEditWordList =
                new EditWordListDialog((UserDictionary)((OptionsDialog.DictionaryItem)DictionaryList.SelectedItem).SourceDictionary);

            dlgEditWordList.ShowDialog();
        }

        /// <summary>
        /// btnEditUser_Click
        /// </summary>
        private void btnEditUser_Click(object sender, RoutedEventArgs e)
        {
            // The second argument is true here and false in btnNew_Click. The list is rebuilt only
            // if the name dialog returns true.
            UserDictionary txuDictionary = (UserDictionary)((OptionsDialog.DictionaryItem)DictionaryList.SelectedItem).SourceDictionary;

            DictionaryNameDialog fDictionaryNameDialog = new DictionaryNameDialog(txuDictionary, true);

            if ((bool)fDictionaryNameDialog.ShowDialog())
                FillList();
        }

        /// <summary>
        /// btnNew_Click
        /// </summary>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // The new dictionary is added to the checker only when the name dialog is confirmed;
            // otherwise it is dropped.
            UserDictionary txuDictionary = new UserDictionary();

            DictionaryNameDialog fDictionaryNameDialog = new DictionaryNameDialog(txuDictionary, false);

            if ((bool)fDictionaryNameDialog.ShowDialog())
            {
                _spellChecker.Dictionaries.Add(txuDictionary);

                FillList();
            }
        }

        /// <summary>
        /// btnAddDictionary_Click
        /// </summary>
        private void btnAddDictionary_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fOpenFileDialog = new OpenFileDialog();

            fOpenFileDialog.Title = _resourceManager.GetString("HDR_ADD_DICTIONARY");
            // Only .txd files are offered. RestoreDirectory puts the process's current directory
            // back after the picker closes.
            fOpenFileDialog.Filter = "User Dictionary (*.txd)|*.txd";
            fOpenFileDialog.RestoreDirectory = true;

            if ((bool)fOpenFileDialog.ShowDialog())
            {
                this.Cursor = Cursors.Wait;

                UserDictionary txuDictionary = new UserDictionary(fOpenFileDialog.FileName);

                try
                {
                    // Add returns -1 when the collection refuses the file, and the user gets a
                    // warning. Otherwise the new entry is last, so with three dictionaries after
                    // adding, _iModifyIndex becomes 2.
                    if (_spellChecker.Dictionaries.Add(txuDictionary) != -1)
                    {
                        _iModifyIndex = _spellChecker.Dictionaries.Count - 1;

                        FillList();
                    }
                    else
                    {
                        MessageBox.Show(
                            _resourceManager.GetString("ERR_INVALID_DICTIONARY_FILE"),
                            _resourceManager.GetString("ERR_WARNING"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                    }
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(ex.Message);
                }

                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// btnRemove_Click
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // The selected index is read after the removal but before FillList clears the list and
            // selects the last item.
            _spellChecker.Dictionaries.Remove(((OptionsDialog.DictionaryItem)DictionaryList.SelectedItem).SourceDictionary);

            _iModifyIndex = DictionaryList.SelectedIndex;

            FillList();
        }

            #endregion   

        /// <summary>
        /// FillList
        /// </summary>
        private void FillList()
        {
            // The list is rebuilt from scratch each time. The GetType check keeps only objects
            // whose exact type is UserDictionary, and each checkbox starts from that dictionary's
            // IsEditable value.
            DictionaryList.Items.Clear();

            foreach (NorvoZo.Proofing.Dictionary dictionary in _spellChecker.Dictionaries)
            {
                if (dictionary.GetType() == typeof(UserDictionary))
                {
                    OptionsDialog.DictionaryItem dictionaryListItem = new OptionsDialog.DictionaryItem((UserDictionary)dictionary, this);

                    dictionaryListItem.IsChecked = ((UserDictionary)dictionary).IsEditable;

                    DictionaryList.Items.Add(dictionaryListItem);
                }
            }

            // With no dictionaries, the three buttons that need a selection are disabled, while
            // Add and New stay usable.
            if (DictionaryList.Items.Count == 0)
            {
                EditWordListButton.IsEnabled = false;
                RemoveDictionaryButton.IsEnabled = false;
                EditDictionaryButton.IsEnabled = false;

                return;
            }

            // Selecting the last item highlights a newly added dictionary. It also raises
            // SelectionChanged, which sets EditWordListButton the same way as the next line.
            DictionaryList.SelectedIndex = DictionaryList.Items.Count - 1;

            EditWordListButton.IsEnabled = ((UserDictionary)((OptionsDialog.DictionaryItem)DictionaryList.SelectedItem).SourceDictionary).IsEditable;
            RemoveDictionaryButton.IsEnabled = true;
            EditDictionaryButton.IsEnabled = true;
        }

        /// <summary>
        /// GetLocalizedString
        /// </summary>
        internal string GetLocalizedString(ResourceManager resourceManager, string strID)
        {
            // WinForms-style & access-key markers become WPF's _ marker, so "E&dit" becomes
            // "E_dit". Every & is replaced.
            string result = resourceManager.GetString(strID);

            return result.Replace("&", "_");
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers selection changes that leave nothing selected, such as when
            // FillList clears the items.
            if (DictionaryList.SelectedItem != null)
                EditWordListButton.IsEnabled = ((UserDictionary)((OptionsDialog.DictionaryItem)DictionaryList.SelectedItem).SourceDictionary).IsEditable;
        }

        /// <summary>
        /// Window_Loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Calculate maximum length of all strings
            double widthChecked = new FormattedText(
                ColumnHeaders[0],
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                this.FontSize,
                Brushes.Black).Width;

            // The names do not match the headers: widthChecked measures header 0 (dictionary) and
            // widthName measures header 1 (editable). All four widths use the window's own font.
            double widthName = new FormattedText(
                ColumnHeaders[1],
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                this.FontSize,
                Brushes.Black).Width;

            double widthEnabled = new FormattedText(
                ColumnHeaders[2],
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                this.FontSize,
                Brushes.Black).Width;

            double widthDisabled = new FormattedText(
                ColumnHeaders[3],
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                this.FontSize,
                Brushes.Black).Width;

            // For example, enabled 50.4, disabled 55.2, dictionary 80 and editable 60 give Status
            // (int)55.2+32 = 87, Name max(120, 92) = 120, and Editable max(75, max(72, 87)) = 87.
            StatusColumnWidth = (int)Math.Max(widthEnabled, widthDisabled) + 32;
            NameColumnWidth = (int)Math.Max(120, widthChecked + 12);
            EditableColumnWidth = Math.Max(75, (int)Math.Max(widthName + 12, StatusColumnWidth));

            // The widths must be set before FillList, because the items it creates are given this
            // dialog. The legend row is added once per load.
            FillList();

            LegendList.Items.Add(new OptionsDialog.ColumnHeaderRow(ColumnHeaders, this));
        }

        /// <summary>
        /// The sender is cast to CheckBox. Checking shows the enabled caption in green.
        /// </summary>
        private void itemChecked_Checked(object sender, RoutedEventArgs e)
        {
            ((CheckBox)sender).Foreground = Brushes.Green;
            ((CheckBox)sender).Content = ColumnHeaders[2];
        }

        /// <summary>
        /// Unchecking shows the disabled caption in red.
        /// </summary>
        private void itemChecked_Unchecked(object sender, RoutedEventArgs e)
        {
            ((CheckBox)sender).Foreground = Brushes.Red;
            ((CheckBox)sender).Content = ColumnHeaders[3];
        }

        private void NewDictionaryListDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key except navigation, Tab, Enter, Escape and Space is swallowed unless Alt is
            // held. Typed characters never reach the controls, while Alt access keys from the _
            // markers still work.
            if (e.Key != Key.Tab && e.Key != Key.Enter && e.Key != Key.Return && e.Key != Key.Escape && e.Key != Key.Left && e.Key != Key.Up
                    && e.Key != Key.Right && e.Key != Key.Down && e.Key != Key.Space && (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
                
                e.Handled = true;

        }

        #endregion
    }
}
