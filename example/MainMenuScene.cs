/*
 * Builds the main menu scene in code, as the builder that Program.cs registers under sceneName.
 * add creates and parents objects, and text, button and link stack their components on a single
 * GameObject. build creates the menu root inactive, fills every UI_PC_MainMenu field, and adds the
 * language switcher, the dialogs, the cloud menu and a separate audio root. Only after all of that
 * does it activate both roots, so each component's Awake finds its fields already set.
 */
using UnityEngine;

/// <summary>
/// The main menu scene as its scene file holds it, with every inspector field wired. Its objects
/// are built inactive and then turned on, so Awake finds the fields set, as in Unity.
/// </summary>
public static class MainMenuScene {
	/// <summary>
	/// Program.cs uses this value both to register build with Player.addScene and to load the
	/// scene, so the two must match.
	/// </summary>
	public const string sceneName = "load_main_menu_scene";

	/// <summary>
	/// A null parent makes a root object. An active child under an inactive parent stays inactive
	/// in the hierarchy until the parent is turned on.
	/// </summary>
	public static GameObject add(GameObject parent, string objectName, bool isActive = true) {
		GameObject child = new GameObject(objectName);
		if (parent != null)
			child.transform.parent = parent.transform;
		child.SetActive(isActive);
		return child;
	}

	/// <summary>A text; with a key, a localized one.</summary>
	public static tk2dTextMesh text(GameObject parent, string objectName, string key = null) {
		GameObject textObj = add(parent, objectName);
		// With a null key no LocalizationText is added, so the text stays as set in code, as for
		// the cloud code, timer and error texts.
		if (key != null)
			textObj.AddComponent<LocalizationText>().localizationKey = key;
		return textObj.AddComponent<tk2dTextMesh>();
	}

	/// <summary>A button labelled by a localized text.</summary>
	public static tk2dUIItem button(GameObject parent, string objectName, string key) {
		// The returned item's GameObject also carries the label's text mesh and any
		// LocalizationText, because all three are added to the same object.
		return text(parent, objectName, key).gameObject.AddComponent<tk2dUIItem>();
	}

	static CustomURLButton link(GameObject parent, string objectName, string key, string url) {
		// CustomURLButton is stacked on the button's object and gets its url here. With a null
		// key, as vk has, the label is not localized.
		CustomURLButton link = button(parent, objectName, key).gameObject.AddComponent<CustomURLButton>();
		link.customUrl = url;
		return link;
	}

	public static void build() {
		// The root starts inactive, so the components added below stay asleep until the root is
		// activated after everything is wired.
		GameObject menuObj = add(null, "main_menu", false);
		UI_PC_MainMenu menu = menuObj.AddComponent<UI_PC_MainMenu>();
		menu.newGameButton = button(menuObj, "new_game", "new_game");
		menu.continueButton = button(menuObj, "continue", "continue");
		menu.settingsButton = button(menuObj, "settings", "settings");
		menu.cutscenesButton = button(menuObj, "cutscenes", "cutscenes");
		menu.creditsButton = button(menuObj, "credits", "credits");
		menu.achievementsButton = button(menuObj, "achievements", "achievements");
		menu.cloudButton = button(menuObj, "cloud", "cloud");
		menu.vk = link(menuObj, "vk", null, "https://vk.com/");
		// crosspromoter holds the GameObject rather than a component, so MoreGamesButtonUtil can
		// be added to the same object on the next line.
		menu.crosspromoter = link(menuObj, "crosspromoter", "more_games", "https://example.com/games").gameObject;
		menu.crosspromoter.AddComponent<MoreGamesButtonUtil>();
		buildLangSwitcher(menuObj);

		// Each dialog under submenu is also added inactive, so turning submenu on shows none of
		// them by itself.
		menu.submenu = add(menuObj, "submenu", false);
		buildDialogs(menu.submenu);
		// CloudButton, its state icon sprite and the button share one object. cloudMenu is the
		// CloudSyncAgent that buildCloudMenu creates under submenu.
		CloudButton cloudButton = menu.cloudButton.gameObject.AddComponent<CloudButton>();
		cloudButton.stateIcon = menu.cloudButton.gameObject.AddComponent<tk2dSprite>();
		cloudButton.cloudMenu = buildCloudMenu(menu.submenu);

		GameObject audio = add(null, "audio", false);
		// MasterAudio is added disabled: Awake still runs when the object activates, but Start and
		// Update wait until it is enabled.
		audio.AddComponent<MasterAudio>().enabled = false;
		audio.AddComponent<MasterAudioExtension>();

		// Activation comes last, once every field is set. The menu root turns on before the audio
		// root.
		menuObj.SetActive(true);
		audio.SetActive(true);
	}

	/// <summary>
	/// The lang object is active under the menu root. Its tk2dUIItem, switcher and sprite share one
	/// object, and only lang_menu is hidden.
	/// </summary>
	static void buildLangSwitcher(GameObject menuObj) {
		GameObject langObj = add(menuObj, "lang");
		langObj.AddComponent<tk2dUIItem>();
		UI_PC_LangSwitcher switcher = langObj.AddComponent<UI_PC_LangSwitcher>();
		switcher.langImage = langObj.AddComponent<tk2dSprite>();
		switcher.langMenu = add(langObj, "lang_menu", false);
		switcher.langIcons = new tk2dUIItem[] { button(switcher.langMenu, "en", null), button(switcher.langMenu, "ru", null) };
		foreach (tk2dUIItem icon in switcher.langIcons)
			icon.gameObject.AddComponent<tk2dSprite>().SetSprite(icon.name);
		switcher.backBtn = button(switcher.langMenu, "back", "back");
	}

