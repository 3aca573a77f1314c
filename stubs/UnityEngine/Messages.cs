// Stand-in support (UnityEngine): finds a script's message methods (Awake, Update, OnClick, ...) by name, any access level, cached per type; calls them, logging what they throw as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// Per type, per message name (with the argument's type when one is passed).
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The most derived method of that name taking no argument or one; with an argument, one that
		// takes it is preferred.
		internal static MethodInfo Find(Type type, string name, object arg, bool withArg)
		{
			string key = withArg ? name + "|" + (arg == null ? "null" : arg.GetType().FullName) : name;
			Dictionary<string, MethodInfo> perType;
			if (!sCache.TryGetValue(type, out perType))
			{
				perType = new Dictionary<string, MethodInfo>();
				sCache[type] = perType;
			}
			MethodInfo found;
			if (perType.TryGetValue(key, out found)) return found;
			MethodInfo noArg = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						if (noArg == null) noArg = m;
						if (!withArg)
						{
							found = m;
							break;
						}
					}
					else if (ps.Length == 1 && withArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					{
						found = m;
						break;
					}
				}
			}
			if (found == null) found = noArg;
			perType[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, null, false);
			if (m != null) Invoke(mb, m, null);
		}

		// True when the script has such a method.
		internal static bool Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg, true);
			if (m == null) return false;
			Invoke(mb, m, arg);
			return true;
		}

		// A method returning IEnumerator runs as a coroutine, as the engine does.
		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) Coroutines.Start(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
}
