using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's tuning values, read on first use from the text asset "config" in Resources: one
/// "id=value" a line, the value a number; blank lines and lines starting with '#' are skipped.
/// </summary>
public class ConfigReader
{
	protected static ConfigReader instance = null;

	protected Dictionary<string, float> parameters = new Dictionary<string, float>();

	public static ConfigReader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ConfigReader();
			}
			return instance;
		}
	}

	protected ConfigReader()
	{
		TextAsset asset = Resources.Load<TextAsset>("config");
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			int separator = line.IndexOf('=');
			parameters[line.Substring(0, separator).Trim()] = float.Parse(line.Substring(separator + 1).Trim(), CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// An id that is not in the file is logged and reads as 0.
	/// </summary>
	public float GetParameterById(string id)
	{
		float value;
		if (!parameters.TryGetValue(id, out value))
		{
			Debug.Log("ConfigReader: no parameter " + id);
		}
		return value;
	}
}
