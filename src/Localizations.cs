using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read on first use from the text asset "strings" in Resources: one
/// "key=text" a line, "\n" in a text standing for a line break; blank lines and lines starting
/// with '#' are skipped. There is one language, English.
/// </summary>
public class Localizations
{
	protected static Localizations instance = null;

	protected Dictionary<string, string> strings = new Dictionary<string, string>();

	/// <summary>
	/// Objects that show translated texts.
	/// </summary>
	public List<GameObject> listeners = new List<GameObject>();

	public static Localizations Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Localizations();
			}
			return instance;
		}
	}

	protected Localizations()
	{
		TextAsset asset = Resources.Load<TextAsset>("strings");
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			int separator = line.IndexOf('=');
			strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
		}
	}

	/// <summary>
	/// A key that is not in the file is logged and its text is the key itself.
	/// </summary>
	public string getString(string key)
	{
		string text;
		if (!strings.TryGetValue(key, out text))
		{
			Debug.Log("Localizations: no string " + key);
			text = key;
		}
		return text;
	}
}
