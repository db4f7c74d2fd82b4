using UnityEngine;
using Xunit;

public class EnemyTests : PlayTest {
	[Fact]
	public void setUpTakesTheStatsFromTheEnemyDataScaledByDifficultyAndFallsAsleep() {
		SavesManager.getI.currentDifficultyKoeff = 1.5f;
		BaseEnemy enemy = EnemyScene.build("enemy_1");
		enemy.configurate(EnemyScene.row("live"), true);

		// 25 * 1.5 = 37.5, rounded half to even.
		Assert.Equal(38, enemy.baseHealth);
		Assert.Equal(38, enemy.health);
		Assert.Equal(3, enemy.damage);
		Assert.Equal(10, enemy.exp);
		Assert.Equal(new float[] { 50, 30, 20 }, enemy.zonesPercents);
		Assert.Equal(new float[] { 1, 1.5f, 2 }, enemy.zonesDamageMods);
		Assert.Equal(new Vector3(-1, 1, 1), enemy.transform.localScale);
		Assert.True(enemy.GetComponent<BoxCollider>().enabled);
		Assert.Equal(new Vector3(40, 90, 1), enemy.GetComponent<BoxCollider>().size);
		Assert.False(enemy.clickZone.isActive);
		Assert.Equal("attack", enemy.clickZone.cursorState);
		GameObject shadow = GameObject.Find("enemy_1").transform.FindChild("shadow").gameObject;
		Assert.False(shadow.activeSelf);
		Assert.Equal(0.75f, shadow.transform.localScale.x);
		Assert.Equal(0, find<SkeletonAnimation>("enemy_1/animation").timeScale);
	}
}
