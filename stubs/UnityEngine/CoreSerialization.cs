// Stand-in for Unity 4's UnityEngine: the serializer's rules (field defaults) and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		// Unity stops serializing nested [Serializable] classes this deep.
		internal const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> allFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		// Instance fields of the type and its bases, up to the engine's own base classes.
		internal static FieldInfo[] AllFields(Type type)
		{
			FieldInfo[] fields;
			if (!allFields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && !Messages.IsCoreBase(t); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
				}
				fields = list.ToArray();
				allFields[type] = fields;
			}
			return fields;
		}

		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (!serializedFields.TryGetValue(type, out fields))
			{
				fields = Array.FindAll(AllFields(type), IsSerialized);
				serializedFields[type] = fields;
			}
			return fields;
		}

		// Unity's rule: public (or [SerializeField]), not readonly, not [NonSerialized], of a serializable type.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool collections)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsValueType)
			{
				// The engine's own structs (Vector3, Quaternion, Color...) and [Serializable] ones.
				return t.Assembly == typeof(Object).Assembly || Marked(t);
			}
			if (t.IsArray)
			{
				return collections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			}
			if (IsList(t))
			{
				return collections && IsSerializableType(t.GetGenericArguments()[0], false);
			}
			return IsCustomClass(t);
		}

		internal static bool Marked(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// A [Serializable] class of the game's (not a .NET one, not generic, not abstract).
		internal static bool IsCustomClass(Type t)
		{
			return t.IsClass && Marked(t) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static object Create(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		// What the serializer gives a script: no serialized List, array, string or [Serializable] class is null.
		internal static void FillDefaults(object target)
		{
			Fill(target, 0);
		}

		static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object value = f.GetValue(target);
				Type type = f.FieldType;
				if (value == null)
				{
					value = NewDefault(type, depth);
					if (value != null)
					{
						f.SetValue(target, value);
					}
				}
				else if (depth + 1 < MaxDepth)
				{
					if (IsCustomClass(value.GetType()))
					{
						Fill(value, depth + 1);
					}
					else if (value is IList && !(value is Array && type.GetElementType().IsValueType))
					{
						foreach (object item in (IList)value)
						{
							if (item != null && IsCustomClass(item.GetType()))
							{
								Fill(item, depth + 1);
							}
						}
					}
				}
			}
		}

		static object NewDefault(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (IsList(type))
			{
				return Activator.CreateInstance(type);
			}
			if (IsCustomClass(type) && depth + 1 < MaxDepth)
			{
				object instance = Create(type);
				Fill(instance, depth + 1);
				return instance;
			}
			return null;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				return CloneAsset(original, map);
			}

			List<Component> sources = new List<Component>();
			List<Component> copies = new List<Component>();
			GameObject root = CloneObject(source, null, map, sources, copies);
			root.name = source.name + "(Clone)";
			for (int i = 0; i < sources.Count; i++)
			{
				CopyFields(sources[i], copies[i], map, 0);
			}
			foreach (Component copy in copies)
			{
				Serialization.FillDefaults(copy);
				copy.AfterCloned();
			}
			root.transform.localPos = place ? position : source.transform.position;
			root.transform.localRot = place ? rotation : source.transform.rotation;
			foreach (Component copy in copies)
			{
				MonoBehaviour script = copy as MonoBehaviour;
				if (script != null)
				{
					Scene.behaviours.Add(script);
				}
			}
			Scene.RefreshTree(root);
			return map[original];
		}

		// The object and its children with new components of the same types; fields are copied afterwards.
		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources, List<Component> copies)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelf = source.activeSelf;
			clone.transform.localPos = source.transform.localPos;
			clone.transform.localRot = source.transform.localRot;
			clone.transform.SetParentRaw(parent);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.components)
			{
				if (component is Transform || component.destroyed)
				{
					continue;
				}
				Component copy = (Component)Serialization.Create(component.GetType());
				copy.owner = clone;
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)copy).isEnabled = behaviour.isEnabled;
				}
				clone.components.Add(copy);
				map[component] = copy;
				sources.Add(component);
				copies.Add(copy);
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneObject(child.gameObject, clone.transform, map, sources, copies);
			}
			return clone;
		}

		static Object CloneAsset(Object original, Dictionary<Object, Object> map)
		{
			Object copy = (Object)Serialization.Create(original.GetType());
			map[original] = copy;
			CopyFields(original, copy, map, 0);
			copy.name = original.name + "(Clone)";
			ScriptableObject asset = copy as ScriptableObject;
			if (asset != null)
			{
				Serialization.FillDefaults(asset);
				asset.Wake();
			}
			return copy;
		}

		// The engine's own classes copy every field; the game's copy what Unity serializes, the rest keeps
		// what their constructor gave. References into the cloned hierarchy point at the clone's objects.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Serialization.AllFields(source.GetType()))
			{
				bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
				if (!engine && !Serialization.IsSerialized(f))
				{
					continue;
				}
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object reference = value as Object;
			if (!ReferenceEquals(reference, null))
			{
				Object mapped;
				return map.TryGetValue(reference, out mapped) ? mapped : reference;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string || depth >= Serialization.MaxDepth)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (type.IsClass && Serialization.Marked(type) && !typeof(Delegate).IsAssignableFrom(type)
				&& (Serialization.IsCustomClass(type) || type.Assembly == typeof(Object).Assembly))
			{
				// A [Serializable] class is copied here as its runtime type, so a subclass held in
				// a field declared as its base class stays that subclass in the clone. Unity's
				// serializer goes by the field's declared type instead, so Unity would rebuild
				// such a value as the base class and drop the subclass's own fields.
				object copy = Serialization.Create(type);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
