using System;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Provides data for the DictionaryRemoved event.
	/// </summary>
	/// <remarks>
    /// Instances of DictionaryRemovedEventArgs are returned from the DictionaryRemoved event.
	/// </remarks>
	/// <example>
	/// <code>
	/// // c#
	/// void OnDictionaryRemoved(object sender, DictionaryRemovedEventArgs e)
	/// {
	/// 	// Gets the removed dictionary
	///     Dictionary dictionary = e.Dictionary;
	/// }
	/// </code>
	/// </example>
	public sealed class DictionaryRemovedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only in the constructor and never reassigned afterward, so all handlers share it.
		/// </summary>
		private Dictionary m_dictionary;

        /// <summary>
        /// Only this assembly can construct these. The argument is stored without a null check.
        /// </summary>
        internal DictionaryRemovedEventArgs(Dictionary dictionary)
		{
			m_dictionary = dictionary;
		}

        /// <summary>
        /// Gets the dictionary that has been removed.
        /// </summary>
		public Dictionary Dictionary
		{
			get { return m_dictionary; }
		}
	}
}
