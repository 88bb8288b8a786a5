// Stand-in for the Spine runtime (no renderer): the animation state of a skeleton, its tracks and their events, and the
// skeleton's skin. An animation has no asset here, so it lasts no time: one set in a frame is over at the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	/// <summary>The animations set on numbered tracks. Start is raised when one is set; at the next update after the frame
	/// it was set (and once its delay is over), Complete then End, and the next animation queued on the track starts.</summary>
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		/// <summary>Events keyed in an animation: there is no animation data here, so none is ever raised.</summary>
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public float TimeScale = 1;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		/// <summary>Plays the animation on the track now, ending the one there and dropping those queued after it.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(animationName, loop, 0);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>Queues the animation after the last one of the track (plays it now if the track is empty).</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry(animationName, loop, delay);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			last.next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (GetCurrent(trackIndex) == null) return;
			if (End != null) End(this, trackIndex);
			tracks[trackIndex] = null;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
		}

		/// <summary>Moves the tracks on by delta seconds (SkeletonAnimation calls it every frame).</summary>
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null || entry.frame >= Time.frameCount) continue;
				entry.time += delta * TimeScale * entry.TimeScale;
				if (entry.time < entry.Delay) continue;
				if (Complete != null) Complete(this, i, 1);
				if (tracks[i] != entry) continue;
				// The entry is still current while End runs, as a handler reads it with GetCurrent.
				if (End != null) End(this, i);
				if (tracks[i] != entry) continue;
				tracks[i] = null;
				if (entry.next != null) SetCurrent(i, entry.next);
			}
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			if (tracks[trackIndex] != null && End != null) End(this, trackIndex);
			tracks[trackIndex] = entry;
			entry.frame = Time.frameCount;
			if (Start != null) Start(this, trackIndex);
		}
	}

	/// <summary>An animation set on a track.</summary>
	public class TrackEntry
	{
		internal TrackEntry next;
		internal int frame;
		internal float time;

		public TrackEntry(string animationName, bool loop, float delay)
		{
			AnimationName = animationName;
			Loop = loop;
			Delay = delay;
		}

		public string AnimationName { get; private set; }
		public bool Loop;
		public float Delay;
		public float TimeScale = 1;
		public TrackEntry Next { get { return next; } }

		public override string ToString() { return AnimationName ?? "<none>"; }
	}

	public class EventData
	{
		public EventData(string name) { Name = name; }
		public string Name { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public override string ToString() { return Name; }
	}

	/// <summary>An event keyed in an animation, with its values.</summary>
	public class Event
	{
		public Event(EventData data) { Data = data; }
		public EventData Data { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public override string ToString() { return Data.Name; }
	}

	/// <summary>The skeleton: no bones or slots here (skeleton data is art); it keeps the skin set on it.</summary>
	public class Skeleton
	{
		public string SkinName { get; private set; }
		public void SetSkin(string skinName) { SkinName = skinName; }
		public void SetSlotsToSetupPose() { }
		public void SetBonesToSetupPose() { }
		public void SetToSetupPose() { }
	}
}
