/*
 * Keeps editing in the preview RichTextBox confined to the span of the current misspelled word.
 * ShowWordSelection sets that span (m_iStart, m_iLength) relative to the sentence start and paints
 * it bold in the Preview's incorrect-word color. The key and mouse handlers keep the caret inside
 * the span and suppress keys that could change text outside it. OnTextChanged adjusts m_iLength by
 * the change in text length, and OnKeyUp copies the span into the dialog's _suggText. Every
 * handler does nothing unless Preview.EditableValue is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorvoZo.Proofing;

namespace ProofingGrids
{
	internal class SpellCheckHighlighter
	{
		#region Constructors and Destructors

		internal SpellCheckHighlighter(NorvoZo.Proofing.Preview p_prevControl, RichTextBox p_textbox, SpellCheckDialog p_scDialog, SpellCheckDialogForm p_SpellCheckDialogForm)
		{
			m_prevControl = p_prevControl;
			m_textbox = p_textbox;
			m_scDialog = p_scDialog;
			m_SpellCheckDialogForm = p_SpellCheckDialogForm;

			// Syncs the ReadOnly state of the dialog form's preview box with the current Editable
			// setting before the handlers are attached.
			m_scDialog.Preview.ApplyEditable();

			// EventHandler

			m_textbox.TextChanged += new System.EventHandler(this.OnTextChanged);
			m_textbox.MouseUp += new MouseEventHandler(this.OnMouseUp);
			m_textbox.Enter += new System.EventHandler(this.OnEnter);
			m_textbox.KeyDown += new KeyEventHandler(this.OnKeyDown);
			m_textbox.KeyUp += new KeyEventHandler(this.OnKeyUp);
			m_textbox.Leave += new System.EventHandler(this.OnLeave);
		}

		#endregion // Constructors and Destructors
		#region eventHandlers

		internal void OnTextChanged(object sender, System.EventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				// Because edits are kept inside the span, any change in text length is counted
				// against the word: with length 3, text growing from 20 to 21 makes m_iLength 4.
				int iLengthChange = m_textbox.Text.Length - m_iRealTextLength;
				
				m_iRealTextLength = m_textbox.Text.Length;
	
				m_iLength += iLengthChange;
			}
		}

		internal void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				// Resets the baseline so the next TextChanged delta is measured from the current
				// text.
				m_iRealTextLength = m_textbox.Text.Length;

				if (m_textbox.SelectionStart > m_iStart + m_iLength)
				{
					m_textbox.SelectionStart = m_iStart + m_iLength;
				}

				if (m_textbox.SelectionStart < m_iStart)
				{
					m_textbox.SelectionStart = m_iStart;
				}
			}
		}

		internal void OnEnter(object sender, System.EventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				m_textbox.SelectionStart = m_iStart;
			}
		}

		internal void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				#region Safety

				// Suppressed keys are Backspace on an empty word or at the word start, any key
				// while text is selected, Delete, Ctrl+V, Ctrl+X, Ctrl+Z and Ctrl+Shift+Z.
				if (m_iLength == 0 && e.KeyData == Keys.Back 
					|| m_textbox.SelectionLength > 0 || (m_textbox.SelectionStart == m_iStart && e.KeyData == Keys.Back) ||
					e.KeyData == Keys.Delete || e.KeyData == (Keys.V | Keys.Control) ||
					e.KeyData == (Keys.Z | Keys.Control) || 
					e.KeyData == (Keys.Z | Keys.Shift | Keys.Control) ||
					e.KeyData == (Keys.X | Keys.Control))
				{
					e.SuppressKeyPress = true;
				}
				else
				{							
					// Typed characters take the formatting at the caret, so this makes inserted
					// text look like the incorrect word.
					if (m_textbox.SelectionColor != m_prevControl.IncorrectWordColor)
					{
						m_textbox.SelectionFont = new Font(m_textbox.Font, FontStyle.Bold);
						m_textbox.SelectionColor = m_prevControl.IncorrectWordColor;		
					}

					// UpdateIncorrectWord runs only for the first accepted key while
					// HasStartedEditing is false.
					if (!HasStartedEditing)
					{
						m_scDialog.UpdateIncorrectWord();

						HasStartedEditing = true;
					}

					e.SuppressKeyPress = false;
				}
					
				#endregion

				#region additional safety

				// don't want to type something besides the incorrect word:
					
				if (m_textbox.SelectionStart > m_iStart + m_iLength)
				{
					// The caret is clamped before the key is applied, so the character lands
					// inside the span.
					m_textbox.SelectionStart = m_iStart + m_iLength;
				}

				if (m_textbox.SelectionStart < m_iStart)
				{
					m_textbox.SelectionStart = m_iStart;
				}

				#endregion
			}
		}

		internal void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				#region additional safety

				// don't want to type something besides the incorrect word:
				if (m_textbox.SelectionStart > m_iStart + m_iLength)
				{
					m_textbox.SelectionStart = m_iStart + m_iLength;
				}
				else if (m_textbox.SelectionStart < m_iStart)
				{
					m_textbox.SelectionStart = m_iStart;
				}
				else
				{	// store off this value
					// The caret lies within the span, so the edited word is taken as the current
					// suggestion text.
					m_scDialog._suggText = m_textbox.Text.Substring(m_iStart, m_iLength);
				}

				#endregion
			}
		}

		internal void OnLeave(object sender, System.EventArgs e)
		{
			if (m_scDialog.Preview.EditableValue)
			{
				// Leaving the preview restores single selection in the suggestion list.
				m_SpellCheckDialogForm.m_suggestionList.SelectionMode = SelectionMode.One; 
			}
		}

		#endregion // eventHandlers
		#region Methods

		internal void ShowWordSelection(object oMisspelledWord, int iSentenceStart)
		{
			#region Write incorrect word
			// change current position
			
			if (oMisspelledWord != null)
			{
				m_textbox.Enabled = true;

				// Converts the absolute start to an offset in the preview text: a start of 57 with
				// a sentence start of 50 gives 7.
				m_iStart = m_scDialog.m_apiWrapper.GetMisspelledStart(oMisspelledWord) - iSentenceStart;
				m_iLength = m_scDialog.m_apiWrapper.GetMisspelledText(oMisspelledWord).Length;
				
				m_textbox.Select(m_iStart, m_iLength);
			}
			else
			{
				// m_iStart and m_iLength keep their previous values and are used by the formatting
				// below.
				m_textbox.Enabled = false; // no underlined text
			}

			// write the word to the preview control as the incorrect word

			m_textbox.SelectionFont = new Font(m_textbox.Font, FontStyle.Bold); // set bold when found
			// The formatting applies to the selected word before the selection collapses to a
			// caret at the word start.
			m_textbox.SelectionColor = m_prevControl.IncorrectWordColor;
			m_textbox.SelectionLength = 0; // deselect
			m_textbox.SelectionStart = m_iStart; // caret at matched position			
			m_textbox.ScrollToCaret(); // required if your selected text is off screen
			#endregion
		}

		/// <summary>
		/// Same as the overload above, but reads the start and length directly from the
		/// IncorrectWord.
		/// </summary>
		internal void ShowWordSelection(IncorrectWord iwWord, int iSentenceStart)
		{
			if (iwWord != null)
			{
				m_textbox.Enabled = true;
				m_iStart = iwWord.Start - iSentenceStart;
				m_iLength = iwWord.Length;
				
				m_textbox.Select(m_iStart, m_iLength);
			}
			else
			{
				m_textbox.Enabled = false;
			}

			m_textbox.SelectionFont = new Font(m_textbox.Font, FontStyle.Bold);
			m_textbox.SelectionColor = m_prevControl.IncorrectWordColor;
			m_textbox.SelectionLength = 0;
			m_textbox.SelectionStart = m_iStart;
			m_textbox.ScrollToCaret();
		}

		#endregion // Methods
		#region Fields

		/// <summary>
		/// The word's span in the preview text, in characters; m_iRealTextLength is the last text
		/// length seen.
		/// </summary>
		int m_iStart, m_iLength;
		internal bool HasStartedEditing;
		int	m_iRealTextLength;
	
		SpellCheckDialogForm m_SpellCheckDialogForm;
		RichTextBox m_textbox;
		SpellCheckDialog m_scDialog;
		NorvoZo.Proofing.Preview m_prevControl;

		#endregion // Fields
	}
}
