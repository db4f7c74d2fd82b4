using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs. Levels go from 0 to 100.
/// </summary>
public class SettingsManager {
	public static readonly SettingsManager getI = new SettingsManager();

	public string lang {
		get { return PlayerPrefs.GetString("lang", "en"); }
		set { PlayerPrefs.SetString("lang", value); }
	}

	public int soundsLevel {
		get { return PlayerPrefs.GetInt("soundsLevel", 100); }
		set { PlayerPrefs.SetInt("soundsLevel", value); }
	}

	public int musicLevel {
		get { return PlayerPrefs.GetInt("musicLevel", 100); }
		set { PlayerPrefs.SetInt("musicLevel", value); }
	}
}
