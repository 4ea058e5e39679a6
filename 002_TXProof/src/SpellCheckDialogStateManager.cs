using System;
using System.Collections;
using System.Resources;
using System.Drawing;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// The SpellCheckDialogStateManager is used for the advanced design.
	/// </summary>
	public sealed class SpellCheckDialogStateManager
	{
		#region Constructors and Destructors

		internal SpellCheckDialogStateManager(SpellCheckDialog spellCheckDialog)
		{
			_scDialog = spellCheckDialog;

			_ResourceMgr = new ResourceManager(typeof(TXSpell));
		}

		#endregion // Constructors and Destructors
		#region Properties

		/// <summary>
		/// Returns the next incorrect word. Only valid in an
		/// events from <see cref="NorvoZo.Proofing.SpellCheckDialog"/>
		/// without any ObteZo.
		/// </summary>
		public IncorrectWord NextIncorrectWord
		{
			get
			{
				// Throws ArgumentException when the dialog is attached to an ObteZo.
				if (!_scDialog._isObteZo)
				{
					return _scDialog._incorrectWord;
				}
				else
				{
					throw new ArgumentException(
						_ResourceMgr.GetString("ERR_PROPERTY_NOT_WITH_OBTEZO"));
				}
			}
		}

		/// <summary>
		/// Returns the next formatted text.
		/// Only valid in events from <see cref="NorvoZo.Proofing.SpellCheckDialog"/>
		/// with an associated ObteZo.
		/// <para>This property will return one
		/// of the following structures: <see cref="NorvoZo.TextRange"/>,
		/// <see cref="NorvoZo.Line"/> or <see cref="NorvoZo.Paragraph"/>.</para>
		/// </summary>
		public object NextIFormattedText
		{
			get
			{
				if (_scDialog._isObteZo)
				{
					return _scDialog._nextIFormattedText;
				}
				else
				{
					throw new ArgumentException(
						_ResourceMgr.GetString("ERR_PROPERTY_ONLY_WITH_OBTEZO"));
				}
			}
		}

		/// <summary>
		/// Returns the next struct which contains the
		/// misspelled word and its position. 
		/// Only valid in events from <see cref="NorvoZo.Proofing.SpellCheckDialog"/>
		/// with an associated ObteZo.
		/// <para>This property can return the following structures:
		/// <see cref="NorvoZo.TextRange"/>,	<see cref="NorvoZo.Character"/>
		/// or <see cref="NorvoZo.Line"/>.</para> 
		/// </summary>
		public object NextMisspelledWord
		{
			get
			{
				if (_scDialog._isObteZo)
				{
					return _scDialog._nextMisspelledWord;
				}
				else
				{
					throw new ArgumentException(
						_ResourceMgr.GetString("ERR_PROPERTY_ONLY_WITH_OBTEZO"));
				}
			}
		}

		#endregion // Properties
		#region Methods

		/// <summary>
		/// Instructs the spell checker to close the check. 
		/// <para>Note: This method can not be called within the <see cref="SpellCheckDialog.Closing"/>
		/// event or within a handler of one of the check events.</para>
		/// </summary>
		public void Close()
		{
			// Calling this from the Closing event throws. Inside another event the close is
			// deferred until the event returns; otherwise the form closes at once.
			if (!IsClosingEventRaised)
			{
				if (CloseRequested) // if in an event -- wait until event returns
				{
					_scDialog._closeOnEventReturn = true;
				}
				else // close immediately
				{
					_scDialog._dialogForm.Close();
				}
			}
			else
			{
				throw new ArgumentException(
					_ResourceMgr.GetString("ERR_CLOSE_ON_CLOSING_EVENT"));
			}
		}

		/// <summary>
		/// True only when both lists have the same nonzero count of misspelled words and are the
		/// same underlying text. Setting length 1 through o2 and reading it back through o1 shows
		/// shared selection state. Either way both selections end at length 0.
		/// </summary>
		private bool IsSameList(object o1, object o2)
		{
			int oneCount = _scDialog.m_apiWrapper.GetMisspelledWords(o1).Count;
			int twoCount = _scDialog.m_apiWrapper.GetMisspelledWords(o2).Count;

			if (oneCount > 0 && twoCount > 0 && oneCount == twoCount)
			{
				object oneSelection = _scDialog.m_apiWrapper.GetSelection(o1);
				_scDialog.m_apiWrapper.SetSelectionLength(oneSelection, 0);

				object twoSelection = _scDialog.m_apiWrapper.GetSelection(o2);
				_scDialog.m_apiWrapper.SetSelectionLength(twoSelection, 1);

				oneSelection = _scDialog.m_apiWrapper.GetSelection(o1);
				if (0 != _scDialog.m_apiWrapper.GetSelectionLength(oneSelection))
				{
					_scDialog.m_apiWrapper.SetSelectionLength(oneSelection, 0);
					return true;
				}
				_scDialog.m_apiWrapper.SetSelectionLength(twoSelection, 0);
			}

			return false;
		}

		/// <summary>
		/// Sets the next word which will be spell checked.
		/// </summary>
		/// <param name="text">The (correct) word to check.</param>
		public void SetNext(string text)
		{
			if (text != null)
			{
				// stop events
				_scDialog.m_spellChecker.isDialogActive = false;
				
				// fill incorrect words
				_scDialog.m_spellChecker.Check(text);
				
				// re-allow events
				_scDialog.m_spellChecker.isDialogActive = true;
				
				// prepare the dialog box
				_scDialog.FillData();
				_scDialog.UpdateButtons();

				// show the dialog
				_scDialog.ShowDialogForm();
			}
			else
			{
				throw new NullReferenceException();
			}
		}
		
		/// <summary>
		/// Sets the next incorrect word to spell check.
		/// This method can only be used when the dialog is not associated with a <see cref="NorvoZo.ObteZo"/>.
		/// </summary>
		/// <param name="incorrectWord">The next incorrect word to check.</param>
		public void SetNext(IncorrectWord incorrectWord)
		{
			if (!_scDialog._isObteZo)
			{
				if (incorrectWord != null)
				{
					// Only a word already in the checker's IncorrectWords is accepted.
					if (_scDialog.m_spellChecker.IncorrectWords.ContainsWord(incorrectWord))
					{
						_scDialog._incorrectWord = incorrectWord;
					}
					else
					{
						throw new ArgumentException(
							_ResourceMgr.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
					}
					
				}
				else
				{
					throw new NullReferenceException();			
				}
			}
			else
			{
				throw new ArgumentException(
					_ResourceMgr.GetString("ERR_METHOD_NOT_WITH_OBTEZO"));
			}			
		}

		/// <summary>
		/// Sets the control which will be spell checked.
		/// </summary>
		/// <param name="obteZo">ObteZo to be spell checked.</param>
		public void SetNext(object obteZo)
		{
			if (obteZo != null)
			{
				_scDialog.SpellCheck(obteZo); // link the ObteZo
				_scDialog.FillData_SpellCheck(); // fill the first misspelled word
			}
			else
			{
				throw new NullReferenceException();
			}
		}

		/// <summary>
		/// Sets the misspelled word and the formatted text which contains this word.
		/// </summary>
		/// <param name="misspelledWord">Misspelled word, as returned by 
		/// <see cref="NorvoZo.Proofed"/> event.
		/// This may be of the structure <see cref="NorvoZo.TextRange"/>,
		/// <see cref="NorvoZo.Character"/> or <see cref="NorvoZo.Line"/>.</param>
		/// <param name="iFormattedText">Next formatted text, as returned by
		/// <see cref="NorvoZo.Proofed"/> event. This must be of structure
		/// <see cref="NorvoZo.Character"/>, <see cref="NorvoZo.Paragraph"/> or
		/// <see cref="NorvoZo.Line"/>.
		/// </param>
		public void SetNext(object misspelledWord, object iFormattedText)
		{
			if (_scDialog._isObteZo)
			{
				if (iFormattedText != null && misspelledWord != null)
				{
					// The word must be exactly the wrapper's misspelled-word type; a derived type
					// is rejected.
					if (misspelledWord.GetType().Equals(_scDialog.m_apiWrapper.misspelledWordType)) // check the type
					{
						try
						{
							// check type of iFormattedText
							_scDialog.m_apiWrapper.GetMisspelledWords(iFormattedText); 
						}
						catch
						{
							throw new ArgumentException(
								_ResourceMgr.GetString("ERR_PARAMETER_NOT_IFORMATTEDTEXT"));
						}

						int index = 0;

						Type formattedTextType = iFormattedText.GetType();
						int begin = -1; 
						Point docPos = new Point();
						Size docSize = new Size();
						Object insertionMode = null, headerFooterType = null; 
						int sectionIndex = -1;
						bool found = false;
						bool exact = false;

						int misspelledNumber; 
						System.Collections.ICollection misspelledWords;

						if (formattedTextType.Equals(_scDialog.m_apiWrapper.mainTextType))
						{
							exact = IsSameList(_scDialog.m_apiWrapper.GetMainText(_scDialog._nextMisspelledCollection), iFormattedText);
							// The main text is counted as position 1.
							index = 1;
						}
						else
						{
							if (formattedTextType.Equals(_scDialog.m_apiWrapper.textFrameType))
							{
								begin = _scDialog.m_apiWrapper.GetTextPosition(iFormattedText);
								
								// insertionMode is read only when m_fCompareInsertionMode is set;
								// the comparison below reads it only then too, so the null default
								// is never converted to a string.
								if (_scDialog.m_fCompareInsertionMode)
								{
									insertionMode = _scDialog.m_apiWrapper.GetInsertionMode(iFormattedText);
								}
								
								docPos = _scDialog.m_apiWrapper.GetLocation(iFormattedText);
								docSize = _scDialog.m_apiWrapper.GetSize(iFormattedText);

								found = true;
							}
							else if (formattedTextType.Equals(_scDialog.m_apiWrapper.headerFooterType))
							{
								headerFooterType = _scDialog.m_apiWrapper.GetHeaderFooterType(iFormattedText);
								sectionIndex = _scDialog.m_apiWrapper.GetSectionIndex(iFormattedText);
							}
							else
							{
								throw new ArgumentException(
									 _ResourceMgr.GetString("ERR_UNKNOWN_IFORMATTEDTEXT"));
							}

							// find the position within collection
							foreach (object obj in _scDialog._nextMisspelledCollection)
							{
								index++;
							
								if (obj.GetType().Equals(formattedTextType)) // only check if TextRange or Character
								{
									if (found) // found (x/y)
									{
										bool sameInsertionMode = !_scDialog.m_fCompareInsertionMode ||
											_scDialog.m_apiWrapper.GetInsertionMode(obj).ToString() == insertionMode.ToString();

										// A text frame matches by text position, location and size
										// (and insertion mode if enabled); a header/footer matches
										// by its type and section index.
										if (_scDialog.m_apiWrapper.GetTextPosition(obj) == begin && sameInsertionMode
											&& _scDialog.m_apiWrapper.GetLocation(obj).Equals(docPos)
											&& _scDialog.m_apiWrapper.GetSize(obj).Equals(docSize))
										{
											exact = IsSameList(obj, iFormattedText);
											
											if (exact)
											{
												break;
											}
										}
									}
									else
									{
										if (_scDialog.m_apiWrapper.GetHeaderFooterType(obj).ToString() == headerFooterType.ToString() && 
											_scDialog.m_apiWrapper.GetSectionIndex(obj) == sectionIndex)
										{
											exact = IsSameList(obj, iFormattedText);

											if (exact)
											{
												break;
											}										
										}
									}
								}								
							}						

							_scDialog._lastMisspelledCollection = true;
						}

						if (!exact)
						{
							throw new ArgumentException(
								_ResourceMgr.GetString("ERR_IFORMATTEDTEXT_NOT_FOUND"));	
						}
						
						// ok values are accepted
						_scDialog._nextIFCollectionIndex = index;
						_scDialog._nextMisspelledWord = misspelledWord;
						_scDialog._nextIFormattedText = iFormattedText;
				
						// find misspelled word

						_scDialog.m_strMisspelledWordText = _scDialog.m_apiWrapper.GetMisspelledText(misspelledWord);
						_scDialog.m_iMisspelledWordPosition = _scDialog.m_apiWrapper.GetMisspelledStart(misspelledWord);
						_scDialog.m_iMisspelledWordLength = _scDialog.m_apiWrapper.GetMisspelledLength(misspelledWord);

						misspelledNumber = _scDialog.m_apiWrapper.GetMisspelledNumber(misspelledWord);

						misspelledWords = _scDialog.m_apiWrapper.GetMisspelledWords(iFormattedText);				

						// misspelledNumber must lie within the word list of iFormattedText, and
						// the word at that number must have the same text and start. Otherwise
						// ERR_MISSPELLEDWORD_NOT_FOUND is thrown.
						if (misspelledNumber <= misspelledWords.Count)
						{
							object wordAtNumber = _scDialog.m_apiWrapper.GetWordAt(misspelledWords, misspelledNumber);

							if (_scDialog.m_strMisspelledWordText != _scDialog.m_apiWrapper.GetMisspelledText(wordAtNumber) ||
								_scDialog.m_iMisspelledWordPosition != _scDialog.m_apiWrapper.GetMisspelledStart(wordAtNumber))
							{
								throw new ArgumentException(
									_ResourceMgr.GetString("ERR_MISSPELLEDWORD_NOT_FOUND"));
							}
						}
						else
						{
							throw new ArgumentException(
								_ResourceMgr.GetString("ERR_MISSPELLEDWORD_NOT_FOUND"));
						}

					}
					else
					{
						throw new ArgumentException(
							_ResourceMgr.GetString("ERR_PARAMETER_NOT_MISSPELLEDWORD"));
					}
				}

				else
				{
					throw new NullReferenceException();
				}
			}
			else
			{
				throw new ArgumentException(
					_ResourceMgr.GetString("ERR_CONNECT_OBTEZO"));
			}
		}

		#endregion // Methods
		private SpellCheckDialog _scDialog;

		/// <summary>
		/// Set only while SpellCheckDialogForm raises the Closing event.
		/// </summary>
		internal bool IsClosingEventRaised = false;
		internal bool CloseRequested = false;
		private ResourceManager _ResourceMgr;     
 	}
}
