// Stand-in for UnityEngine.Object (Unity engine is not available here): fake null, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		readonly int m_Id = ++s_NextId;

		GameObject Owner { get { return this as GameObject ?? (this is Component ? ((Component)this).m_GameObject : null); } }
		public string name
		{
			get { GameObject go = Owner; return (object)go != null ? go.m_Name : m_Name; }
			set { GameObject go = Owner; if ((object)go != null) go.m_Name = value; else m_Name = value; }
		}

		public int GetInstanceID() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Equals compares references, so a destroyed object does not Equals(null) even though ==
		/// null holds; Unity's Equals treats it as null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return m_Id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
		/// <summary>
		/// allowDestroyingAssets is ignored and any object is destroyed; Unity refuses to destroy
		/// an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Any GameObject is marked, a child included; Unity keeps only root objects and warns
			// for the others.
			if (go != null) go.m_Keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation, false); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, false, Vector3.zero, Quaternion.identity, instantiateInWorldSpace); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		// Clones a GameObject hierarchy (or an asset); references inside the copied hierarchy point at the copies.
		static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldStays)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcRoot == null)
			{
				Object copy = (Object)NewInstance(original.GetType());
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject dst;
			Engine.holdWake++;
			try
			{
				dst = CloneTree(srcRoot, map);
				foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
					if (p.Key is Component && !(p.Key is Transform))
					{
						CopyFields(p.Key, p.Value, map);
						Behaviour b = p.Key as Behaviour;
						if (b != null) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
					}
				dst.m_Name = srcRoot.m_Name + "(Clone)";
				Transform t = dst.transform;
				if (parent != null) t.SetParent(parent, worldStays);
				else if (srcRoot.transform.parent != null) { t.position = srcRoot.transform.position; t.rotation = srcRoot.transform.rotation; }
				if (placed) { t.position = position; t.rotation = rotation; }
			}
			finally { Engine.holdWake--; }
			Engine.SyncTree(dst);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.m_Name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component d = c is Transform ? (c is RectTransform ? dst.AddComponent(typeof(RectTransform)) : dst.transform) : dst.Attach((Component)NewInstance(c.GetType()));
				map[c] = d;
			}
			Transform st = src.transform, dt = dst.transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if (st is RectTransform) ((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
			foreach (Transform ch in st.m_Children)
			{
				if (ch.m_Destroyed) continue;
				GameObject cc = CloneTree(ch.gameObject, map);
				cc.transform.m_Parent = dt;
				dt.m_Children.Add(cc.transform);
			}
			return dst;
		}

		internal static object NewInstance(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// Copies every instance field (private included) declared below the engine's own base classes.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			// Private fields without [SerializeField] and [NonSerialized] fields are copied too;
			// Unity's Instantiate carries only serialized fields and leaves the rest at their
			// constructed values.
			for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src), c;
					if (TryCopy(v, map, out c)) f.SetValue(dst, c);
				}
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		// Values that Unity's serialization would carry are copied (deep for arrays, lists and [Serializable]
		// classes, remapped for objects); other reference types keep the clone's own constructed value.
		static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object m;
			if (map.TryGetValue(v, out m)) { copy = m; return true; }
			if (v is Object) return true;
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) { object e; TryCopy(a.GetValue(i), map, out e); b.SetValue(e, i); }
				copy = b;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, b = (IList)Activator.CreateInstance(t);
				map[v] = b;
				foreach (object x in a) { object e; TryCopy(x, map, out e); b.Add(e); }
				copy = b;
				return true;
			}
			if (IsSerializableClass(t))
			{
				object b = NewInstance(t);
				map[v] = b;
				CopyFields(v, b, map);
				copy = b;
				return true;
			}
			return false;
		}
	}
}
