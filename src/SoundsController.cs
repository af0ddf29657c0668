/*
 * Abstract base for sound group controllers: subclasses implement activity and volume control and
 * may set the mute flag, which others can only read.
 */
using UnityEngine;

public abstract class SoundsController : MonoBehaviour
{
    private bool _mute;

    public bool mute
    {
        get { return _mute; }
        protected set { _mute = value; }
    }

    public abstract void SetGroupActivity(bool active);
    public abstract void SwitchGroupActivity();
    public abstract void SetGroupVolume (float volume);
    public abstract float GetVolume ();
    public abstract bool IsActive ();
}
