// Stand-in for the Spine runtime (skeletal animation): plain. Animations are names on tracks; a
// non-looping one ends after Duration seconds of game time, and the next queued one starts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public const float Duration = 1;
		public event Action<AnimationState, int> End;
		readonly Dictionary<int, (string name, bool loop, float time)> _current = new Dictionary<int, (string, bool, float)>();
		readonly Dictionary<int, Queue<(string, bool)>> _queued = new Dictionary<int, Queue<(string, bool)>>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Queue(trackIndex).Clear();
			Play(trackIndex, animationName, loop);
		}

		/// <summary>Waits for the current non-looping animation; after a looping one it replaces it.</summary>
		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if (_current.ContainsKey(trackIndex) && !_current[trackIndex].loop) Queue(trackIndex).Enqueue((animationName, loop));
			else Play(trackIndex, animationName, loop);
		}

		public void Update(float delta)
		{
			foreach (int track in new List<int>(_current.Keys))
			{
				var current = _current[track];
				_current[track] = (current.name, current.loop, current.time + delta);
				if (current.loop || current.time + delta < Duration) continue;
				if (Queue(track).Count > 0)
				{
					var next = Queue(track).Dequeue();
					Play(track, next.Item1, next.Item2);
				}
				else
				{
					_current.Remove(track);
					if (End != null) End(this, track);
				}
			}
		}

		void Play(int trackIndex, string animationName, bool loop)
		{
			bool replaced = _current.ContainsKey(trackIndex);
			_current[trackIndex] = (animationName, loop, 0);
			if (replaced && End != null) End(this, trackIndex);
		}

		Queue<(string, bool)> Queue(int trackIndex)
		{
			if (!_queued.ContainsKey(trackIndex)) _queued[trackIndex] = new Queue<(string, bool)>();
			return _queued[trackIndex];
		}
	}

	public class Skeleton
	{
		/// <summary>Nothing is posed here: bones are not modelled.</summary>
		public void SetToSetupPose() { }
	}
}

/// <summary>Its state and skeleton exist from construction, before its own Awake.</summary>
public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();
	public Spine.Skeleton skeleton = new Spine.Skeleton();

	void Update() { state.Update(Time.deltaTime); }
}
