/// <summary>
/// Whether the hero may still be given new perks.
/// </summary>
public class PerksManager {
	public static readonly PerksManager getI = new PerksManager();

	public bool isAddingNewPerks = true;

	public void dontAddNewPerks() {
		isAddingNewPerks = false;
	}
}
