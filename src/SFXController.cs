/*
 * Plays named sound effects through one AudioSource and sets their loudness through the mixer's
 * "Volume" parameter in decibels. The loudness is saved in PlayerPrefs under "SFXVolume". The last
 * instance to run Awake becomes the static instance used by the static PlaySound methods. A volume
 * of -80 counts as muted and 0 as full.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Audio;

public class SFXController : SoundsController
{
      [Serializable]
      public struct AudioSourceClip
      {
            [SerializeField]
            private string _name;
            [SerializeField]
            private AudioClip _clip;

            public string name { get { return _name; } }
            public AudioClip clip { get { return _clip; } }
      }

      private static SFXController sfxController;

      public static SFXController instance { get { return sfxController; } }

      private AudioSource _audioSource;

      [SerializeField]
      private AudioMixer mixer;

      [SerializeField]
      private AudioSourceClip[] _audioClips;

      void Awake()
      {
            sfxController = this;
            _audioSource = GetComponent<AudioSource>();
            // Restores the saved level, defaulting to 0 dB when nothing has been stored.
            SetGroupVolume(PlayerPrefs.GetFloat("SFXVolume", 0.0f));
      }

      public override void SetGroupActivity(bool active)
      {
            // Active maps to 0 dB and inactive to -80 dB, which IsActive treats as silent.
            float vol = active ? 0 : -80;
            mute = !active;
            mixer.SetFloat("Volume", vol);
            PlayerPrefs.SetFloat("SFXVolume", vol);
      }

      public override void SwitchGroupActivity()
      {
            // Toggles from the mixer's current value, so a level of -20 counts as active and is
            // switched to -80.
            float vol = IsActive() ? -80 : 0;
            mute = vol <= -80 ? true : false;
            mixer.SetFloat("Volume", vol);
            PlayerPrefs.SetFloat("SFXVolume", vol);
      }

      public override void SetGroupVolume(float volume)
      {
            mixer.SetFloat("Volume", volume);
            mute = volume <= -80 ? true : false;
            PlayerPrefs.SetFloat("SFXVolume", volume);
      }

      public override float GetVolume()
      {
            float vol;
            mixer.GetFloat("Volume", out vol);
            return vol;
      }

      public override bool IsActive()
      {
            // Any level above -80 dB is active, so -79.9 counts as on.
            return GetVolume() > -80;
      }

      public static void PlaySound(string name)
      {
            sfxController._audioSource.PlayOneShot(GetClip(name));
      }

      public static void PlaySound(string name, float delay)
      {
            // The coroutine runs on the instance, so it stops if that object is disabled or
            // destroyed before the delay ends.
            sfxController.StartCoroutine(_playDelayed(name, delay));
      }

      private static IEnumerator _playDelayed(string name, float delay)
      {
            yield return new WaitForSeconds(delay);
            PlaySound(name);
      } 


      private static AudioClip GetClip(string name)
      {
            // Linear search that returns the first clip whose name matches. With no match it
            // returns null, which is then passed to PlayOneShot.
            for (int i = 0; i < sfxController._audioClips.Length; ++i)
            {
                  if (sfxController._audioClips[i].name == name)
                  {
                        return sfxController._audioClips[i].clip;
                  }
            }
            return null;
      }

}
