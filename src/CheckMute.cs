/*
 * On enable, switches to the off audio button if game volume is zero while the on button shows.
 */
using UnityEngine;

public class CheckMute : MonoBehaviour 
{
	public GameObject AudioIsOnButton;
	public NGUIBasicActions Actions;
	void OnEnable () 
	{
		if (AudioIsOnButton != null && Actions!= null)
			if (EMSoundServer.SINGLETON.GetGameVolume() == 0 && AudioIsOnButton.activeSelf)
				Actions.SwitchAudioButtons();
	}
}
