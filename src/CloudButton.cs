/*
 * Runs the cloud-save menu. While enabled it listens to LBCloudSync events, and in Start it wires
 * the CloudSyncAgent buttons; each answer or click then switches which window is visible. The show
 * methods call hideAll first, so only the window they turn on stays active. isWaitingForAnswer is
 * true while a request is pending, and Update then hides the back button and spins the wheel icon.
 * isOpenedByUser records whether a real click opened the menu; when it is false, finished sync and
 * error answers press back automatically to close the menu again.
 */
using UnityEngine;

public class CloudButton : MonoBehaviour {

	public CloudSyncAgent cloudMenu;
	public tk2dSprite stateIcon;

	/// <summary>
	/// Set by a real click on the cloud button. Code that opens the menu calls SimulateClick and
	/// then resets this to false, so it stays true only after a user's own click.
	/// </summary>
	private bool isOpenedByUser;
	private int codeTime;

	/// <summary>
	/// Starts true, so the wheel spins and back stays hidden until the first ping answer arrives.
	/// </summary>
	private bool isWaitingForAnswer = true;

	void OnEnable() {
		LBCloudSync.getInstance().onPingOk_event += onPingOk;
		LBCloudSync.getInstance().onPingError_event += onPingError;
		LBCloudSync.getInstance().onWasSynced += onSynced;
		LBCloudSync.getInstance().onSyncStartError += onStartSyncError;
		LBCloudSync.getInstance().onSyncStartSuccess += onStartSyncSuccess;
		LBCloudSync.getInstance().onAskWhichSaveToGet += showAskWindow;
		LBCloudSync.instance.onNotFoundCodeError+= onCodeNotFound;
		LBCloudSync.instance.onSameIDCodeError += onSameId;
		LBCloudSync.instance.onNewSavesFromServer += onNewSavesFromServer;
	}

	void OnDisable() {
		// Unsubscribing is skipped entirely when no sync instance exists.
		if(LBCloudSync.instance != null){
			LBCloudSync.instance.onPingOk_event -= onPingOk;
			LBCloudSync.instance.onPingError_event -= onPingError;
			LBCloudSync.instance.onWasSynced -= onSynced;
			LBCloudSync.instance.onSyncStartError -= onStartSyncError;
			LBCloudSync.instance.onSyncStartSuccess -= onStartSyncSuccess;
			LBCloudSync.instance.onAskWhichSaveToGet -= showAskWindow;
			LBCloudSync.instance.onNotFoundCodeError-= onCodeNotFound;
			LBCloudSync.instance.onSameIDCodeError -= onSameId;
			LBCloudSync.instance.onNewSavesFromServer -= onNewSavesFromServer;
		}
	}

	void Start () {
		this.GetComponent<tk2dUIItem>().OnUp += onCloudButtonClick;
		cloudMenu.startSyncBtn.OnUp+= startSync;
		cloudMenu.enterCodeBtn.OnUp += openEnterCodeWindow;
		cloudMenu.codeInputOkButton.OnUp += onSendCodeButtonPressed;
		cloudMenu.backButton.OnUp += onBackButtonPressed;
		cloudMenu.desyncButton.OnUp += stopSync;
		cloudMenu.keepLocalBtn.OnUp += keepLocalSaves;
		cloudMenu.getFromCloudBtn.OnUp += loadSavesFromCloud;
	}

	private void onCloudButtonClick() {
		isOpenedByUser = true;
	}

	/// <summary>
	/// The sprite name "wheel" also shows the wheel object, and any other name hides it.
	/// </summary>
	private void setState(string stateName) {
		stateIcon.SetSprite(stateName);
		cloudMenu.wheel.SetActive(stateName == "wheel");
	}

