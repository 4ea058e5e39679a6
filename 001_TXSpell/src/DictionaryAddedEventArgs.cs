using System;

namespace NorvoZo.Proofing
{
    /// <summary>
    /// Provides data for the DictionaryAdded event.
    /// </summary>
    /// <remarks>
    /// Instances of DictionaryAddedEventArgs are returned from the DictionaryAdded event.
    /// </remarks>
    /// <example>
    /// <code>
    /// // c#
    /// void OnDictionaryAdded(object sender, DictionaryAddedEventArgs e)
    /// {
    /// 	// Gets the added dictionary
    ///     Dictionary dictionary = e.Dictionary;
    /// }
    /// </code>
    /// </example>
    public sealed class DictionaryAddedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only in the constructor and never reassigned, so every handler sees the same
		/// instance.
		/// </summary>
		private Dictionary m_dictionary;

		/// <summary>
		/// Internal, so only this assembly can raise the event. A null dictionary is stored
		/// unchecked.
		/// </summary>
		internal DictionaryAddedEventArgs(Dictionary dictionary)
		{
			m_dictionary = dictionary;
		}

        /// <summary>
        /// Gets the dictionary that has been added.
        /// </summary>
        public Dictionary Dictionary
		{
			get { return m_dictionary; }
		}
	}
}
