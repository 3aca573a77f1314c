// Stand-in support (UnityEngine): Instantiate's copy: a GameObject tree with its components' kept fields (public and [SerializeField]), references inside the tree re-pointed to the copies; other objects field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	internal static class ObjectCopier
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> sFields = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null) return CopyAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			SceneRegistry.BeginDefer();
			GameObject copy;
			try
			{
				copy = CopyTree(go, null, map);
				copy.name = go.name + "(Clone)";
				Transform t = copy.transform;
				t.localPosition = placed ? position : go.transform.position;
				t.localRotation = placed ? rotation : go.transform.rotation;
				t.localScale = go.transform.localScale;
				foreach (KeyValuePair<Object, Object> kv in map)
				{
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
				}
			}
			finally
			{
				SceneRegistry.EndDefer();
			}
			return comp != null ? map[comp] : copy;
		}

		// The tree's objects and components (fields not yet copied), each noted in the map.
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.mActiveSelf = source.mActiveSelf;
			Transform st = source.transform;
			Transform ct = copy.transform;
			if (parent != null)
			{
				ct.mParent = parent;
				parent.mChildren.Add(ct);
			}
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				map[c] = copy.AddComponentOnly(c.GetType());
			}
			foreach (Transform child in st.mChildren)
			{
				if (!child.mDestroyed) CopyTree(child.mGameObject, ct, map);
			}
			return copy;
		}

		// A ScriptableObject, material, texture...: a new object of the type with the kept fields copied.
		static Object CopyAsset(Object original)
		{
			Object copy;
			Material mat = original as Material;
			if (mat != null)
			{
				copy = new Material(mat);
			}
			else
			{
				copy = (Object)NewInstance(original.GetType());
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				map[original] = copy;
				CopyFields(original, copy, map);
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// The fields the engine keeps: public ones and [SerializeField] ones, not readonly, not
		// [NonSerialized], declared below Object and Component (so Behaviour's enabled flag is one).
		internal static List<FieldInfo> KeptFields(Type type)
		{
			List<FieldInfo> list;
			if (sFields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (f.Name.IndexOf('<') >= 0) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			sFields[type] = list;
			return list;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in KeptFields(source.GetType()))
			{
				object v = f.GetValue(source);
				if (!Copyable(f.FieldType, v)) continue;
				f.SetValue(target, CopyValue(v, map, 0));
			}
		}

		// Values the engine keeps: engine objects, primitives, strings, enums, structs, arrays, Lists,
		// and [Serializable] classes.
		static bool Copyable(Type fieldType, object value)
		{
			// A null value is copied as null for any reference-type field; in Unity a null field
			// of the game's own [Serializable] class comes out of the copy as a new default
			// instance.
			if (value == null) return !fieldType.IsValueType;
			Type t = value.GetType();
			// Every struct counts as kept here, [Serializable] or not; Unity keeps only its own
			// structs and [Serializable] ones.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || value is Object) return true;
			// Any array and any List is kept, nested ones included (a List of Lists); Unity's
			// serializer keeps neither kind of nesting.
			if (t.IsArray) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return IsPlainSerializable(t);
		}

		// A [Serializable] class of the game's own (the engine keeps no dictionaries, sets...).
		internal static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static object NewInstance(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return v;
			if (depth > 7) return null;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (!IsPlainSerializable(t)) return v;
			object plain = NewInstance(t);
			foreach (FieldInfo f in KeptFields(t))
			{
				object fv = f.GetValue(v);
				if (Copyable(f.FieldType, fv)) f.SetValue(plain, CopyValue(fv, map, depth + 1));
			}
			return plain;
		}
	}
}
