/*
 * Holds references to the cloud menu's windows, buttons, texts and wheel, which CloudButton reads
 * and toggles. It also raises onClose_evnt, passing itself, when back is pressed outside the
 * sub-windows.
 */
using UnityEngine;
using System;

public class CloudSyncAgent : MonoBehaviour
{
	public tk2dUIItem backButton;
	public GameObject syncWindow;
	public tk2dUIItem startSyncBtn; // start sync button
	public tk2dUIItem enterCodeBtn;

	public tk2dUIItem desyncButton;

	public tk2dTextMesh statusTxt; // show synced message
	public GameObject syncSuccessWindow;
	public tk2dTextMesh codeTxt; // code text
	public tk2dTextMesh timerTxt;

	public GameObject errorWindow;
	public tk2dTextMesh errorTxt;

	public GameObject enterCodeWindow;
	public tk2dUITextInput codeInput;
	public tk2dUIItem codeInputOkButton;

	public GameObject offlineWindow;

	public GameObject connectedWindow;

	public GameObject askWindow;
	public tk2dUIItem keepLocalBtn;
	public tk2dUIItem getFromCloudBtn;

	public GameObject wheel;

	public event Action<CloudSyncAgent> onClose_evnt;

	/// <summary>
	/// Does nothing when no listener is subscribed to the close event.
	/// </summary>
	public void onBackButtonPressed() {
		if(onClose_evnt != null) onClose_evnt(this);
	}
}
