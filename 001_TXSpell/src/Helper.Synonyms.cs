using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace NorvoZo.Proofing
{
	internal static partial class Helper
	{
		// *.dat MyThes files in the folder; none when the folder does not exist ("" = no synonym lists folder)
		internal static List<string> GetSynonymListNames(string sPath)
		{
			List<string> oList = new List<string>();
			// Directory.Exists returns false for "" and null, so neither throws.
			if (!Directory.Exists(sPath))
			{
				return oList;
			}

			DirectoryInfo oDirectoryInfo = new DirectoryInfo(sPath);
			// A three-letter extension pattern can also match longer extensions, so EndsWith
			// filters again, case-sensitively.
			FileInfo[] oFileInfo = oDirectoryInfo.GetFiles("*.dat", SearchOption.TopDirectoryOnly);

			foreach (FileInfo oFile in oFileInfo)
			{
				string sFileName = Path.GetFileName(oFile.Name);

				if (sFileName.EndsWith(".dat"))
				{
					oList.Add(sFileName);
				}
			}

			return oList;
		}

		internal static SynonymList GetDefaultSynonymList(SynonymListCollection synonymLists)
		{
			// The first list marked as default wins.
			foreach (SynonymList synonymList in synonymLists)
			{
				if (synonymList.IsSelectedAsDefault)
				{
					return synonymList;
				}
			}
			return null;
		}

		// the list of the culture (or, for a neutral culture, of its language); null if there is none
		internal static string GetLanguageSynonymList(List<string> synonymListNames, CultureInfo language)
		{
			// Returns the first match in the order GetFiles returned, which the file system
			// decides.
			foreach (string fileName in synonymListNames)
			{
				if (Helper.IsSynonymListLanguage(SynonymList.GetLanguage(fileName), language))
				{
					return fileName;
				}
			}
			return null;
		}

		// the list of the culture, else one of the same language; null if there is none
		internal static string GetNearestLanguageSynonymList(List<string> synonymListNames, CultureInfo language)
		{
			string fileName = Helper.GetLanguageSynonymList(synonymListNames, language);
			// The same-language fallback applies only to a non-null language.
			if (fileName == null && language != null)
			{
				foreach (string name in synonymListNames)
				{
					CultureInfo listLanguage = SynonymList.GetLanguage(name);
					if (listLanguage != null && listLanguage.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName)
					{
						return name;
					}
				}
			}
			return fileName;
		}

		// the held lists of the culture, then the lists of the culture in the synonym lists folder that are not held yet
		internal static List<SynonymList> GetLanguageSynonymnLists(TXSpell spell, SynonymListCollection synonymLists, CultureInfo language)
		{
			List<SynonymList> list = new List<SynonymList>();
			foreach (SynonymList synonymList in synonymLists)
			{
				if (Helper.IsSynonymListLanguage(synonymList.Language, language))
				{
					list.Add(synonymList);
				}
			}
			foreach (string fileName in Helper.GetSynonymListNames(spell.SynonymListsDirectoryFullPath))
			{
				// Files already held are not added twice. Lists for the others are created on
				// every call and are not stored in synonymLists.
				if (synonymLists.GetItem(fileName) == null && Helper.IsSynonymListLanguage(SynonymList.GetLanguage(fileName), language))
				{
					list.Add(new SynonymList(fileName));
				}
			}
			return list;
		}

		private static bool IsSynonymListLanguage(CultureInfo listLanguage, CultureInfo language)
		{
			// A de-DE list serves de-DE and its parent "de", but a "de" list does not serve de-DE.
			// A null language never matches.
			return listLanguage != null && (listLanguage.Equals(language) || listLanguage.Parent.Equals(language));
		}
	}
}
