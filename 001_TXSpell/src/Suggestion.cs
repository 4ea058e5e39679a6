using System;

namespace NorvoZo.Proofing
{
	/// <summary>A spelling suggestion for a misspelled word, created by <see cref="TXSpell.CreateSuggestions(string)"/>.</summary>
	public class Suggestion
	{
		internal string text;

		internal int distance;

		internal Suggestion(string text, int distance)
		{
			this.text = text;
			this.distance = distance;
		}

		/// <summary>Gets the text of the suggestion.</summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		/// <summary>Orders the closer suggestion first; returns 0 for the same text.</summary>
		public int CompareTo(Suggestion suggestion)
		{
			if (this.text == suggestion.text)
			{
				return 0;
			}
			if (this.distance != suggestion.distance)
			{
				return this.distance.CompareTo(suggestion.distance);
			}
			// Equal distances fall back to ordinal order, so "Ab" sorts before "ab" in every
			// culture.
			return string.CompareOrdinal(this.text, suggestion.text);
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
