using UnityEngine;
public class EMSceneServer : MonoBehaviour {

	#region Singleton
	static EMSceneServer _instance = null;
	public static EMSceneServer SINGLETON { get { return _instance; } }
	#endregion
	
	void Awake() {
		DontDestroyOnLoad(this);
		if (_instance == null) {
			_instance = this;
		}
	}
	
	/// <summary>
	/// Time runs again first, so a paused round does not freeze the next scene.
	/// </summary>
	public void GoToScene(string sceneName, bool loading) {
		Time.timeScale = 1;
		if (loading) {
			Application.LoadLevelAsync(sceneName);
		} else {
			Application.LoadLevel(sceneName);
		}
	}
}
