using System;
using System.Collections.Generic;
using System.Xml;

namespace MultyLanguages
{
    /// <summary>
    /// Texts of the localization file by id, read in the current language. The file lists its
    /// languages under Languages; each Item holds one text per language, in an element named after
    /// the language. The first language is the fallback for a text the current one lacks.
    /// </summary>
    public static class MultyLanguageSystem
    {
        public static string[] languages = new string[0];
        public static Dictionary<string, LanguageItem> all_language_items = new Dictionary<string, LanguageItem>();

        private static int _currentLanguageId;

        /// <summary>
        /// Replaces the languages and items with those of the xml and goes back to the first
        /// language.
        /// </summary>
        public static void LoadFromText(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);

            XmlNodeList languageNodes = document.DocumentElement.SelectNodes("Languages/Language");
            languages = new string[languageNodes.Count];
            for (int i = 0; i < languages.Length; i++)
            {
                languages[i] = languageNodes[i].Attributes["name"].Value;
            }

            all_language_items = new Dictionary<string, LanguageItem>();
            foreach (XmlNode itemNode in document.DocumentElement.SelectNodes("Item"))
            {
                string[] texts = new string[languages.Length];
                foreach (XmlNode textNode in itemNode.ChildNodes)
                {
                    int languageId = Array.IndexOf(languages, textNode.Name);
                    if (languageId >= 0)
                    {
                        texts[languageId] = textNode.InnerText;
                    }
                }
                all_language_items.Add(itemNode.Attributes["id"].Value, new LanguageItem(texts));
            }

            _currentLanguageId = 0;
        }

        /// <summary>
        /// An unknown name leaves the current language as it is.
        /// </summary>
        public static void SetLanguage(string name)
        {
            int languageId = Array.IndexOf(languages, name);
            if (languageId >= 0)
            {
                _currentLanguageId = languageId;
            }
        }

        public static int GetCurrentLanguageId()
        {
            return _currentLanguageId;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id the file does not hold.
        /// </summary>
        public static LanguageItem GetLanguageItem(string id)
        {
            return all_language_items[id];
        }
    }
}
