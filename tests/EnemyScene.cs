using System.Collections;
using UnityEngine;
using static MainMenuScene;

/// <summary>
/// A room of the house scene: the hero, the "UI" root and its damage-text prefab, and one enemy with
/// its animation and shadow, touch zones, effects, sounds, drop generator and room object, set up
/// from a saved row in that state.
/// </summary>
static class EnemyScene {
	public static BaseEnemy build(string enemyName, string state, string roomName = "room_1_left") {
		add(null, "hero").AddComponent<Character>();
		add(null, "UI");
		GameObject damageText = add(null, "damage_text");
		text(damageText, "text");
		Resources.register("UI/attack/damage_text", damageText);

		GameObject room = add(null, roomName, false);
		GameObject enemyObj = add(add(room, "objects"), enemyName);
		enemyObj.AddComponent<BoxCollider>();
		enemyObj.AddComponent<EventSounds>();
		enemyObj.AddComponent<RoomObject>().iconName = "skeleton";
		DropGenerator drop = enemyObj.AddComponent<DropGenerator>();
		drop.drops = new string[] { "bone" };
		drop.chances = new float[] { 1f };
		add(add(enemyObj, "effects"), "blood_in_fight_1", false);
		enemyObj.transform.FindChild("effects").gameObject.AddComponent<CharacterEffectsManager>();
		add(enemyObj, "touchzone_attack").AddComponent<BoxCollider>().size = new Vector3(40, 90, 1);
		add(enemyObj, "touchzone_dead").AddComponent<BoxCollider>().size = new Vector3(90, 20, 1);

		BaseSkeletonAnimation animation = animated(enemyObj, "animation", false);
		animation.connectedAnimation = animated(enemyObj, "shadow", true);
		enemyObj.AddComponent<EnemyAnimsAssistant>().mainAnimation = animation;
		BaseEnemy enemy = enemyObj.AddComponent<BaseEnemy>();
		room.SetActive(true);
		enemy.configurate(new DbObject(new Hashtable { { "state", state } }), true);
		return enemy;
	}

	static BaseSkeletonAnimation animated(GameObject parent, string objectName, bool isActive) {
		GameObject animationObj = add(parent, objectName, isActive);
		animationObj.AddComponent<SkeletonAnimation>().skins = new string[] { "skin_1", "skin_2" };
		return animationObj.AddComponent<BaseSkeletonAnimation>();
	}
}
