namespace ConfigurationSoftware
{
    /// <summary>
    /// The languages offered in the language window.
    /// </summary>
    public enum LanguageOption
    {
        English,
        Chinese,
        French,
        Spanish
    }
}
