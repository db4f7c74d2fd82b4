/// <summary>
/// The hero's walking.
/// </summary>
public class Pathfinder {
	public bool isMoving = false;
}
