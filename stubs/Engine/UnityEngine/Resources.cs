// Stand-in for UnityEngine.Resources and AssetBundle (Unity engine is not available here). GameObjects are the
// prefabs registered with Engine.RegisterPrefab; other assets are blank placeholders. LoadAll gives the assets registered
// with Engine.RegisterAsset under the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

		internal static readonly List<KeyValuePair<string, Type>> s_Assets = new List<KeyValuePair<string, Type>>();

		internal static void Reset() { s_Placeholders.Clear(); s_Assets.Clear(); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Engine.Prefab(path, false);
				return go == null || type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			// A path with no asset still gives a fresh blank object here; Unity returns null when
			// nothing is at the path.
			return Placeholder(s_Placeholders, path, type);
		}

		internal static Object Placeholder(Dictionary<string, Object> cache, string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			o = (Object)Activator.CreateInstance(type);
			o.name = Path.GetFileNameWithoutExtension(path);
			return cache[key] = o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return s_Assets.Where(a => a.Key.StartsWith(path.TrimEnd('/') + "/") && typeof(T).IsAssignableFrom(a.Value)).Select(a => (T)Load(a.Key, a.Value)).ToArray();
		}

		/// <summary>
		/// This does nothing; Unity frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// A bundle file is text: its asset names, one a line.
	public class AssetBundle : Object
	{
		string[] m_Names;
		bool m_Unloaded;
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null) return null;
			string[] names = Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
			return new AssetBundle { m_Names = names };
		}

		public string[] GetAllAssetNames() { return (string[])m_Names.Clone(); }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public Object LoadAsset(string name, Type type)
		{
			if (m_Unloaded) { Debug.LogError("AssetBundle was unloaded"); return null; }
			string asset = m_Names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase));
			if (asset == null) return null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Engine.Prefab(asset, true);
				return go == null || type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			return Resources.Placeholder(m_Loaded, asset, type);
		}

		public Object[] LoadAllAssets()
		{
			if (m_Unloaded) return new Object[0];
			return m_Names.Select(n => (Object)Engine.Prefab(n, true)).Where(o => o != null).ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Unloaded = true;
			if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) o.m_Destroyed = true;
			m_Loaded.Clear();
		}
	}
}
