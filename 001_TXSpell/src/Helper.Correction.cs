using System;
using System.Collections.Generic;
using System.Globalization;
using LanguageDetection;

namespace NorvoZo.Proofing
{
	internal static partial class Helper
	{
		/// <summary>
		/// Checks a word again, in the language of the misspelled ObteZo word (ObteZo 20 and later), otherwise in all languages.
		/// </summary>
		internal static bool IsCorrectWord(TXSpell p_txSpell, IncorrectWord p_icwWord, ObteZoAccessor p_ozaAccessor,
			DictionaryCollection p_dcDictionaries, object p_oMisspelledWord)
		{
			// With no misspelled ObteZo word, the language is null and every enabled dictionary
			// takes part.
			CultureInfo ciLanguage = (p_oMisspelledWord != null) ? p_ozaAccessor.GetCulture(p_oMisspelledWord) : null;
			return IsCorrectWord(p_txSpell, p_icwWord, p_dcDictionaries, ciLanguage);
		}

		/// <summary>
		/// Checks a word again with the spell checking dictionaries of a language (null: of all languages).
		/// </summary>
		internal static bool IsCorrectWord(TXSpell p_txSpell, IncorrectWord p_icwWord, DictionaryCollection p_dcDictionaries, CultureInfo p_ciLanguage)
		{
			List<Dictionary> lstDictionaries = new List<Dictionary>();
			// Only dictionaries with spell checking enabled are used, in their collection order.
			foreach (Dictionary dict in p_dcDictionaries)
			{
				if (dict.IsSpellCheckingEnabled && IsCorrectionLanguage(dict.Language, p_ciLanguage))
				{
					lstDictionaries.Add(dict);
				}
			}
			return p_txSpell.spellChecker.IsCorrect(p_icwWord, lstDictionaries);
		}

		/// <summary>
		/// Gets the language of the word to correct: the word's own language in text mode and with ObteZo 20 and later.
		/// </summary>
		internal static CultureInfo GetBadWordLanguage(SpellingCorrectionUIProvider.StateManager p_smState)
		{
			// In ObteZo mode, text kinds below 20, or no current position, give null, so all
			// languages are searched.
			if (p_smState.CurrentPosition != null && (!p_smState.ObteZoMode || p_smState.TextKind >= 20))
			{
				return p_smState.CurrentPosition.Language;
			}
			return null;
		}

		/// <summary>
		/// Gets the editable user dictionaries of a language (null: of all languages).
		/// </summary>
		internal static IEnumerable<UserDictionary> GetLanguageEditableUserDictionaries(DictionaryCollection p_dcDictionaries, CultureInfo p_ciLanguage)
		{
			List<UserDictionary> lstUserDictionaries = new List<UserDictionary>();
			foreach (Dictionary dict in p_dcDictionaries)
			{
				UserDictionary ud = dict as UserDictionary;
				if (ud != null && ud.IsEditable && IsCorrectionLanguage(ud.Language, p_ciLanguage))
				{
					lstUserDictionaries.Add(ud);
				}
			}
			return lstUserDictionaries;
		}

		/// <summary>
		/// Checks whether a dictionary belongs to the dictionaries of TX Spell.
		/// </summary>
		internal static bool ContainsDictionary(TXSpell p_txSpell, Dictionary p_dicDictionary)
		{
			// Compares by reference; Dictionary defines no equality operator.
			foreach (Dictionary dict in p_txSpell.Dictionaries)
			{
				if (dict == p_dicDictionary)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks whether suggestions can be created out of a dictionary.
		/// </summary>
		internal static bool IsSuggestionDictionary(Dictionary p_dicDictionary, int p_iTextKind)
		{
			return p_dicDictionary.IsGetSuggestionsEnabled;
		}

		/// <summary>
		/// Checks whether a text part of the ObteZo is the one described by an element info (ObteZo hands out new text part objects).
		/// </summary>
		internal static bool IFormattedTextComparison(DocumentElementInfo p_deiInfo, object p_oElement, ObteZoAccessor p_ozaAccessor)
		{
			// Two nulls count as the same element; a single null counts as different.
			if (p_deiInfo == null || p_oElement == null)
			{
				return p_deiInfo == null && p_oElement == null;
			}
			// The element is described afresh so the two descriptions can be compared field by
			// field. Reference equality fails because ObteZo hands out new objects.
			DocumentElementInfo deiOther = new DocumentElementInfo(p_oElement, p_ozaAccessor);
			return p_deiInfo.ElementTypeName == deiOther.ElementTypeName &&
				object.Equals(p_deiInfo.HeaderFooterText, deiOther.HeaderFooterText) &&
				p_deiInfo.HeaderFooterIndex == deiOther.HeaderFooterIndex &&
				object.Equals(p_deiInfo.HeaderText, deiOther.HeaderText) &&
				p_deiInfo.Position == deiOther.Position &&
				object.Equals(p_deiInfo.Formatting, deiOther.Formatting) &&
				object.Equals(p_deiInfo.ExtraData, deiOther.ExtraData);
		}

		/// <summary>
		/// Checks whether a type is the ObteZo control and gets the major version of its assembly.
		/// </summary>
		internal static bool IsCorrectObteZoType(Type p_tType, out int p_iVersion)
		{
			// Matched by full type name, not type identity, so the control from any assembly
			// version qualifies and that version is reported.
			if (p_tType.FullName == "NorvoZo.ObteZo")
			{
				p_iVersion = p_tType.Assembly.GetName().Version.Major;
				return true;
			}
			p_iVersion = 0;
			return false;
		}

		/// <summary>
		/// Compares two arrays element by element; null equals only null.
		/// </summary>
		internal static bool SequenceEquals<T>(T[] p_rFirst, T[] p_rSecond)
		{
			if (p_rFirst == null || p_rSecond == null)
			{
				return p_rFirst == p_rSecond;
			}
			if (p_rFirst.Length != p_rSecond.Length)
			{
				return false;
			}
			for (int i = 0; i < p_rFirst.Length; i++)
			{
				// EqualityComparer<T>.Default uses IEquatable<T> when T implements it, which
				// avoids boxing value types.
				if (!EqualityComparer<T>.Default.Equals(p_rFirst[i], p_rSecond[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks whether a dictionary language serves a language: no language on either side, the same culture or the same neutral language.
		/// </summary>
		private static bool IsCorrectionLanguage(CultureInfo p_ciDictionaryLanguage, CultureInfo p_ciLanguage)
		{
			// An empty IETF tag (the invariant culture) also matches everything. For example,
			// de-AT matches a de-DE dictionary because both are "de".
			return p_ciLanguage == null || p_ciLanguage.IetfLanguageTag.Length == 0 || p_ciDictionaryLanguage == null ||
				p_ciDictionaryLanguage.TwoLetterISOLanguageName == p_ciLanguage.TwoLetterISOLanguageName;
		}
	}
}
