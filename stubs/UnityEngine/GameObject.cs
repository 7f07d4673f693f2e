// Stand-in for UnityEngine.GameObject, Component and Behaviour: components, activation, lookups, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each GameObject's components in a list, with the Transform added first by the
	/// constructor. It reports new MonoBehaviours and changes in hierarchy activity to Engine only
	/// once the object is live. Lookups walk that list and the Transform tree.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject adding;
		internal readonly List<Component> components = new List<Component>();
		internal bool live, dontDestroy, activeSelfField = true;
		readonly Transform mTransform;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when a tag is set that is not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mTransform = (Transform)AddComponent(typeof(Transform));
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; !ReferenceEquals(t, null); t = t.parentField)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			bool before = activeInHierarchy;
			activeSelfField = value;
			if (live && !destroyed && before != activeInHierarchy) Engine.ActiveChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			GameObject outer = adding;
			adding = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { adding = outer; }
			c.gameObjectField = this;
			components.Add(c);
			if (live) Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return InChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		/// <summary>
		/// This stub also finds components on inactive parents. Unity's parameterless
		/// GetComponentInParent returns components only from active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in components.ToArray())
				if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			foreach (Transform child in mTransform.children.ToArray())
				foreach (Component c in child.gameObject.InChildren(type, includeInactive)) yield return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
					found |= Engine.Send(b, methodName, value, value != null);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;
		public Component() { gameObjectField = GameObject.adding; }

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public bool CompareTag(string t) { return gameObjectField.tag == t; }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectField.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour) ((MonoBehaviour)this).EnabledChanged();
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && gameObjectField.activeInHierarchy; } }
	}
}
