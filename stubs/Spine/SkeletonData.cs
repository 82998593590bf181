// Stands in for the Spine runtime (spine-csharp): the setup data of a skeleton (SkeletonData with its
// bones, slots, attachments and animations, EventData, Event, ExposedList) and the reader of the
// plain skeleton text this project keeps in res/. Own code written from the game's calls.
//
// The text is JSON, only what the game reads (all keys optional, lengths in skeleton units, which
// are multiplied by the asset's scale):
//   {
//     "bones": [ {"name":"root"}, {"name":"buff1","parent":"root","x":0,"y":40,"rotation":0,"scaleX":1,"scaleY":1} ],
//     "slots": [ {"name":"buff1","bone":"buff1",
//                 "attachment":{"name":"images/a","type":"region","x":0,"y":0,"rotation":0,"scaleX":1,"scaleY":1,"width":64,"height":64}},
//                {"name":"area","bone":"root","attachment":{"name":"images/b","type":"mesh","vertices":[x0,y0,x1,y1,...]}} ],
//     "animations": { "idle": {"duration":1.0},
//                     "attack": {"duration":0.5,"events":[{"name":"hit","time":0.2}]} }
//   }
// Bones are listed parents first. Animations keep the order of the text. Art is not read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
	/// <summary>
	/// Only enumeration is offered here, while spine-csharp's ExposedList also exposes its backing
	/// Items array and a Count.
	/// </summary>
	public class ExposedList<T> : IEnumerable<T>
	{
		internal readonly List<T> items = new List<T>();

		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}
	}

	public class EventData
	{
		readonly string _name;

		public EventData(string name) {
			_name = name;
		}

		public string Name {
			get { return _name; }
		}
	}

	/// <summary>
	/// spine-csharp's Event also has public Time, Int, Float and String members; here the time is
	/// internal and only Data is public.
	/// </summary>
	public class Event
	{
		readonly EventData _data;
		internal readonly float time;

		public Event(float time, EventData data) {
			this.time = time;
			_data = data;
		}

		public EventData Data {
			get { return _data; }
		}
	}

	public class Animation
	{
		readonly string _name;
		readonly float _duration;
		// Event keys sorted by time.
		internal readonly List<Event> events = new List<Event>();

		public Animation(string name, float duration) {
			_name = name;
			_duration = duration;
		}

		public string Name {
			get { return _name; }
		}

		public float Duration {
			get { return _duration; }
		}
	}

	internal class BoneData
	{
		internal string name;
		internal BoneData parent;
		internal float x, y, rotation, scaleX = 1, scaleY = 1;
	}

	internal class SlotData
	{
		internal string name;
		internal BoneData boneData;
		internal Attachment attachment;
	}

	public class SkeletonData
	{
		internal readonly List<BoneData> bones = new List<BoneData>();
		internal readonly List<SlotData> slots = new List<SlotData>();
		readonly ExposedList<Animation> _animations = new ExposedList<Animation>();

		public ExposedList<Animation> Animations {
			get { return _animations; }
		}

		/// <summary>
		/// A null name returns the first animation read without a name, or null if there is none,
		/// where spine-csharp throws ArgumentNullException.
		/// </summary>
		public Animation FindAnimation(string animationName) {
			foreach (var animation in _animations.items) {
				if (animation.Name == animationName) {
					return animation;
				}
			}
			return null;
		}

		static float Number(JsonElement e, string key, float defaultValue) {
			JsonElement v;
			return e.TryGetProperty(key, out v) ? v.GetSingle() : defaultValue;
		}

		static string Text(JsonElement e, string key) {
			JsonElement v;
			return e.TryGetProperty(key, out v) ? v.GetString() : null;
		}

		internal static SkeletonData Read(string json, float scale) {
			var data = new SkeletonData();
			var boneByName = new Dictionary<string, BoneData>();
			using (var doc = JsonDocument.Parse(json)) {
				var root = doc.RootElement;
				JsonElement list;
				if (root.TryGetProperty("bones", out list)) {
					foreach (var b in list.EnumerateArray()) {
						var bone = new BoneData {
							name = Text(b, "name"),
							x = Number(b, "x", 0) * scale,
							y = Number(b, "y", 0) * scale,
							rotation = Number(b, "rotation", 0),
							scaleX = Number(b, "scaleX", 1),
							scaleY = Number(b, "scaleY", 1)
						};
						var parentName = Text(b, "parent");
						if (parentName != null) {
							bone.parent = boneByName[parentName];
						}
						boneByName[bone.name] = bone;
						data.bones.Add(bone);
					}
				}
				if (root.TryGetProperty("slots", out list)) {
					foreach (var s in list.EnumerateArray()) {
						var slot = new SlotData { name = Text(s, "name"), boneData = boneByName[Text(s, "bone")] };
						JsonElement a;
						if (s.TryGetProperty("attachment", out a)) {
							slot.attachment = ReadAttachment(a, scale);
						}
						data.slots.Add(slot);
					}
				}
				if (root.TryGetProperty("animations", out list)) {
					foreach (var p in list.EnumerateObject()) {
						var animation = new Animation(p.Name, Number(p.Value, "duration", 0));
						JsonElement events;
						if (p.Value.TryGetProperty("events", out events)) {
							foreach (var e in events.EnumerateArray()) {
								animation.events.Add(new Event(Number(e, "time", 0), new EventData(Text(e, "name"))));
							}
							animation.events.Sort((x, y) => x.time.CompareTo(y.time));
						}
						data._animations.items.Add(animation);
					}
				}
			}
			return data;
		}

		static Attachment ReadAttachment(JsonElement a, float scale) {
			var name = Text(a, "name");
			if (Text(a, "type") == "mesh") {
				var vertices = new List<float>();
				foreach (var v in a.GetProperty("vertices").EnumerateArray()) {
					vertices.Add(v.GetSingle() * scale);
				}
				return new MeshAttachment(name, vertices.ToArray());
			}
			return new RegionAttachment(name) {
				X = Number(a, "x", 0) * scale,
				Y = Number(a, "y", 0) * scale,
				rotation = Number(a, "rotation", 0),
				scaleX = Number(a, "scaleX", 1),
				scaleY = Number(a, "scaleY", 1),
				width = Number(a, "width", 0) * scale,
				height = Number(a, "height", 0) * scale
			};
		}
	}
}
