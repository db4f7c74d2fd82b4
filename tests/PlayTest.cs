using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The player is one static loop, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new player on its own device folder, beside a cloud folder of its own.
/// </summary>
public abstract class PlayTest : IDisposable {
	readonly string folder = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> posted = new List<string>();

	protected PlayTest() {
		Directory.CreateDirectory(Path.Combine(folder, "cloud"));
		Environment.SetEnvironmentVariable("CLOUD_SAVES_FOLDER", Path.Combine(folder, "cloud"));
		device("a");
	}

	public void Dispose() { Directory.Delete(folder, true); }

	/// <summary>A new start of the player on the device of that name.</summary>
	protected void device(string deviceName) {
		Player.reset();
		Application.platform = RuntimePlatform.WindowsPlayer;
		Application.persistentDataPath = Path.Combine(folder, deviceName);
	}

	protected static void frames(int count = 1) {
		for (int i = 0; i < count; i++) Player.frame();
	}

	protected static void click(string path) {
		GameObject.Find(path).GetComponent<tk2dUIItem>().SimulateClick();
		frames();
	}

	protected static T find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	protected static string shown(string path) { return find<tk2dTextMesh>(path).shownText; }

	protected void listen(params string[] notifications) {
		foreach (string name in notifications) NotificationCenter.getI.addCallback(name, sender => posted.Add(name));
	}
}
