/*
 * Builds single UI components by hand on bare objects through MainMenuScene's add, text and button
 * helpers. Most objects stay inactive until their fields are filled. Each test then runs frames or
 * feeds simulated input and checks shown text, fonts, colors, positions, the player log and the
 * saved hero health.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;
using static MainMenuScene;

public class UiTests : PlayTest {
	[Fact]
	public void localizedTextsFollowTheLanguageWithTheirFonts() {
		GameObject ui = add(null, "ui");
		tk2dTextMesh plain = text(ui, "plain", "sounds");
		// With isUppercase set, the whole localized string is upper-cased.
		tk2dTextMesh upper = text(ui, "upper", "sure_new_game");
		upper.GetComponent<LocalizationText>().isUppercase = true;
		LocalizationMultiTypeText fonts = plain.gameObject.AddComponent<LocalizationMultiTypeText>();
		// English is not among fontNames, yet the text gets the first font. Switching to ru swaps
		// in the second font and retranslates with no frame in between.
		fonts.fontNames = new string[] { "de", "ru" };
		fonts.fontsData = new tk2dFontData[] { new tk2dFontData(), new tk2dFontData() };
		frames();
		Assert.Equal("Sounds", plain.shownText);
		Assert.Equal("START A NEW GAME?\nYOUR SAVED GAME WILL BE LOST.", upper.shownText);
		Assert.Same(fonts.fontsData[0], plain.font);
		LanguageManager.Instance.ChangeLanguage("ru");
		Assert.Equal("Звуки", plain.shownText);
		Assert.Same(fonts.fontsData[1], plain.font);
	}

	UI_PC_TalkingText talkingText() {
		add(null, "hero").AddComponent<Character>().transform.position = new Vector3(100, 50, 0);
		// The bubble stays inactive until graphix, text and eventSounds are set, and is activated
		// last.
		GameObject bubble = add(null, "bubble", false);
		UI_PC_TalkingText talking = bubble.AddComponent<UI_PC_TalkingText>();
		talking.graphix = add(bubble, "graphix", false);
		talking.text = text(bubble, "text");
		talking.eventSounds = bubble.AddComponent<EventSounds>();
		bubble.SetActive(true);
		return talking;
	}

	static Talker say(string line, Vector2 position) {
		// The talker is the sender of uiTalkingTextShow, which is how the bubble gets its line,
		// position and show time.
		Talker talker = add(null, "talker").AddComponent<Talker>();
		talker.currentText = line;
		talker.specialPosition = position;
		talker.showTime = 1;
		NotificationCenter.getI.postNotification("uiTalkingTextShow", talker);
		return talker;
	}

	[Fact]
	public void theTalkingTextTypesALineAboveTheHeroAndHidesAfterItsTime() {
		UI_PC_TalkingText talking = talkingText();
		// A position of (-1, -1) places the bubble above the hero: with the hero at (100, 50), it
		// lands at (100, 170). The line shows two letters at once and one more each frame, and
		// after 61 more frames it is fully typed and hidden.
		say("Hello", new Vector2(-1, -1));
		Assert.True(talking.graphix.activeSelf);
		Assert.Equal("He", talking.text.shownText);
		frames();
		Assert.Equal("Hel", talking.text.shownText);
		Assert.Equal(new Vector3(100, 170, 0), talking.transform.position);
		Assert.Contains("sound talking", Player.log);
		frames(61);
		Assert.Equal("Hello", talking.text.shownText);
		Assert.False(talking.graphix.activeSelf);
	}

	[Fact]
	public void aFixedBubbleFollowsTheHerosDriftAndHidesOnNotice() {
		UI_PC_TalkingText talking = talkingText();
		// With a given position, the bubble stays at x 10 rather than the hero's x but still
		// follows the hero's movement. When the hero drops from y 50 to 40, the bubble ends at y
		// 30, 10 off its given y.
		say("Hi", new Vector2(10, 20));
		Character.getInstance().transform.localPosition = new Vector3(100, 40, 0);
		frames();
		Assert.Equal(new Vector3(10, 30, 0), talking.transform.position);
		// Hiding by notice takes effect without a frame.
		NotificationCenter.getI.postNotification("uiTalkingTextHide", null);
		Assert.False(talking.graphix.activeSelf);
	}

	/// <summary>The sleep screen with only the good or the bad event left in the events table.</summary>
	tk2dTextMesh sleepScreen(bool isBad) {
		// Removing the first row leaves the bad event, and removing the last leaves the good one,
		// so each screen has a single event to show.
		XmlElement events = DbManager.instance.storage.DocumentElement["events"];
		events.RemoveChild(isBad ? events.FirstChild : events.LastChild);
		listen("uiHideSleepScreen");
		GameObject screen = add(null, "sleep_screen", false);
		UI_PC_SleepScreen sleep = add(screen, "panel").AddComponent<UI_PC_SleepScreen>();
		sleep.eventText = text(screen, "event");
		screen.SetActive(true);
		frames();
		return sleep.eventText;
	}

	[Fact]
	public void theSleepScreensEventIsAppliedByAClick() {
		tk2dTextMesh eventText = sleepScreen(false);
		Assert.Equal("You found some food. Health +10", eventText.shownText);
		Assert.Equal(new Color(120f / 255f, 195f / 255f, 120f / 255f), eventText.color);
		// A click applies the event, raising the saved health by the shown 10 to 110, and the
		// screen then destroys itself.
		Input.mouse = true;
		frames();
		Assert.Equal("110", DbManager.instance.fetch("hero")[0].getDataValue("health"));
		Assert.Equal(new[] { "uiHideSleepScreen" }, posted);
		Assert.Null(GameObject.Find("sleep_screen"));
	}

	[Fact]
	public void aBadEventIsRedAndAKeyAppliesIt() {
		tk2dTextMesh eventText = sleepScreen(true);
		Assert.Equal(new Color(223f / 255f, 64f / 255f, 64f / 255f), eventText.color);
		// A key press works as well as a click, and the bad event leaves health at 90.
		Input.key = KeyCode.Space;
		frames();
		Assert.Equal("90", DbManager.instance.fetch("hero")[0].getDataValue("health"));
	}

	[Fact]
	public void theEndingScreenCountsTheEndingAndSharesIt() {
		// end_3 is shown as "ending 3 of 4". Each share button opens a link carrying that text
		// URL-escaped, and the menu button loads the main menu; these three are the first log
		// lines.
		CutscenesManager.getI.cutsceneForShow = "end_3";
		GameObject screen = add(null, "ending", false);
		UI_TweetAboutEnding ending = screen.AddComponent<UI_TweetAboutEnding>();
		ending.header = text(screen, "header");
		ending.twitterButton = button(screen, "twitter", null);
		ending.facebookButton = button(screen, "facebook", null);
		ending.mainMenuBtn = button(screen, "main_menu", null);
		screen.SetActive(true);
		frames();
		Assert.Equal("ending 3 of 4", ending.header.shownText);
		click("ending/twitter");
		click("ending/facebook");
		click("ending/main_menu");
		Assert.Equal(new[] {
			"open url https://twitter.com/intent/tweet?text=ending%203%20of%204",
			"open url https://www.facebook.com/sharer/sharer.php?quote=ending%203%20of%204",
			"load level load_main_menu_scene" }, Player.log.Take(3));
	}

	[Fact]
	public void theAdviceIsPickedFromTheList() {
		GameObject loading = add(null, "loading", false);
		RandomAdvance advance = loading.AddComponent<RandomAdvance>();
		// With a single entry the random pick is certain, and the key becomes a localized line
		// after the "Advice:" prefix.
		advance.adviceList = new string[] { "sleep" };
		advance.adviceText = text(loading, "advice");
		loading.SetActive(true);
		frames();
		Assert.Equal("Advice: Sleep when you are tired.", advance.adviceText.shownText);
	}

	[Fact]
	public void theConsoleLogsClearsAtMaxCharsAndShowsOrHidesOnC() {
		GameObject prefab = add(null, "console");
		prefab.AddComponent<MeshRenderer>();
		// With maxChars at 12, "hello\n" takes 6 characters and adding "world\n" would reach 12,
		// so the console clears instead.
		prefab.AddComponent<tk2dTextMesh>().maxChars = 12;
		prefab.AddComponent<ScreenConsole>();
		// instance() builds the console from the prefab registered under "CONSOLE" and places it
		// at (0, 78, -53).
		Resources.register("CONSOLE", prefab);
		ScreenConsole.instance().log("hello");
		Assert.Equal("hello\n", shown("CONSOLE"));
		Assert.Equal(new Vector3(0, 78, -53), GameObject.Find("CONSOLE").transform.position);
		ScreenConsole.instance().log("world");
		Assert.Equal("", shown("CONSOLE"));
		// Each frame with C pressed toggles the renderer.
		Input.key = KeyCode.C;
		frames();
		Assert.False(find<MeshRenderer>("CONSOLE").enabled);
		Input.key = KeyCode.C;
		frames();
		Assert.True(find<MeshRenderer>("CONSOLE").enabled);
	}

	[Fact]
	public void theLockOverlayGoesASecondAfterTheGameRunsSmoothly() {
		add(null, "lock").AddComponent<UI_LockOverlay>();
		// The overlay is still there after 60 frames, and two more frames remove it.
		frames(60);
		Assert.NotNull(GameObject.Find("lock"));
		frames(2);
		Assert.Null(GameObject.Find("lock"));
	}

	[Fact]
	public void aScrollingAreaLiftsItsColliderWhileItMoves() {
		GameObject area = add(null, "area", false);
		BoxCollider collider = area.AddComponent<BoxCollider>();
		area.AddComponent<tk2dUIScrollableArea>().contentContainer = add(area, "content");
		area.AddComponent<UI_PC_ScrollAreaExtension>();
		area.SetActive(true);
		// While the content moves, the area pulls its collider forward to z -3; on the next still
		// frame it returns to -1.
		GameObject.Find("area/content").transform.localPosition = new Vector3(0, 25, 0);
		frames();
		Assert.Equal(-3, collider.center.z);
		frames();
		Assert.Equal(-1, collider.center.z);
	}

	[Fact]
	public void urlButtonsOpenTheirPlatformsLinks() {
		CustomURLButton link = button(add(null, "links"), "more", null).gameObject.AddComponent<CustomURLButton>();
		link.customUrl = "https://example.com/games";
		link.gameObject.AddComponent<MoreGamesButtonUtil>();
		frames();
		click("links/more");
		// A new MoreGamesButtonUtil added after the switch to Android replaces the link with the
		// store page, and the log holds exactly the two opened links.
		Application.platform = RuntimePlatform.Android;
		link.gameObject.AddComponent<MoreGamesButtonUtil>();
		frames();
		click("links/more");
		Assert.Equal(new[] { "open url https://example.com/games", "open url https://play.google.com/store/apps/developer?id=Example+Studio" }, Player.log);
	}

	[Fact]
	public void theCameraGizmoDrawsItsBox() {
		CameraDebug cameraDebug = add(null, "camera").AddComponent<CameraDebug>();
		cameraDebug.transform.position = new Vector3(10, 0, 0);
		cameraDebug.resolutionWidth = 1024;
		cameraDebug.resolutionHeight = 768;
		frames();
		// Twelve gizmo lines make up the camera box. Its top edge runs from x 10 to 10 + 1024 =
		// 1034, at a height of 768.
		Assert.Equal(12, Player.log.Count(line => line.StartsWith("gizmo line")));
		Assert.Contains("gizmo line Vector3 { x = 10, y = 768, z = 0 } Vector3 { x = 1034, y = 768, z = 0 }", Player.log);
	}

	[Fact]
	public void theSocialSenderHidesItself() {
		GameObject sender = add(null, "social");
		// Adding the component is enough to deactivate its object.
		sender.AddComponent<SocialSender>();
		Assert.False(sender.activeSelf);
	}
}