	/// <summary>
	/// The header texts are not stored in any field. They exist only as localized children of their
	/// dialog.
	/// </summary>
	static void buildDialogs(GameObject submenu) {
		GameObject sureObj = add(submenu, "sure_menu", false);
		UI_PC_SureMenu sure = sureObj.AddComponent<UI_PC_SureMenu>();
		text(sureObj, "header", "sure_new_game");
		sure.yesButton = button(sureObj, "yes", "yes");
		sure.noButton = button(sureObj, "no", "no");

		GameObject levelsObj = add(submenu, "hard_level_menu", false);
		UI_PC_DifficultyLevelMenu levels = levelsObj.AddComponent<UI_PC_DifficultyLevelMenu>();
		text(levelsObj, "header", "choose_difficulty");
		levels.levelButtons = new tk2dUIItem[] { button(levelsObj, "easy", "easy"), button(levelsObj, "normal", "normal"), button(levelsObj, "hard", "hard") };
		// This array runs parallel to levelButtons. Pressing "hard", at index 2, makes
		// UI_PC_DifficultyLevelMenu store 1.5 as the difficulty factor.
		levels.levelKoeffs = new float[] { 0.75f, 1f, 1.5f };
		levels.backButton = button(levelsObj, "back", "back");

		GameObject modsObj = add(submenu, "mods", false);
		UI_PC_ModsMenu mods = modsObj.AddComponent<UI_PC_ModsMenu>();
		text(modsObj, "header", "mods_question");
		mods.yesButton = button(modsObj, "yes", "yes");
		mods.noButton = button(modsObj, "no", "no");

		GameObject cutscenesObj = add(submenu, "cutscenes_menu", false);
		UI_PC_CutscenesMenu cutscenes = cutscenesObj.AddComponent<UI_PC_CutscenesMenu>();
		// UI_PC_CutscenesMenu stores a button's object name as the cutscene to show, so "start_1"
		// here names a cutscene.
		cutscenes.cutsceneButtons = new tk2dUIItem[] { button(cutscenesObj, "start_1", "start_1"), button(cutscenesObj, "end_1", "end_1") };
		cutscenes.backButton = button(cutscenesObj, "back", "back");

		GameObject prefsObj = add(submenu, "prefs_menu", false);
		UI_PC_PrefsMenu prefs = prefsObj.AddComponent<UI_PC_PrefsMenu>();
		// Each slider is a localized label with a tk2dUIScrollbar on the same object.
		prefs.soundsSlider = text(prefsObj, "sounds", "sounds").gameObject.AddComponent<tk2dUIScrollbar>();
		prefs.musicSlider = text(prefsObj, "music", "music").gameObject.AddComponent<tk2dUIScrollbar>();
		prefs.closeButton = button(prefsObj, "close", "close");
	}

	/// <summary>
	/// Every window is created inactive under the cloud object, and the agent is returned so build
	/// can hand it to CloudButton.
	/// </summary>
	static CloudSyncAgent buildCloudMenu(GameObject submenu) {
		GameObject cloudObj = add(submenu, "cloud", false);
		CloudSyncAgent cloud = cloudObj.AddComponent<CloudSyncAgent>();
		cloud.backButton = button(cloudObj, "back", "back");
		cloud.wheel = add(cloudObj, "wheel", false);
		// Both wheel sprites are named after their objects.
		add(cloud.wheel, "wheel_out").AddComponent<tk2dSprite>().SetSprite("wheel_out");
		add(cloud.wheel, "wheel_in").AddComponent<tk2dSprite>().SetSprite("wheel_in");

		cloud.syncWindow = add(cloudObj, "sync_window", false);
		cloud.startSyncBtn = button(cloud.syncWindow, "start_sync", "cloud_start_sync");
		cloud.enterCodeBtn = button(cloud.syncWindow, "enter_code", "cloud_enter_code");
		cloud.desyncButton = button(cloud.syncWindow, "desync", "cloud_desync");
		cloud.statusTxt = text(cloud.syncWindow, "status", "cloud_synced");

		cloud.syncSuccessWindow = add(cloudObj, "success_window", false);
		text(cloud.syncSuccessWindow, "hint", "cloud_code_hint");
		// code and timer have no key, so they show only what is set in code.
		cloud.codeTxt = text(cloud.syncSuccessWindow, "code");
		cloud.timerTxt = text(cloud.syncSuccessWindow, "timer");

		cloud.errorWindow = add(cloudObj, "error_window", false);
		cloud.errorTxt = text(cloud.errorWindow, "error");

		cloud.enterCodeWindow = add(cloudObj, "enter_code_window", false);
		cloud.codeInput = add(cloud.enterCodeWindow, "code_input").AddComponent<tk2dUITextInput>();
		cloud.codeInputOkButton = button(cloud.enterCodeWindow, "ok", "ok");

		cloud.offlineWindow = add(cloudObj, "offline_window", false);
		text(cloud.offlineWindow, "text", "cloud_offline");
		// connectedWindow gets no children.
		cloud.connectedWindow = add(cloudObj, "connected_window", false);

		cloud.askWindow = add(cloudObj, "ask_window", false);
		text(cloud.askWindow, "text", "cloud_ask");
		cloud.keepLocalBtn = button(cloud.askWindow, "keep_local", "cloud_keep_local");
		cloud.getFromCloudBtn = button(cloud.askWindow, "get_from_cloud", "cloud_get_from_cloud");
		return cloud;
	}
}
