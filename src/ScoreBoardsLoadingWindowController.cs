using UnityEngine;
using System.Collections;

public class ScoreBoardsLoadingWindowController : MonoBehaviour {

	HighScoresManager _highScoresManager;
	bool _stop = false;
	int _check = 0;	// the newest check; an older one still waiting ends once a newer one starts
	
	void Awake() {
		_highScoresManager = GameObject.Find("HighScoresManager").GetComponent<HighScoresManager>();
	}

	void OnEnable() {
		StartCoroutine(TimeOutCheck());
	}

	void OnDisable() {
		_stop = true;
	}

	/// <summary>
	/// 30 ticks of 0.5 s give a 15-second timeout. If the window is disabled first, or enabled
	/// again, TimeOutCompleted is not called by this check.
	/// </summary>
	IEnumerator TimeOutCheck () {
		int currentTime = 0;
		int check = ++_check;
		// OnDisable left this true, so it is cleared on each enable or the new check would end at
		// once.
		_stop = false;
		
		do {
			yield return new WaitForSeconds(0.5f);
			currentTime ++;
		} while(!_stop && check == _check && currentTime < 30);

		if(!_stop && check == _check) {
			_highScoresManager.TimeOutCompleted();
		}
	}
}
