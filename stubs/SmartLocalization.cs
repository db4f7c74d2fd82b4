// Stand-in for Smart Localization's LanguageManager: a language is the file
// Resources/Localization/Language.<code>.txt, one "key=value" a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour {
	static LanguageManager instance;
	public string language;
	public event Action<LanguageManager> OnChangeLanguage;
	Dictionary<string, string> texts = new Dictionary<string, string>();

	public static LanguageManager Instance {
		get {
			if (instance == null) {
				GameObject holder = new GameObject("LanguageManager");
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<LanguageManager>();
				instance.ChangeLanguage("en");
			}
			return instance;
		}
	}

	public void ChangeLanguage(string languageCode) {
		TextAsset file = (TextAsset)Resources.Load("Localization/Language." + languageCode);
		texts.Clear();
		foreach (string line in file.text.Split('\n')) {
			string[] pair = line.TrimEnd('\r').Split('=', 2);
			if (pair.Length == 2) texts[pair[0]] = pair[1];
		}
		language = languageCode;
		if (OnChangeLanguage != null) OnChangeLanguage(this);
	}

	/// <summary>A key the language lacks is given back as it is.</summary>
	public string GetTextValue(string key) {
		string value;
		return texts.TryGetValue(key, out value) ? value : key;
	}
}
