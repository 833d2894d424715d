/*
 * A persistent scene object that keeps the first instance as the singleton, drives touch input
 * each frame and passes subscriptions through to its ContactEvent.
 */
using UnityEngine;
public class EMInputServer : MonoBehaviour {

	EMInput _input;
	
	public bool Locked = false;
	
	#region Singleton
	static EMInputServer _instance = null;
	public static EMInputServer SINGLETON { get { return _instance; } }
	#endregion
	
	void Awake() {
		DontDestroyOnLoad(this);
		if (_instance == null) {
			_instance = this;
		}
		_input = new EMInputTouch();
		Locked = false;
	}
	
	void Update() {
		// Skipped while Locked or while UICamera reports any touch, so UI touches raise no contact
		// events.
		if (!Locked && UICamera.touchCount == 0) {
			_input.Update();
		}
	}
	
	void OnGUI() {
		_input.OnGUI();
	}
	
	public void RegisterContact(System.Action<int, TouchPhase, Vector2, Vector2> contact) {
		_input.ContactEvent += contact;
	}

	public void UnRegisterContact(System.Action<int, TouchPhase, Vector2, Vector2> contact) {
		_input.ContactEvent -= contact;
	}
}
