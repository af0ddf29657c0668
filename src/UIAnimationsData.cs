/*
 * Serializable data for keyframed UI animations. A clip holds a play mode, a length in frames, a
 * speed in frames per second and a list of keys. Each key pairs a frame number with a position,
 * rotation, scale and color.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIAnimation {
    public Modes mode = Modes.once;
    public int length = 30;
    public int speed = 30;
    public List<AnimationKey> keyFrames = new List<AnimationKey>();

    public enum Modes {
        loop,
        once
    }

    public UIAnimation (int length, int speed) {
        this.length = length;
        this.speed = speed;
    }

    public void AddKey (AnimationKey key) {
        this.keyFrames.Add(key);
    }

    /// <summary>
    /// Scans the keys in insertion order and returns the first whose frame equals the argument. It
    /// returns null when no key matches, and adding keys does not sort the list.
    /// </summary>
    public AnimationKey GetKey (int frame) {
        for (int i = 0; i < keyFrames.Count; i++) {
            if (keyFrames [i].frame == frame) {
                return keyFrames [i];
            }
        }
        return null;
    }
}

[System.Serializable]
public class AnimationKey {
    public int frame;
    public Vector3 position_key;
    public Quaternion rotation_key;
    public Vector3 scale_key;
    public Color color_key;

    public AnimationKey (int frame, Vector3 position, Quaternion rotation, Vector3 scale, Color color) {
        this.frame = frame;
        this.position_key = position;
        this.rotation_key = rotation;
        this.scale_key = scale;
        this.color_key = color;
    }
}
