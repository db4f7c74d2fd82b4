/*
 * Starts the Unity Analytics SDK once, in Start, with the given app identifier.
 */
using UnityEngine;

public class UnityAnalyticsIntegration : MonoBehaviour {
	void Start () {
		UnityEngine.Cloud.Analytics.UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_APP_ID");
    }
}
