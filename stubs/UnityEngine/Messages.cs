// Stand-in internals (no Unity counterpart type): finds and calls script methods by name, as the
// engine does for its messages (Awake, Update, ...), SendMessage, Invoke and StartCoroutine(string):
// instance methods, public or not, declared by the script class or inherited from a base script.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The methods of that name declared by the most derived class below MonoBehaviour that has one.
		internal static MethodInfo[] Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			cache[key] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour target, string name) { return Find(target.GetType(), name).Length > 0; }

		// Engine message without argument; returns what the method returned.
		internal static object Call(MonoBehaviour target, string name)
		{
			object r;
			TryCall(target, name, null, false, out r);
			return r;
		}

		internal static object Call(MonoBehaviour target, string name, object arg)
		{
			object r;
			TryCall(target, name, arg, true, out r);
			return r;
		}

		internal static bool Send(MonoBehaviour target, string name, object arg)
		{
			object r;
			return TryCall(target, name, arg, arg != null, out r);
		}

		// Picks the overload that fits (one parameter accepting arg, else none), calls it and logs what it
		// throws (as the engine does). False when the script has no method of that name.
		internal static bool TryCall(MonoBehaviour target, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || hasArg == false : ps[0].ParameterType.IsInstanceOfType(arg)))
				{ pick = m; args = new[] { arg ?? Default(ps[0].ParameterType) }; break; }
			}
			if (pick == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0) { pick = m; args = new object[0]; break; }
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": no overload takes " + (arg == null ? "no argument" : arg.GetType().Name));
				return true;
			}
			try { result = pick.Invoke(target, args); }
			catch (TargetInvocationException e) { StandIn.ReportException(e.InnerException ?? e); }
			return true;
		}

		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
	}
}
