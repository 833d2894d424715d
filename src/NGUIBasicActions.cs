/*
 * Gives UI event hooks parameterless or single-argument methods. They forward to the scene, sound
 * and score services, or to a component on a passed GameObject. Each GameObject-taking method
 * calls GetComponent and invokes one method on the result.
 */
using UnityEngine;
using System;

public class NGUIBasicActions : MonoBehaviour
{
	public GameObject AudioIsOnButton;
	public GameObject AudioIsOffButton;

	//Other methods
	public void GoToScene( String sceneName, bool loading ) 
	{
		// The loading flag is passed straight through to the scene server.
		EMSceneServer.SINGLETON.GoToScene( sceneName, loading );
	}

	//Switches the gameobject to the contrary of his current status
	public void SwitchEnabled ( GameObject go ) 
	{
		// Flips the active state, so a second call restores the original.
		go.SetActive(!go.activeSelf);
	}

	//Fade music to a close
	public void StopBGMusicWithDeafultFade ()
	{
		// Passes a fixed half-second fade time.
		EMSoundServer.SINGLETON.StopBGMusic(0.5f);
	}

	//Play a sample of button sound to test button FX
	public void PlayButtonFX( FXPlayer player ) 
	{
		player.Play();
	}

	public void SendScoreToGamedonia(GameObject GO) 
	{
		GO.GetComponent<GameOverGUIController>().SendScoreToGamedonia();
	}

	public void FadeAndStopTitleVoice(GameObject GO) 
	{
		GO.GetComponent<MainMenuSceneLogic>().FadeAndStopTitleVoice();
	}

	public void MuteGameSound() 
	{
		EMSoundServer.SINGLETON.MuteGameSound();
	}

	public void UnmuteGameSound() 
	{
		EMSoundServer.SINGLETON.UnmuteGameSound();
	}

	public void SwitchAudioButtons() 
	{
		// Both buttons are required. Toggling each one keeps them opposite, provided they start in
		// opposite states.
		if (AudioIsOnButton!= null && AudioIsOffButton!= null)
		{
			SwitchEnabled(AudioIsOnButton);
			SwitchEnabled(AudioIsOffButton);
		}
	}
	public void ShowMyScorePage(GameObject GO)
	{
		GO.GetComponent<HighScoresManager>().ShowMyScorePage();
	}

	public void ShowTopTenScoresPage(GameObject GO)
	{
		GO.GetComponent<HighScoresManager>().ShowTopTenScorePage();
	}

	public void GameOverShowErrorWindow(GameObject GO) 
	{
		GO.GetComponent<GameOverGUIController>().ShowInternetErrorWindow();
	}

	public void GameOverHideErrorWindow(GameObject GO) 
	{
		GO.GetComponent<GameOverGUIController>().HideInternetErrorWindow();
	}

	public void GameOverHideSubmitOkWindow(GameObject GO) 
	{
		GO.GetComponent<GameOverGUIController>().HideSubmitOkWindow();
	}

	public void OpenURL(String url)
	{
		Application.OpenURL(url);
	}
	
	public void ExitGame ()
	{
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
}
