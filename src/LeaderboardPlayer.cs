/*
 * Holds the avatar image and three text fields that LeaderboardManager fills for one leaderboard
 * row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPlayer : MonoBehaviour
{
    // Avatar
    public Image avatar;

    // Name
    public TMP_Text playerName;

    // Placement
    public TMP_Text position;

    // Score
    public TMP_Text rank;
}
