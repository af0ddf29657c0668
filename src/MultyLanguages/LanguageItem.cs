namespace MultyLanguages
{
    /// <summary>
    /// One text of the localization file in all its languages. It reads as the text of the current
    /// language, or of the first language when the current one has none.
    /// </summary>
    public class LanguageItem
    {
        private string[] _texts;

        public LanguageItem(string[] texts)
        {
            _texts = texts;
        }

        public string text
        {
            get
            {
                return _texts[MultyLanguageSystem.GetCurrentLanguageId()] ?? _texts[0];
            }
        }

        public static implicit operator string(LanguageItem item)
        {
            return item == null ? null : item.text;
        }
    }
}
