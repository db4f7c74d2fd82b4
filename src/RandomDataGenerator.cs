using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// Fills the saved game's "room_objects" with a random enemy a floor, one floor a frame, so a
/// loading screen can show the progress.
/// </summary>
public class RandomDataGenerator : MonoBehaviour {
	public event System.Action<int> onFloorGenerated_evnt;
	public event System.Action<RandomDataGenerator> onAllGenerated_evnt;

	private static RandomDataGenerator _instance;
	private int floorsCount;

	public static RandomDataGenerator instance {
		get {
			if (_instance == null) {
				GameObject holder = new GameObject("RandomDataGenerator");
				DontDestroyOnLoad(holder);
				_instance = holder.AddComponent<RandomDataGenerator>();
			}
			return _instance;
		}
	}

	public void generateData(int floors) {
		floorsCount = floors;
		StartCoroutine("generate");
	}

	private IEnumerator generate() {
		for (int floor = 0; floor < floorsCount; floor++) {
			yield return null;
			XmlElement row = DbManager.instance.addRow("room_objects");
			row.SetAttribute("floor", floor.ToString());
			row.SetAttribute("name", "enemy_" + Random.Range(1, 4));
			row.SetAttribute("state", "live");
			if (onFloorGenerated_evnt != null)
				onFloorGenerated_evnt((floor + 1) * 100 / floorsCount);
		}
		DbManager.instance.flush(true);
		if (onAllGenerated_evnt != null)
			onAllGenerated_evnt(this);
	}
}
