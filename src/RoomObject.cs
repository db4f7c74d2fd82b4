using UnityEngine;

/// <summary>
/// An object of a room, shown on the map by its icon.
/// </summary>
public class RoomObject : MonoBehaviour {
	public string iconName;
}
