// Stand-in for the Spine runtime (spine-csharp, namespace Spine): skeleton data read from Spine's JSON
// export (bones, skins, events, animation names and lengths), the setup-pose skeleton, and an
// AnimationState whose tracks run in stand-in time and raise Event and Complete.
// Nothing is drawn and no timeline moves a bone. src/Spine (AttachmentType, BlendMode, TextureLoader,
// TextureWrap, Timeline) joins this namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[4];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length) Array.Resize(ref Items, Count * 2);
			Items[Count++] = item;
		}

		public T Find(Predicate<T> match)
		{
			for (int i = 0; i < Count; i++) if (match(Items[i])) return Items[i];
			return default(T);
		}
	}

	// Named by src/Spine/TextureLoader.cs; nothing loads an atlas in the stand-in.
	public class AtlasPage
	{
	}

	public class BoneData
	{
		public string name;
		public BoneData parent;
		public float x, y, rotation, scaleX = 1, scaleY = 1;
	}

	public class Bone
	{
		public BoneData Data { get; private set; }
		public Bone Parent { get; private set; }
		public float WorldX { get; private set; }
		public float WorldY { get; private set; }
		float a = 1, b, c, d = 1;

		public Bone(BoneData data, Bone parent) { Data = data; Parent = parent; }

		// Setup pose only: local rotation/scale composed with the parent's world matrix.
		internal void UpdateWorldTransform()
		{
			double rad = Data.rotation * Math.PI / 180;
			float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
			float la = cos * Data.scaleX, lb = -sin * Data.scaleY, lc = sin * Data.scaleX, ld = cos * Data.scaleY;
			if (Parent == null) { a = la; b = lb; c = lc; d = ld; WorldX = Data.x; WorldY = Data.y; return; }
			WorldX = Parent.a * Data.x + Parent.b * Data.y + Parent.WorldX;
			WorldY = Parent.c * Data.x + Parent.d * Data.y + Parent.WorldY;
			a = Parent.a * la + Parent.b * lc; b = Parent.a * lb + Parent.b * ld;
			c = Parent.c * la + Parent.d * lc; d = Parent.c * lb + Parent.d * ld;
		}
	}

	/// <summary>
	/// Holds only its name. Unlike spine-csharp's Skin, it keeps no attachments, so a skin read
	/// from the JSON carries none of its slot attachments.
	/// </summary>
	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class EventData
	{
		public string Name { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public Event(EventData data) { Data = data; Int = data.Int; Float = data.Float; String = data.String; }
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }
		internal readonly List<KeyValuePair<float, Event>> events = new List<KeyValuePair<float, Event>>();
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class SkeletonData
	{
		public string name;
		internal readonly List<BoneData> bones = new List<BoneData>();
		internal readonly List<Skin> skins = new List<Skin>();
		internal readonly List<EventData> events = new List<EventData>();
		internal readonly List<Animation> animations = new List<Animation>();

		public Animation FindAnimation(string animationName) { return animations.Find(a => a.Name == animationName); }
		public Skin FindSkin(string skinName) { return skins.Find(s => s.Name == skinName); }
		internal BoneData FindBone(string boneName) { return bones.Find(b => b.name == boneName); }
		internal EventData FindEvent(string eventName) { return events.Find(e => e.Name == eventName); }

		// Reads Spine's JSON export. Skins may be an object (3.x) or an array (4.x); an animation's
		// length is the latest "time" key in any of its timelines.
		internal static SkeletonData ReadJson(TextReader reader, float scale)
		{
			var data = new SkeletonData();
			using (JsonDocument doc = JsonDocument.Parse(reader.ReadToEnd()))
			{
				JsonElement root = doc.RootElement, e;
				if (root.TryGetProperty("bones", out e))
					foreach (JsonElement jb in e.EnumerateArray())
					{
						var bd = new BoneData { name = Str(jb, "name", null), x = Num(jb, "x", 0) * scale, y = Num(jb, "y", 0) * scale,
							rotation = Num(jb, "rotation", 0), scaleX = Num(jb, "scaleX", 1), scaleY = Num(jb, "scaleY", 1) };
						string parent = Str(jb, "parent", null);
						if (parent != null) bd.parent = data.FindBone(parent) ?? throw new InvalidDataException("Parent bone not found: " + parent);
						data.bones.Add(bd);
					}
				if (root.TryGetProperty("skins", out e))
				{
					if (e.ValueKind == JsonValueKind.Object) foreach (JsonProperty p in e.EnumerateObject()) data.skins.Add(new Skin(p.Name));
					else foreach (JsonElement js in e.EnumerateArray()) data.skins.Add(new Skin(Str(js, "name", "default")));
				}
				if (root.TryGetProperty("events", out e))
					foreach (JsonProperty p in e.EnumerateObject())
						data.events.Add(new EventData(p.Name) { Int = (int)Num(p.Value, "int", 0), Float = Num(p.Value, "float", 0), String = Str(p.Value, "string", "") });
				if (root.TryGetProperty("animations", out e))
					foreach (JsonProperty p in e.EnumerateObject())
					{
						var anim = new Animation(p.Name, LastTime(p.Value));
						JsonElement keys;
						if (p.Value.TryGetProperty("events", out keys))
							foreach (JsonElement k in keys.EnumerateArray())
							{
								string eventName = Str(k, "name", null);
								EventData ed = data.FindEvent(eventName) ?? throw new InvalidDataException("Event not found: " + eventName);
								anim.events.Add(new KeyValuePair<float, Event>(Num(k, "time", 0), new Event(ed) {
									Int = (int)Num(k, "int", ed.Int), Float = Num(k, "float", ed.Float), String = Str(k, "string", ed.String) }));
							}
						data.animations.Add(anim);
					}
			}
			return data;
		}

		static float LastTime(JsonElement e)
		{
			float max = 0;
			if (e.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in e.EnumerateObject())
					max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LastTime(p.Value));
			else if (e.ValueKind == JsonValueKind.Array)
				foreach (JsonElement item in e.EnumerateArray()) max = Math.Max(max, LastTime(item));
			return max;
		}

		static float Num(JsonElement e, string key, float dflt)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : dflt;
		}

		static string Str(JsonElement e, string key, string dflt)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : dflt;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public ExposedList<Bone> Bones { get; private set; }
		public Skin Skin { get; private set; }
		public float r = 1, g = 1, b = 1, a = 1;

		public Skeleton(SkeletonData data)
		{
			Data = data;
			Bones = new ExposedList<Bone>();
			var made = new Dictionary<BoneData, Bone>();
			foreach (BoneData bd in data.bones)
			{
				var bone = new Bone(bd, bd.parent == null ? null : made[bd.parent]);
				made[bd] = bone;
				Bones.Add(bone);
			}
			UpdateWorldTransform();
		}

		public void UpdateWorldTransform()
		{
			for (int i = 0; i < Bones.Count; i++) Bones.Items[i].UpdateWorldTransform();
		}

		/// <summary>
		/// This only records the skin. spine-csharp's SetSkin also sets the slots' attachments from
		/// the new skin.
		/// </summary>
		public void SetSkin(string skinName)
		{
			Skin skin = Data.FindSkin(skinName);
			if (skin == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
			Skin = skin;
		}
	}

	public class AnimationStateData
	{
		public SkeletonData skeletonData;
		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
	}

	public class TrackEntry
	{
		internal bool started;
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float endTime;
	}

	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class AnimationState
	{
		// Length of an animation the skeleton data does not list (no data asset in the stand-in).
		public const float DefaultDuration = 1f;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationStateData Data { get; private set; }
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public AnimationState(AnimationStateData data) { Data = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			// This only empties the slot. spine-csharp's ClearTrack also raises End for the
			// cleared entry, and this stub has no End event.
			if (GetCurrent(trackIndex) != null) tracks[trackIndex] = null;
		}

		// Moves every track on by delta seconds: raises the events keyed since the last update, Complete
		// at each end of the animation (each loop), then ends a non-looping entry that has run its length.
		public void Update(float delta)
		{
			// Event and Complete are raised here, during Update. spine-csharp raises them when the
			// state is applied to a skeleton, and this stub applies nothing to a skeleton.
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float last = current.Time, time = last + delta, end = current.endTime;
				bool first = !current.started;
				current.started = true;
				current.Time = time;
				if (Event != null)
					foreach (KeyValuePair<float, Event> k in current.Animation.events)
						if (Crosses(last, time, k.Key, end, current.Loop, first) && tracks[i] == current) Event(this, i, k.Value);
				bool complete = current.Loop ? end > 0 && (int)(time / end) > (int)(last / end) : time >= end && (last < end || first);
				if (complete && Complete != null) Complete(this, i, end > 0 ? (int)(time / end) : 1);
				if (tracks[i] == current && !current.Loop && time >= end && !complete) ClearTrack(i);
			}
		}

		// Whether a key at `key` seconds into the animation lies in (last, time] ([last, time] on the
		// entry's first update), counting every pass of a looping animation.
		static bool Crosses(float last, float time, float key, float end, bool loop, bool first)
		{
			if (!loop || end <= 0) return (key > last || first && key == last) && key <= time;
			for (float start = (float)Math.Floor(last / end) * end; start <= time; start += end)
				if ((start + key > last || first && start + key == last) && start + key <= time) return true;
			return false;
		}

		TrackEntry NewEntry(string animationName, bool loop)
		{
			if (animationName == null) throw new ArgumentNullException("animationName");
			Animation animation = Data.skeletonData.FindAnimation(animationName) ?? new Animation(animationName, DefaultDuration);
			return new TrackEntry { Animation = animation, Loop = loop, endTime = animation.Duration };
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			tracks[index] = entry;
		}
	}
}
