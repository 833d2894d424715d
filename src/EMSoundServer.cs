/*
 * Persistent singleton that plays looping background music from the Music resources folder through
 * one AudioSource and sets global volume through AudioListener. Volume changes and track switches
 * run as coroutines that fade linearly over real time, so Time.timeScale does not affect them, and
 * a fade that ends at zero pauses the source or listener. Overlapping fades are not cancelled, so
 * the last one to finish sets the final volume.
 */
using UnityEngine;
using System;
using System.Collections;


public class EMSoundServer : MonoBehaviour {
	
	AudioSource _source;
	/// <summary>
	/// Awake appends a slash, so resource paths become "Music/" plus the file name.
	/// </summary>
	string _musicResourcesPath = "Music";
	float _gameVolume = 1;
	float _bgMusicVolume = 1;
	bool _soundON = true;
	
	#region Singleton
	static EMSoundServer _instance = null;
	public static EMSoundServer SINGLETON { get{ return _instance; } }
	#endregion
	#region GetSet Functions
	public bool SoundOn { get { return _soundON; } }
	#endregion
	
	
	void Awake() {
		if(!_musicResourcesPath.EndsWith("/")) {
			_musicResourcesPath += "/";
		}
		_source = GetComponent<AudioSource>();
		_instance = this;
		
		DontDestroyOnLoad(this);
	}
	
	public void MuteGameSound() {
		StartCoroutine(FadeGameSound(0, 0.5f));
		_soundON = false;
	}
	
	public void UnmuteGameSound() {
		// Restores the last volume passed to SetGameVolume, which muting leaves unchanged.
		SetGameVolume(_gameVolume);
		_soundON = true;
	}
	
	public float GetGameVolume() {
		return AudioListener.volume;
	}

	public void SetGameVolume(float volume) {
		StartCoroutine(FadeGameSound(volume, 0.5f));
		_gameVolume = volume;
	}
	
	public bool IsBGMusicPlaying() {
		return _source.isPlaying;
	}
	
	/// <summary>
	/// Loads and plays when no clip is set or another track is idle, fades across when another
	/// track is playing, and only resumes when the same track is paused or stopped.
	/// </summary>
	public void PlayBGMusic(string file, bool WithDefaultFade) {
		if (!_source.clip) {
			LoadBGMusic(file);
			PlayBGMusic(WithDefaultFade);
		} else if(!_source.clip.name.Equals(file)) {
			if(IsBGMusicPlaying()) {
				StartCoroutine(ChangeBGMusic(file, WithDefaultFade == true ? 0.5f : 0 ));
			} else {
				LoadBGMusic(file);
				PlayBGMusic(WithDefaultFade);
			}
		} else if (!IsBGMusicPlaying()) {
			PlayBGMusic(WithDefaultFade);
		}
	}
	
	public void PlayBGMusic(bool WithDefaultFade) {
		if (_source.clip) {
			StartCoroutine(FadeBGMusic(_bgMusicVolume, WithDefaultFade == true ? 0.5f : 0));
		}
	}
	
	public void PauseBGMusic() {
		if(_source.isPlaying) {
			StartCoroutine(FadeBGMusic(0, 0.5f));
		}
	}
	
	public void StopBGMusic(float fadeOutTime) {
		if(_source.isPlaying) {
			StartCoroutine(FadeOutAndStopBGMusic(fadeOutTime));
		}
	}
	
	public float GetBGMusicVolume() {
		return _source.volume;
	}
	
	public void SetBGMusicVolume(float volume) {
		// An equal volume starts no fade; the stored value is what PlayBGMusic fades back up to.
		if (_bgMusicVolume != volume) {
			StartCoroutine(FadeBGMusic(volume, 0.5f));  
			_bgMusicVolume = volume;  
		}
	}
	
	
	
	#region LocalFunctions
	
	void LoadBGMusic(string file) {
		// Loading the clip that is already set does nothing, which keeps its playback position.
		if (_source.clip != null && _source.clip.name.Equals(file)) {
			return;
		}
		if (_source.isPlaying) {
			_source.Stop();
		}
		_source.clip = Resources.Load(_musicResourcesPath + file) as AudioClip;
		_source.loop = true;
	}

	IEnumerator FadeBGMusic(float volume, float time) {
		float startTime = Time.realtimeSinceStartup;
		time = time + startTime;
		
		float vol = _source.volume;
		float progress = 0;
		
		do {
			// Starts or resumes the source on each step so a fade-in is audible, also after an
			// older fade that ended meanwhile paused it; a paused source keeps its position.
			if (!_source.isPlaying) {
				_source.Play();
			}
			// Progress is elapsed time over duration, and a zero duration jumps to 1. Example: a
			// 0.5 s fade from 1 to 0 gives volume 0.5 at 0.25 s in.
			progress = (time - startTime) == 0 ? 1 : ((Time.realtimeSinceStartup - startTime)/(time - startTime));			
			_source.volume = vol + (volume - vol) * progress;
			yield return null;
		} while (Time.realtimeSinceStartup < time);    
		
		_source.volume = volume;
		if (_source.volume == 0) {
			_source.Pause();
		}
	}

	IEnumerator FadeOutAndStopBGMusic(float fadeOutTime) {
		yield return StartCoroutine(FadeBGMusic(0, fadeOutTime));
		_source.Stop();
		// Resets the stored music volume, so the next PlayBGMusic fades up to full.
		_bgMusicVolume = 1;
	}
	
	IEnumerator FadeGameSound(float volume, float time) {
		float startTime = Time.realtimeSinceStartup;
		time = time + startTime;
		
		float vol = AudioListener.volume;
		float progress = 0;

		do {
			// Unpauses on each step so a fade up from mute is heard, also after an older mute
			// fade that ended meanwhile paused the listener.
			AudioListener.pause = false;
			progress = (time - startTime) == 0 ? 1 : ((Time.realtimeSinceStartup-startTime)/(time - startTime));	
			AudioListener.volume = vol + (volume - vol) * progress;
			yield return null;
		} while (Time.realtimeSinceStartup < time);    
		
		AudioListener.volume = volume;
		if (AudioListener.volume == 0) {
			AudioListener.pause = true;
		}
	}

	IEnumerator ChangeBGMusic(string file, float time) {
		yield return StartCoroutine(FadeBGMusic(0, time));
		LoadBGMusic(file);
		// A nonzero fade-out time means the new track also fades in over the default 0.5 s.
		PlayBGMusic(time == 0 ? false : true);
	}
	#endregion
}
