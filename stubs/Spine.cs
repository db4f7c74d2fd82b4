// Stand-in for Spine's SkeletonAnimation, a renderer: no skeleton is drawn. Each animation plays
// for a fixed time, raises one event halfway and a completion at its end.
using System;
using UnityEngine;

public class Skeleton {
	public float Time;
	public string skin;

	public void SetSkin(string skinName) { skin = skinName; }
}

public class SkeletonAnimation : MonoBehaviour {
	public const float duration = 0.5f;
	public bool loop;
	public float timeScale = 1;
	public string[] skins = new string[0];
	public Skeleton skeleton = new Skeleton();
	public event Action<string> onEvent;
	public event Action onComplete;
	string animationName;

	/// <summary>Setting it starts that animation from its beginning.</summary>
	public string AnimationName {
		get { return animationName; }
		set {
			animationName = value;
			skeleton.Time = 0;
		}
	}

	void Update() {
		if (animationName == null) return;
		float before = skeleton.Time;
		skeleton.Time += UnityEngine.Time.deltaTime * timeScale;
		if (before < duration / 2 && skeleton.Time >= duration / 2 && onEvent != null) onEvent(animationName);
		if (before < duration && skeleton.Time >= duration) {
			if (loop) skeleton.Time = 0;
			if (onComplete != null) onComplete();
		}
	}
}
