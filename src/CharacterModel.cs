/// <summary>
/// What the hero's model shows: the weapon in hand.
/// </summary>
public class CharacterModel {
	public string current_weapon = "hands";
}
