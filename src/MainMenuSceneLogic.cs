using UnityEngine;

/// <summary>
/// Main menu: background music and the title voice on start, and the exit prompt that the back
/// key opens and closes.
/// </summary>
public class MainMenuSceneLogic : MonoBehaviour
{
	public GameObject ExitMessage;

	private FXPlayer _titleVoice;

	void Start()
	{
		_titleVoice = GetComponent<FXPlayer>();
		EMSoundServer.SINGLETON.PlayBGMusic("MainMenu", true);
		_titleVoice.Play();
	}

	public void ShowExitMessage()
	{
		ExitMessage.SetActive(true);
	}

	public void CloseExitMessage()
	{
		ExitMessage.SetActive(false);
	}

	public void FadeAndStopTitleVoice()
	{
		// Half-second fade, as the menu's other fades.
		_titleVoice.Stop(0.5f);
	}
}
