/*
 * Applies the settings volumes, which run from 0 to 100, as 0 to 1 gains on the MasterAudio
 * groups. This happens at Start and on each "updateSoundManager" notification. For example, a
 * soundsLevel of 75 gives 0.75.
 */
using UnityEngine;

public class MasterAudioExtension : MonoBehaviour
{
	public bool isSoundsRefresh = true;
	public bool isMusicRefresh = true;

	void Start ()
	{
		NotificationCenter.getI.addCallback("updateSoundManager", refresh);

		refresh(this);
		// The MasterAudio component is enabled only after the first volumes are applied.
		this.GetComponent<MasterAudio>().enabled = true;
	}

	private void refresh(object sender) {
		if(isSoundsRefresh) {
			float soundsVolume = SettingsManager.getI.soundsLevel/100f;
			MasterAudio.SetGroupVolume("other", soundsVolume);
			MasterAudio.SetGroupVolume("enemies", soundsVolume);
			MasterAudio.SetGroupVolume("hero", soundsVolume);
		}

		if (isMusicRefresh) {
			float musicVolume = SettingsManager.getI.musicLevel/100f;
			MasterAudio.SetGroupVolume("tracks", musicVolume);
			MasterAudio.PlaylistMasterVolume = musicVolume;
		}
	}

	void OnDestroy() {
		NotificationCenter.getI.removeCallback("updateSoundManager", refresh);
	}
}
