// Stand-in for Unity's prefab assets and serialized fields: builds GameObjects from JSON prefab specs (DESIGN.md "Prefab files").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PrefabBuilder
	{
		// Host: a live object built from a prefab spec (Awake/OnEnable run once it is complete).
		public static GameObject Build(JObject spec, string name)
		{
			GameObject root;
			Engine.building++;
			try
			{
				root = new GameObject(name);
				new Prefabs(root, name).Apply(root, spec);
			}
			finally { Engine.building--; }
			Engine.MakeLive(root);
			return root;
		}
	}

	class Prefabs
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

		readonly GameObject root;
		readonly string source;
		readonly HashSet<Type> filling = new HashSet<Type>();

		internal Prefabs(GameObject root, string source) { this.root = root; this.source = source; }

		// A template: not live, no messages; cached before its fields are filled so references back to it resolve.
		internal static GameObject LoadTemplate(string path, string file, Dictionary<string, GameObject> cache)
		{
			JObject spec = JObject.Parse(File.ReadAllText(file));
			Engine.building++;
			try
			{
				GameObject root = new GameObject(Path.GetFileName(path));
				cache[path] = root;
				new Prefabs(root, path).Apply(root, spec);
				return root;
			}
			finally { Engine.building--; }
		}

		void Warn(string message) { Debug.LogWarning("prefab " + source + ": " + message); }

		// Components on the object (added or found), then the given fields set on each and the rest blank-filled.
		internal void Apply(GameObject go, JObject spec)
		{
			var comps = new List<Component>();
			foreach (JToken c in spec["components"] as JArray ?? new JArray())
			{
				Type t = FindType((string)c);
				if (t == null) { Warn("no component type " + c); continue; }
				comps.Add(go.GetComponent(t) ?? go.AddComponent(t));
			}
			JObject fields = spec["fields"] as JObject;
			if (fields != null)
				foreach (var p in fields)
					if (!comps.Any(c => Serialized(c.GetType()).Any(f => f.Name == p.Key))) Warn("no field " + p.Key + " on " + go.name);
			foreach (Component c in comps) FillComponent(c, fields);
			if (spec["active"] != null && !(bool)spec["active"]) go.activeSelfField = false;
		}

		void FillComponent(Component c, JObject fields)
		{
			bool added = filling.Add(c.GetType());
			try { Fill(c, c.GetType(), fields, c.gameObject); }
			finally { if (added) filling.Remove(c.GetType()); }
		}

		void Fill(object target, Type type, JObject fields, GameObject owner)
		{
			foreach (FieldInfo f in Serialized(type))
			{
				JToken tok;
				if (fields != null && fields.TryGetValue(f.Name, out tok))
				{
					try { f.SetValue(target, Value(f.FieldType, tok, f.Name, owner)); }
					catch (Exception e) { Warn("field " + f.Name + ": " + e.Message); }
				}
				else
				{
					object current = f.GetValue(target), blank = Blank(f.FieldType, current, f.Name, owner);
					if (!ReferenceEquals(blank, current)) f.SetValue(target, blank);
				}
			}
		}

		object Value(Type type, JToken tok, string name, GameObject owner)
		{
			if (tok.Type == JTokenType.Null) return null;
			if (typeof(Object).IsAssignableFrom(type)) return Reference(type, tok, name);
			Type elem = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;
			if (elem != null && (typeof(Object).IsAssignableFrom(elem) || IsSerializable(elem)))
			{
				var items = new List<object>();
				if (tok.Type == JTokenType.Integer)
					for (int i = 0; i < (int)tok; i++) items.Add(Blank(elem, null, name + i, owner));
				else
					foreach (JToken e in (JArray)tok) items.Add(Value(elem, e, name + items.Count, owner));
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(elem, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object o in items) list.Add(o);
				return list;
			}
			if (IsSerializable(type) && tok is JObject)
			{
				object obj = RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(obj, null);
				Fill(obj, type, (JObject)tok, owner);
				return obj;
			}
			return tok.ToObject(type);
		}

		// "Prefabs/..." (or any resource path) or a child spec {"name": "a/b", "components": [...], "fields": {...}}.
		object Reference(Type type, JToken tok, string name)
		{
			if (tok.Type == JTokenType.String)
			{
				Object asset = Resources.Load((string)tok);
				if (asset == null) Warn("no resource " + tok);
				return Pick(asset, type, false);
			}
			JObject spec = tok as JObject;
			if (spec == null) { Warn("field " + name + ": not a reference: " + tok); return null; }
			Transform t = root.transform;
			foreach (string part in ((string)spec["name"] ?? name).Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.SetParent(t, false);
				}
				t = next;
			}
			Apply(t.gameObject, spec);
			return Pick(t.gameObject, type, true);
		}

		object Pick(Object o, Type type, bool add)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go == null) return null;
			if (type == typeof(GameObject)) return go;
			Component c = go.GetComponent(type);
			if (c == null && add && CanAdd(type)) FillComponent(c = go.AddComponent(type), null);
			return c;
		}

		// What Unity's serializer gives for a field not in the file, plus blank placeholders for scene references.
		object Blank(Type type, object current, string name, GameObject owner)
		{
			// Unity leaves a missing object reference null; here an empty child GameObject of the
			// owner, or a component added to one, is made instead, unless a reference is already
			// set or such a component cannot be added here.
			if (typeof(Object).IsAssignableFrom(type))
			{
				if ((Object)current != null) return current;
				if (type != typeof(GameObject) && type != typeof(Transform) && (!CanAdd(type) || filling.Contains(type))) return current;
				GameObject child = new GameObject(name);
				child.transform.SetParent(owner.transform, false);
				return Pick(child, type, true);
			}
			if (current != null) return current;
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (IsList(type)) return Activator.CreateInstance(type);
			// Each class type is filled at most once along a nesting path, so a class that
			// contains itself gets its inner field left null; Unity fills such nesting down to a
			// fixed depth limit.
			if (IsSerializable(type) && type.IsClass && filling.Add(type))
			{
				try { return Value(type, new JObject(), name, owner); }
				finally { filling.Remove(type); }
			}
			return current;
		}

		static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform)
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsSerializable(Type t) { return Object.IsData(t); }

		// Fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
		static FieldInfo[] Serialized(Type type)
		{
			FieldInfo[] found;
			if (serialized.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						list.Add(f);
			return serialized[type] = list.ToArray();
		}

		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = new[] { typeof(Object).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).SelectMany(Types)
				.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
			return types[name] = t;
		}
		static Type[] Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
		}
	}
}
