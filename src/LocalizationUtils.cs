using System.Text.RegularExpressions;
using UnityEngine;

using pumpkin.text;

/// <summary>
/// Writes texts into text fields. Lives on the object tagged "Localizations".
/// </summary>
public class LocalizationUtils : MonoBehaviour
{
	protected static Regex keyPattern = new Regex("\\{([^{}]+)\\}");

	/// <summary>
	/// Each "{key}" in text is replaced by the string of that key; text without keys is written
	/// as it is. A missing field is skipped.
	/// </summary>
	public void AddTranslationText(TextField textField, string text)
	{
		if (textField == null)
		{
			return;
		}
		textField.text = keyPattern.Replace(text, match => Localizations.Instance.getString(match.Groups[1].Value));
	}
}
