/// <summary>
/// The state of the hero's fight.
/// </summary>
public class FightingManager {
	public bool fightingIterationIsInProgress = false;
	public bool isFirstPunch = false;
}
