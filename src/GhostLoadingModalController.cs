using UnityEngine;

/// <summary>
/// The popup shown while ghosts load for a race; the leaderboard only holds a reference to it.
/// </summary>
public class GhostLoadingModalController : MonoBehaviour
{
}
