using UnityEngine;

/// <summary>
/// Puts loot into the saved game's inventory. drops and chances are parallel arrays; a chance goes
/// from 0 to 1.
/// </summary>
public class DropGenerator : MonoBehaviour {
	public string[] drops = new string[0];
	public float[] chances = new float[0];

	/// <summary>
	/// The configured drops by their chances, plus item unless it is "NOTHING".
	/// </summary>
	public void getDrop(string item) {
		for (int i = 0; i < drops.Length; i++) {
			if (Random.value < chances[i])
				addToInventory(drops[i]);
		}
		if (item != "NOTHING")
			addToInventory(item);
		DbManager.instance.flush(true);
	}

	private void addToInventory(string item) {
		DbManager.instance.addRow("inventory").SetAttribute("item", item);
	}
}
