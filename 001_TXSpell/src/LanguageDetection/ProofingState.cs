using System;

namespace LanguageDetection
{
	internal class ProofingState
	{
		internal bool[] Flags;

		internal bool IsEnabled;

		internal bool[] Options = new bool[7];

		internal string Text;

		public ProofingState()
		{
			this.Text = "";
		}
	}
}
