/*
 * Exposes a running spell-check dialog's state to callers and lets them steer it. Read-only
 * properties return the pending word or text part, Close ends the dialog, and the SetNext
 * overloads change where checking continues. Every member reads or writes fields of the
 * SpellCheckDialog given to the constructor, so the manager keeps only two closing flags of its
 * own. In ObteZo mode the dialog walks IFormattedText objects through an accessor; otherwise it
 * walks IncorrectWord objects from the spell checker. Members used in the wrong mode throw
 * ArgumentException with a message loaded from resources.
 */
using System;
using System.Drawing;
using System.Collections;
using NorvoZo;
using NorvoZo.Proofing;
using System.Resources;

namespace NorvoZo.WPF.Proofing 
{
	/// <summary>
	/// Provides control over state management of the spell check dialog.
	/// </summary>
	public sealed class SpellCheckDialogStateManager
	{
		/// <summary>
		/// The dialog that every member reads and writes; it is never replaced after construction.
		/// </summary>
		private SpellCheckDialog m_scdDialog;
		/// <summary>
		/// While true, Close throws instead of closing.
		/// </summary>
		internal bool IsClosing = false;
		/// <summary>
		/// While true, Close only marks a forced close instead of closing the form again.
		/// </summary>
		internal bool IsCloseRequested = false;
		private ResourceManager m_rmManager;

		internal SpellCheckDialogStateManager (SpellCheckDialog spellCheckDialog)
		{
			m_scdDialog = spellCheckDialog;
			// Every exception message in this class is loaded by key from this manager.
			m_rmManager = new ResourceManager (typeof(TXSpell));
		}

		/// <summary>
		/// Gets the next incorrect word.
		/// </summary>
		public IncorrectWord NextIncorrectWord 
		{
			get 
			{
				// Only valid outside ObteZo mode; in ObteZo mode the pending position is held by
				// NextIFormattedText and NextMisspelledWord.
				if (!m_scdDialog.ObteZoMode)
					return m_scdDialog.m_incwNext;
				else
					throw new ArgumentException (m_rmManager.GetString ("ERR_PROPERTY_NOT_WITH_OBTEZO"));
			}
		}


		/// <summary>
		/// Gets the next IFormattedText object.
		/// </summary>
		public object NextIFormattedText 
		{
			get 
			{
				if (m_scdDialog.ObteZoMode)
					return m_scdDialog.m_otIFormattedText;
				else
					throw new ArgumentException (m_rmManager.GetString ("ERR_PROPERTY_ONLY_WITH_OBTEZO"));
			}
		}


		/// <summary>
		/// Gets the next misspelled word.
		/// </summary>
		public object NextMisspelledWord 
		{
			get 
			{
				if (m_scdDialog.ObteZoMode)
					return m_scdDialog.m_otMisspelledWord;
				else
					throw new ArgumentException (m_rmManager.GetString ("ERR_PROPERTY_ONLY_WITH_OBTEZO"));
			}
		}


		/// <summary>
		/// Closes the spell check dialog if it is open. This method can also be used to close spell checking while it's still in progress (e.g. in the IncorrectWordFound event).
		/// </summary>
		public void Close ()
		{
			// Close has three outcomes: during closing it throws, before any close request it
			// closes the form, and after a request it only sets m_bForceClose.
			if (!this.IsClosing) 
			{
				if (!this.IsCloseRequested)
					m_scdDialog.m_DialogForm.Close ();
				else
					m_scdDialog.m_bForceClose = true;
			}
			else
				throw new ArgumentException (m_rmManager.GetString ("ERR_CLOSE_ON_CLOSING_EVENT"));
		}

		/// <summary>
		/// Tests whether a text part and a caller's IFormattedText are the same object without
		/// comparing references. Both must report the same non-zero count of misspelled words. Then
		/// the text part's selection length is set to 0 and the other object's to 1; if the text
		/// part now shows a non-zero length, the two share one selection. For example, counts 3 and
		/// 3 pass, and if length 1 then appears on the text part, it returns true. On both paths
		/// the changed selection length is set back to 0.
		/// </summary>
		private bool IsObjectInIFormattedText (object a_otTextPart, object a_otIFormattedText) 
		{
			int intCount1 = m_scdDialog.m_ozaAccessor.GetMisspelledWords(a_otTextPart).Count;
			int intCount2 = m_scdDialog.m_ozaAccessor.GetMisspelledWords(a_otIFormattedText).Count;
			if(intCount1 > 0 && intCount2 > 0 && intCount1 == intCount2) 
			{
				object otTextPartSelection = m_scdDialog.m_ozaAccessor.GetSelection (a_otTextPart);
				m_scdDialog.m_ozaAccessor.SetSelectionLength (otTextPartSelection, 0);
				object otFormattedTextSelection = m_scdDialog.m_ozaAccessor.GetSelection (a_otIFormattedText);
				m_scdDialog.m_ozaAccessor.SetSelectionLength (otFormattedTextSelection, 1);

				// The selection is read again after the write to the other object, so the length
				// checked is the current one.
				otTextPartSelection = m_scdDialog.m_ozaAccessor.GetSelection (a_otTextPart);
				if (m_scdDialog.m_ozaAccessor.GetSelectionLength (otTextPartSelection) != 0) 
				{
					m_scdDialog.m_ozaAccessor.SetSelectionLength (otTextPartSelection, 0);
					return true;
				}
				m_scdDialog.m_ozaAccessor.SetSelectionLength (otFormattedTextSelection, 0);
			}
			return false;
		}


