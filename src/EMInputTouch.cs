/*
 * Maps Unity touches onto a pool of ten reusable contacts by nearest position, not by finger ID.
 * Each frame, ended or canceled contacts leave the active list, then each touch updates its
 * nearest live contact or, on Began, claims a free slot. FindNearestContact must run first because
 * it sets _cont2 and _dist for the two helpers.
 */
using UnityEngine;
using System.Collections.Generic;
public class EMInputTouch : EMInput {
	
	int _auxInt = 0;
	int _cont = 0;
	int _cont2 = 0;
	float _dist = 0;
	float _dist2 = 0;
	
	/// <summary>
	/// _auxContacts starts with every slot Ended, so every slot is free.
	/// </summary>
	List<TouchContact> _contacts = null;
	TouchContact[] _auxContacts = null;
	
	public EMInputTouch() {
		_contacts = new List<TouchContact>();
		_auxContacts = new TouchContact[10];
		
		for (int i = 0; i < _auxContacts.Length; i++) {
			_auxContacts[i] = new TouchContact(i);
		}
	}
	
	protected override IContact[] Contacts { get { return _contacts.ToArray(); } }
	
	protected override void ProcessContacs() {
		for (_auxInt = _contacts.Count - 1; _auxInt >= 0; _auxInt--) {
			if(_contacts[_auxInt].Phase == TouchPhase.Ended || _contacts[_auxInt].Phase == TouchPhase.Canceled) {
				_contacts.RemoveAt(_auxInt);
			}
		}
		
		for (_auxInt = 0; _auxInt < Input.touchCount; _auxInt++) {
			FindNearestContact(Input.touches[_auxInt].position);
			switch(Input.touches[_auxInt].phase) {
				case TouchPhase.Began:
					AddNewContact(Input.touches[_auxInt].phase, Input.touches[_auxInt].position);
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					UpdateContact(Input.touches[_auxInt].phase, Input.touches[_auxInt].position);
					break;
			}
		}
		
		// Only the first touchCount pool slots are checked; a slot in Began joins the list once.
		for (_auxInt = 0; _auxInt < Input.touchCount; _auxInt++) {
			if(!_contacts.Contains(_auxContacts[_auxInt]) && _auxContacts[_auxInt].Phase == TouchPhase.Began) {
				_contacts.Add(_auxContacts[_auxInt]);
			}
		}
	}

	void AddNewContact(TouchPhase phase, Vector2 pos) {
		// Skips a began touch that lands exactly on a live contact's position; otherwise the first
		// ended or canceled slot takes it.
		if(_cont2 >= 0 && _dist == 0) {
			return;
		}
		for (_cont = 0; _cont < _auxContacts.Length; _cont++) {
			if(_auxContacts[_cont].Phase == TouchPhase.Ended || _auxContacts[_cont].Phase == TouchPhase.Canceled) {
				_auxContacts[_cont].Update(phase, pos);
				break;
			}
		}
	}
	
	void UpdateContact(TouchPhase phase, Vector2 pos) {
		if (_cont2 >= 0) {
			_auxContacts[_cont2].Update(phase, pos);  
		}
	}
	
	void FindNearestContact(Vector2 pos) {
		_dist = float.MaxValue;
		// -1 means no live contact, so UpdateContact then does nothing.
		_cont2 = -1;
		for (_cont = 0; _cont < _auxContacts.Length; _cont++) {
			if(_auxContacts[_cont].Phase != TouchPhase.Ended && _auxContacts[_cont].Phase != TouchPhase.Canceled) {
				_dist2 = Vector2.Distance(pos, _auxContacts[_cont].Position);	
				if(_dist2 < _dist) {
					_dist = _dist2;
					_cont2 = _cont;
				}
			}
		}
	}
	
	public override void OnGUI() {}
}
