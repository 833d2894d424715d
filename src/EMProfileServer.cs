/*
 * Keeps the player's profile model across scene loads and exposes the first instance to Awake
 * through SINGLETON. Awake fills the model from PlayerPrefs when a name is saved and resets it
 * otherwise. SaveProfile writes the model back and then saves PlayerPrefs.
 */
using UnityEngine;
public class EMProfileServer : MonoBehaviour {

	Profiles.EMProfileModel _profileModel = new Profiles.EMProfileModel();
	
	#region Singleton
	static EMProfileServer _instance = null;
	public static EMProfileServer SINGLETON { get { return _instance; } }
	#endregion
	#region GetSet Functions
	public Profiles.EMProfileModel ProfileModel { get { return _profileModel; } }
	#endregion
	
	void Awake() {
		DontDestroyOnLoad(this);
		if (_instance == null) {
			_instance = this;
		}
		// A saved profile always holds a name; without one the profile starts new.
		if (PlayerPrefs.HasKey("UserName")) {
			_profileModel.FillProfileInformation();
		} else {
			_profileModel.ResetProfileInfomation();
		}
	}
	
	public void SaveProfile() {
		_profileModel.PropagateProfileInformation();
		PlayerPrefs.Save();
	}
}
