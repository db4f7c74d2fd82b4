/*
 * Deactivates its own GameObject in Awake, so it stays hidden until other code activates it.
 */
using UnityEngine;

public class SocialSender : MonoBehaviour
{
	public Texture2D tex;
	public tk2dUIItem twitterButton;
	public tk2dUIItem facebookButton;
	string floorNum;

	void Awake ()
	{
		this.gameObject.SetActive(false);
	}
}
