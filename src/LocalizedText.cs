/*
 * A localized Text that, in play mode, looks up its string by id and swaps its font for the
 * current language's version of the font it started with. If localization is not ready on enable,
 * a one-shot handler waits for the initialized event. While enabled, it also follows language
 * changes. GetProperties exposes the shown text under the key "text".
 */
using System.Collections.Generic;
using MultyLanguages;
using UnityEngine;

public class LocalizedText : ExtendedText, IGettableProperties
{
    public string localizedTextId;
    private string originFontName;
    public bool keepFont;

    protected override void OnEnable()
    { 
        base.OnEnable();
        if(Application.isPlaying)
        {
            // The font name is captured only on the first enable, so later enables still map from
            // the original font and not from a localized one already assigned.
            if (string.IsNullOrEmpty(originFontName))
                originFontName = font.name;
            Localization.OnChangeLanuage += onLanguageChanged;
            if (Localization.isInitialized)
                UpdateFontAndText();
            else
            {
                // The handler starts as an empty delegate so the variable is assigned before the
                // lambda captures it. That lambda removes the handler from OnInitialized, so it
                // runs once.
                UAction onLocInit = delegate { };
                onLocInit += () => { Localization.OnInitialized -= onLocInit; };
                onLocInit += UpdateFontAndText;
                Localization.OnInitialized += onLocInit;
            }
        }
    }

    private void UpdateFontAndText()
    {
        UpdateFont();
        UpdateText();
    }

    private void UpdateFont()
    {
        if(!string.IsNullOrEmpty(originFontName) && !keepFont)
            font = Localization.GetFont(originFontName);
    }

    private void UpdateText()
    {
        if(!string.IsNullOrEmpty(localizedTextId))
            SetTexts(MultyLanguageSystem.GetLanguageItem(localizedTextId));
    }
    
    
    protected override void OnDisable()
    {
        base.OnDisable();
        Localization.OnChangeLanuage -= onLanguageChanged;
    }

    public void onLanguageChanged(string before, string now)
    {
        UpdateFontAndText();
    }

    public Dictionary<string, object> GetProperties()
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("text", text);
        return properties;
    }
}
