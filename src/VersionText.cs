/*
 * In play mode, shows the localized Version label followed by a space and Application.version.
 */
using UnityEngine;
using MultyLanguages;

public class VersionText : ExtendedText
{
    protected override void OnEnable()
    {
        base.OnEnable();
        if (Application.isPlaying)
        {
            SetTexts(MultyLanguageSystem.GetLanguageItem("Version"));
            text = string.Join(" ", new[] { text, Application.version });
        }
    }
}
