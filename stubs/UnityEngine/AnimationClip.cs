// Stand-in for UnityEngine.AnimationClip (and WrapMode): curves bound to "relativePath / component type / property"
// built in code with SetCurve. Its length is the last key time of its curves; a clip without curves (a placeholder
// loaded from Resources or set by the host as an inspector value) lasts 1 second unless the host sets length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		internal readonly List<Binding> bindings = new List<Binding>();
		float? fixedLength;

		public AnimationClip() { }

		/// <summary>Host/test side: how the clip loops when played (Default and Once stop at the end).</summary>
		public WrapMode wrapMode = WrapMode.Default;

		/// <summary>Seconds. Set by the host for placeholder clips; otherwise the last key time of the curves (1 s without curves).</summary>
		public float length
		{
			get
			{
				if (fixedLength.HasValue) return fixedLength.Value;
				if (bindings.Count == 0) return 1f;
				float l = 0f;
				foreach (Binding b in bindings) l = Math.Max(l, b.curve.LastKeyTime);
				return l;
			}
			set { fixedLength = value; }
		}

		/// <summary>Binds a curve to a property (a null curve removes the binding).</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			relativePath = relativePath ?? "";
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null)
				bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}
	}
}
