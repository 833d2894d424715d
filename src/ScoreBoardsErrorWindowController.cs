/*
 * Returns to the main menu scene 2.5 seconds after the error window starts.
 */
using UnityEngine;

public class ScoreBoardsErrorWindowController : MonoBehaviour {	

	void Start () {
		StartCoroutine(WaitAndGoToMainMenu());
	}
	
	System.Collections.IEnumerator WaitAndGoToMainMenu() {
		yield return new WaitForSeconds(2.5f);
		EMSceneServer.SINGLETON.GoToScene("MainMenu", false);
	}
}
