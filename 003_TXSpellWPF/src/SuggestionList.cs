namespace NorvoZo.WPF.Proofing
{
	public sealed class SuggestionList
	{
		/// <summary>
		/// These initial values must stay equal to the DefaultValue attributes below: 10 and true.
		/// </summary>
		internal int MaxSuggestionCount = 10;
		internal bool ShowNoSuggestionsItem = true;

		internal SuggestionList()
		{

		}

		/// <summary>
		/// Gets or sets the maximum number of suggestions displayed in the suggestion list.
		/// </summary>
		[System.ComponentModel.DefaultValue(10)]
		public int MaxSuggestions
		{
			get { return this.MaxSuggestionCount; }
			set { this.MaxSuggestionCount = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the "(no suggestions)" item is visible.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool IsNoSuggestionsItemEnabled
		{
			get { return this.ShowNoSuggestionsItem; }
			set { this.ShowNoSuggestionsItem = value; }
		}
	}
}
