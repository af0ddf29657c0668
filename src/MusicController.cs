using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Music playlist that loops back to the first track and keeps the mixer volume in PlayerPrefs.
/// </summary>
public class MusicController : SoundsController
{
    static MusicController _instance;
    public static MusicController instance
    {
      get
      {
        return _instance;
      }
     private set
     {
       _instance = value;
     }
    }
    [SerializeField]
    private AudioClip[] trackList;
    int currentTrack = 0;
    AudioSource audio;

    [SerializeField]
    AudioMixer mixer;
    private void Awake()
    {
      instance = this;
      
      audio =  GetComponent<AudioSource>();
      
      // Stored value is the mixer level in dB; 0 is full volume and -80 counts as muted.
      SetGroupVolume(PlayerPrefs.GetFloat("MusicVolume", 0));
      
      PlayFromTracklist(0);
    }
    /// <summary>
    /// Mutes or unmutes all sound in music group
    /// </summary>
    /// <param name="active"></param>
    public override void SetGroupActivity(bool active)
    {
      var vol = active ? 0 : -80;
      mute = !active;
      mixer.SetFloat("Volume", vol);
      
      PlayerPrefs.SetFloat("MusicVolume" ,vol);
    }
    /// <summary>
    /// Switches current state of music group
    /// </summary>
    public override void SwitchGroupActivity()
    {
      // Toggles between 0 and -80 dB; any level above -80 counts as on.
      var vol = IsActive() ? -80 : 0;
      mute = vol <= -80;
      mixer.SetFloat("Volume", vol);
      
      PlayerPrefs.SetFloat("MusicVolume" , vol);
    }
    /// <summary>
    /// Sets music group volume
    /// </summary>
    /// <param name="volume"></param>
    public override void SetGroupVolume(float volume)
    {
      mixer.SetFloat("Volume", volume);
      mute = volume <= -80f;
      PlayerPrefs.SetFloat("MusicVolume" , volume);
    }
    /// <summary>
    /// Gets current music volume
    /// </summary>
    /// <returns></returns>
    public override float GetVolume()
    {
      var f = new float();
      mixer.GetFloat("Volume", out f);
      return f;
    }
    /// <summary>
    /// Returns whether music volume is higher than -80
    /// </summary>
    /// <returns></returns>
    public override bool IsActive()
    {
      return GetVolume() > -80;
    }
    /// <summary>
    /// Plays music track in tracklist at position passed in the "track" argument
    /// </summary>
    /// <param name="track"></param>
    public void PlayFromTracklist(int track)
    {
    	currentTrack = track;
    	audio.clip = trackList[track];
    	Play();
    }
    /// <summary>
    /// Plays track which currently sets in audio source component
    /// </summary>
    public void Play()
    {
      // Stops the previous track-end wait so only one timer moves the playlist on.
      StopAllCoroutines();
      audio.Play();
      audio.UnPause();
      StartCoroutine(waitForTrackEnd());
    }
    /// <summary>
    /// Pauses playing track; Play starts the wait for its end again
    /// </summary>
    public void Pause()
    {
    	StopAllCoroutines();
    	audio.Pause();
    }
    private void onTrackEnd()
    {
    	NextTrack();
    }
    /// <summary>
    /// Plays next track from tracklist
    /// </summary>
    public void NextTrack()
    {
    	// Wraps to 0 after the last track, e.g. with 3 tracks the order is 0, 1, 2, 0.
    	currentTrack = ++currentTrack < trackList.Length ? currentTrack : 0;
    	PlayFromTracklist(currentTrack);
    }
    private IEnumerator waitForTrackEnd() 
    {  
    	// Counts the clip length in scaled time, so a slowed track may be cut early.
    	float t = trackList[currentTrack].length;
		    while (t > 0)
		    {
			  t -= Time.deltaTime;
			  yield return new WaitForEndOfFrame();
		    }
		    onTrackEnd();
    }
}
