// Stand-in for the engine: audio parts that keep their state; nothing sounds (the one-shots that would be heard are named for the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds, set by the scene.</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        internal static List<string> s_OneShots = new List<string>();

        bool playing;
        bool paused;

        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float pitch { get; set; } = 1f;

        /// <summary>True from Play until Pause; UnPause plays on.</summary>
        public bool isPlaying { get { return playing && !paused; } }

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        /// <summary>Heard when its clip's name is recorded for the host (EngineHost.PlayedSounds).</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && Audible)
                s_OneShots.Add(clip.name);
        }

        /// <summary>Not while its mixer holds "Volume", its one group's level, at -80 dB (silence) or below.</summary>
        internal bool Audible
        {
            get
            {
                float level;
                return outputAudioMixerGroup == null || !outputAudioMixerGroup.audioMixer.GetFloat("Volume", out level) || level > -80f;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    public class AudioMixer : Object
    {
        [System.NonSerialized]
        Dictionary<string, float> parameters;

        /// <summary>Sets an exposed parameter; any name is taken as exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            (parameters ?? (parameters = new Dictionary<string, float>()))[name] = value;
            return true;
        }

        /// <summary>False and 0 for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            return parameters != null && parameters.TryGetValue(name, out value);
        }
    }
}
