using System.Linq;
using Mirror;
using UnityEngine;

/// <summary>
/// Which player this peer plays (the host is player 1), the table material the server chose, and
/// the random draws that both peers make alike from one shared seed. Online it also replays the
/// opponent's clicks, discards, turn ends and resign that the other peer sends.
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    public string mainTableMaterialName;
    public bool isPlayer1Active;
    public bool isPlayer2Active;
    public int seed;
    private System.Random sharedRandom;
    private GameManager gameManager;
    private CardsManager cardsManager;

    /// <summary>
    /// Takes over the match messages from the do-nothing handlers that the lobby registered, on
    /// both sides, as the Game scene starts.
    /// </summary>
    void Awake()
    {
        gameManager = GetComponent<GameManager>();
        cardsManager = GetComponent<CardsManager>();

        NetworkServer.ReplaceHandler<ReadyToReceiveMaterialMessage>(ServerOnReadyToReceiveMaterial);
        NetworkServer.ReplaceHandler<ConfirmationMessage>((conn, msg) => Debug.Log($"MultiplayerManager - Client confirmed {msg.messageId}: {msg.seedConfirmed}"));
        NetworkClient.ReplaceHandler<O_MainTableMaterialMessage>(ClientOnMainTableMaterial);
        NetworkClient.ReplaceHandler<SyncSeedMessage>(ClientOnSyncSeed);

        NetworkServer.ReplaceHandler<O_CardMessage>((conn, msg) => OnCardMessage(msg));
        NetworkServer.ReplaceHandler<O_CardsMessage>((conn, msg) => OnCardsMessage(msg));
        NetworkServer.ReplaceHandler<O_InfoMessage>((conn, msg) => OnInfoMessage(msg));
        NetworkServer.ReplaceHandler<ResignMessage>((conn, msg) => OnResignMessage(msg, 2));
        NetworkClient.ReplaceHandler<O_CardMessage>(OnCardMessage);
        NetworkClient.ReplaceHandler<O_CardsMessage>(OnCardsMessage);
        NetworkClient.ReplaceHandler<O_InfoMessage>(OnInfoMessage);
        NetworkClient.ReplaceHandler<ResignMessage>(msg => OnResignMessage(msg, 1));
    }

    /// <summary>
    /// Called when the match starts, against the AI too. Offline this peer plays player 1 and
    /// draws from a seed of its own. Online only the local player's camera stays on, since the
    /// game records the result of the player whose camera is active.
    /// </summary>
    public void GoAhead()
    {
        isPlayer1Active = NetworkServer.active || !NetworkClient.active;
        isPlayer2Active = NetworkClient.active && !NetworkServer.active;
        if (sharedRandom == null)
        {
            SetSeed(Random.Range(int.MinValue, int.MaxValue));
        }
        if (NetworkClient.active)
        {
            GameOverManager gameOverManager = GetComponent<GameOverManager>();
            gameOverManager.cameraPlayer1.SetActive(isPlayer1Active);
            gameOverManager.cameraPlayer2.SetActive(isPlayer2Active);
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

    /// <summary>
    /// The client's Game scene has started (GameManager.Awake): it gets the table the server chose
    /// and the seed of the shared draws.
    /// </summary>
    void ServerOnReadyToReceiveMaterial(NetworkConnectionToClient conn, ReadyToReceiveMaterialMessage msg)
    {
        if (sharedRandom == null)
        {
            SetSeed(Random.Range(int.MinValue, int.MaxValue));
        }
        conn.Send(new O_MainTableMaterialMessage { materialName = mainTableMaterialName });
        conn.Send(new SyncSeedMessage { seed = seed });
    }

    void ClientOnMainTableMaterial(O_MainTableMaterialMessage msg)
    {
        mainTableMaterialName = msg.materialName;
        Material material = Resources.LoadAll<Material>("Materials/Table").FirstOrDefault(m => m.name == msg.materialName);
        if (material != null)
        {
            gameManager.mainTable.material = material;
        }
    }

    void ClientOnSyncSeed(SyncSeedMessage msg)
    {
        SetSeed(msg.seed);
        NetworkClient.Send(new ConfirmationMessage { messageId = nameof(SyncSeedMessage), seedConfirmed = true });
    }

    /// <summary>
    /// The opponent's card click, on the same card here (cards keep their id on both peers): an
    /// instant effect on that target, a play of the selected card, or a selection.
    /// </summary>
    void OnCardMessage(O_CardMessage msg)
    {
        CardManager card = cardsManager.cardManagers.Values.FirstOrDefault(c => c.cardId == msg.cardId);
        if (card == null || !msg.cardClicking)
        {
            return;
        }
        if (msg.isInstant)
        {
            cardsManager.ApplyInstantActionEffect(card);
        }
        else if (msg.isPlay)
        {
            cardsManager.PlayCard();
        }
        else
        {
            cardsManager.SelectCard(card);
        }
    }

    void OnCardsMessage(O_CardsMessage msg)
    {
        if (msg.deselectCardClicking)
        {
            cardsManager.DeselectCard();
        }
        if (msg.discardCardClicking)
        {
            cardsManager.MoveCardToDiscard();
        }
    }

    void OnInfoMessage(O_InfoMessage msg)
    {
        if (msg.turnButtonP1Clicking)
        {
            gameManager.turnButtonP1.PerformAction();
        }
        if (msg.turnButtonP2Clicking)
        {
            gameManager.turnButtonP2.PerformAction();
        }
    }

    /// <summary>
    /// A resign comes from the other peer: player 2 when the server hears it, player 1 when the
    /// client does.
    /// </summary>
    void OnResignMessage(ResignMessage msg, int player)
    {
        if (msg.resingButtonClicking)
        {
            gameManager.ResignButton(player);
        }
    }
}
