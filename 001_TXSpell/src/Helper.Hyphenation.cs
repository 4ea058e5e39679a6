using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace NorvoZo.Proofing
{
	internal static partial class Helper
	{
		/// <summary>Returns the file names of the hyphenation lists (hyph_*.dic) in a folder.</summary>
		internal static List<string> GetHyphernationListNames(string sPath)
		{
			List<string> oList = new List<string>();
			// An empty path or a missing folder gives an empty list, never null.
			if (sPath.Length == 0 || !Directory.Exists(sPath))
				return oList;

			DirectoryInfo oDirectoryInfo = new DirectoryInfo(sPath);
			// A three-letter extension pattern can also match longer extensions, and EndsWith is
			// case-sensitive, so both filters are needed.
			FileInfo[] oFileInfo = oDirectoryInfo.GetFiles("*.dic", SearchOption.TopDirectoryOnly);

			foreach (FileInfo oFile in oFileInfo)
			{
				string sFileName = Path.GetFileName(oFile.Name);

				if (sFileName.EndsWith(".dic") && sFileName.StartsWith("hyph_"))
				{
					oList.Add(sFileName);
				}
			}

			return oList;
		}

		/// <summary>Returns the file name of the hyphenation list for a culture:
		/// hyph_ll_CC.dic, else a list of the same culture, else one of the same language; null if none.</summary>
		internal static string GetLanguageHyphenationList(List<string> names, CultureInfo culture)
		{
			if (culture == null)
				return null;

			// For example, de-CH gives hyph_de_CH.dic.
			string strName = "hyph_" + culture.Name.Replace('-', '_') + ".dic";
			if (names.Contains(strName))
				return strName;

			string strNeutral = null;
			foreach (string strFile in names)
			{
				CultureInfo ciLanguage = HyphenationList.GetLanguage(strFile);
				if (ciLanguage == null)
					continue;
				// An exact culture match wins even over an earlier same-language file. Otherwise
				// the first same-language file is kept.
				if (ciLanguage.Name == culture.Name)
					return strFile;
				if (strNeutral == null && ciLanguage.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
					strNeutral = strFile;
			}

			return strNeutral;
		}

		/// <summary>Returns the hyphenation list for a culture: a loaded list of that culture,
		/// else the list from the hyphenation lists folder, else a loaded list of the same language; null if none.</summary>
		internal static HyphenationList GetLanguageHyphenationList(TXSpell spell, HyphenationListCollection lists, CultureInfo culture)
		{
			// culture must not be null: its Name is read for every list that has a language.
			HyphenationList neutralList = null;
			foreach (HyphenationList hyphenationList in lists)
			{
				if (hyphenationList.Language == null)
					continue;
				if (hyphenationList.Language.Name == culture.Name)
					return hyphenationList;
				if (neutralList == null && hyphenationList.Language.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
					neutralList = hyphenationList;
			}

			string fileName = GetLanguageHyphenationList(GetHyphernationListNames(spell.HyphenationListsDirectoryFullPath), culture);
			if (fileName != null)
				return lists.GetItem(fileName) ?? new HyphenationList(fileName);

			// A loaded list of the same language is used only when the folder holds no matching
			// file.
			return neutralList;
		}

		/// <summary>Returns the culture of the user interface.</summary>
		internal static CultureInfo GetCurrentUICulture()
		{
			return CultureInfo.CurrentUICulture;
		}
	}
}
