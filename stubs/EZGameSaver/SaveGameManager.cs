// Replacement for EZ Game Saver's SaveGameManager: Save(profile, slot) stores, and Load(profile, slot)
// restores, the game state the scene names in `savedFields` (as the asset is set up in the inspector):
// static fields given as "TypeName.fieldName". Kept in PlayerPrefs, one entry per profile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class SaveGameManager : MonoBehaviour
{
	const string Prefix = "EZGameSaver.Save.";

	public string[] savedFields = new string[0];

	static SaveGameManager _instance;

	public static SaveGameManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (SaveGameManager)FindObjectOfType(typeof(SaveGameManager));
				if (_instance == null)
					_instance = new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
			}
			return _instance;
		}
	}

	// Each line of a profile's entry: slot TAB field TAB value.
	public void Save(string profile, int slot)
	{
		var lines = new List<string>();
		foreach (string line in Lines(profile))
			if (!line.StartsWith(slot + "\t"))
				lines.Add(line);
		foreach (string name in savedFields)
		{
			object value = Find(name).GetValue(null);
			string text = value == null ? "\0" : Convert.ToString(value, CultureInfo.InvariantCulture);
			lines.Add(slot + "\t" + name + "\t" + text.Replace("\n", "\\n"));
		}
		PlayerPrefs.SetString(Prefix + profile, string.Join("\n", lines.ToArray()));
	}

	public void Load(string profile, int slot)
	{
		foreach (string line in Lines(profile))
		{
			string[] parts = line.Split(new[] { '\t' }, 3);
			if (parts[0] != slot.ToString())
				continue;
			FieldInfo field = Find(parts[1]);
			string text = parts[2].Replace("\\n", "\n");
			object value;
			if (text == "\0")
				value = null;
			else if (field.FieldType.IsEnum)
				value = Enum.Parse(field.FieldType, text);
			else
				value = Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture);
			field.SetValue(null, value);
		}
	}

	internal static void DeleteSaves(string profile)
	{
		PlayerPrefs.DeleteKey(Prefix + profile);
	}

	static string[] Lines(string profile)
	{
		string all = PlayerPrefs.GetString(Prefix + profile, "");
		return all.Length == 0 ? new string[0] : all.Split('\n');
	}

	static FieldInfo Find(string name)
	{
		int dot = name.LastIndexOf('.');
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(name.Substring(0, dot));
			if (type != null)
				return type.GetField(name.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		}
		throw new ArgumentException("SaveGameManager: no saved field " + name);
	}
}
