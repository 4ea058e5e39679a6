using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Provides data for the UserDictionary.WordRemoved event.
	/// </summary>
	/// <remarks>
	/// Instances of UserDictionaryWordRemovedEventArgs are returned from the UserDictionary.WordRemoved event.
	/// </remarks>
	/// <example>
	/// <code>
	/// // c#
	/// void OnWordRemoved(object sender, UserDictionaryWordRemovedEventArgs e)
	/// {
	///     // Gets the word removed from the user dictionary.
	///		string word = e.RemovedWord;
	/// }
	/// </code>
	/// </example>
	public sealed class UserDictionaryWordRemovedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Both fields are written once here and never changed, so handlers see identical values.
		/// </summary>
		private UserDictionary m_ud;
		private string m_strRemovedWord;

		/// <summary>
		/// Only this assembly can construct these. A null dictionary or a null or empty word is
		/// stored unchecked.
		/// </summary>
		internal UserDictionaryWordRemovedEventArgs(UserDictionary userDictionary, string removedWord)
		{
			m_ud = userDictionary;
			m_strRemovedWord = removedWord;
		}

		/// <summary>
		/// Gets the UserDictionary the word was removed from.
		/// </summary>
		 public UserDictionary UserDictionary
		{
			get { return m_ud; }
		}

		/// <summary>
		/// Gets the word that was removed.
		/// </summary>
		public string RemovedWord
		{
			get { return m_strRemovedWord; }
		}
					
	}
}
