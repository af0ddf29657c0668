/*
 * A button that mutes or unmutes the music controller on click, and tints its outline with the on
 * color while music plays and the off color while muted, refreshing the tint on enable in play
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : ModyfiedButton
{
    [SerializeField] Outline _outline;
    [SerializeField] Color _onColor;
    [SerializeField] Color _offColor;

    protected override void OnEnable()
    {
        base.OnEnable();
        if(Application.isPlaying)
            _outline.effectColor = !MusicController.instance.mute ? _onColor : _offColor;
    }

    protected override void _onClick()
    {
        base._onClick();
        MusicController.instance.SwitchGroupActivity();
        _outline.effectColor = !MusicController.instance.mute ? _onColor : _offColor;
    }
}
