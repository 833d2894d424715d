/*
 * Mouse button contact that keeps its current and previous positions; Delta is their difference,
 * so Begin reports zero and Move reports Stationary when the pointer did not move.
 */
using UnityEngine;
public class MouseContact : IContact {
	
	int _id = int.MinValue;
	TouchPhase _phase;
	Vector2 _pos = Vector2.zero;
	Vector2 _prevPos = Vector2.zero;
	
	public MouseContact(int id, Vector2 pos) {
		_id = id;
		_pos = pos;
		_prevPos = _pos;
	}
	
	public int ID {
		get { return _id; }
	}
	
	public TouchPhase Phase {
		get {return _phase; }
	}
	
	public Vector2 Position {
		get { return _pos; }
	}
	
	public Vector2 Delta {
		get { return _pos - _prevPos; }
	}
	
	public void Begin(Vector2 pos) {
		_pos = pos;
		_prevPos = pos;
		_phase = TouchPhase.Began;
	}
	
	public void Move(Vector2 pos) {
		_prevPos = _pos;
		_pos = pos;
		// Example: moving from (10,10) to (13,14) gives a Delta magnitude of 5, so the phase is
		// Moved.
		_phase = Delta.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
	}
	
	public void End(Vector2 pos) {
		_prevPos = _pos;
		_pos = pos;
		_phase = TouchPhase.Ended;
	}
}
