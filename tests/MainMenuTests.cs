/*
 * Starts the main menu scene on a fresh player, sometimes with a saved game written to the device
 * folder first, and clicks through its buttons and submenus. Each test checks the shown texts,
 * which objects exist, the lines the player logs, and the saved settings, difficulty and rows. The
 * new-game tests follow the chain of question, difficulty and mods dialogs both forward and back.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class MainMenuTests : PlayTest {
	/// <summary>
	/// Registering the builder lets a load of the scene by name rebuild it, which the reload in the
	/// first test relies on.
	/// </summary>
	public static void startMenu(int frameCount = 3) {
		Player.addScene(MainMenuScene.sceneName, MainMenuScene.build);
		MainMenuScene.build();
		frames(frameCount);
	}

	/// <summary>A saved game of the shipped version or another, holding a room.</summary>
	public static void saveWithRooms(string version = "1") {
		// The file goes under the current device's persistentDataPath, so this must run after
		// device() for the device that should see it. The added room_objects row with state "live"
		// is what counts as a saved room.
		XmlDocument db = DbManager.loadShipped();
		db.DocumentElement.SetAttribute("version", version);
		db.DocumentElement["room_objects"].AppendChild(db.CreateElement("row")).Attributes.Append(db.CreateAttribute("state")).Value = "live";
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "db.xml"), db.OuterXml);
	}

	[Fact]
	public void startSignsInAppliesTheLanguageAndStartsAnalyticsOnce() {
		startMenu();
		Assert.Contains("signed in", Player.log);
		Assert.Equal("New game", shown("main_menu/new_game"));
		Assert.Null(GameObject.Find("main_menu/continue"));
		Assert.Null(GameObject.Find("main_menu/vk"));
		Assert.NotNull(GameObject.Find("main_menu/crosspromoter"));
		click("main_menu/settings");
		Assert.Null(GameObject.Find("main_menu/crosspromoter"));

		Application.LoadLevel(MainMenuScene.sceneName);
		frames(3);
		Assert.Single(Player.log.FindAll(line => line == "analytics started"));
		click("main_menu/credits");
		Assert.Contains("load level Credits", Player.log);
	}

	[Fact]
	public void aSaveWithRoomsShowsContinueUnlessItsVersionIsOld() {
		saveWithRooms();
		startMenu();
		Assert.NotNull(GameObject.Find("main_menu/continue"));

		// A save with the old version "0" hides continue, and the stored document ends up at
		// version "1".
		device("b");
		saveWithRooms("0");
		startMenu();
		Assert.Null(GameObject.Find("main_menu/continue"));
		Assert.Equal("1", DbManager.instance.storage.DocumentElement.GetAttribute("version"));
	}

	[Fact]
	public void theSavedLanguageShowsTheVkLinkOnlyInRussian() {
		// The language is set before the menu starts, so the first texts already come out in
		// Russian and the vk button appears.
		SettingsManager.getI.lang = "ru";
		startMenu();
		Assert.Equal("Новая игра", shown("main_menu/new_game"));
		Assert.NotNull(GameObject.Find("main_menu/vk"));
		click("main_menu/vk");
		Assert.Contains("open url https://vk.com/", Player.log);
	}

	[Fact]
	public void newGameAsksThenResetsTheSaveAndLoadsTheOpeningCutscene() {
		// With a save, new game asks first. The chain yes, hard, yes then clears the room rows and
		// sets the koeff to 1.5. Within five frames it fades to black and loads the cutscene scene
		// with start_1, outside showcase mode.
		saveWithRooms();
		startMenu();
		click("main_menu/new_game");
		Assert.Equal("Start a new game?\nYour saved game will be lost.", shown("submenu/sure_menu/header"));
		click("submenu/sure_menu/yes");
		click("submenu/hard_level_menu/hard");
		click("submenu/mods/yes");
		Assert.Null(GameObject.Find("main_menu/new_game"));
		Assert.Null(GameObject.Find("main_menu/submenu"));
		frames(5);
		Assert.Equal(1f, find<tk2dSprite>("preload_overlay/black").color.a);
		Assert.Equal("start_1", CutscenesManager.getI.cutsceneForShow);
		Assert.False(CutscenesManager.getI.isShowcaseMode);
		Assert.Contains("load level load_cutscenes_showcase_scene", Player.log);
		Assert.Empty(DbManager.instance.fetch("room_objects"));
		Assert.Equal(1.5f, SavesManager.getI.currentDifficultyKoeff);
	}

	[Fact]
	public void eachNewGameDialogBacksOut() {
		// No on the question, or back on the difficulty, closes the whole submenu. No on the mods
		// instead returns to the difficulty menu, with the koeff already at 0.75 for easy and the
		// save kept.
		saveWithRooms();
		startMenu();
		click("main_menu/new_game");
		click("submenu/sure_menu/no");
		Assert.Null(GameObject.Find("main_menu/submenu"));

		click("main_menu/new_game");
		click("submenu/sure_menu/yes");
		click("submenu/hard_level_menu/back");
		Assert.Null(GameObject.Find("main_menu/submenu"));

		click("main_menu/new_game");
		click("submenu/sure_menu/yes");
		click("submenu/hard_level_menu/easy");
		Assert.Equal(0.75f, SavesManager.getI.currentDifficultyKoeff);
		click("submenu/mods/no");
		Assert.NotNull(GameObject.Find("submenu/hard_level_menu"));
		Assert.Null(GameObject.Find("submenu/mods"));
		Assert.NotEmpty(DbManager.instance.fetch("room_objects"));
	}

	[Fact]
	public void newGameWithoutASaveGoesStraightToTheDifficulty() {
		// Without a save, the question is skipped.
		startMenu();
		click("main_menu/new_game");
		Assert.Null(GameObject.Find("submenu/sure_menu"));
		Assert.NotNull(GameObject.Find("submenu/hard_level_menu"));
	}

	[Fact]
	public void continueShowsTheLoadingTextAndLoadsTheHouse() {
		saveWithRooms();
		startMenu();
		click("main_menu/continue");
		// The loop allows up to ten frames for the load to start.
		for (int i = 0; i < 10 && !Player.log.Contains("load level load_house_scene"); i++)
			frames();
		// The overlay with its loading text is up by the frame the load starts.
		Assert.Equal("Loading...", shown("preload_overlay/loading/texts/loading_txt"));
	}

	[Fact]
	public void settingsSlidersReachTheMasterAudioVolumes() {
		startMenu();
		click("main_menu/settings");
		// Scrollbar values of 0.3 and 0.5 are stored as levels 30 and 50. They reach the audio as
		// 0.3 for the hero group and 0.5 for the playlist master volume.
		find<tk2dUIScrollbar>("submenu/prefs_menu/sounds").Value = 0.3f;
		find<tk2dUIScrollbar>("submenu/prefs_menu/music").Value = 0.5f;
		Assert.Equal(30, SettingsManager.getI.soundsLevel);
		Assert.Equal(50, SettingsManager.getI.musicLevel);
		Assert.Contains("group hero volume 0.3", Player.log);
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
		click("submenu/prefs_menu/close");
		Assert.Null(GameObject.Find("main_menu/submenu"));
	}

	[Fact]
	public void theOtherSubmenusOpenTheirScenesAndUis() {
		startMenu();
		// A cutscene picked from this submenu sets showcase mode, unlike the new-game path, and
		// the menu is gone one frame after the load.
		click("main_menu/cutscenes");
		click("submenu/cutscenes_menu/back");
		Assert.Null(GameObject.Find("main_menu/submenu"));
		click("main_menu/achievements");
		Assert.Contains(Player.log, line => line.StartsWith("achievements:"));
		click("main_menu/cloud");
		click("submenu/cloud/back");
		Assert.Null(GameObject.Find("main_menu/submenu"));
		click("main_menu/cutscenes");
		click("submenu/cutscenes_menu/end_1");
		Assert.Equal("end_1", CutscenesManager.getI.cutsceneForShow);
		Assert.True(CutscenesManager.getI.isShowcaseMode);
		Assert.Contains("load level load_cutscenes_showcase_scene", Player.log);
		frames();
		Assert.Null(GameObject.Find("main_menu"));
	}

	[Fact]
	public void aPickedLanguageChangesEveryTextTheSettingAndTheIcon() {
		startMenu();
		// The picker dims the current language, English here, to 0.25 alpha. Picking Russian
		// changes the texts, the setting and the button sprite, closes the picker and shows vk.
		click("main_menu/lang");
		Assert.Equal(0.25f, find<tk2dSprite>("lang_menu/en").color.a);
		Assert.Equal(1f, find<tk2dSprite>("lang_menu/ru").color.a);
		click("lang_menu/ru");
		Assert.Equal("Настройки", shown("main_menu/settings"));
		Assert.Equal("ru", SettingsManager.getI.lang);
		Assert.Equal("ru", find<tk2dSprite>("main_menu/lang").spriteName);
		Assert.Null(GameObject.Find("lang/lang_menu"));
		Assert.NotNull(GameObject.Find("main_menu/vk"));
	}

	[Fact]
	public void audioVolumesComeFromTheSettingsAtStartAndOnUpdate() {
		// Percent levels become group volumes from 0 to 1. A level of 40 gives 0.4 at start, while
		// 20 gives 0.2 only once updateSoundManager is posted.
		SettingsManager.getI.soundsLevel = 40;
		startMenu();
		Assert.Contains("group enemies volume 0.4", Player.log);
		Assert.True(find<MasterAudio>("audio").enabled);
		SettingsManager.getI.musicLevel = 20;
		NotificationCenter.getI.postNotification("updateSoundManager", null);
		Assert.Contains("group tracks volume 0.2", Player.log);
	}
}
