// Stand-in of the Unity engine (what Object.Instantiate does): not Unity, only what the game's scripts need.
// A clone copies the serialized fields; references that lead inside the cloned hierarchy point at the clones,
// references to assets and other objects stay shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object skip = new object();

		internal static T Clone<T>(T original) where T : Object
		{
			return Clone(original, null, null);
		}

		internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Clone(original, (Vector3?)position, (Quaternion?)rotation);
		}

		static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			// Only game objects and components can be cloned in this stub; anything else throws
			// NotSupportedException, whereas Unity's Instantiate also copies other objects such as
			// ScriptableObject assets.
			if (source == null) throw new NotSupportedException("The stand-in clones only game objects and components");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.suspended++;
			try
			{
				root = CloneTree(source, map);
				root.name = source.name + "(Clone)";
				root.transform.localPosition = position ?? source.transform.position;
				root.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			finally
			{
				Engine.suspended--;
			}
			Engine.WakeAll(root.Tree(true));
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				go.Attach(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					if (!engineType && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
					object value = Copy(field.GetValue(from), map, engineType);
					if (value != skip) field.SetValue(to, value);
				}
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, bool engineType)
		{
			if (value == null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out Object clone) ? clone : obj;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, engineType), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Copy(item, map, engineType));
				return list;
			}
			if (engineType) return value;
			if (type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return skip;
		}
	}
}