		/// <summary>
		/// Sets the next word, which will be checked and returned by the IncorrectWordFound event. The word has to be in the TextBox and can also be selected by the user.
		/// </summary>
		/// <param name="text">Text to be checked</param>
		public void SetNext (String text) 
		{
			// A null text throws NullReferenceException before the checker is touched.
			if (text != null) 
			{
				// Check runs with isDialogMode off, and the flag is set to true afterwards
				// whatever its earlier value was.
				m_scdDialog.m_spchecSpellChecker.isDialogMode = false;
				m_scdDialog.m_spchecSpellChecker.Check (text);
				m_scdDialog.m_spchecSpellChecker.isDialogMode = true;

				// UpdateGUI takes the word, if one is left; else the button's click ends the dialog
				m_scdDialog.GoToNextError (); 
				m_scdDialog.UpdateGUI();

			}
			else
				throw new NullReferenceException ();
		}


		/// <summary>
		/// Sets the next incorrect word.
		/// </summary>
		/// <param name="incorrectWord">The IncorrectWord object spell checking should continue with.</param>
		public void SetNext (IncorrectWord incorrectWord) 
		{
			if (!m_scdDialog.ObteZoMode) 
			{
				if (incorrectWord != null) 
				{
					// The word must be in the checker's current IncorrectWords; it then becomes
					// the value NextIncorrectWord returns.
					if (m_scdDialog.m_spchecSpellChecker.IncorrectWords.ContainsWord (incorrectWord))
						m_scdDialog.m_incwNext = incorrectWord;
					else
						throw new ArgumentException (m_rmManager.GetString ("ERR_INCORRECTWORD_NOT_FOUND"));
				}
				else
					throw new NullReferenceException ();
			}
			else
				throw new ArgumentException (m_rmManager.GetString ("ERR_METHOD_NOT_WITH_OBTEZO"));
		}


		/// <summary>
		/// Sets the next <c>IFormattedText</c> object.
		/// </summary>
		/// <param name="obteZo">An <c>IFormattedText</c> object that implements <c>NorvoZo.IObteZo</c>.</param>
		public void SetNext (object obteZo) 
		{
			if (obteZo != null) 
			{
				// This overload does not check the mode; SetObteZo switches the dialog to the
				// given object before the display is refreshed.
				m_scdDialog.SetObteZo (obteZo);
				m_scdDialog.UpdateGUI ();
			}
			else
				throw new NullReferenceException ();
		}


