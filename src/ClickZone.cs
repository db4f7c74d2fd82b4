using UnityEngine;

/// <summary>
/// Where an interactive object takes clicks: whether it does now, and the cursor shown over it.
/// </summary>
public class ClickZone : MonoBehaviour {
	public string cursorState;
	public bool isActive = true;
}
