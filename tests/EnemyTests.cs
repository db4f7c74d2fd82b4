/*
 * Builds one enemy room through EnemyScene from a saved state and drives it with simulated frames,
 * clicks and direct calls. It then checks the enemy's stats, zones, colliders and animation names,
 * the fight notifications it posts, and the saved hero, quest, achievement and inventory rows.
 * device("b") starts a second fresh player mid-test, so a second enemy can be built from scratch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : PlayTest {
	/// <summary>An enemy set up, woken and ready to fight a hero ready to attack.</summary>
	BaseEnemy awake(string enemyName) {
		// The listeners are added only after waking, so posted holds just what the fight itself
		// sends.
		BaseEnemy enemy = EnemyScene.build(enemyName, "live");
		enemy.sleep(false);
		Character.getInstance().IsReadyForAttack = true;
		listen("showZonesAttackUI", "EnemyAttackMoment", "enemyAttackIterationIsOver", "EnemyGetDamageIsEnded", "EnemyDeathInFight");
		return enemy;
	}

	/// <summary>
	/// The tests find the newest damage text as the last child of the UI root, so this reads what
	/// the latest hit spawned.
	/// </summary>
	static string damageText() { return GameObject.Find("UI").transform.GetChild(GameObject.Find("UI").transform.childCount - 1).FindChild("text").GetComponent<tk2dTextMesh>().shownText; }

	static string heroStat(string stat) { return DbManager.instance.fetch("hero")[0].getDataValue(stat); }
	[Fact]
	public void setUpTakesTheStatsFromTheEnemyDataScaledByDifficultyAndFallsAsleep() {
		SavesManager.getI.currentDifficultyKoeff = 1.5f;
		BaseEnemy enemy = EnemyScene.build("enemy_1", "live");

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
		// Until sleep(false), the enemy is asleep: its click zone is off, its shadow is hidden at
		// 0.75 scale and its animation is frozen at time scale 0.
		Assert.False(enemy.clickZone.isActive);
		Assert.Equal("attack", enemy.clickZone.cursorState);
		GameObject shadow = GameObject.Find("enemy_1").transform.FindChild("shadow").gameObject;
		Assert.False(shadow.activeSelf);
		Assert.Equal(0.75f, shadow.transform.localScale.x);
		Assert.Equal(0, find<SkeletonAnimation>("enemy_1/animation").timeScale);
	}

	[Fact]
	public void difficultyRoundsHalfToEven() {
		// 25 * 0.5 = 12.5 sits exactly halfway, so half to even gives 12, not 13.
		SavesManager.getI.currentDifficultyKoeff = 0.5f;
		BaseEnemy enemy = EnemyScene.build("enemy_1", "live");
		Assert.Equal(12, enemy.baseHealth);
	}

	[Fact]
	public void zoneTwoDecidesWhetherTheOtherZonesCount() {
		// enemy_3 ends with a single zone that takes all hits at the plain damage mod, while
		// enemy_2 keeps two zones split 70/30.
		BaseEnemy enemy = EnemyScene.build("enemy_3", "live");
		Assert.Equal(new float[] { 100 }, enemy.zonesPercents);
		Assert.Equal(new float[] { 1 }, enemy.zonesDamageMods);
		device("b");
		enemy = EnemyScene.build("enemy_2", "live");
		Assert.Equal(new float[] { 70, 30 }, enemy.zonesPercents);
	}

	[Fact]
	public void deadStatesGetTheirClickZonesAndIcon() {
		// "dead_not_used" counts as dead yet stays active, and its collider takes the 90 by 20
		// touchzone_dead size.
		BaseEnemy enemy = EnemyScene.build("enemy_1", "dead_not_used", "room_2");
		Assert.True(enemy.isDead);
		Assert.True(enemy.isActive);
		Assert.Equal(new Vector3(90, 20, 1), enemy.GetComponent<BoxCollider>().size);
		// Configuring again switches the icon to skeleton_dead and drops the mirrored x scale. The
		// shadow is destroyed one frame later.
		enemy.configurate(enemy.dbObj, true);
		Assert.Equal("skeleton_dead", enemy.GetComponent<RoomObject>().iconName);
		Assert.Equal(new Vector3(1, 1, 1), enemy.transform.localScale);
		frames();
		Assert.Null(GameObject.Find("enemy_1/shadow"));

		device("b");
		// A plain "dead" enemy is inactive, with its collider off, and rests on the dead
		// animation.
		enemy = EnemyScene.build("enemy_1", "dead");
		Assert.False(enemy.isActive);
		Assert.False(enemy.GetComponent<BoxCollider>().enabled);
		Assert.Equal("dead", find<SkeletonAnimation>("enemy_1/animation").AnimationName);
	}

	[Fact]
	public void aClickedEnemyAttacksAndTakesHitsThroughTheFightsNotifications() {
		// A click only asks for the attack zones UI. The attack itself starts with attack(), and
		// within 40 frames it posts its moment and its end and returns to idle.
		BaseEnemy enemy = awake("enemy_1");
		enemy.gameObject.SendMessage("OnMouseUp");
		Assert.Equal(new[] { "showZonesAttackUI" }, posted);

		enemy.attack();
		Assert.Equal("hit", find<SkeletonAnimation>("enemy_1/animation").AnimationName);
		frames(40);
		Assert.Equal(new[] { "showZonesAttackUI", "EnemyAttackMoment", "enemyAttackIterationIsOver" }, posted);
		Assert.Equal("idle", find<SkeletonAnimation>("enemy_1/animation").AnimationName);
		Assert.False(enemy.isInAttackNow);

		// A 3.47 hit shows "-3.47", plays the hurt animation and sound, and posts the end of the
		// damage within 40 frames.
		enemy.attacked(3.47f);
		Assert.Equal(21.5f, enemy.health);
		Assert.Equal("-3.47", damageText());
		Assert.Equal("hurt", find<SkeletonAnimation>("enemy_1/animation").AnimationName);
		Assert.Contains("sound enemy_1_hurt", Player.log);
		frames(40);
		Assert.Equal("EnemyGetDamageIsEnded", posted.Last());
	}

	[Fact]
	public void aMissShowsMissAndEndsHalfASecondLater() {
		BaseEnemy enemy = awake("enemy_1");
		// Zero damage counts as a miss, and its end is posted after frame 25 but by frame 35.
		enemy.attacked(0);
		Assert.Equal("miss", damageText());
		frames(25);
		Assert.Empty(posted);
		frames(10);
		Assert.Equal(new[] { "EnemyGetDamageIsEnded" }, posted);
		Assert.False(enemy.isInAttackNow);
	}

	[Fact]
	public void deathUnlocksAchievementsAndTheHeroThenGivesExpAndQuestsAndLootsOnce() {
		// With isFirstPunch set, a killing blow returns true, fires onDeath_evnt with the enemy,
		// posts EnemyDeathInFight and saves two achievements at once.
		BaseEnemy enemy = awake("enemy_3");
		Character.getInstance().fightingManager.isFirstPunch = true;
		BaseEnemy died = null;
		enemy.onDeath_evnt += e => died = e;
		Assert.True(enemy.attacked(100));
		Assert.Same(enemy, died);
		Assert.Equal(new[] { "EnemyDeathInFight" }, posted);
		Assert.Equal(new[] { "achievement_1", "achievement_10" }, DbManager.instance.fetch("achievements").Select(a => a.getDataValue("id")));
		Assert.True(Character.getInstance().isLockedForMoving);
		// The hero stays locked for 29 frames. Exp 40 and quest progress 1 are saved two frames
		// later.
		frames(29);
		Assert.False(Character.getInstance().isLockedForMoving);
		Assert.Equal("0", heroStat("exp"));
		frames(2);
		Assert.Equal("40", heroStat("exp"));
		Assert.Equal("1", DbManager.instance.fetch("quests")[0].getDataValue("progress"));
		Assert.Null(GameObject.Find("enemy_3/shadow"));

		// A second click on the corpse adds no more loot.
		enemy.gameObject.SendMessage("OnMouseUp");
		enemy.gameObject.SendMessage("OnMouseUp");
		Assert.Single(DbManager.instance.fetch("inventory"));
		Assert.Equal("dead", enemy.state);
		Assert.False(enemy.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void theHeroStaysLockedWhenTheEnemySaysSo() {
		BaseEnemy enemy = awake("enemy_1");
		// With toLockHeroAfterDeath set, the lock outlasts the frames after which it otherwise
		// lifts.
		enemy.toLockHeroAfterDeath = true;
		enemy.attacked(100);
		frames(40);
		Assert.True(Character.getInstance().isLockedForMoving);
	}

	[Fact]
	public void wakingGrowsTheShadowBackAndIdles() {
		// Waking shows the shadow, plays idle at time scale 1 and enables the click zone. The
		// shadow regains full height within 30 frames, and sleeping again shrinks it to 0.75 and
		// freezes the animation.
		BaseEnemy enemy = EnemyScene.build("enemy_1", "live");
		enemy.sleep(false);
		Assert.True(GameObject.Find("enemy_1/shadow").activeSelf);
		Assert.Equal("idle", find<SkeletonAnimation>("enemy_1/animation").AnimationName);
		Assert.Equal(1, find<SkeletonAnimation>("enemy_1/animation").timeScale);
		Assert.True(enemy.clickZone.isActive);
		frames(30);
		Assert.True(GameObject.Find("enemy_1/shadow").transform.localScale.y >= 1);
		enemy.sleep(true);
		Assert.Equal(0.75f, GameObject.Find("enemy_1").transform.FindChild("shadow").localScale.y);
		Assert.Equal(0, find<SkeletonAnimation>("enemy_1/animation").timeScale);
	}
}
