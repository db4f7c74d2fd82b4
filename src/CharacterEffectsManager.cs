using UnityEngine;

/// <summary>
/// Plays the effects that are its children, by name.
/// </summary>
public class CharacterEffectsManager : MonoBehaviour {
	public void playEffect(string effectName) {
		GameObject effect = transform.FindChild(effectName).gameObject;
		// Turned off first, so an effect still playing starts again.
		effect.SetActive(false);
		effect.SetActive(true);
	}
}
