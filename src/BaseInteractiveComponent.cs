using UnityEngine;

/// <summary>
/// A room object the player can click, set up from its saved row.
/// </summary>
public class BaseInteractiveComponent : MonoBehaviour {
	public bool isActive = true;
	public bool isChecked = false;
	public ClickZone clickZone;
	public DbObject dbObj;
	public string state;

	protected virtual void createHoverHighlights() {
	}

	protected virtual void createClickZone() {
		clickZone = gameObject.AddComponent<ClickZone>();
	}

	/// <summary>
	/// isKnownRoom tells whether the player has already looked into the object's room.
	/// </summary>
	public virtual void configurate(DbObject dbObj_in, bool isKnownRoom) {
		dbObj = dbObj_in;
		state = dbObj.getDataValue("state");
		isChecked = isKnownRoom;
		isActive = true;
	}

	public virtual void action() {
	}

	public virtual void sleep(bool isSleep_in) {
	}

	public void nonActive() {
		isActive = false;
		clickZone.isActive = false;
	}
}
