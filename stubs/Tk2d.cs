// Stand-in for 2D Toolkit (tk2d), its sprites, texts and UI controls: no rendering; Commit makes a
// text what is shown, cut at maxChars.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnDown;
	public event Action OnUp;
	public event Action<tk2dUIItem> OnUpUIItem;

	/// <summary>A press and release, as a click on the item gives.</summary>
	public void SimulateClick() {
		if (OnDown != null) OnDown();
		if (OnUp != null) OnUp();
		if (OnUpUIItem != null) OnUpUIItem(this);
	}
}

public class tk2dFontData : UnityEngine.Object { }

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public int maxChars = 255;
	public tk2dFontData font;
	public string shownText = "";

	public void Commit() { shownText = text.Length > maxChars ? text.Substring(0, maxChars) : text; }
}

public class tk2dSprite : MonoBehaviour {
	public string spriteName;
	public Color color = Color.white;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dUITextInput : MonoBehaviour {
	public string Text = "";
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public GameObject contentContainer;
}

public class tk2dUIScrollbar : MonoBehaviour {
	float value;
	public event Action<tk2dUIScrollbar> OnScroll;

	/// <summary>From 0 to 1; a change raises OnScroll, as dragging does.</summary>
	public float Value {
		get { return value; }
		set {
			this.value = value;
			if (OnScroll != null) OnScroll(this);
		}
	}
}
