/*
 * Declares the delegate types for the proofing events, each taking the sender and its own
 * EventArgs subclass, and an internal ILicenseInfo interface that supplies license identifier
 * strings and maps a license key to a LicenseLevel.
 */
using System.Resources;
using System.Security;
using LanguageDetection;

namespace NorvoZo.Proofing
{
	/// <include file="../global.xml" path="NorvoZo.Proofing.MisspelledWordChangingHandler/DELEGATE/*" />
	public delegate void MisspelledWordChangingHandler(object sender, MisspelledWordChangingEventArgs e);

	/// <include file="../global.xml" path="NorvoZo.Proofing.IncorrectWordChangingHandler/DELEGATE/*" />
	public delegate void IncorrectWordChangingHandler(object sender, IncorrectWordChangingEventArgs e);

	/// <include file="../global.xml" path="NorvoZo.Proofing.UserDictionaryWordAddedHandler/DELEGATE/*" />
	public delegate void UserDictionaryWordAddedHandler(object sender, UserDictionaryWordAddedEventArgs e);

	/// <include file="../global.xml" path="NorvoZo.Proofing.UserDictionaryWordRemovedHandler/DELEGATE/*" />
	public delegate void UserDictionaryWordRemovedHandler(object sender, UserDictionaryWordRemovedEventArgs e);

	/// <include file="../global.xml" path="NorvoZo.Proofing.DictionaryAddedHandler/DELEGATE/*" />
	public delegate void DictionaryAddedHandler(object sender, DictionaryAddedEventArgs e);

	/// <include file="../global.xml" path="NorvoZo.Proofing.DictionaryRemovedHandler/DELEGATE/*" />
	public delegate void DictionaryRemovedHandler(object sender,
		DictionaryRemovedEventArgs e);

    internal interface ILicenseInfo
    {
        string GetLicGUID();
        string GetAltLicGUID();
        string GetTrialSearchString();
        /// <summary>
        /// Turns a key string into a LicenseLevel value; None, Unlicensed, Licensed, Full and
        /// Redist share values, so among them only None, Trial and Licensed can be told apart.
        /// </summary>
        LicenseLevel GetLicenseLevel(string strLicenseKey);
    }
}
