using UnityEngine;

/// <summary>
/// Points an enemy at its animation.
/// </summary>
public class EnemyAnimsAssistant : MonoBehaviour {
	public BaseSkeletonAnimation mainAnimation;
}
