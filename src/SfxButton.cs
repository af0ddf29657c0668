/*
 * Toggles sound effects on click, updating the outline tint before the base click handling runs,
 * and sets the tint on enable, in play mode, before the base enable runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SfxButton : ModyfiedButton
{
    [SerializeField] Outline _outline;
    [SerializeField] Color _onColor;
    [SerializeField] Color _offColor;


    protected override void _onClick()
    {
        SFXController.instance.SwitchGroupActivity();
        _outline.effectColor = !SFXController.instance.mute ? _onColor : _offColor;
        base._onClick();
    }

    protected override void OnEnable()
    {
        if(Application.isPlaying)
            _outline.effectColor = !SFXController.instance.mute ? _onColor : _offColor;
        base.OnEnable();
    }
}
