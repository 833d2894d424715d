/*
 * Button callbacks for the user interface, each acting on the inspector fields: AuxString names a
 * scene or URL, AuxBool goes to scene changes, and AuxGameObject holds the target whose component
 * a method calls.
 */
using UnityEngine;

public class NGUIButtonActions : MonoBehaviour
{
	public	int				AuxInt;
	public	float			AuxFloat;
	public	bool			AuxBool;
	public	string			AuxString	= string.Empty;
	/// <summary>
	/// Methods that use GetComponent here need the matching component on this object.
	/// </summary>
	public	GameObject		AuxGameObject;
	public	GameObject		AuxGameObject2;

	public	void	GoToScene()
	{
		EMSceneServer.SINGLETON.GoToScene(AuxString, AuxBool);
	}

	public	void	SwitchEnabled()
	{
		// Flips whatever active state the object has now, so each press toggles it.
		AuxGameObject.SetActive(!AuxGameObject.activeSelf);
	}
	
	public	void	StopBGMusicWithDeafultFade()
	{
		EMSoundServer.SINGLETON.StopBGMusic(0.5f);
	}
	
	public	void	PlayButtonFX()
	{
		GetComponent<FXPlayer>().Play();
	}
	
	public	void	SendScoreToGamedonia()
	{
		AuxGameObject.GetComponent<GameOverGUIController>().SendScoreToGamedonia();
	}
	
	public	void	FadeAndStopTitleVoice()
	{
		AuxGameObject.GetComponent<MainMenuSceneLogic>().FadeAndStopTitleVoice();
	}
	
	public	void	MuteGameSound()	
	{
		EMSoundServer.SINGLETON.MuteGameSound();
	}
	
	public	void	UnmuteGameSound()
	{
		EMSoundServer.SINGLETON.UnmuteGameSound();
	}
	
	public	void	SwitchAudioButtons()
	{
		// Both objects are flipped separately, so two buttons that start in opposite states swap
		// with each press.
		if (AuxGameObject != null && AuxGameObject2 != null)
		{
			AuxGameObject.SetActive(!AuxGameObject.activeSelf);
			AuxGameObject2.SetActive(!AuxGameObject2.activeSelf);
		}
	}
	
	public	void	ShowMyScorePage()
	{
		AuxGameObject.GetComponent<HighScoresManager>().ShowMyScorePage();
	}
	
	public	void	ShowTopTenScoresPage()
	{
		AuxGameObject.GetComponent<HighScoresManager>().ShowTopTenScorePage();
	}
	
	public	void	GameOverShowErrorWindow()
	{
		AuxGameObject.GetComponent<GameOverGUIController>().ShowInternetErrorWindow();
	}
	
	public	void	GameOverHideErrorWindow()
	{
		AuxGameObject.GetComponent<GameOverGUIController>().HideInternetErrorWindow();
	}
	
	public	void	GameOverHideSubmitOkWindow()
	{
		AuxGameObject.GetComponent<GameOverGUIController>().HideSubmitOkWindow();
	}
	
	public	void	GameOverHideInvalidNameWindow()
	{
		AuxGameObject.GetComponent<GameOverGUIController>().HideInvalidNameWindow();
	}
	
	public	void	OpenURL()
	{
		// AuxString is opened as given.
		Application.OpenURL(AuxString);
	}
	
	public	void	ExitGame()
	{
		Application.Quit();
	}
}
