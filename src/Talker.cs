using UnityEngine;

/// <summary>
/// A line to say, posted with "uiTalkingTextShow". specialPosition (-1, -1) means none: the bubble
/// follows the hero.
/// </summary>
public class Talker : MonoBehaviour {
	public string currentText;
	public Vector2 specialPosition = new Vector2(-1, -1);
	public float showTime = 3f;
	public bool isSoundOn = true;
}