	/// <summary>
	/// If the game has never synced, the ping shows the sync window. Otherwise it opens the menu
	/// through a simulated click and keeps the waiting state. It then clears isOpenedByUser so the
	/// coming answer closes the menu on its own.
	/// </summary>
	private void onPingOk() {
		if(PlayerPrefs.GetInt("LBCloud_was_synced")!=1){						
			showSyncWindow();	
		} else {
			isWaitingForAnswer = true;
			this.GetComponent<tk2dUIItem>().SimulateClick();	
			isOpenedByUser = false;
		}
	}

	private void onPingError(string error) {
		hideAll();
		cloudMenu.offlineWindow.SetActive(true);
		isWaitingForAnswer = false;
	}

	private void hideAll() {
		isWaitingForAnswer = true;
		cloudMenu.syncWindow.SetActive(false);
		cloudMenu.syncSuccessWindow.SetActive(false);
		cloudMenu.errorWindow.SetActive(false);
		cloudMenu.enterCodeWindow.SetActive(false);
		cloudMenu.offlineWindow.SetActive(false);
		cloudMenu.connectedWindow.SetActive(false);
		cloudMenu.askWindow.SetActive(false);
	}

	private void showSyncWindow(){
		hideAll();
		isWaitingForAnswer = false;
		cloudMenu.syncWindow.SetActive(true);
		if(PlayerPrefs.GetInt("LBCloud_was_synced")==1){
			cloudMenu.enterCodeBtn.gameObject.SetActive(false);
			cloudMenu.desyncButton.gameObject.SetActive(true);
			cloudMenu.statusTxt.gameObject.SetActive(true);
		} else {
			cloudMenu.enterCodeBtn.gameObject.SetActive(true);
			cloudMenu.desyncButton.gameObject.SetActive(false);
			cloudMenu.statusTxt.gameObject.SetActive(false);
		}
	}

	private void startSync() {
		hideAll();
		// The whole DbManager storage XML is the upload payload. The result comes back through
		// onSyncStartSuccess or onSyncStartError.
		LBCloudSync.getInstance().startSync(DbManager.instance.storage.OuterXml);
	}

	private void onStartSyncSuccess() {
		showSyncSuccessWindow();
	}

	private void onStartSyncError(string error) {
		showError(error);
	}

	private void showError(string error) {
		hideAll();
		isWaitingForAnswer = false;
		cloudMenu.errorWindow.SetActive(true);
		cloudMenu.errorTxt.text = error;
		cloudMenu.errorTxt.Commit();
		// "cross 1" is the failure icon. When the menu was opened by code and not by the user,
		// back is pressed at once.
		setState("cross 1");
		if(!isOpenedByUser) {
			cloudMenu.backButton.SimulateClick();
		}
	}

	private void showSyncSuccessWindow() {
		hideAll();
		isWaitingForAnswer = false;
		cloudMenu.syncSuccessWindow.SetActive(true);

		// Shows the code that is stored under the LBCloud_code preference.
		cloudMenu.codeTxt.text = PlayerPrefs.GetString("LBCloud_code");
		cloudMenu.codeTxt.Commit();
	}

	private void openEnterCodeWindow() {
		hideAll();
		isWaitingForAnswer = false;
		cloudMenu.enterCodeWindow.SetActive(true);
	}

	private void onSendCodeButtonPressed() {
		// The code is sent first and the windows are hidden after. The wheel stays up until one of
		// the subscribed events answers.
		LBCloudSync.instance.ProcessCloudCode(cloudMenu.codeInput.Text);

		hideAll();
		setState("wheel");
	}

	private void onCodeNotFound(string error) { showError(error); }
	private void onSameId(string error) { showError(error); }

	private void onSynced() {
		// A success window that is already open is left in place, so the code stays readable.
		if(!cloudMenu.syncSuccessWindow.activeInHierarchy) {
			hideAll();	
			showSyncWindow();		
		}
		isWaitingForAnswer = false;
		setState("check");
		if(!isOpenedByUser) {
			cloudMenu.backButton.SimulateClick();
		}
	}

