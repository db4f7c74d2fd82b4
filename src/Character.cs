using UnityEngine;

/// <summary>
/// The hero of the current scene.
/// </summary>
public class Character : MonoBehaviour {
	private static Character instance;

	public bool IsReadyForAttack = false;
	public bool isLockedForMoving = false;
	public WeaponsControl weaponsControl = new WeaponsControl();
	public FightingManager fightingManager = new FightingManager();
	public CharacterModel model = new CharacterModel();
	public Pathfinder pathfinder = new Pathfinder();

	public event System.Action onWeaponOut_evnt;

	void Awake() {
		instance = this;
	}

	public static Character getInstance() {
		return instance;
	}

	/// <summary>
	/// Draws the weapon, which makes the hero ready to attack.
	/// </summary>
	public void changeWeapon(string weaponName) {
		model.current_weapon = weaponName;
		IsReadyForAttack = true;
		if (onWeaponOut_evnt != null)
			onWeaponOut_evnt();
	}

	public void ClearWeaponOutEvent() {
		onWeaponOut_evnt = null;
	}
}
