/*
 * SortKey orders keys by Primary and breaks ties with Secondary. Text and IsTerminal do not affect
 * the order. For example, (2,5) sorts before (3,0), and (2,1) sorts before (2,5).
 */
using System;
using System.Reflection;

namespace LanguageDetection
{
	internal class SortKey : IComparable<SortKey>
	{
		internal int Primary;
		internal int Secondary;
		internal bool IsTerminal;
		internal string Text;

		internal SortKey(int primary, int secondary, string text)
		{
			this.Primary = primary;
			this.Secondary = secondary;
			this.Text = text;
		}

		[Obfuscation(Exclude = true)]
		public int CompareTo(SortKey other)
		{
			// order by the primary value, then by the secondary one
			int result = this.Primary.CompareTo(other.Primary);

			if (result == 0)
				return this.Secondary.CompareTo(other.Secondary);

			return result;
		}
	}
}
