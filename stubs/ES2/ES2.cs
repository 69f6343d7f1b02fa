// Stands in for ES2 (the Easy Save 2 asset: values saved and loaded by key).
// Keys: "file?tag=T" is tag T in <Host.SaveFolder>/file; "...&savelocation=resources" reads
// <Application.dataPath>/Resources/file instead (read-only); a plain key (no '?') is the file <Host.SaveFolder>/key.
// File format (ours): UTF-8 text, one "tag=value" line per tag (a plain key's tag is empty: "=value").
// In a value, '\' is written "\\", a line feed "\n" and a carriage return "\r"; the tag ends at the first '='.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T value, string key)
	{
		string tag;
		bool resources;
		string path = PathOf(key, out tag, out resources);
		if (resources) throw new NotSupportedException("ES2: " + key + ": Resources are read-only");
		Dictionary<string, string> tags = File.Exists(path) ? Read(path) : new Dictionary<string, string>();
		tags[tag] = Convert.ToString(value, CultureInfo.InvariantCulture);
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> kv in tags)
		{
			sb.Append(kv.Key).Append('=').Append(kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r")).Append('\n');
		}
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, sb.ToString());
	}

	public static T Load<T>(string key)
	{
		string tag;
		bool resources;
		string path = PathOf(key, out tag, out resources);
		string value;
		if (!Read(path).TryGetValue(tag, out value)) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + path);
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	public static bool Exists(string key)
	{
		string tag;
		bool resources;
		string path = PathOf(key, out tag, out resources);
		return File.Exists(path) && Read(path).ContainsKey(tag);
	}

	static string PathOf(string key, out string tag, out bool resources)
	{
		tag = "";
		resources = false;
		int q = key.IndexOf('?');
		if (q >= 0)
		{
			foreach (string p in key.Substring(q + 1).Split('&'))
			{
				int e = p.IndexOf('=');
				if (e < 0) continue;
				string name = p.Substring(0, e), val = p.Substring(e + 1);
				if (name == "tag") tag = val;
				else if (name == "savelocation") resources = val == "resources";
			}
			key = key.Substring(0, q);
		}
		return resources ? Path.Combine(Application.dataPath, "Resources", key) : Path.Combine(StandIn.Host.SaveFolder, key);
	}

	static Dictionary<string, string> Read(string path)
	{
		Dictionary<string, string> tags = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path))
		{
			int e = line.IndexOf('=');
			if (e < 0) continue;
			StringBuilder v = new StringBuilder();
			for (int i = e + 1; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '\\' && i + 1 < line.Length)
				{
					c = line[++i];
					if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
				}
				v.Append(c);
			}
			tags[line.Substring(0, e)] = v.ToString();
		}
		return tags;
	}
}
