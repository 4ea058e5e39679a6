using System;
using System.ComponentModel;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the list in which suggestions are shown.
	/// </summary>
	public sealed class SuggestionList
	{
		#region Constructors and Destructors
		
		internal SuggestionList()
		{
			
		}

		#endregion // Constructors and Destructors
		#region Properties

		/// <summary>
		/// Gets or sets the maximum number of words to suggest.
		/// </summary>
		[DefaultValue(10)]
		public int MaxSuggestions
		{
			get
			{
				return MaxSuggestionValue;
			}
			set
			{
				// There is no range check, so zero or negative counts are stored as given.
				MaxSuggestionValue = value;
			}
		}

		/// <summary>
		/// Gets or sets a value specifying whether an item indicating no suggestions is added to the suggestion list.
		/// </summary>
		[DefaultValue(true)]
		public Boolean IsNoSuggestionsItemEnabled
		{
			get
			{
				return NoSuggestionsItemEnabled;
			}
			set
			{
				NoSuggestionsItemEnabled = value;
			}
		}

		#endregion // Properties

		/// <summary>
		/// These initial values must match the DefaultValue attributes above, because those
		/// attributes do not set them.
		/// </summary>
		internal int MaxSuggestionValue = 10;
		internal Boolean NoSuggestionsItemEnabled = true;
	}
}
