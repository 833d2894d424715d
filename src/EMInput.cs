/*
 * Update first has the subclass refresh its contacts, then raises ContactEvent once per contact
 * with its ID, phase, position and delta; without subscribers nothing is raised.
 */
using UnityEngine;
using System;

public abstract class EMInput {
	
	public event Action<int, TouchPhase, Vector2, Vector2> ContactEvent;
	
	int _auxInt = 0;
	
	public void Update() {
		ProcessContacs();
		SpreadContacts();
	}
	
	protected void SpreadContacts() {
		if(ContactEvent == null) {
			return;
		}
		
		for ( _auxInt = 0; _auxInt < Contacts.Length; _auxInt ++) {
			ContactEvent(Contacts[_auxInt].ID, Contacts[_auxInt].Phase, Contacts[_auxInt].Position, Contacts[_auxInt].Delta);
		}
	}
	
	protected abstract IContact[] Contacts { get; }
	
	protected abstract void ProcessContacs();
	
	public abstract void OnGUI();
}
