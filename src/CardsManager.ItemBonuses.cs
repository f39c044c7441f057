/*
 * Applies bonuses from active item objects to cards, reading each item's state from itemsManager
 * through GameObject.activeSelf. An item held by either player counts for sheet music and
 * instrument cards, while conductor adjustments are applied per player.
 * AddConcertPointIfSheetMusicActive and AddProtectionIfInstrumentActive stop at the first item
 * whose rule matches. AddInspirationPointIfBatonActive checks every item and lets the adjustments
 * add up.
 */
using System.Linq;
using Mirror;
using UnityEngine;

public partial class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Adds one permanent concert point to a SheetMusic card when an active item's period matches
    /// the card's period. Each branch tests a different period and a card has one period, so at
    /// most one bonus applies. For example, a Baroque sheet music card at 3 concert points with Air
    /// On the G String active for either player ends with permanentBonusConcertPoints raised by 1
    /// and concertPoints at 4.
    /// </summary>
    private void AddConcertPointIfSheetMusicActive(CardManager cardManager)
    {
        // Returns before any text color refresh when there is no items manager, so the card's
        // display is left untouched.
        if (itemsManager == null)
        {
            Debug.LogError("ItemsManager no encontrado.");
            return;
        }

        // The player1 and player2 objects are ORed, so the bonus reaches the card no matter which
        // player owns the item.
        if (itemsManager.player1TheEarlofSalisbury.activeSelf || itemsManager.player2TheEarlofSalisbury.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Renaissance && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                // Both the permanent bonus counter and the current total are raised, keeping the
                // two in step for this card.
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        if (itemsManager.player1AirOntheGString.activeSelf || itemsManager.player2AirOntheGString.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Baroque && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        if (itemsManager.player1EineKleineNachtmusik.activeSelf || itemsManager.player2EineKleineNachtmusik.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Classical && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        if (itemsManager.player1NocturnoEnMiB2.activeSelf || itemsManager.player2NocturnoEnMiB2.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Romantic && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        if (itemsManager.player1Gimnopedía1.activeSelf || itemsManager.player2Gimnopedía1.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Impressionism && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        if (itemsManager.player1Mikrokosmos.activeSelf || itemsManager.player2Mikrokosmos.activeSelf)
        {
            if (cardManager.currentPeriod == CardManager.CardPeriod.Modernism && cardManager.currentType == CardManager.CardType.SheetMusic)
            {
                cardManager.permanentBonusConcertPoints += 1;
                cardManager.concertPoints += 1;
                cardManager.UpdateConcertPointsTextColor();
                return;
            }
        }

        // Reached when no item matched, so the concert points text color is still refreshed even
        // without a bonus.
        cardManager.UpdateConcertPointsTextColor();
    }
    
    /// <summary>
    /// Checks all twelve item objects with no early return, so every active one is applied. Despite
    /// the method name, each applied item lowers inspiration through
    /// AdjustInspirationPointsForPeriod. Each item maps to one period.
    /// </summary>
    public void AddInspirationPointIfBatonActive()
    {

        if (itemsManager.player1MotetPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Renaissance);
        }
        if (itemsManager.player1FuguePrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Baroque);
        }
        if (itemsManager.player1SonataPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Classical);
        }
        if (itemsManager.player1LiedPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Romantic);
        }
        if (itemsManager.player1BranchPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Impressionism);
        }
        if (itemsManager.player1LeitmotivPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.one, CardManager.CardPeriod.Modernism);
        }

        // Player two's items affect only player two's hand and sheet music in play. The same holds
        // for player one above.
        if (itemsManager.player2MotetPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Renaissance);
        }
        if (itemsManager.player2FuguePrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Baroque);
        }
        if (itemsManager.player2SonataPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Classical);
        }
        if (itemsManager.player2LiedPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Romantic);
        }
        if (itemsManager.player2BranchPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Impressionism);
        }
        if (itemsManager.player2LeitmotivPrefab.activeSelf)
        {
            AdjustInspirationPointsForPeriod(CardManager.Player.two, CardManager.CardPeriod.Modernism);
        }
    }

    /// <summary>
    /// Chooses the player's hand and sheet music in play. If any non-null sheet music in play has
    /// the given period, every non-null Conductor card in that hand loses one inspiration point.
    /// For example, player one has Fugue active and a Baroque sheet music card in play, and holds
    /// two conductor cards at 3 points; both drop to 2. If Sonata is also active and Classical
    /// sheet music is in play, a second call drops them to 1.
    /// </summary>
    private void AdjustInspirationPointsForPeriod(CardManager.Player player, CardManager.CardPeriod period)
    {
        var playerCards = player == CardManager.Player.one ? currentHandPlayer1 : currentHandPlayer2;
        var playerSheetMusic = player == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;

        // Null slots are skipped before the card's manager is looked up, and Any stops at the
        // first matching card. With no matching sheet music, the hand is left as it is.
        if (playerSheetMusic.Any(card => card != null && cardManagers[card].currentPeriod == period))
        {
            foreach (var playerCard in playerCards)
            {
                if (playerCard != null)
                {
                    var cardManager = cardManagers[playerCard];
                    // The check is on the conductor's period value, not its type, so only cards
                    // whose period is Conductor are affected.
                    if (cardManager.currentPeriod == CardManager.CardPeriod.Conductor)
                    {
                        cardManager.inspirationPoints -= 1;
                        cardManager.UpdateInspirationPointsTextColor();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grants protection to the selectedCard field, not to a parameter, so selectedCard must be set
    /// before this call. Ten items are checked in a fixed order and the first match returns. Some
    /// rules test subtype and others test period, so they can overlap, and the order then decides
    /// the level. For example, an Impressionism Woodwind instrument with both Piccolo and Flute
    /// active gets DiscardProtect from Piccolo, which is checked first.
    /// </summary>
    public void AddProtectionIfInstrumentActive()
    {
        if (itemsManager == null)
        {
            Debug.LogError("ItemsManager not found.");
            return;
        }

        if (itemsManager.player1LutePrefab.activeSelf || itemsManager.player2LutePrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Renaissance && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                // Every branch passes the card's own id, true and 2. Only the protection level
                // differs from item to item.
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.FullProtect, 2);
                return;
            }
        }

        // Violin matches any String instrument of any period. It comes before Viola, so a Baroque
        // String instrument with both active gets DiscardProtect rather than DesactiveProtect.
        if (itemsManager.player1ViolinPrefab.activeSelf || itemsManager.player2ViolinPrefab.activeSelf)
        {
            if (selectedCard.currentSubtype == CardManager.CardSubtype.String && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DiscardProtect, 2);
                return;
            }
        }

        if (itemsManager.player1ViolaPrefab.activeSelf || itemsManager.player2ViolaPrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Baroque && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DesactiveProtect, 2);
                return;
            }
        }

        // Piccolo and Glockenspiel both match Impressionism instruments. Piccolo is checked first,
        // so its DiscardProtect wins when both are active.
        if (itemsManager.player1PiccoloPrefab.activeSelf || itemsManager.player2PiccoloPrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Impressionism && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DiscardProtect, 2);
                return;
            }
        }

        // Flute matches any Woodwind instrument regardless of period, and Trumpet below does the
        // same for Brass.
        if (itemsManager.player1FlutePrefab.activeSelf || itemsManager.player2FlutePrefab.activeSelf)
        {
            if (selectedCard.currentSubtype == CardManager.CardSubtype.Woodwind && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DiscardProtect, 2);
                return;
            }
        }

        if (itemsManager.player1ClarinetPrefab.activeSelf || itemsManager.player2ClarinetPrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Classical && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DesactiveProtect, 2);
                return;
            }
        }

        if (itemsManager.player1TrumpetPrefab.activeSelf || itemsManager.player2TrumpetPrefab.activeSelf)
        {
            if (selectedCard.currentSubtype == CardManager.CardSubtype.Brass && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DiscardProtect, 2);
                return;
            }
        }

        if (itemsManager.player1HornPrefab.activeSelf || itemsManager.player2HornPrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Romantic && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DesactiveProtect, 2);
                return;
            }
        }

        // Reached for an Impressionism instrument only when no earlier matching item is active,
        // for example when Piccolo is inactive.
        if(itemsManager.player1GlockenspielPrefab.activeSelf || itemsManager.player2GlockenspielPrefab.activeSelf)
        {
            if(selectedCard.currentPeriod == CardManager.CardPeriod.Impressionism && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.DesactiveProtect, 2);
                return;
            }
        }

        // If no rule matches, the method ends without changing the card's protection.
        if (itemsManager.player1TrianglePrefab.activeSelf || itemsManager.player2TrianglePrefab.activeSelf)
        {
            if (selectedCard.currentPeriod == CardManager.CardPeriod.Modernism && selectedCard.currentType == CardManager.CardType.Instrument)
            {
                selectedCard.activateProtection(selectedCard.cardId, true, CardManager.ProtectionLevel.FullProtect, 2);
                return;
            }
        }
    }
}
