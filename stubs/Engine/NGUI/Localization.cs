// Stand-in for NGUI's Localization (NGUI is not available here). The table is the CSV "KEY,English,Russian,..."
// embedded in the game assembly as "Localization.csv" (src/Localization.csv). Setting language refreshes
// every active UILocalize.
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDict;
	static int mIndex = 0;

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	public static string language
	{
		get { Load(); return mLanguages.Length > 0 ? mLanguages[mIndex] : null; }
		set
		{
			Load();
			int i = System.Array.IndexOf(mLanguages, value);
			if (i < 0 || i == mIndex) return;
			mIndex = i;
			foreach (UILocalize loc in UnityEngine.Object.FindObjectsOfType<UILocalize>()) loc.Refresh();
		}
	}

	/// <summary>The key's text in the current language; the key itself when there is none.</summary>
	public static string Get(string key)
	{
		Load();
		string[] row;
		if (key != null && mDict.TryGetValue(key, out row) && mIndex < row.Length && row[mIndex].Length > 0) return row[mIndex];
		return key;
	}

	static void Load()
	{
		if (mDict != null) return;
		mDict = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		Stream s = typeof(Localization).Assembly.GetManifestResourceStream("Localization.csv");
		if (s == null) return;
		using (StreamReader reader = new StreamReader(s, Encoding.UTF8))
		{
			List<string> header = ReadRow(reader);
			if (header == null) return;
			header.RemoveAt(0);
			mLanguages = header.ToArray();
			List<string> row;
			while ((row = ReadRow(reader)) != null)
			{
				if (row.Count < 2 || row[0].Length == 0) continue;
				string[] values = new string[mLanguages.Length];
				for (int i = 0; i < values.Length; i++) values[i] = i + 1 < row.Count ? row[i + 1].Replace("\\n", "\n") : "";
				mDict[row[0]] = values;
			}
		}
	}

	/// <summary>One CSV record; quoted fields may hold commas, doubled quotes and line breaks.</summary>
	static List<string> ReadRow(StreamReader reader)
	{
		if (reader.Peek() < 0) return null;
		List<string> fields = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		int c;
		while ((c = reader.Read()) >= 0)
		{
			if (quoted)
			{
				if (c != '"') sb.Append((char)c);
				else if (reader.Peek() == '"') sb.Append((char)reader.Read());
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { fields.Add(sb.ToString()); sb.Length = 0; }
			else if (c == '\n') break;
			else if (c != '\r') sb.Append((char)c);
		}
		fields.Add(sb.ToString());
		return fields;
	}
}
