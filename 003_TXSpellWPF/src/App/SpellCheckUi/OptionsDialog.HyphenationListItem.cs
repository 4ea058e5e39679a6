namespace App.SpellCheckUi
{
	internal partial class OptionsDialog
	{
		private partial class HyphenationListItem
		{
			/// <summary>
			/// The language of the hyphenation list as it is shown in the hyphenation list combo box.
			/// </summary>
			private LanguageDetection.LocaleItem cultureItem;
		}
	}
}
