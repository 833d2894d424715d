/*
 * Keeps the first instance as a global singleton, destroys later duplicates, and plays its
 * attached AudioSource on request.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private static AudioManager _instance = null;  

	public static AudioManager SINGLETON
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		if (_instance == null)  
			_instance = this;   
		else
			Destroy(gameObject); 
	}
	public void PlayAmbientMusic()
	{
		audio.Play();
	}
}
