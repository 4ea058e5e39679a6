namespace LanguageDetection
{
    /// <summary>
    /// Script of a language or of a text scope.
    /// </summary>
    internal enum LanguageType
    {
        Latin = 0,
        Greek = 1,
        Cyrillic = 2,
        Armenian = 3,
        Hebrew = 4,
        Arabic = 5,
        Vietnamese = 6,

        /// <summary>
        /// No script of its own (digits, punctuation) or not known yet.
        /// </summary>
        Neutral = 7,
        Unknown = Neutral,
        Undefined = Neutral
    }
}
