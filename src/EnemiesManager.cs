/// <summary>
/// The enemies' data, from the "enemies" table, and the speed the game runs at.
/// </summary>
public class EnemiesManager {
	public static readonly EnemiesManager getI = new EnemiesManager();

	public float currentGameplaySpeed = 1f;

	public DbObject getEnemyDataByName(string enemyName) {
		foreach (DbObject enemyData in DbManager.instance.fetch("enemies")) {
			if (enemyData.getDataValue("name") == enemyName)
				return enemyData;
		}
		return null;
	}
}
