using UnityEngine;

/// <summary>
/// Carries the analytics integration on a persistent object, made once per run of the game.
/// </summary>
public class AnaliticsManager : MonoBehaviour {
	private static AnaliticsManager instance;

	public static AnaliticsManager getInstance() {
		if (instance == null) {
			GameObject holder = new GameObject("AnaliticsManager");
			DontDestroyOnLoad(holder);
			holder.AddComponent<UnityAnaliticsIntegration>();
			instance = holder.AddComponent<AnaliticsManager>();
		}
		return instance;
	}
}
