// Stands in for the Spine runtime (spine-csharp): AnimationStateData, AnimationState and TrackEntry,
// driven by the time given to AnimationState.Update. Own code written from the game's calls. Each
// track plays one entry; AddAnimation queues the next one on the track. As an entry's time passes,
// its animation's event keys call Event, and Complete is called each time the animation reaches
// its end (each loop, or once when not looping). With no mixing there is no pose to blend.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationStateData
	{
		readonly SkeletonData _skeletonData;

		public AnimationStateData(SkeletonData skeletonData) {
			_skeletonData = skeletonData;
		}

		public SkeletonData SkeletonData {
			get { return _skeletonData; }
		}
	}

	public class TrackEntry
	{
		internal Animation animation;
		internal int trackIndex;
		internal bool loop;
		// For a queued entry: when it starts, on the time of the entry before it.
		internal float delay;
		internal float trackTime;
		// Time last played; below 0 before the first step, so keys at 0 are played.
		internal float lastTime = -1;
		internal TrackEntry next;

		public event AnimationState.TrackEntryDelegate Complete;

		public Animation Animation {
			get { return animation; }
		}

		public int TrackIndex {
			get { return trackIndex; }
		}

		public float TrackTime {
			get { return trackTime; }
		}

		// Mix weight; kept, as nothing is blended here.
		public float Alpha { get; set; } = 1;

		internal void OnComplete() {
			if (Complete != null) {
				Complete(this);
			}
		}
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

		readonly AnimationStateData _data;
		readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		public event TrackEntryDelegate Complete;

		public event TrackEntryEventDelegate Event;

		public AnimationState(AnimationStateData data) {
			_data = data;
		}

		TrackEntry NewEntry(int trackIndex, string animationName, bool loop) {
			var animation = _data.SkeletonData.FindAnimation(animationName);
			if (animation == null) {
				return null;
			}
			return new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
		}

		// Returns null when the skeleton has no animation of that name.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			var entry = NewEntry(trackIndex, animationName, loop);
			if (entry != null) {
				SetEntry(entry);
			}
			return entry;
		}

		void SetEntry(TrackEntry entry) {
			while (_tracks.Count <= entry.trackIndex) {
				_tracks.Add(null);
			}
			_tracks[entry.trackIndex] = entry;
		}

		// delay is counted from the start of the entry queued before it; 0 or less means that
		// entry's duration plus delay. On an empty track the entry starts after delay.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			var entry = NewEntry(trackIndex, animationName, loop);
			if (entry == null) {
				return null;
			}
			var last = GetCurrent(trackIndex);
			if (last == null) {
				SetEntry(entry);
				entry.trackTime = -delay;
				return entry;
			}
			while (last.next != null) {
				last = last.next;
			}
			entry.delay = delay > 0 ? delay : last.animation.Duration + delay;
			last.next = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex) {
			if (trackIndex < _tracks.Count) {
				_tracks[trackIndex] = null;
			}
		}

		public void ClearTracks() {
			_tracks.Clear();
		}

		// Game addition: back to a fresh state for a pooled skeleton, without tracks or listeners.
		public void Reset() {
			ClearTracks();
			Complete = null;
			Event = null;
		}

		public void Update(float delta) {
			for (int i = 0; i < _tracks.Count; i++) {
				var entry = _tracks[i];
				if (entry == null) {
					continue;
				}
				entry.trackTime += delta;
				while (entry.next != null && entry.trackTime >= entry.next.delay) {
					var next = entry.next;
					Play(entry, next.delay);
					if (i >= _tracks.Count || _tracks[i] != entry) {
						break;
					}
					next.trackTime = entry.trackTime - next.delay;
					_tracks[i] = next;
					entry = next;
				}
				if (i < _tracks.Count && _tracks[i] == entry) {
					Play(entry, entry.trackTime);
				}
			}
		}

		// Calls the event keys and completions between the entry's last time and to. Stops when a
		// listener replaces or clears the entry.
		void Play(TrackEntry entry, float to) {
			float from = entry.lastTime;
			if (to < 0 || to <= from) {
				return;
			}
			entry.lastTime = to;
			float duration = entry.animation.Duration;
			int lastCycle = !entry.loop || duration <= 0 ? 0 : (int)(to / duration);
			int firstCycle = !entry.loop || duration <= 0 || from < 0 ? 0 : (int)(from / duration);
			for (int cycle = firstCycle; cycle <= lastCycle; cycle++) {
				float offset = cycle * duration;
				foreach (var e in entry.animation.events) {
					float time = offset + e.time;
					if (from < time && time <= to) {
						if (Event != null) {
							Event(entry, e);
						}
						if (!IsCurrent(entry)) {
							return;
						}
					}
				}
				float end = offset + duration;
				if (from < end && end <= to) {
					entry.OnComplete();
					if (IsCurrent(entry) && Complete != null) {
						Complete(entry);
					}
					if (!IsCurrent(entry)) {
						return;
					}
				}
			}
		}

		bool IsCurrent(TrackEntry entry) {
			return entry.trackIndex < _tracks.Count && _tracks[entry.trackIndex] == entry;
		}

		// There are no timelines to pose the skeleton with; true when a track is playing.
		public bool Apply(Skeleton skeleton) {
			foreach (var entry in _tracks) {
				if (entry != null && entry.lastTime >= 0) {
					return true;
				}
			}
			return false;
		}
	}
}
