/*
 * Drives the cloud menus through the simulated player loop and checks what LBCloudSync's code
 * exchange leaves on screen, in PlayerPrefs and in the saves. Every action is a click on a path in
 * the scene, followed by a read of a shown text or a check that an object is found or gone.
 * startSync and enterCode are the two halves of a link: one device makes a code and reads it off
 * the success window, and another types it into the enter-code window. restart switches to a named
 * device and starts the menu again, so one test can play several devices against the same cloud
 * folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CloudTests : PlayTest {
	static string startSync() {
		click("main_menu/cloud");
		click("sync_window/start_sync");
		return shown("success_window/code");
	}

	static void enterCode(string code) {
		click("main_menu/cloud");
		click("sync_window/enter_code");
		find<tk2dUITextInput>("enter_code_window/code_input").Text = code;
		frames();
		Assert.Equal(code.ToUpper(), find<tk2dUITextInput>("enter_code_window/code_input").Text);
		click("enter_code_window/ok");
		frames();
	}

	/// <summary>The device starts again, with the menu's first frames.</summary>
	void restart(string deviceName, int frameCount = 3) {
		device(deviceName);
		MainMenuTests.startMenu(frameCount);
	}

	[Fact]
	public void aFirstSyncShowsTheCodeAndACountdownThatEndsAtTheSyncWindow() {
		MainMenuTests.startMenu();
		click("main_menu/cloud");
		Assert.NotNull(GameObject.Find("sync_window/enter_code"));
		Assert.Null(GameObject.Find("sync_window/desync"));
		string code = startSync();
		Assert.Matches("^[A-Z0-9]{6}$", code);
		Assert.Equal(PlayerPrefs.GetString("LBCloud_code"), code);
		// The window's countdown is taken from an expiry of now + 300 s, so a second may tick over
		// between the write and the read: 5:00 or 4:59.
		Assert.Contains(shown("success_window/timer"), new[] { "5:00", "4:59" });
		// The code's 300 s are over.
		PlayerPrefs.SetInt("LBCloud_time", LBCloudSync.GetDateTicksInSeconds());
		frames();
		Assert.Null(GameObject.Find("cloud/success_window"));
		Assert.NotNull(GameObject.Find("sync_window/desync"));
	}

	[Fact]
	public void backStepsToTheSyncWindowThenClosesAndBadCodesShowTheirErrors() {
		MainMenuTests.startMenu();
		string code = startSync();
		click("cloud/back");
		click("sync_window/desync");
		click("sync_window/enter_code");
		click("cloud/back");
		Assert.NotNull(GameObject.Find("cloud/sync_window"));
		click("cloud/back");
		Assert.Null(GameObject.Find("main_menu/submenu"));

		enterCode("NOCODE");
		Assert.Equal("Code not found", shown("error_window/error"));
		click("cloud/back");
		Assert.NotNull(GameObject.Find("cloud/sync_window"));
		click("cloud/back");
		enterCode(code);
		// The .code file records the device that made it, and here that device matches this one,
		// so the code is refused rather than followed.
		Assert.Equal("This code was made on this device", shown("error_window/error"));
	}

	[Fact]
	public void anotherDevicesCodeReplacesTheSavesAndReloadsTheMenu() {
		MainMenuTests.saveWithRooms();
		MainMenuTests.startMenu();
		string code = startSync();
		restart("b");
		Assert.Null(GameObject.Find("main_menu/continue"));
		enterCode(code.ToLower());
		Assert.Contains("load level load_main_menu_scene", Player.log);
		frames(3);
		Assert.NotNull(GameObject.Find("main_menu/continue"));
	}

	[Fact]
	public void aLinkedDeviceSyncsAtStartOrAsksWhenTheCloudChanged() {
		MainMenuTests.startMenu();
		string code = startSync();
		// Only two frames run, so ping has not yet reached its second yield and done the sync, and
		// the cloud submenu is still up; one more frame lets the sync finish and close it.
		restart("a", 2);
		Assert.NotNull(GameObject.Find("submenu/cloud"));
		frames();
		Assert.Null(GameObject.Find("main_menu/submenu"));
		Assert.Equal("check", find<tk2dSprite>("main_menu/cloud").spriteName);

		restart("b");
		enterCode(code);
		frames(3);
		SavesManager.getI.currentDifficultyKoeff = 2;
		DbManager.instance.flush(true);
		restart("b");

		restart("a");
		Assert.NotNull(GameObject.Find("cloud/ask_window"));
		click("ask_window/keep_local");
		Assert.Null(GameObject.Find("main_menu/submenu"));

		// Keeping a's local save uploaded it over b's, so b now sees a changed cloud and is asked
		// in turn.
		restart("b");
		click("ask_window/get_from_cloud");
		frames(2);
		// 1 comes from a's save, not the 2 that b wrote, which shows the cloud copy replaced b's.
		Assert.Equal(1f, SavesManager.getI.currentDifficultyKoeff);
		Assert.Contains("load level load_main_menu_scene", Player.log);
	}

	[Fact]
	public void anUnreachableCloudGivesTheOfflineWindow() {
		// A folder that does not exist makes ping report the cloud as unreachable.
		Environment.SetEnvironmentVariable("CLOUD_SAVES_FOLDER", Path.Combine(Path.GetTempPath(), "no-cloud-here"));
		MainMenuTests.startMenu();
		click("main_menu/cloud");
		Assert.NotNull(GameObject.Find("cloud/offline_window"));
	}
}
