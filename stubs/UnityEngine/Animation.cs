// Stand-in for UnityEngine.Animation and AnimationState (legacy animation): named states over clips; the playing
// state advances by Time.deltaTime each frame (StandIn's AfterUpdate hook) and its curves are written to the
// Transform (localPosition/localScale/localEulerAngles/localRotation .x/.y/.z/.w, m_ names too) and to the
// renderer's material colour (_Color.r/g/b/a) of the Animation's GameObject or of the child at the curve's path.
// A non-looping clip (WrapMode Default/Once) writes its end values and stops when its length has passed.
// With playAutomatically (default true) the default clip starts on the first frame after activation.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour
	{
		/// <summary>The default clip, played by Play() and on start when playAutomatically is set.</summary>
		public AnimationClip clip;
		public bool playAutomatically = true;

		// States are kept outside the instance fields so that a cloned Animation (Instantiate) gets its own list.
		static readonly ConditionalWeakTable<Animation, List<AnimationState>> stateTable =
			new ConditionalWeakTable<Animation, List<AnimationState>>();

		List<AnimationState> States { get { return stateTable.GetValue(this, a => new List<AnimationState>()); } }

		// playAutomatically: the default clip starts on the first animation step after the object became active
		// (so a clip set right after AddComponent, as a scene's inspector value, plays too).
		bool autoPlayPending;
		internal override void OnBecameActive() { autoPlayPending = true; }

		// Instantiate: the clone has the original's clips under the same names, none playing.
		internal override void OnCloned(Component original)
		{
			List<AnimationState> mine = States;
			mine.Clear();
			foreach (AnimationState s in ((Animation)original).States) mine.Add(new AnimationState(s.name, s.clip));
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in States) if (s.enabled) return true; return false; }
		}

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in States) if (s.name == name) return s; return null; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) throw new NullReferenceException("Animation.AddClip: clip is null");
			AnimationState s = this[newName];
			if (s != null) { s.clip = clip; s.enabled = false; s.time = 0f; }
			else States.Add(new AnimationState(newName, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public void RemoveClip(AnimationClip clip)
		{
			if (clip == null) throw new NullReferenceException("Animation.RemoveClip: clip is null");
			States.RemoveAll(s => s.clip == clip);
		}

		/// <summary>Plays the default clip from its start; false when there is none.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = null;
			foreach (AnimationState st in States) if (st.clip == clip) { s = st; break; }
			if (s == null)
			{
				s = new AnimationState(string.IsNullOrEmpty(clip.name) ? "default" : clip.name, clip);
				States.Add(s);
			}
			Begin(s);
			return true;
		}

		/// <summary>Plays the named state (stopping the others); false (and a log) when there is no such state.</summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			Begin(s);
			return true;
		}

		void Begin(AnimationState s)
		{
			foreach (AnimationState o in States)
				if (o != s) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; }
		}

		// ---- per frame (StandIn.AfterUpdate) ----

		internal void Advance(float dt)
		{
			if (autoPlayPending)
			{
				autoPlayPending = false;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled || s.clip == null) continue;
				s.time += dt * s.speed;
				float len = s.clip.length;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
				float t = s.time;
				bool ended = false;
				if (mode == WrapMode.Loop) t = len > 0f ? Mathf.Repeat(t, len) : 0f;
				else if (mode == WrapMode.PingPong) t = len > 0f ? Mathf.PingPong(t, len) : 0f;
				else if (t >= len - 1e-4f) { t = len; ended = mode != WrapMode.ClampForever; }   // (float sums of dt)
				Sample(s.clip, t);
				if (ended) { s.enabled = false; s.time = 0f; }
			}
		}

		void Sample(AnimationClip c, float t)
		{
			Dictionary<Transform, Quaternion> rotations = null;
			foreach (AnimationClip.Binding b in c.bindings)
			{
				Transform target = string.IsNullOrEmpty(b.path) ? transform : transform.Find(b.path);
				if (target == null) continue;
				float v = b.curve.Evaluate(t);
				string prop = b.property;
				int dot = prop.LastIndexOf('.');
				string head = dot < 0 ? prop : prop.Substring(0, dot);
				string comp = dot < 0 ? "" : prop.Substring(dot + 1);
				if (b.type == typeof(Transform))
				{
					if (head.StartsWith("m_")) head = char.ToLowerInvariant(head[2]) + head.Substring(3);
					int i = comp == "x" ? 0 : comp == "y" ? 1 : comp == "z" ? 2 : comp == "w" ? 3 : -1;
					if (i < 0) continue;
					if (head == "localPosition") { Vector3 p = target.localPosition; p[i] = v; target.localPosition = p; }
					else if (head == "localScale") { Vector3 p = target.localScale; p[i] = v; target.localScale = p; }
					else if (head.StartsWith("localEulerAngles")) { Vector3 p = target.localEulerAngles; p[i] = v; target.localEulerAngles = p; }
					else if (head == "localRotation")
					{
						if (rotations == null) rotations = new Dictionary<Transform, Quaternion>();
						Quaternion q;
						if (!rotations.TryGetValue(target, out q)) q = target.localRotation;
						if (i == 0) q.x = v; else if (i == 1) q.y = v; else if (i == 2) q.z = v; else q.w = v;
						rotations[target] = q;
					}
				}
				else if (b.type == typeof(Material) || b.type == typeof(Renderer) || b.type == typeof(MeshRenderer))
				{
					if (head.StartsWith("material.")) head = head.Substring(9);
					Renderer r = target.GetComponent<Renderer>();
					if (r == null) continue;
					Material m = r.material;
					Color col = m.GetColor(head);
					if (comp == "r") col.r = v; else if (comp == "g") col.g = v; else if (comp == "b") col.b = v; else if (comp == "a") col.a = v; else continue;
					m.SetColor(head, col);
				}
				else
				{
					Component cmp = b.type != null ? target.GetComponent(b.type) : null;
					if (cmp != null) SetByReflection(cmp, prop, v);
				}
			}
			if (rotations != null)
				foreach (KeyValuePair<Transform, Quaternion> kv in rotations)
				{
					Quaternion q = kv.Value;
					float n = (float)Math.Sqrt(Quaternion.Dot(q, q));
					kv.Key.localRotation = n > 1e-6f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
				}
		}

		// "field" or "field.member" (a float, or a float member of a struct field/property) on another component.
		static void SetByReflection(object target, string path, float v)
		{
			const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			string[] parts = path.Split('.');
			Type t = target.GetType();
			FieldInfo f = t.GetField(parts[0], F);
			PropertyInfo p = f == null ? t.GetProperty(parts[0], F) : null;
			if (f == null && (p == null || !p.CanRead || !p.CanWrite)) return;
			if (parts.Length == 1)
			{
				Type vt = f != null ? f.FieldType : p.PropertyType;
				if (vt != typeof(float)) return;
				if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
				return;
			}
			object inner = f != null ? f.GetValue(target) : p.GetValue(target);
			if (inner == null) return;
			FieldInfo innerF = inner.GetType().GetField(parts[1], F);
			if (innerF == null || innerF.FieldType != typeof(float)) return;
			innerF.SetValue(inner, v);   // boxed copy for structs: written back below
			if (f != null) f.SetValue(target, inner); else p.SetValue(target, inner);
		}

		internal static void AdvanceAll(float dt)
		{
			foreach (Object o in FindObjectsOfType(typeof(Animation)))
			{
				Animation a = (Animation)o;
				if (a.enabled) a.Advance(dt);
			}
		}
	}
}
