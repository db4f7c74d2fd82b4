/*
 * Runs one enemy in a room. It loads health, damage and experience from the enemy data table,
 * scales health by the save's difficulty factor, and sets its click collider, icon and damage
 * zones from the object's state. configurate runs initialize once, then picks a click zone for
 * "live", "dead_not_used" or "dead" and ends by putting the enemy to sleep. The fight runs through
 * notifications: action opens the zone UI, attack posts the attack moment and the end of the
 * iteration from animation callbacks, and attacked either posts "EnemyGetDamageIsEnded" or calls
 * death. Death locks hero movement and shrinks the shadow, and when a shadow exists afterDeath
 * turns the corpse into a lootable click target and grants experience.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BaseEnemy : BaseInteractiveComponent {
	public float initiative = 1.0f;
    
	/// <summary>
	/// Set true by attack and attacked, and cleared by idle and endAttackAfterZero; while it is
	/// true, action does not open the zone attack UI.
	/// </summary>
	public bool isInAttackNow = false;
    public bool isCanAttackNow = true;

	public string zoneName;
    public bool isDead = false;
	public bool isMissedLastHit = false;
	/// <summary>
	/// Holds "dead" or "dead2", depending on which corpse state was last reached.
	/// </summary>
	public string deadAnimName = string.Empty;
    
	/// <summary>
	/// Raised by sendEventAboutDeath with this enemy as the argument.
	/// </summary>
	public event Action<BaseEnemy> onDeath_evnt;

	private bool isShowWeapon = false;

	//конфиг
    public float baseHealth = 0;
    public float health = 0;
    public float damage = 0;
    public int exp = 0;

	//счетные объекты
	protected BaseSkeletonAnimation animationGraphix;

	/// <summary>
	/// When true, shadowToSmall does not unlock the hero's movement after the shadow has shrunk.
	/// </summary>
	public bool toLockHeroAfterDeath = false;

	protected DropGenerator dropGenerator;
	/// <summary>
	/// Makes flipX apply its mirroring at most once per instance.
	/// </summary>
	protected bool isCorrectedScaleX = false;

	/// <summary>
	/// Guards initialize, which both configurate and sleep call.
	/// </summary>
	private bool isInitialized = false;

    /// <summary>
    /// Loaded from Resources on first use and then shared by every enemy.
    /// </summary>
    public static UnityEngine.Object damageTextItem = null;

	/// <summary>
	/// Parallel to zonesDamageMods, with one to three entries filled by checkZones.
	/// </summary>
	public float[] zonesPercents;
	public float[] zonesDamageMods;

	public string enemyType;

    protected EventSounds eventSounds;

    protected CharacterEffectsManager effectsManager;

    private float shadowScale;

	private void Awake() {
		zoneName = this.name;
	}

	/// <summary>
	/// isInitialized is set before the rest of the body runs, so the configurate call at the end
	/// re-enters initialize and returns at once instead of recursing. addConfigFromBase must run
	/// first, because configurate uses the health it sets.
	/// </summary>
	protected virtual void initialize() {
		if (isInitialized)
			return;
		isInitialized = true;

		addConfigFromBase();
        effectsManager = transform.FindChild("effects").GetComponent<CharacterEffectsManager>();
		animationGraphix = gameObject.GetComponent<EnemyAnimsAssistant>().mainAnimation;

		animationGraphix.gameObject.SetActive(true);

		animationGraphix.randomSkin();

		dropGenerator = GetComponent<DropGenerator>();

		createHoverHighlights();
		createClickZone();

        eventSounds = GetComponent<EventSounds>();


		configurate(dbObj, true);
    }
	
	
	/// <summary>
	/// Convert.ToInt32 rounds to the nearest integer, with halves going to the even one. For
	/// example, base_health 10 with a difficulty factor of 1.25 gives 12.5, which becomes 12. A
	/// factor of 1.5 gives 15.
	/// </summary>
	private void addConfigFromBase() {
		var enemyData = EnemiesManager.getI.getEnemyDataByName(this.name);
		baseHealth = Convert.ToInt32(enemyData.getDataValue("base_health"));
		baseHealth =  Convert.ToInt32(baseHealth * SavesManager.getI.currentDifficultyKoeff);
		health = baseHealth;
		damage = Convert.ToInt32(enemyData.getDataValue("damage"));
        exp = Convert.ToInt32(enemyData.getDataValue("exp"));
        enemyType = this.name;
    }
	
	//подсветка
	protected override void createHoverHighlights() {
	}
	
    protected BoxCollider clickZoneAttack;
    protected BoxCollider clickZoneDead;
    /// <summary>
    /// The two child colliders only serve as templates and are deactivated. switchClickZone copies
    /// their size and center onto this object's own BoxCollider.
    /// </summary>
    protected override void createClickZone() {
		base.createClickZone();
        clickZone.cursorState = "attack";

        clickZoneAttack = transform.FindChild("touchzone_attack").GetComponent<BoxCollider>();
        clickZoneAttack.gameObject.SetActive(false);

        clickZoneDead = transform.FindChild("touchzone_dead").GetComponent<BoxCollider>();
        clickZoneDead.gameObject.SetActive(false);
	}

    /// <summary>
    /// Passing null disables the collider. Otherwise the collider takes the template's shape and is
    /// enabled.
    /// </summary>
    protected virtual void switchClickZone(BoxCollider newClickZone_in = null) {
        if (newClickZone_in == null) {
            GetComponent<BoxCollider>().enabled = false;
            return;
        }
        var currentClickZone = GetComponent<BoxCollider>();
        currentClickZone.size = newClickZone_in.size;
        currentClickZone.center = newClickZone_in.center;
        currentClickZone.enabled = true;
    }
    
	
	//действия
	private void OnMouseUp() {
		// action checks these same flags again, because it can also be reached without a mouse
		// click.
		if (!isActive || !isChecked)
			return;
		action();
	}
	
	//конфигурация
	public override void configurate(DbObject DbObject_in, bool isKnownRoom) {
		base.configurate(DbObject_in, isKnownRoom);
		
		initialize();

        // Disabling the collider first means that any state other than the three handled below
        // leaves the enemy with no click collider.
        switchClickZone();

		switch (state) {
		case "live":
            switchClickZone(clickZoneAttack);
			break;
		// Killed but not yet looted: the corpse stays active with the dead collider, so a click
		// can collect its drop. The dead animation is set not to loop and is placed at a time
		// taken from the gameplay speed instead of at its start.
		case "dead_not_used":
            switchClickZone(clickZoneDead);
			isDead = true;
			isActive = true;
			animationGraphix.getSkeletonAnimation().loop = false;
			if (animationGraphix.connectedAnimation != null)
				UnityEngine.Object.Destroy(animationGraphix.connectedAnimation.gameObject);
			deadAnimName = "dead";
			
			animationGraphix.getSkeletonAnimation().AnimationName = "dead";
            animationGraphix.getSkeletonAnimation().skeleton.Time = 1.0f * EnemiesManager.getI.currentGameplaySpeed;
            break;
		// Already looted: the enemy is made inactive and shows the same non-looping dead pose.
		case "dead":
                nonActive();
                deadAnimName = "dead";
                isDead = true;
                isActive = false;
                animationGraphix.getSkeletonAnimation().loop = false;
                animationGraphix.getSkeletonAnimation().AnimationName = "dead";
                if (animationGraphix.connectedAnimation != null)
                    UnityEngine.Object.Destroy(animationGraphix.connectedAnimation.gameObject);
                animationGraphix.getSkeletonAnimation().skeleton.Time = 1.0f * EnemiesManager.getI.currentGameplaySpeed;
                break;
		}
		
		checkIcon();
		
		flipX(false);
		
		NotificationCenter.getI.postNotification("refreshIconForItem", this.gameObject);
        shadowScale = animationGraphix.connectedAnimation.transform.localScale.x;

        checkZones();

        // The enemy ends configuration asleep. sleep also refreshes the click zone's active flag
        // and cursor.
        sleep(true);
	}
	
	
	// Проверка смены оружия
	protected void CharacterChangeWeapon() {
		if (Character.getInstance() != null) {
			Character.getInstance().ClearWeaponOutEvent();
			
			//и если она не готова, то надеваем стоковое оружие
			if (!Character.getInstance().IsReadyForAttack && !isShowWeapon) {
				isShowWeapon = true;
				Character.getInstance().changeWeapon(Character.getInstance().weaponsControl.currentWeaponName);
			}
		}
	}
	
	/// <summary>
	/// A third zone counts only when the second one is nonzero. For example, percents 50, 0 and 30
	/// produce a single-entry array {50}.
	/// </summary>
	private void checkZones() {
		DbObject enemyData = EnemiesManager.getI.getEnemyDataByName(this.name);
		float zone1Percents = float.Parse(enemyData.getDataValue("zone_1_prcnt"));
		float zone1Koeff = float.Parse(enemyData.getDataValue("zone_1_koeff"));
		float zone2Percents = float.Parse(enemyData.getDataValue("zone_2_prcnt"));
		float zone2Koeff = float.Parse(enemyData.getDataValue("zone_2_koeff"));
		float zone3Percents = float.Parse(enemyData.getDataValue("zone_3_prcnt"));
		float zone3Koeff = float.Parse(enemyData.getDataValue("zone_3_koeff"));
		
		if (zone2Percents != 0)
			if (zone3Percents != 0) {
				zonesPercents = new float [] { zone1Percents, zone2Percents, zone3Percents };
				zonesDamageMods = new float [] { zone1Koeff, zone2Koeff, zone3Koeff };
			} else {
				zonesPercents = new float [] { zone1Percents, zone2Percents };
				zonesDamageMods = new float [] { zone1Koeff, zone2Koeff };
			}
		else {
			zonesPercents = new float [] { zone1Percents };
			zonesDamageMods = new float [] { zone1Koeff };
		}
	}
	
	private void checkIcon() {
		// The EndsWith check keeps repeated configuration from adding the "_dead" suffix twice.
		if (isDead && !GetComponent<RoomObject>().iconName.EndsWith("_dead")) {
			GetComponent<RoomObject>().iconName = GetComponent<RoomObject>().iconName + "_dead";
		}
	}
	
	//анимации
	public virtual void idle() {
		isInAttackNow = false;
		changeState("idle", true);
	}
	
	/// <summary>
	/// A living enemy reacts only while the hero is ready to attack, while a corpse reacts
	/// regardless. Every click on an active corpse calls getDrop before the state changes. The
	/// "dead_not_used" and "dead_not_used_2" states move to their looted forms, which become
	/// inactive and lose their collider.
	/// </summary>
	public override void action() {
		if (!isDead && !Character.getInstance().IsReadyForAttack) {
			return;
		}

        if (!isChecked) {
            return;
        }
        
		if (!isActive) {
            return;
        }

		if (!isDead) {
			//если он не атакует и противник не атакует - проверяем зоны
			if (!isInAttackNow && !Character.getInstance().fightingManager.fightingIterationIsInProgress) {
				NotificationCenter.getI.postNotification("showZonesAttackUI", this);
			}
		} else {
            getDrop();
			
			isActive = false;
			if (state == "dead_not_used") {
				state = "dead";
				deadAnimName = "dead";
				nonActive();
				
				checkClickZone(false);

                switchClickZone();
			}
			
			if (state == "dead_not_used_2") {
				state = "dead_2";
				deadAnimName = "dead2";
				nonActive();
				
				checkClickZone(false);

                switchClickZone();
			}
		}
	}
    
	public virtual void getDrop() {
		GetComponent<DropGenerator>().getDrop("NOTHING");
	}
	
	/// <summary>
	/// Cancelling the pending endAttackAfterZero keeps a late "EnemyGetDamageIsEnded" from arriving
	/// during this attack. onAttackMoment is removed before it is added, so repeated calls keep a
	/// single handler. When isNative is false, the animation and sound are skipped but the
	/// callbacks are still hooked.
	/// </summary>
	public virtual void attack(bool isNative = true) {
		CancelInvoke("endAttackAfterZero");
		isInAttackNow = true;
		if (isNative) {
			changeState("attack", true);
            eventSounds.ReceiveEvent(enemyType + "_hit");
        }
		if (!isDead) {
			animationGraphix.onAnimationEvent_evnt -= onAttackMoment;
			animationGraphix.onAnimationEvent_evnt += onAttackMoment;
		}

		animationGraphix.onAnimationFinished_evnt += onAttackComplete;
	}
	
	/// <summary>
	/// "attack" maps to the "hit" clip and "attack_2" to "hit2". "hurt", "attack", "attack_2" and
	/// "death" are forced not to loop. Any other name plays as given with the caller's loop flag.
	/// </summary>
	public virtual void changeState(string stateName, bool isLoopAnimation = true) {
		string animName = stateName;
		switch (stateName) {
		case "idle":
            eventSounds.ReceiveEvent(enemyType + "_idle");
			break;
		case "hurt":
			isLoopAnimation = false;
			break;
		case "attack":
			animName = "hit";
			isLoopAnimation = false;
			break;
		case "attack_2":
			animName = "hit2";
			isLoopAnimation = false;
			break;
		case "death":
			animName = "death";
			isLoopAnimation = false;
			break;
		}
		
		animationGraphix.changeAnimation(animName, isLoopAnimation, true);
	}
	
	/// <summary>
	/// Because the handler removes itself, only the first animation event of an attack posts
	/// "EnemyAttackMoment".
	/// </summary>
	protected void onAttackMoment(string eventText_in) {
		animationGraphix.onAnimationEvent_evnt -= onAttackMoment;
		NotificationCenter.getI.postNotification("EnemyAttackMoment", this);
	}
	
	/// <summary>
	/// The order is: notify that the iteration is over, return to idle (which clears
	/// isInAttackNow), then call the endAttackIteration hook.
	/// </summary>
	public virtual void onAttackComplete(BaseSkeletonAnimation animation_in) {
		animationGraphix.onAnimationFinished_evnt -= onAttackComplete;
		
		NotificationCenter.getI.postNotification("enemyAttackIterationIsOver", this);
		
        idle();
        endAttackIteration();
    }
	
	public virtual bool attacked(float damage_in) {
		CancelInvoke("endAttackAfterZero");
		isInAttackNow = true;

		health = health - damage_in;
		// Rounds health to tenths. For example, 10 - 3.25 = 6.75, which becomes 67.5, then 68
		// after rounding to even, giving 6.8.
		health = Convert.ToInt32(health * 10) / 10.0f;

        addAttackedDamageText(damage_in);
		
		// A kill goes straight to death. Positive non-lethal damage plays the hurt animation, and
		// onAttackedByHeroComplete finishes it. Zero or negative damage counts as a miss and ends
		// after 0.5 seconds through endAttackAfterZero.
		if (health <= 0) {
			death();
		} else {
			if (damage_in > 0) {
				effectsManager.playEffect("blood_in_fight_1");
				changeState("hurt");
				animationGraphix.onAnimationFinished_evnt += onAttackedByHeroComplete;

                eventSounds.ReceiveEvent(enemyType + "_hurt");
			} else {
				Invoke("endAttackAfterZero", 0.5f);
			}
		}
		
		return isDead;
	}
	
	/// <summary>
	/// Invoked by name, so attack, attacked and sleep can cancel it with CancelInvoke.
	/// </summary>
	private void endAttackAfterZero() {
		NotificationCenter.getI.postNotification("EnemyGetDamageIsEnded", this);
		isInAttackNow = false;
	}
	
	public virtual void onAttackedByHeroComplete(BaseSkeletonAnimation animationGraphix_in) {
		idle();
		animationGraphix.onAnimationFinished_evnt -= onAttackedByHeroComplete;
		NotificationCenter.getI.postNotification("EnemyGetDamageIsEnded", this);
    }
	
	//смерть
	protected virtual void death() {
		
		if (Character.getInstance().model.current_weapon == "hands") {
			AchievementsManager.getI.achievementUnlocked("achievement_1");
		}
		
		if (Character.getInstance().fightingManager.isFirstPunch && enemyType == "enemy_3") {
			AchievementsManager.getI.achievementUnlocked("achievement_10");
		}

		NotificationCenter.getI.postNotification("removeEnemyUI", this);
		
		isActive = false;
		
		Character.getInstance().isLockedForMoving = true;
		StopAllCoroutines();
        if (animationGraphix.connectedAnimation != null)
            StartCoroutine("shadowToSmall");
		
		animationGraphix.onAnimationEvent_evnt -= onAttackMoment;
		animationGraphix.onAnimationFinished_evnt -= onAttackComplete;
		
		health = 0;
		
		isDead = true;
		changeState("death");
		
		postEventAboutDeath();

        state = "dead_not_used";
		if (animationGraphix.connectedAnimation != null) {
			animationGraphix.onAnimationFinished_evnt += afterDeath;
		}
        
        eventSounds.ReceiveEvent(enemyType + "_death");
    }
	
	protected virtual void postEventAboutDeath() {
		NotificationCenter.getI.postNotification("EnemyDeathInFight", this);
        sendEventAboutDeath();
    }

	protected virtual void sendEventAboutDeath() {
        if (onDeath_evnt != null)
			onDeath_evnt(this);
    }
	
	/// <summary>
	/// isActive is set before checkClickZone, so the click zone turns on with the "hand" cursor.
	/// The notification carries the grandparent object, which is the same object flipX inspects.
	/// </summary>
	protected virtual void afterDeath(BaseSkeletonAnimation animation_in) {
		isActive = true;
		dropGenerator.enabled = true;
		
		checkClickZone(false);

        switchClickZone(clickZoneDead);
		
		QuestsManager.getI.enemyKilled(this);
		animationGraphix.onAnimationFinished_evnt -= afterDeath;
		NotificationCenter.getI.postNotification("checkRoomsAroundForLock", transform.parent.parent.gameObject);
		deadAnimName = "dead";
		ExperienceManager.getI.addExperience(exp);
    }
	
	/// <summary>
	/// Each frame, x and y are multiplied by 0.99 until x drops to 75% of its starting value. That
	/// takes about 29 frames, since 0.99^29 ≈ 0.747. Yielding a float makes Unity wait one frame.
	/// </summary>
	private IEnumerator shadowToSmall() {
		float scaleXBefore = animationGraphix.connectedAnimation.transform.localScale.x;
		while (true) {
			animationGraphix.connectedAnimation.transform.localScale = new Vector3(animationGraphix.connectedAnimation.transform.localScale.x * 0.99f, animationGraphix.connectedAnimation.transform.localScale.y * 0.99f, animationGraphix.connectedAnimation.transform.localScale.z);
			if (animationGraphix.connectedAnimation.transform.localScale.x <= scaleXBefore * 0.75f)
				break;
			yield return Time.deltaTime;
		}
        if (isDead) {
            UnityEngine.Object.Destroy(animationGraphix.connectedAnimation.gameObject);
        }
        if (!toLockHeroAfterDeath)
			Character.getInstance().isLockedForMoving = false;
	}
	
	/// <summary>
	/// Runs only when the shadow is below full height. It resets the shadow to 0.75, the size sleep
	/// leaves it at, then grows it by 1% per frame for about 29 frames until y reaches 1.
	/// </summary>
	private IEnumerator shadowToBig() {
		if (animationGraphix.connectedAnimation.transform.localScale.y < 1) {
			animationGraphix.connectedAnimation.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			while (true) {
				animationGraphix.connectedAnimation.transform.localScale = new Vector3(animationGraphix.connectedAnimation.transform.localScale.x * 1.01f, animationGraphix.connectedAnimation.transform.localScale.y * 1.01f, animationGraphix.connectedAnimation.transform.localScale.z);
				if (animationGraphix.connectedAnimation.transform.localScale.y >= 1)
					break;
				yield return Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// isFlip is not read. The object is mirrored on x when its grandparent's name contains "left".
	/// </summary>
	public void flipX(bool isFlip) {
		if (isCorrectedScaleX)
			return;
		isCorrectedScaleX = true;
		
		if (transform.parent.parent.name.Contains("left")) {
			gameObject.transform.localScale = new Vector3(-1, 1, 1);
		}
	}
	
	/// <summary>
	/// A damage of 0 shows the localized "miss" text, and any other value shows a minus sign before
	/// it, so 6.5 appears as "-6.5". After the world position is set, the two-argument Vector3 sets
	/// local z to 0.
	/// </summary>
	protected void addAttackedDamageText(float damage_in) {
        if (damageTextItem == null)
		    damageTextItem = Resources.Load ("UI/attack/damage_text");
		GameObject damageText = UnityEngine.Object.Instantiate (damageTextItem) as GameObject;
		tk2dTextMesh front_text = damageText.transform.FindChild ("text").GetComponent<tk2dTextMesh> ();
        if (damage_in == 0) {
            front_text.text = LanguageManager.Instance.GetTextValue("miss");
        } else {
            front_text.text = "-" + damage_in.ToString();
        }
		front_text.Commit();
		damageText.transform.parent = GameObject.Find("UI").transform;
		damageText.transform.position = this.transform.position;
		damageText.transform.localPosition = new Vector3(damageText.transform.localPosition.x, damageText.transform.localPosition.y);
    }
	
	//сон
	public override void sleep(bool isSleep_in) {
		initialize();
		
		CancelInvoke("endAttackAfterZero");
		
		checkClickZone(isSleep_in);
		
		if (isDead) {
			if (Character.getInstance().pathfinder.isMoving && isSleep_in) {
				StopCoroutine("shadowToSmall");
				if (animationGraphix.connectedAnimation != null)
					UnityEngine.Object.Destroy(animationGraphix.connectedAnimation.gameObject);
			}
			return;
		} 
        else {
		    base.sleep(isSleep_in);
		}

		// Sleeping pauses the animation, hides the shadow at 0.75 scale and mutes the enemy's
		// sounds. Waking restarts shadowToBig from that size, resumes animation and returns to
		// idle.
		if (isSleep_in) {
            animationGraphix.pause();
            
			if (animationGraphix.connectedAnimation != null)
				animationGraphix.connectedAnimation.transform.localScale = new Vector3(0.75f,  0.75f,  0.75f);
			if (animationGraphix.connectedAnimation != null && animationGraphix.connectedAnimation.gameObject.activeInHierarchy) {
				animationGraphix.connectedAnimation.getSkeletonAnimation().enabled = false;
				
				animationGraphix.connectedAnimation.gameObject.SetActive(false);
			}

            eventSounds.ReceiveEvent("enemy_mute");
        } 
        else {
			StopCoroutine("shadowToBig");
			StartCoroutine("shadowToBig");
			
			animationGraphix.getSkeletonAnimation().enabled = true;
            animationGraphix.play();
			if (animationGraphix.connectedAnimation != null && !isDead) {
				animationGraphix.connectedAnimation.gameObject.SetActive(true);
				animationGraphix.connectedAnimation.getSkeletonAnimation().enabled = true;
			}
			
			idle();
        }
	}

	/// <summary>
	/// The zone is clickable only while the enemy is active and not asleep. The cursor is "hand" on
	/// a corpse and "attack" on a living enemy.
	/// </summary>
	protected void checkClickZone(bool isSleep = false) {
        clickZone.isActive = (isActive && !isSleep);

		if (isDead) {
			clickZone.cursorState = "hand";
		} else {
			clickZone.cursorState = "attack";
		}
		
	}
	
	/// <summary>
	/// Has an empty body here and is called at the end of onAttackComplete.
	/// </summary>
	public virtual void endAttackIteration() {
    }

    private static Dictionary<string, int> enemiesHealthShortageRussianDeclensions = null;

    private static Dictionary<string, int> enemiesExpShortageRussianDeclensions = null;

    public static UnityEngine.Object uiInfoTextPrefab = null;
    /// <summary>
    /// Follows the same pattern as addAttackedDamageText, with the prefab cached in a static field
    /// on the first call and the text placed at this enemy's position under the "UI" object.
    /// </summary>
    public void addInfoText(string text_in) {
        if (uiInfoTextPrefab == null)
            uiInfoTextPrefab = Resources.Load("UI/ui_pc_info_text");
        GameObject infoText = UnityEngine.Object.Instantiate(uiInfoTextPrefab) as GameObject;
        tk2dTextMesh front_text = infoText.transform.FindChild("text").GetComponent<tk2dTextMesh>();
        front_text.text = text_in;
        front_text.Commit();
        infoText.transform.parent = GameObject.Find("UI").transform;
        infoText.transform.position = this.transform.position;
        infoText.transform.localPosition = new Vector3(infoText.transform.localPosition.x, infoText.transform.localPosition.y);
    }
}
