using UnityEngine;

/// <summary>
/// The parent of the reward coins in the lobby and the level-up view.
/// </summary>
public class CollectRewardCoinsParent : MonoBehaviour
{
}
