// Stand-in for LBCloudSync, the cloud-save library, and its server. The server is a folder on this
// machine, named by CLOUD_SAVES_FOLDER and shared by every device; a device is one persistent data
// folder. An account's save is <account>.xml there, a code is <CODE>.code: account, device, expiry.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class LBCloudSync : MonoBehaviour {
	public static LBCloudSync instance;
	public string saveString;
	string codeToProcess;

	public event Action onPingOk_event;
	public event Action<string> onPingError_event;
	public event Action onWasSynced;
	public event Action<string> onSyncStartError;
	public event Action onSyncStartSuccess;
	public event Action onAskWhichSaveToGet;
	public event Action<string> onNotFoundCodeError;
	public event Action<string> onSameIDCodeError;
	public event Action onNewSavesFromServer;

	static string folder {
		get { return Environment.GetEnvironmentVariable("CLOUD_SAVES_FOLDER") ?? Path.Combine(Path.GetTempPath(), "cloud-saves"); }
	}

	static string cloudSave { get { return Path.Combine(folder, account() + ".xml"); } }

	public static LBCloudSync getInstance() {
		if (instance == null) instance = new GameObject("LBCloudSync").AddComponent<LBCloudSync>();
		return instance;
	}

	void Start() { StartCoroutine("ping"); }

	IEnumerator ping() {
		yield return null;
		if (!Directory.Exists(folder)) {
			onPingError_event?.Invoke("The cloud can't be reached");
			yield break;
		}
		onPingOk_event?.Invoke();
		if (PlayerPrefs.GetInt("LBCloud_was_synced") != 1) yield break;
		yield return null;
		// Another device wrote the cloud's save since this one last synced.
		if (File.Exists(cloudSave) && hash(File.ReadAllText(cloudSave)) != PlayerPrefs.GetString("LBCloud_seen"))
			onAskWhichSaveToGet?.Invoke();
		else
			overwriteCloudSaves();
	}

	public void startSync(string xml) {
		string code = new string(Enumerable.Range(0, 6).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[RandomNumberGenerator.GetInt32(32)]).ToArray());
		int end = GetDateTicksInSeconds() + 300;
		try {
			upload(xml);
			File.WriteAllLines(Path.Combine(folder, code + ".code"), new[] { account(), device(), end.ToString() });
		} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
			onSyncStartError?.Invoke(e.Message);
			return;
		}
		PlayerPrefs.SetString("LBCloud_code", code);
		PlayerPrefs.SetInt("LBCloud_time", end);
		PlayerPrefs.SetInt("LBCloud_was_synced", 1);
		onSyncStartSuccess?.Invoke();
	}

	/// <summary>Answers a frame later, as the server does.</summary>
	public void ProcessCloudCode(string code) {
		codeToProcess = code;
		StartCoroutine("processCode");
	}

	IEnumerator processCode() {
		yield return null;
		string code = codeToProcess;
		string file = Path.Combine(folder, code + ".code");
		string[] entry = code.All(char.IsLetterOrDigit) && File.Exists(file) ? File.ReadAllLines(file) : null;
		if (entry == null || int.Parse(entry[2]) <= GetDateTicksInSeconds()) {
			onNotFoundCodeError?.Invoke("Code not found");
			yield break;
		}
		if (entry[1] == device()) {
			onSameIDCodeError?.Invoke("This code was made on this device");
			yield break;
		}
		PlayerPrefs.SetString("LBCloud_account", entry[0]);
		PlayerPrefs.SetInt("LBCloud_was_synced", 1);
		overwriteWithCloudSaves();
	}

	/// <summary>Uploads the game's local save over the cloud's.</summary>
	public void overwriteCloudSaves() {
		upload(File.ReadAllText(Path.Combine(Application.persistentDataPath, "db.xml")));
		onWasSynced?.Invoke();
	}

	public void overwriteWithCloudSaves() {
		saveString = File.ReadAllText(cloudSave);
		PlayerPrefs.SetString("LBCloud_seen", hash(saveString));
		onNewSavesFromServer?.Invoke();
	}

	public static void Desync() {
		PlayerPrefs.SetInt("LBCloud_was_synced", 0);
		PlayerPrefs.SetString("LBCloud_account", "");
	}

	public static int GetDateTicksInSeconds() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

	static void upload(string xml) {
		File.WriteAllText(cloudSave, xml);
		PlayerPrefs.SetString("LBCloud_seen", hash(xml));
	}

	static string hash(string xml) { return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(xml))); }

	static string device() { return idFor("LBCloud_device"); }

	static string account() { return idFor("LBCloud_account"); }

	static string idFor(string key) {
		if (PlayerPrefs.GetString(key) == "") PlayerPrefs.SetString(key, Guid.NewGuid().ToString("N"));
		return PlayerPrefs.GetString(key);
	}
}
