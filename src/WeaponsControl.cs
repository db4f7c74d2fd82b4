/// <summary>
/// The hero's weapons: the one chosen to fight with.
/// </summary>
public class WeaponsControl {
	public string currentWeaponName = "hands";
}
