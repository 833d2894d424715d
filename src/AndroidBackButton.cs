/*
 * Maps the Escape key, which the Android back button raises, to an action chosen by the loaded
 * scene's name.
 */
using System;
using UnityEngine;

public class AndroidBackButton : MonoBehaviour 
{
	private void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			String sceneName = Application.loadedLevelName;
			switch (sceneName)
			{
				case "MainMenu":
					MainMenuSceneLogic mainMenuSceneLogic = GameObject.Find("MainMenuSceneLogic").GetComponent<MainMenuSceneLogic>();
					// The prompt's active state decides the direction of the toggle, so repeated
					// presses open and close it.
					if (mainMenuSceneLogic.ExitMessage.activeSelf)
						mainMenuSceneLogic.CloseExitMessage();
					else
						mainMenuSceneLogic.ShowExitMessage();
					break;
				case "Test1":
					if (LevelManager.SINGLETON.PauseWindow.activeSelf)
						LevelManager.SINGLETON.Resume();
					else
						LevelManager.SINGLETON.Pause();
					break;
				default:
					EMSceneServer.SINGLETON.GoToScene("MainMenu",false);
					break;
			}
		}
	}	
}
