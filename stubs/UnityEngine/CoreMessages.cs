// Stand-in for Unity 4's UnityEngine: calling the scripts' messages (Awake, Update, SendMessage, OnRenderImage...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> plainCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static bool IsCoreBase(Type type)
		{
			return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
				|| type == typeof(MonoBehaviour) || type == typeof(ScriptableObject);
		}

		// The methods of that name taking at most two parameters, public or private, most derived class first.
		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				cache[type] = byName;
			}
			MethodInfo[] methods;
			if (!byName.TryGetValue(name, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 2)
						{
							found.Add(m);
						}
					}
				}
				methods = found.ToArray();
				byName[name] = methods;
			}
			return methods;
		}

		// A life-cycle message without parameter; a returned IEnumerator runs as a coroutine (Start may be one).
		internal static object Call(Object target, string name)
		{
			MethodInfo m = Plain(target.GetType(), name);
			return m == null ? null : Finish(target, Invoke(m, target, null));
		}

		// A message of two arguments (OnRenderImage(source, destination)).
		internal static void Call(Object target, string name, object first, object second)
		{
			MethodInfo m = Array.Find(Methods(target.GetType(), name), x => x.GetParameters().Length == 2);
			if (m != null)
			{
				Invoke(m, target, new object[] { first, second });
			}
		}

		static MethodInfo Plain(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!plainCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				plainCache[type] = byName;
			}
			MethodInfo plain;
			if (!byName.TryGetValue(name, out plain))
			{
				plain = Array.Find(Methods(type, name), m => m.GetParameters().Length == 0);
				byName[name] = plain;
			}
			return plain;
		}

		// SendMessage: the method taking the value, else the one taking nothing; no receiver is no error.
		internal static void Send(Object target, string name, object value)
		{
			bool found;
			Finish(target, CallWith(target, name, value, out found));
		}

		internal static object CallWith(Object target, string name, object value, out bool found)
		{
			MethodInfo withValue = null;
			MethodInfo without = null;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 1 && withValue == null && Accepts(parameters[0].ParameterType, value))
				{
					withValue = m;
				}
				else if (parameters.Length == 0 && without == null)
				{
					without = m;
				}
			}
			found = withValue != null || without != null;
			if (withValue != null)
			{
				return Invoke(withValue, target, new object[] { value });
			}
			if (without != null)
			{
				return Invoke(without, target, null);
			}
			return null;
		}

		static bool Accepts(Type parameter, object value)
		{
			if (parameter.IsByRef)
			{
				return false;
			}
			if (value == null)
			{
				return !parameter.IsValueType || Nullable.GetUnderlyingType(parameter) != null;
			}
			return parameter.IsInstanceOfType(value);
		}

		static object Finish(Object target, object result)
		{
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour script = target as MonoBehaviour;
			if (routine != null && script != null && !script.destroyed)
			{
				script.StartCoroutine(routine);
			}
			return result;
		}

		// A script's exception is logged and recorded, and the frame goes on (as in Unity).
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Host.ReportException(e);
				return null;
			}
		}
	}
}
