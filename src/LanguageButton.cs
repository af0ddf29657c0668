/*
 * A button that, once started in play mode, switches the game language to its serialized language
 * name when clicked.
 */
using UnityEngine;
using UnityEngine.Events;

public class LanguageButton : ModyfiedButton {

    [SerializeField] string m_language;

    protected override void Start () {
        base.Start();
        interactableOnEnable = true;
        if(Application.isPlaying)
            onClick.AddListener(SetLanguage);
    }

    private void SetLanguage()
    {
        Localization.SetLanguage(m_language);
    }
}
