/*
 * Once the frame rate is above 10 fps, it destroys the overlay one second later. willDestroy makes
 * sure the destroy is scheduled only once.
 */
using UnityEngine;

public class UI_LockOverlay : MonoBehaviour {
	public bool toDestroyOnStart = true;
	private bool willDestroy;

	void Update () {
		if(toDestroyOnStart && 1/Time.deltaTime > 10 && !willDestroy) {
			willDestroy = true;
			Invoke("destroyOverlay", 1f);
		}
	}

	public void destroyOverlay() {
		Destroy(this.gameObject);
	}
}
