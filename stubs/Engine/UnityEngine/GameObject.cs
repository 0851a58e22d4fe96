// Stand-in for UnityEngine.GameObject (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal string m_Name;
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_Template, m_Keep;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_Name = name;
			m_Template = Engine.buildingPrefab > 0;
			m_Transform = (Transform)Attach(new Transform());
			if (!m_Template) Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_Template && !m_Destroyed && ActiveChain; } }
		// Active by its own and its parents' flags (prefab templates included).
		internal bool ActiveChain { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.ActiveChain); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.SyncTree(this);
		}

		internal Component Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			// Adding a Transform hands back the existing one here; Unity refuses because the
			// object already has one.
			if (typeof(Transform).IsAssignableFrom(type))
				return type == typeof(RectTransform) && !(m_Transform is RectTransform) ? ReplaceTransform() : m_Transform;
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			Engine.Sync(c);
			return c;
		}

		Transform ReplaceTransform()
		{
			Transform old = m_Transform, t = new RectTransform();
			t.m_GameObject = this;
			t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
			foreach (Transform ch in old.m_Children) { ch.m_Parent = t; t.m_Children.Add(ch); }
			m_Components[m_Components.IndexOf(old)] = t;
			old.m_Destroyed = true;
			return m_Transform = t;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l, false, true, false); return l.ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, includeInactive, false, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, includeInactive, false, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.gameObject.ActiveChain) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// Depth-first from this object; objects that are not active are skipped unless includeInactive.
		bool Collect(Type type, List<Component> list, bool includeInactive, bool selfOnly, bool first)
		{
			if (includeInactive || ActiveChain)
				foreach (Component c in m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (first) return true; }
			if (selfOnly) return false;
			foreach (Transform ch in m_Transform.m_Children.ToArray())
				if (!ch.m_Destroyed && ch.gameObject.Collect(type, list, includeInactive, false, first) && first) return true;
			return false;
		}

		static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options are ignored here and in the message calls below: a message that nobody
		/// receives logs nothing, where Unity logs an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (activeInHierarchy) Engine.SendToObject(this, methodName, value);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			Engine.SendToObject(this, methodName, parameter);
			foreach (Transform ch in m_Transform.m_Children.ToArray())
				if (!ch.m_Destroyed) ch.gameObject.BroadcastMessage(methodName, parameter, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.gameObject.activeInHierarchy) Engine.SendToObject(t.gameObject, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.m_Transform.m_Parent != null) continue;
				if (name.Contains("/"))
				{
					int i = name.IndexOf('/');
					if (go.m_Name != name.Substring(0, i)) continue;
					Transform t = go.m_Transform.Find(name.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else
				{
					List<Component> l = new List<Component>();
					go.Collect(typeof(Transform), l, false, false, false);
					foreach (Component c in l) if (c.gameObject.m_Name == name) return c.gameObject;
				}
			}
			return null;
		}
	}
}
