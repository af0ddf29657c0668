using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keyframe animator that drives this element's local transform and Image color from currentUIClip,
/// restarting the clip once frame reaches its length.
/// </summary>
public class UIAnimator : UIWindow {
    public UIAnimation currentUIClip;
    public List<UIAnimation> uiClipsSequence = new List<UIAnimation>();

    private int _frame;
    private int _lastFrame;
    private float _frameCountDown;
    private int _currentKeyFrame;

    public int frame {
        get {
            return _frame;
        }
        set {
            _frame = value;
        }
    }

    protected override void Start () {
        base.Start();
    }

    private void Update () {
        if (currentUIClip == null) {
            return;
        }
        // The frame is the clip's elapsed time times its speed (frames a second).
        _frameCountDown += Time.deltaTime;
        var _frame = (int) (_frameCountDown * currentUIClip.speed);
        this.frame = _frame;
        // Applies the next keyframe when frame jumped past it since the last tick, one on the last
        // tick's frame included (a restart sets frame 0 without applying its key).
        if (_currentKeyFrame < currentUIClip.keyFrames.Count && currentUIClip.keyFrames [_currentKeyFrame] != null && currentUIClip.keyFrames [_currentKeyFrame].frame >= _lastFrame && currentUIClip.keyFrames [_currentKeyFrame].frame < frame) {
            SetFromClipFrame(currentUIClip.keyFrames[_currentKeyFrame]);
            _currentKeyFrame++;
        }
        // An exact match on a new frame snaps to that key instead of interpolating.
        if (frame != _lastFrame && currentUIClip.GetKey(frame) != null && _currentKeyFrame < currentUIClip.keyFrames.Count) {
            SetFromClipFrame(currentUIClip.GetKey(frame));
            _currentKeyFrame++;
        } else if (frame > 0 && frame < currentUIClip.length && _currentKeyFrame > 0) {
            // From the last key applied, once one has been, to the next one, the index clamped to
            // the last key.
            InterpolateFromClip(currentUIClip.keyFrames[_currentKeyFrame - 1], currentUIClip.keyFrames[_currentKeyFrame >= currentUIClip.keyFrames.Count ? currentUIClip.keyFrames.Count - 1 : _currentKeyFrame], frame);
        }
        // Every counter resets together, so any mode restarts from frame 0.
        if (frame >= currentUIClip.length) {
            frame = 0;
            _currentKeyFrame = 0;
            _frameCountDown = 0;
        }
        _lastFrame = frame;
    }

    /// <summary>
    /// Requires an Image on this GameObject.
    /// </summary>
    private void SetFromClipFrame (AnimationKey key) {
        transform.localPosition = key.position_key;
        transform.localRotation = key.rotation_key;
        transform.localScale =  key.scale_key;
        GetComponent<Image>().color = key.color_key;
    }

    private void InterpolateFromClip(AnimationKey previosKey, AnimationKey nextKey, int f) {
        float inverseLepr = Mathf.InverseLerp((float)previosKey.frame, (float)nextKey.frame, (float)f);
        transform.localPosition = Vector3.Lerp(previosKey.position_key, nextKey.position_key, inverseLepr);
        transform.localRotation = Quaternion.Slerp(previosKey.rotation_key, nextKey.rotation_key, inverseLepr);
        transform.localScale =  Vector3.Lerp(previosKey.scale_key, nextKey.scale_key, inverseLepr);
        GetComponent<Image>().color = Color.Lerp(previosKey.color_key, nextKey.color_key, inverseLepr);
    }

    /// <summary>
    /// Restarts the clip from frame 0 on the next Update.
    /// </summary>
    public void ResetCountDown() {
        frame = 0;
        _currentKeyFrame = 0;
        _frameCountDown = 0;
    }
}
