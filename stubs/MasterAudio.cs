// Stand-in for Master Audio: no sound is played; volumes and played events are printed.
using UnityEngine;

public class MasterAudio : MonoBehaviour {
	static float playlistVolume = 1;

	public static float PlaylistMasterVolume {
		get { return playlistVolume; }
		set {
			playlistVolume = value;
			Player.print("playlist volume " + value);
		}
	}

	public static void SetGroupVolume(string sType, float volumeLevel) { Player.print("group " + sType + " volume " + volumeLevel); }
}

public class EventSounds : MonoBehaviour {
	public void ReceiveEvent(string eventName) { Player.print("sound " + eventName); }
}
