/*
 * Plain data holder: text starting empty, an enabled flag, an unassigned flags array and seven
 * options.
 */
using System;

namespace LanguageDetection
{
	internal class ConditionsPair
	{
		internal bool[] Flags;

		internal bool IsEnabled;

		internal bool[] Options = new bool[7];

		internal string Text;

		public ConditionsPair()
		{
			this.Text = "";
		}
	}
}
