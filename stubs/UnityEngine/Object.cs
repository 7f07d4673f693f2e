// Stand-in for UnityEngine.Object: identity that reads as null once destroyed, Destroy, Instantiate (deep copy), FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal bool destroyed;
		readonly int id = ++nextId;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks child objects too and never warns; Unity applies DontDestroyOnLoad only to
			// root objects.
			if (go != null) go.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }

		// A [Serializable] class of the game (not of the framework or a library): copied and filled by value.
		internal static bool IsData(Type t)
		{
			string ns = t.Namespace ?? "";
			return t.IsSerializable && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && !ns.StartsWith("System") && !ns.StartsWith("Microsoft") && !ns.StartsWith("Newtonsoft");
		}

		// Instantiate: copies the hierarchy without messages, copies every component's fields with
		// references into the copy remapped, then brings the copy to life (Awake, OnEnable).
		static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// MemberwiseClone also copies the readonly id, so the copy shares GetInstanceID
				// and hash code with its original, and its reference fields point at the same
				// objects; Unity gives every clone a new instance ID.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.building++;
			try
			{
				root = CopyObjects(source, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				if (parent != null) root.transform.SetParent(parent, false);
				if (place)
				{
					root.transform.position = position;
					root.transform.rotation = rotation;
				}
			}
			finally { Engine.building--; }
			Engine.MakeLive(root);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.activeSelfField = source.activeSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = go.AddComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CopyObjects(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			// Copies every instance field, private ones without SerializeField included; Unity's
			// Instantiate copies only serialized fields and leaves the rest as a freshly created
			// component has them.
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		// References into the copied hierarchy are remapped; arrays, lists, dictionaries and
		// [Serializable] objects are copied; other values are kept.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array c = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = c;
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
				return c;
			}
			if (v is IList list && t.IsGenericType)
			{
				var c = (IList)Activator.CreateInstance(t);
				map[v] = c;
				foreach (object e in list) c.Add(CopyValue(e, map));
				return c;
			}
			if (v is IDictionary dict && t.IsGenericType)
			{
				var c = (IDictionary)Activator.CreateInstance(t);
				map[v] = c;
				foreach (DictionaryEntry e in dict) c[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return c;
			}
			if (IsData(t))
			{
				object c = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, CopyValue(f.GetValue(v), map));
				return c;
			}
			return v;
		}
	}
}
