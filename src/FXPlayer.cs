/*
 * Plays clips from the AudioSources on its own GameObject, which are gathered once on enable. It
 * remembers the last one started in _current so that clip can be queried, stopped or faded.
 * IsPlaying is false whenever game volume is zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class FXPlayer : MonoBehaviour
{
	private AudioSource[] _list;
	/// <summary>
	/// -1 means nothing has been played yet; Stop and the fade check it before indexing.
	/// </summary>
	private int _current = -1;

	private void OnEnable ()
	{
		if (_list == null) _list = GetComponents<AudioSource>();
	}

	public string CurrentClip { get { return (IsPlaying) ? _list[_current].clip.name : string.Empty; } }
	public bool IsPlaying
	{
		get
		{
			return EMSoundServer.SINGLETON.GetGameVolume() != 0 && _current != -1 && _list[_current] != null && _list[_current].enabled && _list[_current].isPlaying;
		}
	}

	public void Prewarm()
	{
		if (_list != null && _list.Length > 0 && _list[0].enabled)
		{
			// Pre-warm the audio
			_list[0].volume = 0f;
			// Volume stays 0 after this; Play(int) sets it back to 1.
			_list[0].Play();
			_list[0].Stop();
		}
	}

	public void Play()
	{
		if (_list != null && _list.Length > 0 && _list[0].enabled)
		{
			Play(0);
		}
	}

	public void Play(String clip)
	{
		// Every enabled source whose clip name matches is played, so the last match ends up in
		// _current.
		for (int i = 0; i < _list.Length; i++)
		{
			if (_list[i].enabled && clip.Equals(_list[i].clip.name))
			{
				Play(i);
			}
		}
	}
	public void Stop() 
	{
		if (_current != -1) _list[_current].Stop();
	}
	public void Stop(float time)
	{
		if (time == 0f)
		{
			Stop();
		}
		else
		{
			StartCoroutine(FadeOutAndStop(time));
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Auxiliar methods
	////////////////////////////////////////////////////////////////////////////
	private void Play(int idClip)
	{
		_current = idClip;
		_list[_current].volume = 1f;
		// Play clip
		_list[_current].Play();
	}

	private IEnumerator FadeOutAndStop(float time)
	{
		// Real time ignores Time.timeScale. With time 0.5, volume is 0.5 after 0.25 s and reaches
		// 0 at 0.5 s, which ends the loop.
		var startMoment = Time.realtimeSinceStartup;
		do
		{
			// Fade Player
			if (_current >= 0) _list[_current].volume = Mathf.Max(0, 1 - (Time.realtimeSinceStartup - startMoment) / time);
					// Wait...
			yield return null;
		} while (_current >= 0 && _list[_current].volume > 0);  

		Stop();
	}
}
