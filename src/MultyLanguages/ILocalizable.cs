namespace MultyLanguages
{
    /// <summary>
    /// Something that shows texts of the language system.
    /// </summary>
    public interface ILocalizable
    {
        void SetTexts(params LanguageItem[] langItem);
    }
}
