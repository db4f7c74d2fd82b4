using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls every callback added under a name when a notification of that name is posted. It lives on
/// a persistent object, so its callbacks go with the player, not with a level.
/// </summary>
public class NotificationCenter : MonoBehaviour {
	private static NotificationCenter instance;
	private Dictionary<string, List<System.Action<Object>>> callbacks = new Dictionary<string, List<System.Action<Object>>>();

	public static NotificationCenter getI {
		get {
			if (instance == null) {
				GameObject holder = new GameObject("NotificationCenter");
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<NotificationCenter>();
			}
			return instance;
		}
	}

	public void addCallback(string notificationName, System.Action<Object> callback) {
		if (!callbacks.ContainsKey(notificationName))
			callbacks[notificationName] = new List<System.Action<Object>>();
		callbacks[notificationName].Add(callback);
	}

	public void removeCallback(string notificationName, System.Action<Object> callback) {
		if (callbacks.ContainsKey(notificationName))
			callbacks[notificationName].Remove(callback);
	}

	public void postNotification(string notificationName, Object sender) {
		if (!callbacks.ContainsKey(notificationName))
			return;
		// A copy, because a callback may remove itself.
		foreach (System.Action<Object> callback in callbacks[notificationName].ToArray())
			callback(sender);
	}
}
