using UnityEngine;

/// <summary>
/// Carries the analytics integration on a persistent object, made once per run of the game.
/// </summary>
public class AnalyticsManager : MonoBehaviour {
	private static AnalyticsManager instance;

	public static AnalyticsManager getInstance() {
		if (instance == null) {
			GameObject holder = new GameObject("AnalyticsManager");
			DontDestroyOnLoad(holder);
			holder.AddComponent<UnityAnalyticsIntegration>();
			instance = holder.AddComponent<AnalyticsManager>();
		}
		return instance;
	}
}
