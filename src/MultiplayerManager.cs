using Mirror;
using UnityEngine;

/// <summary>
/// Which player this peer plays (the host is player 1), the table material the server chose, and
/// the random draws that both peers make alike from one shared seed.
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    public string mainTableMaterialName;
    public bool isPlayer1Active;
    public bool isPlayer2Active;
    public int seed;
    private System.Random sharedRandom;

    /// <summary>
    /// Called when the match starts, against the AI too. Offline this peer plays player 1 and
    /// draws from a seed of its own.
    /// </summary>
    public void GoAhead()
    {
        isPlayer1Active = NetworkServer.active || !NetworkClient.active;
        isPlayer2Active = NetworkClient.active && !NetworkServer.active;
        if (sharedRandom == null)
        {
            SetSeed(Random.Range(int.MinValue, int.MaxValue));
        }
    }

    public void SetSeed(int newSeed)
    {
        seed = newSeed;
        sharedRandom = new System.Random(newSeed);
    }

    public int GetRandomValue(int min, int maxExclusive)
    {
        if (sharedRandom == null)
        {
            SetSeed(seed);
        }
        return sharedRandom.Next(min, maxExclusive);
    }
}
