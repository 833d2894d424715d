/*
 * Pooled touch contact that starts Ended, so it counts as free until it is updated.
 */
using UnityEngine;
public class TouchContact : IContact {
	
	int _id = int.MinValue;
	TouchPhase _phase = TouchPhase.Ended;
	Vector2 _pos = Vector2.zero;
	Vector2 _prevPos = Vector2.zero;
	
	public TouchContact(int id) {
		_id = id;
	}
	
	public int ID {
		get {return _id; }
	}
	
	public TouchPhase Phase {
		get {return _phase; }
	}
	
	public Vector2 Position {
		get {return _pos; }
	}
	
	public Vector2 Delta {
		get {return _pos - _prevPos; }
	}
	
	public void Update(TouchPhase phase, Vector2 pos) {
		_phase = phase;
		// A Began update sets both positions to the touch, so the first Delta is zero.
		_prevPos = _phase == TouchPhase.Began ? pos : _pos;
		_pos = pos;
	}
}
