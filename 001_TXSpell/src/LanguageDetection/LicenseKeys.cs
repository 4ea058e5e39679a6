/*
 * Holds two internal string constants, usable only within this assembly.
 */
using System.Resources;

namespace LanguageDetection
{
	internal class LicenseKeys
	{
		/// <summary>
		/// As consts, their values are compiled into every reading call site.
		/// </summary>
		internal const string TcSerialNumber = "TCSerialNoXXX";
		internal const string TsSerialNumber = "TSSerialNoXXX";
	}
}
