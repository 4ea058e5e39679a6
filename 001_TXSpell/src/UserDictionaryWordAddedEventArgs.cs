using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Provides data for the UserDictionary.WordAdded event.
	/// </summary>
	/// <remarks>
	/// Instances of UserDictionaryWordAddedEventArgs are returned from the UserDictionary.WordAdded event.
	/// </remarks>
	/// <example>
	/// <code>
	/// // c#
	/// void OnWordAdded(object sender, UserDictionaryWordAddedEventArgs e)
	/// {
	///     // Gets the word added to the user dictionary.
	///		string word = e.AddedWord;
	/// }
	/// </code>
	/// </example>
	public sealed class UserDictionaryWordAddedEventArgs : System.EventArgs
	{
        /// <summary>
        /// Both fields are set once in the constructor and never changed, so every handler reads
        /// identical values.
        /// </summary>
        private UserDictionary m_ud;
        private string m_strAddedWord;

        /// <summary>
        /// Internal, so only this assembly raises the event. Neither argument is checked, so a null
        /// or empty word is passed through as given.
        /// </summary>
        internal UserDictionaryWordAddedEventArgs(UserDictionary userDictionary, string addedWord)
        {
            m_ud = userDictionary;
            m_strAddedWord = addedWord;
        }

        /// <summary>
        /// Gets the UserDictionary the word was added to.
        /// </summary>
         public UserDictionary UserDictionary
        {
            get { return m_ud; }
        }

        /// <summary>
        /// Gets the word that was added.
        /// </summary>
        public string AddedWord
        {
            get { return m_strAddedWord; }
        }
					
	}
}
