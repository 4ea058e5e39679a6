/*
 * Hosts a spell-check dialog's configurable buttons in a WPF window and ties them back to the
 * owning SpellCheckDialog. The constructor places each ignore, change and option DialogButton in
 * its panel and attaches Click handlers by button type. It hands the delete and undo-edit buttons
 * and a new highlighter back to the dialog, then sets the tab order and localized texts.
 * Afterwards the window handles layout (shared button widths), keyboard filtering, dictionary
 * switching and the default button, and runs the dialog's accept or non-accept path when closing.
 * OnSourceInitialized strips the title-bar system menu through user32.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace App.SpellCheckUi
{
    using NorvoZo.Proofing;
    using NorvoZo.WPF.Proofing;

    internal partial class SpellCheckWindow : System.Windows.Window
    {
        #region " Windows API calls to remove the system menu from the title bar"

        // signutres for unmanaged calls
        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
        /// <summary>
        /// GWL_STYLE selects the window style word for GetWindowLong/SetWindowLong, and WS_SYSMENU
        /// is the style bit for the title-bar system menu, whose removal also hides the close box.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const uint WS_SYSMENU = 0x00080000;

        #endregion

        /// <summary>
        /// Owning dialog; the window reads its three button collections and writes deleteButtons,
        /// undoEditButtons and m_Highlighter back onto it.
        /// </summary>
        private SpellCheckDialog m_SpellCheckDialog;
        internal TXSpellChecker spellChecker;
        private System.Resources.ResourceManager resmgr;
        /// <summary>
        /// Set only by the Closing handler: true when the close went ahead, false when a listener
        /// cancelled it.
        /// </summary>
        internal bool isAccepted;
        /// <summary>
        /// True between the suggestions list's GotFocus and LostFocus; Suggestions_SelectionChanged
        /// moves the default button only while it is set.
        /// </summary>
        private bool m_fSuggestionsFocused;

        /// <summary>
        /// Steps run in a fixed order: XAML elements must exist before buttons go into panels, and
        /// buttons must be wired before the delete/undo lists and tab indices are built from the
        /// same collections.
        /// </summary>
        internal SpellCheckWindow(SpellCheckDialog p_ScdDialog, TXSpellChecker p_SpellChecker)
        {
            // Title suffix; it stays empty unless hasLicense is true, in which case " Trial
            // Version" is appended to the localized title.
            String buildState = "";
            if (p_SpellChecker.hasLicense)
            {
                buildState += " Trial Version";
            }

            m_SpellCheckDialog = p_ScdDialog;
            spellChecker = p_SpellChecker;                

            // Creates the XAML elements; ignorePanel, changePanel, optionsPanel, previewTextBox
            // and the labels are unusable before this call.
            this.InitializeComponent();

            InitializeDialogButtons(m_SpellCheckDialog.IgnoreButtons, ignorePanel);
            InitializeDialogButtons(m_SpellCheckDialog.ChangeButtons, changePanel);
            InitializeDialogOptionButtons();

            // Built only after every button has been wired, by scanning all three collections.
            m_SpellCheckDialog.deleteButtons = GetCollectionDeleteButtons();

            m_SpellCheckDialog.undoEditButtons = GetCollectionUndoEditButtons();                

            // Stored on the dialog so that dialog code and ComboBox1_SelectionChanged can later
            // read and reset IsWordEdited.
            m_SpellCheckDialog.m_Highlighter = new SpellCheckHighlighter(m_SpellCheckDialog.Preview,
                this.previewTextBox,
                m_SpellCheckDialog,
                this);                

            this.InitializeTabIndices();

            // Resource lookup is rooted at the TXSpell type; every caption below comes from
            // Helper.GetLocalizedText with a string ID.
            resmgr = new System.Resources.ResourceManager(typeof(TXSpell));

            this.Title = Helper.GetLocalizedText(resmgr, "ID_SPELL_CHECK_DIALOG") + buildState;
            this.cancelButton.Content = Helper.GetLocalizedText(resmgr, "ID_SPELL_BTN_CANCEL");
            this.notInDictionaryLabel.Content = Helper.GetLocalizedText(resmgr, "ID_SPELL_LBL_NOT_IN_DICTIONARIES");
            this.suggestionsLabel.Content = Helper.GetLocalizedText(resmgr, "ID_SPELL_LBL_SUGGESTIONS");
            this.dictionaryLabel.Content = Helper.GetLocalizedText(resmgr, "ID_SPELL_LBL_SUGGESTIONS_DICTIONARY");
        }

        /// <summary>
        /// Wires each button in a collection in index order: bottom margin of 7, stretched to the
        /// panel width, given the spell checker, added to the panel, handlers attached, and
        /// back-references to dialog and window set. A WPF element can have only one parent panel,
        /// so these controls must be removed again (ClearPanels) before they can be placed in
        /// another panel.
        /// </summary>
        void InitializeDialogButtons(DialogButtonCollection collection, WrapPanel panel)
        {
            DialogButton btn;
            for (int i = 0; i < collection.Count; i++)
            {
                btn = collection[i];
                btn.ButtonControl.Margin = new Thickness(0, 0, 0, 7);
                btn.ButtonControl.HorizontalAlignment = HorizontalAlignment.Stretch;
                btn.SpellChecker = spellChecker;
                panel.Children.Add(btn.ButtonControl);                    
                SetHandler(btn);
                btn.Dialog = this.m_SpellCheckDialog;
                btn.DialogWindow = this;
            }
        }

        /// <summary>
        /// Same wiring as InitializeDialogButtons, except option buttons get a right margin as well
        /// and keep their natural size, left and top aligned; SyncButtonWidths never touches them.
        /// </summary>
        void InitializeDialogOptionButtons()
        {
            DialogButton btn;
            for (int i = 0; i < m_SpellCheckDialog.OptionButtons.Count; i++)
            {
                btn = m_SpellCheckDialog.OptionButtons[i];
                btn.SpellChecker = spellChecker;
                optionsPanel.Children.Add(btn.ButtonControl);

                //used for option buttons
                btn.ButtonControl.Margin = new Thickness(0, 0, 7, 7);
                btn.ButtonControl.HorizontalAlignment = HorizontalAlignment.Left;
                btn.ButtonControl.VerticalAlignment = VerticalAlignment.Top;

                SetHandler(btn);
                btn.Dialog = this.m_SpellCheckDialog;
                btn.DialogWindow = this;
            }
        }

        /// <summary>
        /// Collects buttons that count as delete buttons, either by the IsDeleteButton flag or by
        /// Type Delete, in the order ignore, change, option. The result is empty when none match,
        /// and a button that appears in two collections is listed twice.
        /// </summary>
        System.Collections.Generic.List<DialogButton> GetCollectionDeleteButtons()
        {
            System.Collections.Generic.List<DialogButton> arDeleteButtons = new System.Collections.Generic.List<DialogButton>();

            foreach (DialogButton db in m_SpellCheckDialog.IgnoreButtons)
            {
                if (db.IsDeleteButton == true ||
                    db.Type == TXSpell.ButtonType.Delete)
                {
                    arDeleteButtons.Add(db);
                }
            }

            foreach (DialogButton db in m_SpellCheckDialog.ChangeButtons)
            {
                if (db.IsDeleteButton == true ||
                    db.Type == TXSpell.ButtonType.Delete)
                {
                    arDeleteButtons.Add(db);
                }
            }

            foreach (DialogButton db in m_SpellCheckDialog.OptionButtons)
            {
                if (db.IsDeleteButton == true ||
                    db.Type == TXSpell.ButtonType.Delete)
                {
                    arDeleteButtons.Add(db);
                }
            }

            return arDeleteButtons;
        }

        /// <summary>
        /// Same scan as GetCollectionDeleteButtons, matching IsUndoEditButton or Type UndoEdit.
        /// </summary>
        System.Collections.Generic.List<DialogButton> GetCollectionUndoEditButtons()
        {
            System.Collections.Generic.List<DialogButton> arUndoEditButtons = new System.Collections.Generic.List<DialogButton>();

            foreach (DialogButton db in m_SpellCheckDialog.IgnoreButtons)
            {
                if (db.IsUndoEditButton == true ||
                    db.Type == TXSpell.ButtonType.UndoEdit)
                {
                    arUndoEditButtons.Add(db);
                }
            }

            foreach (DialogButton db in m_SpellCheckDialog.ChangeButtons)
            {
                if (db.IsUndoEditButton == true ||
                    db.Type == TXSpell.ButtonType.UndoEdit)
                {
                    arUndoEditButtons.Add(db);
                }
            }

            foreach (DialogButton db in m_SpellCheckDialog.OptionButtons)
            {
                if (db.IsUndoEditButton == true ||
                    db.Type == TXSpell.ButtonType.UndoEdit)
                {
                    arUndoEditButtons.Add(db);
                }
            }

            return arUndoEditButtons;
        }

        /// <summary>
        /// Mirror of SetHandler; removing a newly created delegate works because delegate equality
        /// compares target and method. Removing a handler that was never added does nothing, so
        /// both switches must list the same cases.
        /// </summary>
        internal void DetachClickHandlers(DialogButtonCollection collection)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                DialogButton btn = collection[i];

                switch (btn.Type)
                {
                    case TXSpell.ButtonType.Options:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnOptionsClicked);
                        break;
                    case TXSpell.ButtonType.Ignore:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnIgnoreClicked);
                        break;
                    case TXSpell.ButtonType.ChangeAll:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnChangeAllClicked);
                        break;
                    case TXSpell.ButtonType.Change:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnChangeClicked);
                        break;
                    case TXSpell.ButtonType.Delete:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnDeleteClicked);
                        break;
                    case TXSpell.ButtonType.AddToDictionary:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnAddClicked);
                        break;
                    case TXSpell.ButtonType.IgnoreAll:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnIgnoreAllClicked);
                        break;
                    case TXSpell.ButtonType.UndoEdit:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnUndoEditClicked);
                        break;
                    case TXSpell.ButtonType.User:
                        btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnUserClicked);
                        break;                      
                }

                // other events
                btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnButtonRaised);
                // Both common handlers are removed for every button, whatever its type.
                btn.ButtonControl.Click -= new System.Windows.RoutedEventHandler(btn.OnDialogFinished);
            }
        }

        /// <summary>
        /// Drops the current suggestion choice and abandons any in-progress edit of the word in the
        /// preview.
        /// </summary>
        internal void ResetSelection()
        {
            m_SpellCheckDialog.ClearSuggestionSelection();
            m_SpellCheckDialog.CancelWordEditing();
        }

        /// <summary>
        /// Fixed indices 0 to 5 go to the top controls, then buttons are numbered consecutively
        /// from 6 in the order ignore, change, option, with Cancel last. For example, with 2
        /// ignore, 3 change and 1 option buttons, ignore get 6 and 7, change get 8 to 10, option
        /// gets 11 and Cancel 12.
        /// </summary>
        void InitializeTabIndices()
        {
            notInDictionaryLabel.TabIndex = 0;
            previewTextBox.TabIndex = 1;
            suggestionsLabel.TabIndex = 2;
            suggestionsListBox.TabIndex = 3;
            dictionaryLabel.TabIndex = 4;
            dictionaryComboBox.TabIndex = 5;

            int nCurrentIndex = 6;
            
            foreach (DialogButton btn in m_SpellCheckDialog.IgnoreButtons )
            {
                btn.ButtonControl.TabIndex = nCurrentIndex;
                nCurrentIndex++;
            }

            foreach (DialogButton btn in m_SpellCheckDialog.ChangeButtons)
            {
                btn.ButtonControl.TabIndex = nCurrentIndex;
                nCurrentIndex++;
            }

            foreach (DialogButton btn in m_SpellCheckDialog.OptionButtons)
            {
                btn.ButtonControl.TabIndex = nCurrentIndex;
                nCurrentIndex++;
            }

            cancelButton.TabIndex = nCurrentIndex;
        }

        /// <summary>
        /// Attaches the one type-specific handler, then the two handlers every button shares. A
        /// Type not listed in the switch gets only the shared pair.
        /// </summary>
        private void SetHandler(DialogButton db)
        {
            switch (db.Type)
            {
                case TXSpell.ButtonType.Options:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnOptionsClicked);
                    break;
                case TXSpell.ButtonType.Ignore:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnIgnoreClicked);
                    break;
                case TXSpell.ButtonType.ChangeAll:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnChangeAllClicked);
                    break;
                case TXSpell.ButtonType.Change:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnChangeClicked);
                    break;
                case TXSpell.ButtonType.Delete:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnDeleteClicked);
                    break;
                case TXSpell.ButtonType.AddToDictionary:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnAddClicked);
                    break;
                case TXSpell.ButtonType.IgnoreAll:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnIgnoreAllClicked);
                    break;
                case TXSpell.ButtonType.UndoEdit:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnUndoEditClicked);
                    break;
                case TXSpell.ButtonType.User:
                    db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnUserClicked);
                    break;
            }

            // other events
            db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnButtonRaised);
            db.ButtonControl.Click += new System.Windows.RoutedEventHandler(db.OnDialogFinished);
        }

        /// <summary>
        /// Detaches all button controls from the panels; run on Closed.
        /// </summary>
        internal void ClearPanels()
        {
            ignorePanel.Children.Clear();
            changePanel.Children.Clear();
            optionsPanel.Children.Clear();
        }

        /// <summary>
        /// Double.NaN is WPF's Auto width, so ignore and change buttons go back to sizing to their
        /// content; option buttons are left alone.
        /// </summary>
        internal void ResetButtonWidths()
        {
            foreach (DialogButton btn in m_SpellCheckDialog.IgnoreButtons)
            {
                btn.ButtonControl.Width = Double.NaN;
            }

            foreach (DialogButton btn in m_SpellCheckDialog.ChangeButtons)
            {
                btn.ButtonControl.Width = Double.NaN;
            }
        }

        /// <summary>
        /// All ignore and change buttons take the wider of the two panels' rendered widths so both
        /// columns line up. For example, with ignorePanel at 90 and changePanel at 120, every
        /// button in both becomes 120 wide.
        /// </summary>
        internal void SyncButtonWidths()
        {
            double width;
            width = Math.Max(ignorePanel.RenderSize.Width,
                changePanel.RenderSize.Width);

            foreach (DialogButton btn in m_SpellCheckDialog.IgnoreButtons)
            {
                btn.ButtonControl.Width = width;
            }

            foreach (DialogButton btn in m_SpellCheckDialog.ChangeButtons)
            {
                btn.ButtonControl.Width = width;
            }
        }

        /// <summary>
        /// Close raises the Closing handler below, which may still be cancelled.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs only while the dialog's m_DialogForm is set. IsClosing is true only for the
        /// duration of OnSpellCheckDialogClosing; the original CancelEventArgs is wrapped in e2 and
        /// its Cancel flag is read straight afterwards.
        /// </summary>
        private void SpellCheckDialogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {				
            if (m_SpellCheckDialog.m_DialogForm != null)
            {
                m_SpellCheckDialog.RestoreObteZoHideSelection();
                
                SpellCheckDialogClosingEventArgs e2 = new SpellCheckDialogClosingEventArgs(m_SpellCheckDialog.StateManager, e);
                m_SpellCheckDialog.StateManager.IsClosing = true;
                m_SpellCheckDialog.OnSpellCheckDialogClosing(e2);
                m_SpellCheckDialog.StateManager.IsClosing = false;

                if (!e.Cancel)
                {
                    isAccepted = true;

                    // m_fClosedWithAccept chooses between the dialog's accept and non-accept close
                    // functions.
                    if (m_SpellCheckDialog.m_fClosedWithAccept == true)
                    {
                        m_SpellCheckDialog.ClosedWithAcceptFunction();                            
                    }
                    else
                    {
                        m_SpellCheckDialog.ClosedWithOutAcceptFunction();
                    }
                }
                else
                {
                    isAccepted = false;                        
                    // On a cancelled close the selection is kept visible for the window that stays
                    // open.
                    m_SpellCheckDialog.KeepObteZoSelectionVisible();
                }

                // Runs on both outcomes once the dialog form is present.
                m_SpellCheckDialog.RestoreCursorPosition();
            }
        }

        /// <summary>
        /// Needs rendered sizes, so it waits for Loaded: the suggestions list matches the change
        /// panel's height, button widths are synced, then controls are enabled and the cursor
        /// restored.
        /// </summary>
        private void SpellCheckDialogForm_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            suggestionsListBox.Height = changePanel.RenderSize.Height;
            this.SyncButtonWidths();                
            m_SpellCheckDialog.SetControlsEnabled(true);
            m_SpellCheckDialog.RestoreCursorPosition();
        }

        /// <summary>
        /// The new dictionary is taken first. If the word was edited in the preview, the edit is
        /// discarded, suggestions are refreshed with false and the edited flag is cleared.
        /// ComboBoxSelectionChangedUpdate runs in every case.
        /// </summary>
        private void ComboBox1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            m_SpellCheckDialog.TakeSelectedDictionary();

            if (m_SpellCheckDialog.m_Highlighter.IsWordEdited == true)
            {
                ResetSelection();
                m_SpellCheckDialog.RefreshSuggestions(false);

                m_SpellCheckDialog.m_Highlighter.IsWordEdited = false;
            }
            
            m_SpellCheckDialog.ComboBoxSelectionChangedUpdate();
        }

        /// <summary>
        /// The native handle first exists here, so the style can be changed. The current style is
        /// ANDed with the complement of WS_SYSMENU, which clears only bit 0x00080000 and keeps all
        /// other style bits.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // if here then I can change the style...
            IntPtr wndHandle = new WindowInteropHelper(this).Handle;
            SetWindowLong(wndHandle, GWL_STYLE, GetWindowLong(wndHandle, GWL_STYLE) & (~WS_SYSMENU));

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Frees the button controls from this window's panels once it is closed.
        /// </summary>
        private void SpellCheckDialogForm_Closed(object sender, EventArgs e)
        {
            ClearPanels();
        }

        /// <summary>
        /// Keeps ignore and change buttons at a shared width whenever the window is resized.
        /// </summary>
        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            SyncButtonWidths();
        }

        /// <summary>
        /// While the list has focus, the dialog's AcceptButton stops being the default and the
        /// first Change-type button found becomes default, searching change, then ignore, then
        /// option buttons, so Enter applies the selected suggestion. If no Change button exists, no
        /// default is set.
        /// </summary>
        private void Suggestions_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (m_fSuggestionsFocused == true)
            {
                m_SpellCheckDialog.AcceptButton.ButtonControl.IsDefault = false;

                foreach (DialogButton btn in m_SpellCheckDialog.ChangeButtons)
                {
                    if (btn.Type == TXSpell.ButtonType.Change)
                    {
                        btn.ButtonControl.IsDefault = true;
                        return;
                    }
                }

                foreach (DialogButton btn in m_SpellCheckDialog.IgnoreButtons)
                {
                    if (btn.Type == TXSpell.ButtonType.Change)
                    {
                        btn.ButtonControl.IsDefault = true;
                        return;
                    }
                }

                foreach (DialogButton btn in m_SpellCheckDialog.OptionButtons)
                {
                    if (btn.Type == TXSpell.ButtonType.Change)
                    {
                        btn.ButtonControl.IsDefault = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Enables default-button switching in Suggestions_SelectionChanged.
        /// </summary>
        private void Suggestions_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            m_fSuggestionsFocused = true;
        }

        /// <summary>
        /// Disables default-button switching once focus leaves the list.
        /// </summary>
        private void Suggestions_Lost_Focus(object sender, System.Windows.RoutedEventArgs e)
        {
            m_fSuggestionsFocused = false;
        }

        /// <summary>
        /// Repeats the width sync when a button panel's size changes, for example after its buttons
        /// rewrap.
        /// </summary>
        private void WrapPanel1_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            SyncButtonWidths();
        }

        /// <summary>
        /// Outside the preview text box, every key other than Tab, Return, Escape, arrows and Space
        /// is marked handled unless Alt is held, so access keys still work. For example, typing "a"
        /// while the suggestions list has focus is swallowed. In the dictionary box, Up, Space or
        /// Down opens a closed drop-down, and Return closes an open one.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            bool isNavigationKey = e.Key == Key.Tab || e.Key == Key.Return || e.Key == Key.Escape
                || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Down
                || e.Key == Key.Space;

            // outside the preview only navigation and access keys are passed on
            if (!previewTextBox.IsFocused && !isNavigationKey && (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
            {
                e.Handled = true;
            }

            if (dictionaryComboBox.IsFocused)
            {
                if (!dictionaryComboBox.IsDropDownOpen &&
                    (e.Key == Key.Up || e.Key == Key.Space || e.Key == Key.Down))
                {
                    dictionaryComboBox.IsDropDownOpen = true;
                    e.Handled = true;
                }

                if (dictionaryComboBox.IsDropDownOpen && e.Key == Key.Return)
                {
                    dictionaryComboBox.IsDropDownOpen = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Implements helper functions
        /// </summary>            
        internal static class WindowFrameHelper
        {
            // signutres for unmanaged calls
            [DllImport("user32.dll")]
            private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
            /// <summary>
            /// GetWindowLong and SetWindowLong here take and return the style as int, unlike the
            /// uint pair on the window itself, so ORing flags below needs no casts.
            /// </summary>
            [DllImport("user32.dll")]
            private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
            [DllImport("user32.dll")]
            private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
            [DllImport("user32.dll")]
            private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

            // some constants used
            private const int GWL_EXSTYLE = -20;
            /// <summary>
            /// WS_EX_DLGMODALFRAME gives the dialog-style double border; the SWP flags make
            /// SetWindowPos keep size, position and z-order and only recalculate the frame.
            /// </summary>
            private const int WS_EX_DLGMODALFRAME = 0x0001;
            private const int SWP_NOSIZE = 0x0001;
            private const int SWP_NOMOVE = 0x0002;
            private const int SWP_NOZORDER = 0x0004;
            private const int SWP_FRAMECHANGED = 0x0020;
            private const uint WS_EX_TOOLWINDOW = 0x00000080;

            /// <summary>
            /// Reads the extended style, ORs in WS_EX_DLGMODALFRAME and writes it back, then calls
            /// SetWindowPos with SWP_FRAMECHANGED so the frame is redrawn with the new style. The
            /// zero coordinates and size are ignored because of the NOSIZE, NOMOVE and NOZORDER
            /// flags. The window's handle must already exist; before that, WindowInteropHelper
            /// returns IntPtr.Zero.
            /// </summary>
            public static void RefreshFrameStyle(System.Windows.Window window)
            {
                // get the window handle
                IntPtr wndHandle = new WindowInteropHelper(window).Handle;

                // read the current style
                int extendedStyle = GetWindowLong(wndHandle, GWL_EXSTYLE);

                // set the window to be a dialog box-style border
                SetWindowLong(wndHandle, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);

                // update the window - reread the style into the Managed world
                SetWindowPos(wndHandle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);
            }
        }
    }
}
