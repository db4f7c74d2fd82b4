/*
 * Drives the built main menu from standard input. It registers and loads the scene, runs a tenth
 * of a second of frames, and then handles one command per line. Every command but key and wait
 * needs an active object found by path. Input commands are each followed by another tenth of a
 * second of frames, wait runs its own span, and show prints the active hierarchy.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

// Stands in for the Unity player: loads the main menu, runs frames in real time and plays the lines
// typed on its input: click PATH, type PATH TEXT, key KEYCODE, mouse, wait SECONDS, show.
Player.addScene(MainMenuScene.sceneName, MainMenuScene.build);
Application.LoadLevel(MainMenuScene.sceneName);
run(0.1f);
string line;
while ((line = Console.ReadLine()) != null) {
	// The split keeps at most three words, so the TEXT of a type command can contain spaces: "type
	// code_input ab cd" gives words[2] = "ab cd".
	string[] words = line.Trim().Split(' ', 3);
	GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
	// key and wait take a key code or a number rather than a path, so a failed lookup counts as an
	// error only for the other commands. GameObject.Find returns only active objects.
	if (words.Length > 1 && words[0] != "key" && words[0] != "wait" && target == null) {
		Console.WriteLine("no active object " + words[1]);
		continue;
	}
	switch (words[0]) {
		case "click":
			// A tk2dUIItem gets a simulated click; any other object gets an OnMouseUp message.
			if (target.GetComponent<tk2dUIItem>() != null)
				target.GetComponent<tk2dUIItem>().SimulateClick();
			else
				target.SendMessage("OnMouseUp");
			break;
		case "type":
			// A non-input target is treated as a scrollbar, and its value is parsed invariantly,
			// so "0.5" works under any locale.
			if (target.GetComponent<tk2dUITextInput>() != null)
				target.GetComponent<tk2dUITextInput>().Text = words[2];
			else
				target.GetComponent<tk2dUIScrollbar>().Value = float.Parse(words[2], CultureInfo.InvariantCulture);
			break;
		case "key":
			// The key code is parsed case-insensitively and stored on Input for the frames that
			// follow.
			Input.key = Enum.Parse<KeyCode>(words[1], true);
			break;
		case "mouse":
			Input.mouse = true;
			break;
		case "wait":
			run(float.Parse(words[1], CultureInfo.InvariantCulture));
			// continue skips the 0.1 s run at the loop's end, which follows only click, type, key
			// and mouse.
			continue;
		case "show":
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				show(root, "");
			continue;
		case "":
			continue;
		default:
			Console.WriteLine("unknown: " + line);
			continue;
	}
	run(0.1f);
}

// Time advances by Time.deltaTime per frame, and each frame sleeps that long in whole
// milliseconds, so the run lasts about the given time.
static void run(float seconds) {
	for (float time = 0; time < seconds; time += Time.deltaTime) {
		Player.frame();
		Thread.Sleep((int)(Time.deltaTime * 1000));
	}
}

static void show(Transform t, string indent) {
	// An inactive object hides its whole subtree from the printout.
	if (!t.gameObject.activeInHierarchy)
		return;
	string line = indent + t.name;
	tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
	if (text != null)
		line += " \"" + text.shownText.Replace("\n", "\\n") + "\"" + (text.color == Color.white ? "" : " " + text.color);
	tk2dSprite sprite = t.GetComponent<tk2dSprite>();
	if (sprite != null)
		line += " [" + sprite.spriteName + (sprite.color == Color.white ? "" : " " + sprite.color) + "]";
	if (t.GetComponent<tk2dUITextInput>() != null)
		line += " <" + t.GetComponent<tk2dUITextInput>().Text + ">";
	if (t.GetComponent<tk2dUIScrollbar>() != null)
		line += " = " + t.GetComponent<tk2dUIScrollbar>().Value;
	Console.WriteLine(line);
	for (int i = 0; i < t.childCount; i++)
		show(t.GetChild(i), indent + "  ");
}
