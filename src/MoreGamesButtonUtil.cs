/*
 * At Start, points the CustomURLButton on the same object to the developer store page for iOS or
 * Android. Other platforms keep the URL set in the inspector.
 */
using UnityEngine;

public class MoreGamesButtonUtil : MonoBehaviour
{
	private void Start()
	{
		switch(Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				this.GetComponent<CustomURLButton>().customUrl = "https://itunes.apple.com/us/developer/example-studio/id000000000";
				break;
			case RuntimePlatform.Android:
				this.GetComponent<CustomURLButton>().customUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";
				break;
		}
	}
}
