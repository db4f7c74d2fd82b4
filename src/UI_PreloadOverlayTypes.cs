/*
 * String constants naming the overlay kinds: loading, sleep and death.
 */
using UnityEngine;

public class UI_PreloadOverlayTypes {
	public const string LOADING = "loading";
	public const string SLEEP = "sleep";
	public const string DEATH = "death";
}
