using UnityEngine;

/// <summary>
/// Shows the internet error window if the loading window stays enabled for about 15 seconds.
/// </summary>
public class GameOverLoadingWindowController : MonoBehaviour
{
	private	bool						_stop;
	private	int							_check;		// The newest check; an older one ends once a newer one starts.
	private	GameOverGUIController		_gameOverGUIController;
	
	/// <summary>
	/// Needs an object named "GameOverWindow" carrying GameOverGUIController in the scene.
	/// </summary>
	private	void	Awake()
	{
		_gameOverGUIController	= GameObject.Find("GameOverWindow").GetComponent<GameOverGUIController>();
	}
	
    private	void	OnEnable()
	{
		StartCoroutine(TimeOutCheck());
	}
	
	private	void	OnDisable()
	{
		_stop	= true;
	}
	
	private	System.Collections.IEnumerator	TimeOutCheck()
	{
		int		timeOutMaxChecks	= 30;
		int		timeCounter			= 0;
		int		check				= ++_check;
										// Reset here so a fresh enable restarts the wait even
										// after an earlier disable.
										_stop	= false;
		
		// 30 checks of 0.5 seconds each give a 15 second timeout.
		do
		{
			yield return new WaitForSeconds(0.5f);
			timeCounter++;
		}
		while (!_stop && check == _check && (timeCounter < timeOutMaxChecks));
		
		// Disabling the window sets _stop, which suppresses the error, as does a newer check.
		if (!_stop && check == _check)
		{
			_gameOverGUIController.ShowInternetErrorWindow();
		}
	}
}