		/// <summary>
		/// Sets the next values.
		/// </summary>
		/// <param name="misspelledWord">A misspelled word to be selected.</param>
		/// <param name="iFormattedText">An <c>IFormattedText</c> object or ObteZo containing the misspelled word.</param>
		public void SetNext (object misspelledWord, object iFormattedText) 
		{
			if (m_scdDialog.ObteZoMode) 
			{
				if (iFormattedText != null && misspelledWord != null) 
				{
					// The runtime type must equal the accessor's misspelled-word type exactly, so
					// derived types are rejected.
					if (misspelledWord.GetType().Equals(m_scdDialog.m_ozaAccessor.misspelledWordType)) 
					{
						try 
						{
							// Used only as a probe: the result is discarded, and any exception is
							// rethrown as ArgumentException.
							m_scdDialog.m_ozaAccessor.GetMisspelledWords (iFormattedText);
						}
						catch 
						{
							throw new ArgumentException (m_rmManager.GetString ("ERR_PARAMETER_NOT_IFORMATTEDTEXT"));
						}
						// Becomes m_intTextPartIndex, which is 1 for the main text or else the
						// 1-based position of the matched object in m_iSourceList, since the index
						// is increased before each comparison.
						int index = 0;
						Type objType = iFormattedText.GetType();
						int intStart = -1;
						object insertionMode = null;
						Point location = new Point();
						Size size = new Size();
						Boolean isTextFrame = false;
						object headerFooterType = null;
						int sectionIndex = -1;
						bool isFound = false;
						// The main text is compared directly with the accessor's main text; text
						// frames and headers or footers are found by scanning the source list for
						// matching identifying properties.
						if(objType.Equals(m_scdDialog.m_ozaAccessor.mainTextType)) 
						{
							isFound = IsObjectInIFormattedText (m_scdDialog.m_ozaAccessor.GetMainText(m_scdDialog.m_iSourceList), iFormattedText);
							index = 1;
						}
						else
						{
							if(objType.Equals(m_scdDialog.m_ozaAccessor.textFrameType)) 
							{
								// A text frame is identified by its text position, its insertion
								// mode (only when the dialog has one), its location and its size,
								// and all of them must match before the selection test runs.
								intStart = m_scdDialog.m_ozaAccessor.GetTextPosition(iFormattedText);
								if(m_scdDialog.m_bHasInsertionMode)
									insertionMode = m_scdDialog.m_ozaAccessor.GetInsertionMode(iFormattedText);
								location = m_scdDialog.m_ozaAccessor.GetLocation(iFormattedText);
								size = m_scdDialog.m_ozaAccessor.GetSize(iFormattedText);
								isTextFrame = true;
							}
							else if(objType.Equals(m_scdDialog.m_ozaAccessor.headerFooterType)) 
							{
								// A header or footer is identified by its type, compared as a
								// string, together with its section index.
								headerFooterType = m_scdDialog.m_ozaAccessor.GetHeaderFooterType(iFormattedText);
								sectionIndex = m_scdDialog.m_ozaAccessor.GetSectionIndex(iFormattedText);
							}
							else
								throw new ArgumentException (m_rmManager.GetString ("ERR_UNKNOWN_IFORMATTEDTEXT"));

							foreach(object otCurrentObject in m_scdDialog.m_iSourceList) 
							{
								index ++;
								if(otCurrentObject.GetType().Equals(objType)) 
								{
									if(isTextFrame) 
									{
										// Without an insertion mode this comparison is skipped and
										// counts as equal.
										Boolean isInsertionModeEqual = !m_scdDialog.m_bHasInsertionMode || m_scdDialog.m_ozaAccessor.GetInsertionMode(otCurrentObject).ToString() == insertionMode.ToString();
										if(m_scdDialog.m_ozaAccessor.GetTextPosition(otCurrentObject) == intStart && isInsertionModeEqual) 
										{
											if(m_scdDialog.m_ozaAccessor.GetLocation(otCurrentObject).Equals(location)) 
											{
												if(m_scdDialog.m_ozaAccessor.GetSize(otCurrentObject).Equals(size)) 
												{
													isFound = IsObjectInIFormattedText(otCurrentObject, iFormattedText);
													if(isFound)
														break;
												}
											}
										}
									}
									else 
									{
										if(m_scdDialog.m_ozaAccessor.GetHeaderFooterType(otCurrentObject).ToString() == headerFooterType.ToString() && m_scdDialog.m_ozaAccessor.GetSectionIndex(otCurrentObject) == sectionIndex) 
										{
											isFound = IsObjectInIFormattedText(otCurrentObject,iFormattedText);
											if (isFound)
												break;
										}
									}
								}
							}
							// Set before the found check, so it stays true even when the method
							// then throws.
							m_scdDialog.m_bIsOtherTextPart = true;
						}
					
						if(!isFound)
							throw new ArgumentException (m_rmManager.GetString ("ERR_IFORMATTEDTEXT_NOT_FOUND"));

						// These fields are written before the misspelled-word check below, so a
						// failed check leaves them already changed.
						m_scdDialog.m_intTextPartIndex = index;
						m_scdDialog.m_otMisspelledWord = misspelledWord;
						m_scdDialog.m_otIFormattedText = iFormattedText;
						m_scdDialog.m_strTempMisspelledWord = m_scdDialog.m_ozaAccessor.GetMisspelledText (misspelledWord);
						m_scdDialog.m_intTempErrorPosition = m_scdDialog.m_ozaAccessor.GetMisspelledStart (misspelledWord);
						m_scdDialog.m_intTempErrorLength = m_scdDialog.m_ozaAccessor.GetMisspelledLength (misspelledWord);
					
						//Check for misspelled word
						int intIndex = m_scdDialog.m_ozaAccessor.GetMisspelledNumber(misspelledWord);
						ICollection collection = m_scdDialog.m_ozaAccessor.GetMisspelledWords(iFormattedText);
						// The word's number is used to look up the same slot in a fresh
						// collection, and the word found there must have the same text and start;
						// a number above Count throws, so number 4 with 3 words fails.
						if(intIndex <= collection.Count) 
						{
							object tempObject = m_scdDialog.m_ozaAccessor.GetWordAt(collection,intIndex);
							if(m_scdDialog.m_strTempMisspelledWord != m_scdDialog.m_ozaAccessor.GetMisspelledText(tempObject) || m_scdDialog.m_intTempErrorPosition != m_scdDialog.m_ozaAccessor.GetMisspelledStart(tempObject))
								throw new ArgumentException (m_rmManager.GetString ("ERR_MISSPELLEDWORD_NOT_FOUND"));
						}
						else
							throw new ArgumentException (m_rmManager.GetString ("ERR_MISSPELLEDWORD_NOT_FOUND"));
					}
					else
						throw new ArgumentException (m_rmManager.GetString ("ERR_PARAMETER_NOT_MISSPELLEDWORD"));
				}
				else
					throw new NullReferenceException ();
			}
			else
				throw new ArgumentException (m_rmManager.GetString ("ERR_CONNECT_OBTEZO"));
		}
		
	}
}
