/*
 * Tracks up to three mouse buttons as reusable contacts with IDs 0 to 2, adding a button's contact
 * to the active list when it is pressed and updating it while held or on release.
 */
using UnityEngine;
using System.Collections.Generic;
public class EMInputPCMac : EMInput {

	List<MouseContact> _contacts;
	MouseContact[] _auxContacts;
	int _auxInt = 0;
	
	public EMInputPCMac() {
		_contacts = new List<MouseContact>();
		_auxContacts = new MouseContact[3];
		for (_auxInt = 0; _auxInt < _auxContacts.Length; _auxInt++) {
			_auxContacts[_auxInt] = new MouseContact(_auxInt, Vector2.zero);
		}
	}
	
	protected override IContact[] Contacts { get { return _contacts.ToArray(); } }
	
	protected override void ProcessContacs() {
		// Contacts that ended on the previous frame are dropped first, so each release is reported
		// once before the contact leaves the list.
		for (_auxInt = _contacts.Count - 1; _auxInt >= 0; _auxInt--) {
			if(_contacts[_auxInt].Phase == TouchPhase.Ended) {
				_contacts.RemoveAt(_auxInt);
			}
		}
		
		for (_auxInt = 0; _auxInt < _auxContacts.Length; _auxInt++) {
			if (Input.GetMouseButtonDown(_auxInt)) {
				_contacts.Add(_auxContacts[_auxInt]);
				_auxContacts[_auxInt].Begin(Input.mousePosition);
			} else if(Input.GetMouseButton(_auxInt)) {
				_auxContacts[_auxInt].Move(Input.mousePosition);
			} else if(Input.GetMouseButtonUp(_auxInt)) {
				_auxContacts[_auxInt].End(Input.mousePosition);
			}	
		}
	}
	
	public override void OnGUI() {}
}
