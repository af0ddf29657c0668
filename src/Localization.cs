/*
 * Loads the localization text, chooses a language index and keeps a font table, all reached
 * through a static instance. Awake loads the language data and, on first start, maps the system
 * language to a stored index. It then applies the stored index, builds the font lookup from the
 * serialized origin and fallback fonts, fills the property dictionary with texts and marks itself
 * initialized. The static setters step or jump the language, store the index in PlayerPrefs, raise
 * OnChangeLanuage with the old and new names and rebuild the properties. GetFont picks a
 * per-language font for the current index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MultyLanguages;
[ExecuteInEditMode]
public class Localization : MonoBehaviour, IGettableProperties {
    public static Localization localization;
    

    /// <summary>
    /// Index into MultyLanguageSystem.languages, also stored under the "language" PlayerPrefs key.
    /// </summary>
    int current_language = 0;

    /// <summary>
    /// Serialized pairing of a base font with its per-language replacements.
    /// </summary>
    [Serializable]
    class LanguageFont
    {
        [Serializable]
        public class FallBackFont
        {
            public string lang;
            public Font font;
        }
        [SerializeField]
        private Font _originFont;
        [SerializeField]
        private FallBackFont[] _fallbackFonts;

        public Font originFont
        {
            get
            {
                return _originFont;
            }
        }

        public FallBackFont[] fallbackFonts
        {
            get
            {
                return _fallbackFonts;
            }
        }
    }

    [SerializeField]
    private LanguageFont[] languageFonts;

    Dictionary<string, object> properties = new Dictionary<string, object>();
    /// <summary>
    /// Keyed by the origin font name, and by "name_lang" for each fallback.
    /// </summary>
    Dictionary<string, Font> fonts = new Dictionary<string, Font>();

    
    private bool _isInitialized = false;
    /// <summary>
    /// False until Awake has finished on the current instance, and false when there is no instance.
    /// </summary>
    public static bool isInitialized
    {
        get
        {
            if (localization == null) return false;
            return localization._isInitialized;
        }
    }

    public static UAction<string,string> OnChangeLanuage = delegate { };
    public static UAction OnInitialized = delegate { };

	void Awake () 
    {
        localization = this;
        MultyLanguages.MultyLanguageSystem.LoadFromText(Resources.Load<TextAsset>("XMLDocs/Localization/Localization").text);
        // Only the first start takes the language from the system setting; later starts keep the
        // stored choice. Languages not listed map to index 0.
        if (World.isFirstStart)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.German: PlayerPrefs.SetInt("language", 1); break;
                case SystemLanguage.Belarusian: PlayerPrefs.SetInt("language", 2); break;
                case SystemLanguage.Russian: PlayerPrefs.SetInt("language", 2); break;
                case SystemLanguage.Ukrainian: PlayerPrefs.SetInt("language", 3); break;
                case SystemLanguage.Spanish: PlayerPrefs.SetInt("language", 4); break;
                case SystemLanguage.Korean: PlayerPrefs.SetInt("language", 5); break;
                case SystemLanguage.Chinese: PlayerPrefs.SetInt("language", 6); break;
                case SystemLanguage.ChineseSimplified: PlayerPrefs.SetInt("language", 6); break;
                case SystemLanguage.ChineseTraditional: PlayerPrefs.SetInt("language", 6); break;
                case SystemLanguage.French: PlayerPrefs.SetInt("language", 7); break;
                case SystemLanguage.Indonesian: PlayerPrefs.SetInt("language", 8); break;
                case SystemLanguage.Portuguese: PlayerPrefs.SetInt("language", 9); break;
                case SystemLanguage.Japanese: PlayerPrefs.SetInt("language", 10); break;
                case SystemLanguage.Thai: PlayerPrefs.SetInt("language", 12); break;
                case SystemLanguage.Polish: PlayerPrefs.SetInt("language", 13); break;
                case SystemLanguage.Hungarian: PlayerPrefs.SetInt("language", 14); break;
                default: PlayerPrefs.SetInt("language", 0); break;
            }
        }
        current_language = PlayerPrefs.GetInt("language", 0);
        // The stored index must lie within the languages array, or this lookup throws.
        MultyLanguages.MultyLanguageSystem.SetLanguage(MultyLanguages.MultyLanguageSystem.languages[current_language]);
        fonts = new Dictionary<string, Font>();
        foreach (LanguageFont element in languageFonts)
        {
            // Dictionary.Add throws on a repeated key, so two entries with the same origin font
            // name, or two fallbacks with the same lang, stop Awake before it initializes.
            fonts.Add(element.originFont.name, element.originFont);
            if (element.fallbackFonts.Length == 0) continue;
            foreach (var fallback in element.fallbackFonts)
            {
                fonts.Add(element.originFont.name + "_" + fallback.lang, fallback.font);
            }
        }
		UpdateProperties();
        _onInitialized();
	}

    private void _onInitialized()
    {
        _isInitialized = true;
        OnInitialized();
    }

    void UpdateProperties()
    {
        // Builds a new dictionary object, so a caller still holding the one from an earlier
        // GetProperties keeps the previous texts.
        List<string> keys = new List<string>(MultyLanguages.MultyLanguageSystem.all_language_items.Keys);
        properties = new Dictionary<string, object>();
        foreach (string key in keys)
        {
            properties.Add(key, MultyLanguages.MultyLanguageSystem.all_language_items[key].text
                );
        }
    }

    public Dictionary<string, object> GetProperties()
    {
        return properties;
    }

    public static void SetNextLanguage()
    {
        string from_lan = MultyLanguages.MultyLanguageSystem.languages[MultyLanguages.MultyLanguageSystem.GetCurrentLanguageId()];
        // Wraps past the last language to 0; with 3 languages, index 2 goes to 0.
        localization.current_language = (++localization.current_language) < MultyLanguages.MultyLanguageSystem.languages.Length ? localization.current_language : 0;
        MultyLanguages.MultyLanguageSystem.SetLanguage(MultyLanguages.MultyLanguageSystem.languages[localization.current_language]);
        PlayerPrefs.SetInt("language", localization.current_language);
        OnChangeLanuage(from_lan, MultyLanguages.MultyLanguageSystem.languages[localization.current_language]);
        localization.UpdateProperties();
    }

    public static void SetPreviousLanguage()
    {
        string from_lan = MultyLanguages.MultyLanguageSystem.languages[MultyLanguages.MultyLanguageSystem.GetCurrentLanguageId()];
        // Wraps below 0 to the last index; with 3 languages, index 0 goes to 2.
        localization.current_language = localization.current_language > 0 ? (--localization.current_language) : MultyLanguages.MultyLanguageSystem.languages.Length - 1;
        MultyLanguages.MultyLanguageSystem.SetLanguage(MultyLanguages.MultyLanguageSystem.languages[localization.current_language]);
        PlayerPrefs.SetInt("language", localization.current_language);
        OnChangeLanuage(from_lan, MultyLanguages.MultyLanguageSystem.languages[MultyLanguages.MultyLanguageSystem.GetCurrentLanguageId()]);
        localization.UpdateProperties();
    }

    public static void SetLanguage(string language)
    {
        string from_lan = MultyLanguages.MultyLanguageSystem.languages[MultyLanguages.MultyLanguageSystem.GetCurrentLanguageId()];
        MultyLanguages.MultyLanguageSystem.SetLanguage(language);
        // The index is read back from the language system after setting the language by name, so
        // the two stay in step.
        localization.current_language = MultyLanguages.MultyLanguageSystem.GetCurrentLanguageId();
        PlayerPrefs.SetInt("language", localization.current_language);
        OnChangeLanuage(from_lan, MultyLanguages.MultyLanguageSystem.languages[localization.current_language]);
        localization.UpdateProperties();
    }

    public static Font GetFont(string fontName)
    {
        // Index 0 uses the unsuffixed font; any other language uses its "<font>_<language>" entry,
        // or the unsuffixed font when it has none.
        Font font;
        // The last lookup, by plain fontName, throws if that font was never registered.
        return localization.fonts.TryGetValue(localization.current_language == 0 ? fontName : fontName + "_" + MultyLanguages.MultyLanguageSystem.languages[localization.current_language], out font) ? font : localization.fonts[fontName];
    }

}
