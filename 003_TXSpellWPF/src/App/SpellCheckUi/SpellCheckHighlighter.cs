/*
 * Confines editing in a rich text spelling view to one misspelled word and keeps that word
 * highlighted. HighlightWord or HighlightIncorrectWord sets the word's window as a start and a
 * length, measured from the first character of text. They then format the window bold in the
 * preview's incorrect-word colour and scroll the view. The view's event handlers then keep the
 * caret inside that window, swallow deletions, pastes, cuts and undo, and grow or shrink the
 * window as typing changes the text length. Every handler returns at once unless the dialog's
 * preview is editable, and each key release hands the window's current text back to the dialog.
 */
namespace App.SpellCheckUi
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using NorvoZo.Proofing;
    using NorvoZo.WPF.Proofing;

    internal class SpellCheckHighlighter
    {
        #region Private Variables
        /// <summary>
        /// Offset of the misspelled word from the first text character of the view and, below, its
        /// length; together they bound the only region the user may edit.
        /// </summary>
        Int32 m_nIgnoreStart = 0;
        Int32 m_nIgnoreLength = 0;
        /// <summary>
        /// Set on the first accepted keystroke, right after the dialog is told the view changed;
        /// nothing in this class sets it back to false.
        /// </summary>
        internal Boolean IsWordEdited = false;
        SpellCheckWindow m_SpellCheckWindow = null;
        SpellCheckDialog m_SpellCheckDlg = null;        
        /// <summary>
        /// Document text length recorded before an edit, so TextChanged can measure how many
        /// characters that edit added or removed.
        /// </summary>
        Int32 m_LastLength = 0;        
        RichTextBox m_SpellingView = null;
        Preview m_Preview = null;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Puts the dialog's preview into its read-only state and subscribes to the spelling view's
        /// events; the key and mouse handlers use the Preview events, so they run before the box
        /// itself acts on the input.
        /// </summary>
        internal SpellCheckHighlighter(
            Preview objPreview,
            RichTextBox objSpellingView,
            SpellCheckDialog objSpellCheckDlg,
            SpellCheckWindow objSpellCheckWindow)
        {
            this.m_Preview = objPreview;            
            m_SpellingView = objSpellingView;            
            m_SpellCheckDlg = objSpellCheckDlg;            
            m_SpellCheckWindow = objSpellCheckWindow;
            m_SpellCheckDlg.Preview.ApplyReadOnly();

            m_SpellingView.TextChanged         += new TextChangedEventHandler(txSpellingView_TextChanged);
            m_SpellingView.PreviewMouseUp      += new MouseButtonEventHandler(txSpellingView_MouseUp);
            m_SpellingView.GotFocus            += new RoutedEventHandler(txSpellingView_GotFocus);
            m_SpellingView.PreviewKeyDown      += new KeyEventHandler(txSpellingView_KeyDown);
            m_SpellingView.PreviewKeyUp        += new KeyEventHandler(txSpellingView_KeyUp);
            m_SpellingView.LostFocus           += new RoutedEventHandler(txSpellingView_LostFocus);
        }

        #endregion

        #region Event Handling        
        void txSpellingView_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_SpellCheckDlg.Preview.editable == false) return;

            TextRange docRange = 
                new TextRange(
                    m_SpellingView.Document.ContentStart,
                    m_SpellingView.Document.ContentEnd);

            // Example: the word spans 5 characters and m_LastLength was 40; typing one letter
            // makes the text 41 long, so nDiff is 1 and the window grows to 6. Deleting gives a
            // negative nDiff and shrinks the window.
            int nDiff = docRange.Text.Length - m_LastLength;
            m_LastLength  = docRange.Text.Length;

            this.m_nIgnoreLength += nDiff;
        }        

        void txSpellingView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (m_SpellCheckDlg.Preview.editable == false) return;

            TextRange docRange =
                new TextRange(
                    m_SpellingView.Document.ContentStart,
                    m_SpellingView.Document.ContentEnd);

            // Resetting the baseline here means the next TextChanged measures only the edit that
            // follows this click.
            this.m_LastLength = docRange.Text.Length;

            TextPointer start = m_SpellingView.CaretPosition;
            TextPointer ignoreStart =
                docRange.Start.GetInsertionPosition(LogicalDirection.Forward).GetPositionAtOffset(this.m_nIgnoreStart);

            // The window end is found by stepping back from the document end past every character
            // after the window; with 30 characters of text, start 4 and length 5, that is 21 steps
            // back.
            TextPointer ignoreEnd =
                docRange.End.GetPositionAtOffset(-(docRange.Text.Length -
                    (this.m_nIgnoreStart + this.m_nIgnoreLength)), LogicalDirection.Backward);            

            // A click at or before the window start, or at or after its end, is snapped back to
            // that edge, so the caret stays within the word.
            if (start.CompareTo(ignoreStart) <= 0)
            {
                m_SpellingView.CaretPosition = ignoreStart;
            }

            if (start.CompareTo(ignoreEnd) >= 0)
            {
                m_SpellingView.CaretPosition = ignoreEnd;
            }
        }

        void txSpellingView_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab passes through untouched, so focus can still move out of the view.
            if (m_SpellCheckDlg.Preview.editable == false || e.Key == Key.Tab) return;

            // Offset is counted from ContentStart and compared with m_nIgnoreStart to detect
            // Backspace at the word's first character.
            Int32 nCaretOffset =
                m_SpellingView.Document.ContentStart.GetOffsetToPosition(m_SpellingView.Selection.Start);

            ModifierKeys modifiers = e.KeyboardDevice.Modifiers;

            // Swallowed: Backspace when the window is empty or the caret is at its start, any key
            // while text is selected, Delete, and Ctrl+V, Ctrl+X, Ctrl+Z and Ctrl+Shift+Z; each of
            // these could change text outside the window.
            if ((this.m_nIgnoreLength == 0 && e.Key == Key.Back) ||
                m_SpellingView.Selection.Text.Length > 0 ||
                (nCaretOffset == this.m_nIgnoreStart && e.Key == Key.Back) ||
                e.Key == Key.Delete ||
                (e.Key == Key.V && modifiers == ModifierKeys.Control) ||
                (e.Key == Key.Z && modifiers == ModifierKeys.Control) ||
                (e.Key == Key.Z && modifiers == (ModifierKeys.Control | ModifierKeys.Shift)) ||
                (e.Key == Key.X && modifiers == ModifierKeys.Control))
            {
                e.Handled = true;
            }
            else
            {
                // Skips element start symbols until the pointer faces the first character, the
                // point all window offsets are measured from.
                TextPointer tpStart = m_SpellingView.Document.ContentStart;

                while (tpStart.GetPointerContext(LogicalDirection.Forward) !=
                       TextPointerContext.Text)
                {
                    tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);
                }

                TextPointer tpIgnoreEnd =
                    tpStart.GetPositionAtOffset(
                        this.m_nIgnoreStart + this.m_nIgnoreLength);

                TextRange trInsert =
                    new TextRange(tpIgnoreEnd, tpIgnoreEnd);

                // Applies bold and the incorrect-word colour at the window end before the key's
                // character is inserted there, so text typed at the end carries the same
                // formatting as the word.
                Brush brush = new SolidColorBrush(this.m_Preview.IncorrectWordColor);
                SolidColorBrush currentBrush =
                    (SolidColorBrush)trInsert.GetPropertyValue(TextElement.ForegroundProperty);

                if (!Object.ReferenceEquals(currentBrush, brush))
                {
                    trInsert.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                    trInsert.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
                }

                // The dialog hears about the edit only once, on the first accepted key.
                if (!this.IsWordEdited)
                {
                    m_SpellCheckDlg.OnSpellingViewChanged();
                    this.IsWordEdited = true;
                }

                e.Handled = false;
            }

            // Runs for swallowed and accepted keys alike: it records the pre-edit length for
            // TextChanged and snaps the caret back inside the window.
            TextRange docRange =
                new TextRange(
                    m_SpellingView.Document.ContentStart,
                    m_SpellingView.Document.ContentEnd);

            this.m_LastLength = docRange.Text.Length;

            TextPointer start = m_SpellingView.CaretPosition;
            TextPointer ignoreStart =
                docRange.Start.GetInsertionPosition(LogicalDirection.Forward).GetPositionAtOffset(this.m_nIgnoreStart);

            TextPointer ignoreEnd =
                docRange.End.GetPositionAtOffset(-(docRange.Text.Length -
                    (this.m_nIgnoreStart + this.m_nIgnoreLength)), LogicalDirection.Backward);

            if (start.CompareTo(ignoreStart) <= 0)
            {
                m_SpellingView.CaretPosition = ignoreStart;
            }

            if (start.CompareTo(ignoreEnd) >= 0)
            {
                m_SpellingView.CaretPosition = ignoreEnd;
            }
        }

        void txSpellingView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (m_SpellCheckDlg.Preview.editable == false) return;
         
            // Whenever the view gains focus, the caret lands at the start of the word.
            TextPointer tpStart = m_SpellingView.Document.ContentStart;

            while (tpStart.GetPointerContext(LogicalDirection.Forward) !=
                TextPointerContext.Text)
            {
                tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);
            }

            TextPointer tpIgnoreStart =
                tpStart.GetPositionAtOffset(this.m_nIgnoreStart);

            m_SpellingView.CaretPosition = tpIgnoreStart;
        }

        void txSpellingView_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_SpellCheckDlg.Preview.editable == false) return;

            TextRange docRange =
                new TextRange(
                    m_SpellingView.Document.ContentStart,
                    m_SpellingView.Document.ContentEnd);

            TextPointer start = m_SpellingView.CaretPosition;
            TextPointer ignoreStart =
                docRange.Start.GetInsertionPosition(LogicalDirection.Forward).GetPositionAtOffset(this.m_nIgnoreStart);

            TextPointer ignoreEnd =
                docRange.End.GetPositionAtOffset(-(docRange.Text.Length -
                    (this.m_nIgnoreStart + this.m_nIgnoreLength)), LogicalDirection.Backward);

            // The window's text is stored before the caret check, so it is recorded even when the
            // caret is snapped and the method returns early.
            TextRange range =
                new TextRange(ignoreStart, ignoreEnd);

            m_SpellCheckDlg.m_SpellingView_LastValidSelectedText = range.Text;

            if (start.CompareTo(ignoreStart) <= 0)
            {                
                m_SpellingView.CaretPosition = ignoreStart;
                return;
            }

            if (start.CompareTo(ignoreEnd) >= 0)
            {
                m_SpellingView.CaretPosition = ignoreEnd;
                return;
            }

            m_SpellCheckDlg.m_SpellingView_LastValidSelectedText = range.Text;
        }

        private void txSpellingView_LostFocus(object sender, RoutedEventArgs e)
        {
            if (m_SpellCheckDlg.Preview.editable == false) return;

            // Leaving the view puts the suggestions list back into single selection.
            m_SpellCheckWindow.suggestionsListBox.SelectionMode = SelectionMode.Single;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Null means there is no word to show, and the view is disabled instead.
        /// </summary>
        internal void HighlightWord(Object objIncorrectWord, Int32 nOffset)
        {
            if(objIncorrectWord != null)
            {
                m_SpellingView.IsEnabled = true;                

                // The accessor's start is shifted back by nOffset; a word reported at 120 with
                // nOffset 100 gets window start 20.
                this.m_nIgnoreStart = 
                    m_SpellCheckDlg.m_ozaAccessor.
                        GetMisspelledStart(objIncorrectWord) - nOffset;

                this.m_nIgnoreLength =
                    m_SpellCheckDlg.m_ozaAccessor.
                        GetMisspelledLength(objIncorrectWord);

                TextPointer tpStart = m_SpellingView.Document.ContentStart;

                while (tpStart.GetPointerContext(LogicalDirection.Forward) !=
                       TextPointerContext.Text)
                {
                    tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);                    
                }

                TextPointer tpIgnoreStart =
                    tpStart.GetPositionAtOffset(this.m_nIgnoreStart);

                TextPointer tpIgnoreEnd =
                    tpStart.GetPositionAtOffset(
                        this.m_nIgnoreStart + this.m_nIgnoreLength);

                TextRange trNewSelection =
                    new TextRange(tpIgnoreStart, tpIgnoreEnd);

                Brush brush = new SolidColorBrush(this.m_Preview.IncorrectWordColor);

                trNewSelection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                trNewSelection.ApplyPropertyValue(TextElement.ForegroundProperty, brush);

                // Scrolls up from the current offset by half of the view's visible height.
                double dScrollVerticalOffset = this.m_SpellingView.VerticalOffset;
                this.m_SpellingView.ScrollToVerticalOffset(dScrollVerticalOffset - (this.m_SpellingView.ActualHeight / 2));
                return;                
            }

            m_SpellingView.IsEnabled = false;
        }

        /// <summary>
        /// Same steps as HighlightWord, but the start and length come straight from the
        /// IncorrectWord rather than through the dialog's accessor.
        /// </summary>
        internal void HighlightIncorrectWord(IncorrectWord incWord, Int32 nOffset)
        {
            if (incWord != null)
            {
                m_SpellingView.IsEnabled = true;

                this.m_nIgnoreStart =
                    incWord.Start - nOffset;

                this.m_nIgnoreLength =
                    incWord.Length;

                TextPointer tpStart = m_SpellingView.Document.ContentStart;

                while (tpStart.GetPointerContext(LogicalDirection.Forward) !=
                       TextPointerContext.Text)
                {
                    tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);
                }

                TextPointer tpIgnoreStart =
                    tpStart.GetPositionAtOffset(this.m_nIgnoreStart);

                TextPointer tpIgnoreEnd =
                    tpStart.GetPositionAtOffset(
                        this.m_nIgnoreStart + this.m_nIgnoreLength);

                TextRange trNewSelection =
                    new TextRange(tpIgnoreStart, tpIgnoreEnd);

                Brush brush = new SolidColorBrush(this.m_Preview.IncorrectWordColor);

                trNewSelection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                trNewSelection.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
                
                double dScrollVerticalOffset = this.m_SpellingView.VerticalOffset;
                this.m_SpellingView.ScrollToVerticalOffset(dScrollVerticalOffset - (this.m_SpellingView.ActualHeight / 2));
                return;
            }

            m_SpellingView.IsEnabled = false;
        }
        #endregion
    }
}