	private void onNewSavesFromServer() {
		Debug.Log(LBCloudSync.instance.saveString);
		// Replaces local data with the server saves and re-checks achievements against the
		// database. It then reloads the main menu scene so everything is rebuilt from the new
		// data.
		DbManager.instance.loadWithOutsideSaves(LBCloudSync.instance.saveString);
		AchievementsManager.getI.checkIfUserHasAchievementsInDB();
		if (AchievementsManager.getI.isAuthenticated)
			AchievementsManager.getI.syncWithDb();
		Application.LoadLevel("load_main_menu_scene");
	}

	private void showAskWindow() {
		// The menu is opened by code here, so the flag is cleared right after the simulated click.
		this.GetComponent<tk2dUIItem>().SimulateClick();
		isOpenedByUser = false;

		hideAll();
		cloudMenu.askWindow.SetActive(true);
		setState("check");
	}

	private void keepLocalSaves() {
		hideAll();
		LBCloudSync.instance.overwriteCloudSaves();
	}

	private void loadSavesFromCloud() {
		hideAll();
		LBCloudSync.instance.overwriteWithCloudSaves();
	}

	void Update() {
		if(cloudMenu.gameObject.activeInHierarchy) {
			if(cloudMenu.syncSuccessWindow.activeInHierarchy) {
				// m and s both come from the seconds left in a 300-second window that starts at
				// the stored LBCloud_time. When both reach 0, the success window gives way to the
				// sync window.
				int m = (300-(LBCloudSync.GetDateTicksInSeconds()-PlayerPrefs.GetInt("LBCloud_time")))/60-5;
				int s = (300-(LBCloudSync.GetDateTicksInSeconds()-PlayerPrefs.GetInt("LBCloud_time")))%60;
				if((m==0 && s ==0)) {
					hideAll();
					showSyncWindow();
				} else {
					Debug.Log(s);
					cloudMenu.timerTxt.text = s<10? m+":0" + s:m+":"+s;
					cloudMenu.timerTxt.Commit();
				}
			}

			if(cloudMenu.enterCodeWindow.activeInHierarchy) {
				// Forces typed codes to upper case every frame while the window is open.
				cloudMenu.codeInput.Text = cloudMenu.codeInput.Text.ToUpper();
			}

			// Back is only pressable when no answer is pending.
			cloudMenu.backButton.gameObject.SetActive(!isWaitingForAnswer);

			if(isWaitingForAnswer) {
				setState("wheel");
			}

			if(cloudMenu.wheel.activeInHierarchy) {
				// On the ask window the wheel's first two children are hidden. Otherwise they are
				// shown and "wheel_in" turns 1 degree clockwise around z each frame.
				if(cloudMenu.askWindow.activeInHierarchy) {
					// donest rotate
					cloudMenu.wheel.transform.GetChild(0).gameObject.SetActive(false);
					cloudMenu.wheel.transform.GetChild(1).gameObject.SetActive(false);
				} else {
					cloudMenu.wheel.transform.GetChild(0).gameObject.SetActive(true);
					cloudMenu.wheel.transform.GetChild(1).gameObject.SetActive(true);
					cloudMenu.wheel.transform.FindChild("wheel_in").Rotate(0,0,-1);
				}
			}


		}
	}

	private void stopSync() {
		LBCloudSync.Desync();
		setState("cross 1");
		hideAll();
		showSyncWindow();
	}

	private void onBackButtonPressed() {
		// Back from the enter-code, success or error window returns to the sync window. From
		// anywhere else it raises the agent's close event.
		if(cloudMenu.enterCodeWindow.activeInHierarchy) {
			showSyncWindow();
			return;
		}
		if(cloudMenu.syncSuccessWindow.activeInHierarchy) {
			showSyncWindow();
			return;
		}
		if(cloudMenu.errorWindow.activeInHierarchy) {
			showSyncWindow();
			return;
		}
		cloudMenu.onBackButtonPressed();
	}

}
