using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen overlay kept across level loads: it fades to black, then shows the child named
/// after its type (see UI_PreloadOverlayTypes), which holds texts/loading_txt.
/// </summary>
public class UI_PreloadOverlay : MonoBehaviour {
	public event System.Action<UI_PreloadOverlay> onBlackShowed_evnt;
	public event System.Action<UI_PreloadOverlay> onShowed_evnt;

	private tk2dSprite black;
	private GameObject typeView;

	public static UI_PreloadOverlay add(string type) {
		GameObject overlayObj = new GameObject("preload_overlay");
		DontDestroyOnLoad(overlayObj);
		UI_PreloadOverlay overlay = overlayObj.AddComponent<UI_PreloadOverlay>();

		overlay.black = addChild(overlayObj, "black").AddComponent<tk2dSprite>();
		overlay.black.SetSprite("black");
		overlay.black.color = new Color(0, 0, 0, 0);

		overlay.typeView = addChild(overlayObj, type);
		overlay.typeView.SetActive(false);
		addChild(addChild(overlay.typeView, "texts"), "loading_txt").AddComponent<tk2dTextMesh>();

		overlay.StartCoroutine("show");
		return overlay;
	}

	private static GameObject addChild(GameObject parent, string childName) {
		GameObject child = new GameObject(childName);
		child.transform.parent = parent.transform;
		return child;
	}

	private IEnumerator show() {
		while (black.color.a < 1) {
			black.color = new Color(0, 0, 0, black.color.a + 0.25f);
			yield return null;
		}
		if (onBlackShowed_evnt != null)
			onBlackShowed_evnt(this);
		// A frame between the two, so a listener of the black can stop what follows.
		yield return null;
		typeView.SetActive(true);
		if (onShowed_evnt != null)
			onShowed_evnt(this);
	}
}
