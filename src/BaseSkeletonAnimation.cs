/*
 * Wraps the SkeletonAnimation on the same object: switches, pauses, resumes and reskins it, and
 * re-raises its events as this component's events. Awake subscribes to it, so that component must
 * already be on the object when this one wakes.
 */
using UnityEngine;

/// <summary>
/// Drives the SkeletonAnimation on this object and passes on its events. connectedAnimation is a
/// second animation that goes with this one, such as the shadow.
/// </summary>
public class BaseSkeletonAnimation : MonoBehaviour {
	public BaseSkeletonAnimation connectedAnimation;

	public event System.Action<string> onAnimationEvent_evnt;
	public event System.Action<BaseSkeletonAnimation> onAnimationFinished_evnt;

	void Awake() {
		getSkeletonAnimation().onEvent += onSkeletonEvent;
		getSkeletonAnimation().onComplete += onSkeletonComplete;
	}

	public SkeletonAnimation getSkeletonAnimation() {
		return GetComponent<SkeletonAnimation>();
	}

	public void changeAnimation(string animationName, bool isLoop, bool isRestart) {
		getSkeletonAnimation().loop = isLoop;
		// Setting the name restarts the animation, so without isRestart a request for the one
		// already playing only changes loop and keeps its time.
		if (isRestart || getSkeletonAnimation().AnimationName != animationName)
			getSkeletonAnimation().AnimationName = animationName;
	}

	public void pause() {
		getSkeletonAnimation().timeScale = 0;
	}

	public void play() {
		getSkeletonAnimation().timeScale = 1;
	}

	public void randomSkin() {
		string[] skins = getSkeletonAnimation().skins;
		// With two skins, the integer Range(0, 2) picks index 0 or 1; with none, the skin stays as
		// it is.
		if (skins.Length > 0)
			getSkeletonAnimation().skeleton.SetSkin(skins[Random.Range(0, skins.Length)]);
	}

	private void onSkeletonEvent(string eventName) {
		if (onAnimationEvent_evnt != null)
			onAnimationEvent_evnt(eventName);
	}

	private void onSkeletonComplete() {
		// Passes this, so a handler shared by several animations knows which one finished.
		if (onAnimationFinished_evnt != null)
			onAnimationFinished_evnt(this);
	}
}
