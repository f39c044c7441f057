/*
 * Applies the ongoing effect of one passive action card to the board, choosing the effect by the
 * card's name key and doing nothing unless that card is itself active. The effects come in four
 * kinds: concert point or inspiration changes gated to once per round, tempo locks checked again
 * on every call, protection upgrades, and reactivation of disabled cards. The round-gated effects
 * share the class's lastEffectTurnApplied dictionary, keyed by owner, name key and card id.
 * Because of that key, a card's effect fires at most once per round and never in the round the
 * card is first seen. Card data for every board slot is read through cardManagers. Which side's
 * arrays are used depends on comparing the card's owner with player one.
 */
using System.Linq;
using UnityEngine;
using static CardManager;

public partial class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Every branch below is a separate if rather than an else-if, but all the name keys tested are
    /// distinct, so at most one branch runs for a given card per call. Every branch also requires
    /// the passive card to be Active. A deactivated passive card therefore applies nothing here,
    /// not even a tempo unlock.
    /// </summary>
    private void ApplyActionPassiveBonuses(CardManager actionpassiveCard)
    {
        //==================================================================== Paysage
        // 341 a partir de round 2
        if (actionpassiveCard.cardNameKey == "341" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Initialise a round 2 si pas fait
            int currentRound = gameManager.currentRound;
            // The owner is part of the tracking key, so the same card id recorded under a
            // different owner is tracked as a separate entry.
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // The tuple key of owner, literal name key and card id keeps two copies of card 341
            // apart. Each copy has its own round record.
            var key = (cardOwner, "341", cardId);
            // On first sighting the current round is stored instead of applying the bonus. The
            // check below then fails in that same round. Example: a card first seen in round 1
            // gives nothing until a call in round 2.
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // The strict less-than makes this fire at most once per round, because after it runs
            // the stored round equals the current one. If calls skip rounds (stored 2, current 4),
            // the bonus is still applied once, not once per missed round.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // Targets the owner's own instruments. Player one reads the player 1 array, and
                // any other owner reads the player 2 array.
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    // Null slots in the board array are skipped before the lookup, so they never
                    // reach cardManagers.
                    if (cardGameObject == null) continue;
                    // The card component is read from cardManagers by its GameObject. The
                    // condition below also tolerates a null entry.
                    CardManager card = cardManagers[cardGameObject];
                    // Only Brass instruments that are on the board and active receive the bonus.
                    // An inactive Brass is passed over this round and does not catch up later,
                    // because the round is marked as applied anyway.
                    if (card != null && card.currentSubtype == CardManager.CardSubtype.Brass && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // The permanent bonus and the current concert points both rise by one, so
                        // the gain is recorded as a lasting bonus and is also counted in the
                        // current total. The text colour is refreshed right after.
                        card.permanentBonusConcertPoints++;
                        card.concertPoints++;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // Set after the loop, even when no card matched. A board with no Brass in round 2
                // still uses up that round's bonus.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Domaine 4
        // 440 Instrument Impressionism +1                     a la JEU
        if (actionpassiveCard.cardNameKey == "440" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Same once-per-round scheme as 341, tracked under the 440 key so the two cards never
            // share a round record.
            var key = (cardOwner, "440", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 1 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // Recording the round on first sighting puts the first increase in the next round,
                // whatever round number the card was first seen in.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 1
            }
    
            // Example: stored 1, current 2 gives 1 < 2, so the bonus applies. After that the
            // stored value is 2 and further calls in round 2 do nothing.
            if (lastEffectTurnApplied[key] < currentRound) // Round 1 ou tour 3
            {
                // Only the owner's instruments are scanned. The opponent's Impressionism
                // instruments are not touched.
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // The card needs type Instrument and period Impressionism, and must be on the
                    // board and active.
                    if (card != null && card.currentType == CardManager.CardType.Instrument && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Example: two qualifying instruments at 3 concert points each end at 4
                        // each, and each one's permanentBonusConcertPoints also goes up by one.
                        card.permanentBonusConcertPoints++;
                        card.concertPoints++;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // The round is consumed only after the whole array is processed, so every
                // qualifying instrument gets its point in the same call.
                lastEffectTurnApplied[key] = currentRound; // Marquer comme appliqué
            }
        }
    
        // 442 Tempo verrouillé tant qu'une autre carte Impressionism est en jeu
        if (actionpassiveCard.cardNameKey == "442" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // No round gate here: this runs on every call. It scans all ten board arrays of both
            // players, skipping this card's own GameObject, and locks the tempo if any other card
            // has period Impressionism. Otherwise it requests an unlock. Other cards' state and
            // activity are not checked, and the || chain stops at the first array with a match.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentComposerInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentComposerInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentActionPassiveInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentActionPassiveInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentActionInstantInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentActionInstantInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentSheetMusicInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism) ||
                currentSheetMusicInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        //====================================================================  Domaine 3
        // 447 Instrument Impressionism +1 PC, Composer et Feuillet Impressionism +2 PC tant que 447 est en jeu
        if (actionpassiveCard.cardNameKey == "447" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            // The owner picks both which arrays are read and the tracking key below.
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Same key layout as the other round-gated effects, with the literal 447 as the middle
            // part.
            var key = (cardOwner, "447", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting only records the round, so the three bonuses below start from the
                // following round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // A single gate covers all three loops. Instruments, composers and sheet music get
            // their bonuses in the same call, or none of them do.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // Sélectionner les tableaux appropriés
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
                // The composer and sheet music arrays follow the owner just like the instrument
                // array.
                GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
                // Parcourir les instruments en jeu
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // The type != Action test leaves out any Action-type card found in the array.
                    // The card must also have period Impressionism and be on the board and active.
                    if (card != null && card.currentType != CardManager.CardType.Action && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Instruments get +1 to both the permanent bonus and the current concert
                        // points.
                        card.permanentBonusConcertPoints++;
                        card.concertPoints++;
                        card.UpdateConcertPointsTextColor();
                    }
                }
    
                // Parcourir les compositeurs en jeu
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // Same filter as for instruments, applied to the owner's composer array.
                    if (card != null && card.currentType != CardManager.CardType.Action && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Composers get +2 rather than +1. Example: one qualifying instrument, one
                        // composer and one sheet music card give 1 + 2 + 2 = 5 extra concert
                        // points on the owner's side that round.
                        card.permanentBonusConcertPoints += 2;
                        card.concertPoints += 2;
                        card.UpdateConcertPointsTextColor();
                    }
                }
    
                // Parcourir les feuillets de musique en jeu
                foreach (var cardGameObject in sheetMusicInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // Same filter again, now over the owner's sheet music array.
                    if (card != null && card.currentType != CardManager.CardType.Action && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Sheet music also gets +2, the same as composers.
                        card.permanentBonusConcertPoints += 2;
                        card.concertPoints += 2;
                        card.UpdateConcertPointsTextColor();
                    }
                }
    
                // Marked after all three loops, so the round is consumed once for the whole
                // effect.
                lastEffectTurnApplied[key] = currentRound; // Marquer comme appliqué
            }
        }
    
        //==================================================================== Domaine 5
        //540 Compositeur +1 PC
        if (actionpassiveCard.cardNameKey == "540" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under the 540 key with the owner and card id, like the other round-gated
            // effects.
            var key = (cardOwner, "540", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // Recorded on first sighting. The first +1 comes in a later round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Fires on the first call in any round after the stored one, then records that round.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // Sélectionner les tableaux appropriés
                GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
    
                // Parcourir les compositeurs en jeu
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // Any period qualifies. The card only has to be of type Composer, on the board
                    // and active.
                    if (card != null && card.currentType == CardManager.CardType.Composer && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Example: three active composers on the owner's side each gain one point,
                        // for 3 in total that round.
                        card.permanentBonusConcertPoints++;
                        card.concertPoints++;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // Marked even if the owner has no composers, which uses up the round's bonus.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Domaine 0
        //040 Instrument Choir de l’opposant -1 PC
        if (actionpassiveCard.cardNameKey == "040" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // The key uses the owner, not the opponent whose cards are affected, so the record
            // stays with the card that causes the effect.
            var key = (cardOwner, "040", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round. The first penalty falls in the next round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Strict less-than again limits the penalty to once per round.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // The ternary is reversed from the bonus effects: player one's card reads the
                // player 2 array. This effect therefore hits the opponent's instruments.
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // Only the opponent's Choir instruments that are on the board and active lose
                    // a point.
                    if (card != null && card.currentSubtype == CardManager.CardSubtype.Choir && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Both values go down by one. Nothing here stops concert points from going
                        // below zero: a Choir at 0 ends at -1.
                        card.permanentBonusConcertPoints--;
                        card.concertPoints--;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // The round is recorded whether or not any Choir was found.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Domaine 1
        //140 Instrument String de l’opposant -1 PC
        if (actionpassiveCard.cardNameKey == "140" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Same key scheme, under 140.
            var key = (cardOwner, "140", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round without applying the penalty.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // Reversed selection, so the opponent's instruments are targeted.
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // Opponent String instruments that are on the board and active qualify.
                    if (card != null && card.currentSubtype == CardManager.CardSubtype.String && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Each qualifying String loses one permanent and one current point. With
                        // two of them at 2 points, both end at 1.
                        card.permanentBonusConcertPoints--;
                        card.concertPoints--;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // Marked after the loop so every opponent String is hit in the same call.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //====================================================================  Domaine 2
        // 240 Instrument != Classical de l’adversaire -1 PC
        if (actionpassiveCard.cardNameKey == "240" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 240 with the owner and card id.
            var key = (cardOwner, "240", cardId);
    
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // Initial record only, so nothing happens in the first round the card is seen.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // Applies once in each later round that this method is called.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                // Reads the opponent's instrument array.
                GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
                foreach (var cardGameObject in instrumentInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // The card needs type Instrument, and every period except Classical qualifies.
                    // It must also be on the board and active.
                    if (card != null && card.currentType == CardManager.CardType.Instrument && card.currentPeriod != CardManager.CardPeriod.Classical && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Decrements both the permanent bonus and current points. A Classical
                        // instrument keeps its points.
                        card.permanentBonusConcertPoints--;
                        card.concertPoints--;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // Records the round after the loop.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // 247 SheetMusic de l’opposant -1 PC
        if (actionpassiveCard.cardNameKey == "247" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 247 with the owner and card id.
            var key = (cardOwner, "247", cardId);
    
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting only records the round.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // Once-per-round gate, same as the other penalties.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                // Opponent's sheet music array, chosen with the reversed ternary.
                GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer2 : currentSheetMusicInGamePlayer1;
                foreach (var cardGameObject in sheetMusicInGameArray)
                {
                    if (cardGameObject == null) continue;
                    CardManager card = cardManagers[cardGameObject];
                    // The type is checked again even within the sheet music array, so a card of
                    // any other type found there is skipped.
                    if (card != null && card.currentType == CardManager.CardType.SheetMusic && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                    {
                        // Each qualifying opponent sheet loses one permanent and one current
                        // concert point.
                        card.permanentBonusConcertPoints--;
                        card.concertPoints--;
                        card.UpdateConcertPointsTextColor();
                    }
                }
                // Marked as applied for this round.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Inspiration
        if (actionpassiveCard.cardNameKey == "041" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Card 041 has two parts: a once-per-round inspiration gain, and a hand effect that
            // runs on every call.
            var key = (cardOwner, "041", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // Recorded on first sighting, so the inspiration gain starts the next round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Only the inspiration gain is gated. The hand loop below is outside this block.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // UpdateInspirationPoints takes an amount and a player number: 1 for player one, 2
                // for any other owner. Here the owner gains 1.
                gameManager.UpdateInspirationPoints(1, cardOwner == CardManager.Player.one ? 1 : 2);
                // Recorded inside the gate, so the hand loop does not affect the round record.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // Runs on every call while the card is active, including its first round. Only the
            // owner's hand is scanned.
            var handArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentHandPlayer1 : currentHandPlayer2;
            foreach (var cardGameObject in handArray)
            {
                // Null hand slots are skipped before the lookup.
                if (cardGameObject != null)
                {
                    CardManager card = cardManagers[cardGameObject];
                    // Only sheet music cards still in InHand state are flagged. Other card types
                    // in the hand are left alone.
                    if (card != null && card.currentType == CardManager.CardType.SheetMusic && card.currentState == CardManager.CardState.InHand)
                    {
                        // The flag is set on every call. Nothing in this method clears it.
                        card.isFreeInspirationPoints = true;
                        // Refreshes the inspiration text colour so the change to
                        // isFreeInspirationPoints is shown.
                        card.UpdateInspirationPointsTextColor();
                    }
                }
            }
        }
    
        // Card 047: the owner gains 2 inspiration, plus 2 per active Medieval composer they have,
        // once per round with the same round tracking.
        if (actionpassiveCard.cardNameKey == "047" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 047 with the owner and card id.
            var key = (cardOwner, "047", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round. Inspiration starts in the next round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Both the base gain and the per-composer gain sit behind this gate.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // The base gain of 2 goes to the owner before any composer is counted.
                gameManager.UpdateInspirationPoints(2, cardOwner == CardManager.Player.one ? 1 : 2);
                
                // The count is taken inside the gate, so it reflects the composers present when
                // the round's effect fires.
                int medievalComposerCount = 0;
                // Counts from the owner's own composer array.
                var composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Counted by period and Active state only. currentState is not checked
                        // here, unlike in the concert point effects.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Medieval && card.currentInGameState == InGameState.Active)
                        {
                            medievalComposerCount++;
                        }
                    }
                }
                // The guard skips the call when the count is zero. Example: three active Medieval
                // composers give 2, then 2 × 3 = 6, so 8 inspiration that round.
                if (medievalComposerCount > 0)
                {
                    gameManager.UpdateInspirationPoints(2 * medievalComposerCount, cardOwner == CardManager.Player.one ? 1 : 2);
                }
                // Recorded after both inspiration calls.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Domaine Romantic
        if (actionpassiveCard.cardNameKey == "342" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 342 with the owner and card id.
            var key = (cardOwner, "342", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round only.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Gate for the base gain and the per-composer gain.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // The owner gains a base 1 inspiration.
                gameManager.UpdateInspirationPoints(1, cardOwner == CardManager.Player.one ? 1 : 2);
    
                int romanticComposerCount = 0;
                // The owner's composers are the ones counted.
                var composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Romantic composers in Active state count. Their currentState is not
                        // checked.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Romantic && card.currentInGameState == InGameState.Active)
                        {
                            romanticComposerCount++;
                        }
                    }
                }
                // Example: two active Romantic composers give 1 + 2 = 3 inspiration for the round.
                // With none, only the base 1 is given.
                if (romanticComposerCount > 0)
                {
                    // One inspiration per counted composer, in a single call.
                    gameManager.UpdateInspirationPoints(romanticComposerCount, cardOwner == CardManager.Player.one ? 1 : 2);
                }
                // Recorded after both gains.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // Card 441 uses the same scheme as 342, but counts Impressionism composers: 1 base plus 1
        // per active one, once per round.
        if (actionpassiveCard.cardNameKey == "441" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            var key = (cardOwner, "441", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Once-per-round gate for both gains.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // The owner receives the base point.
                gameManager.UpdateInspirationPoints(1, cardOwner == CardManager.Player.one ? 1 : 2);
    
                int impressionismComposerCount = 0;
                var composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Impressionism period and Active state decide the count.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentInGameState == InGameState.Active)
                        {
                            impressionismComposerCount++;
                        }
                    }
                }
                // Example: one active Impressionism composer gives 1 + 1 = 2.
                if (impressionismComposerCount > 0)
                {
                    gameManager.UpdateInspirationPoints(impressionismComposerCount, cardOwner == CardManager.Player.one ? 1 : 2);
                }
                // Records the round after the gains.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        //==================================================================== Domaine Modernism
        // 541 +1 Inspiration, et +1 par Compositeur Modernism en jeu
        if (actionpassiveCard.cardNameKey == "541" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Appliquer le bonus au premier tour de validation (si pas déjà fait)
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 541 with the owner and card id.
            var key = (cardOwner, "541", cardId);
    
            // Initialiser lastEffectTurnApplied si nécessaire (round 2 en phase PLAY)
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round.
                lastEffectTurnApplied[key] = currentRound; // Initialise a round 2
            }
    
            // Gates the base gain and the count-based gain together.
            if (lastEffectTurnApplied[key] < currentRound) // Round 2 ou tour 3
            {
                // Base gain of 1 for the owner.
                gameManager.UpdateInspirationPoints(1, cardOwner == CardManager.Player.one ? 1 : 2);
    
                int modernismComposerCount = 0;
                var composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Modernism composers in Active state are counted from the owner's array.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Modernism && card.currentInGameState == InGameState.Active)
                        {
                            modernismComposerCount++;
                        }
                    }
                }
                // Example: four active Modernism composers give 1 + 4 = 5. The zero case skips the
                // second call.
                if (modernismComposerCount > 0)
                {
                    gameManager.UpdateInspirationPoints(modernismComposerCount, cardOwner == CardManager.Player.one ? 1 : 2);
                }
                // Round recorded as applied.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // 141 L'opposant perd 1 Inspiration, et 1 par Compositeur Baroque qu'il a en jeu
        if (actionpassiveCard.cardNameKey == "141" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // The key uses the owner even though the loss hits the opponent.
            var key = (cardOwner, "141", cardId);
    
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round. The first loss falls in the next round.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // The opponent loses inspiration at most once per round.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                // The opponent is the other of the two players: owner one gives two, any other
                // owner gives one.
                CardManager.Player opponent = cardOwner == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;
                // Inspiration is removed by passing a negative amount. No lower bound is applied
                // in this method.
                gameManager.UpdateInspirationPoints(-1, opponent == CardManager.Player.one ? 1 : 2);
    
                int baroqueComposerCount = 0;
                // The Baroque count comes from the opponent's own composers, not the owner's.
                var composerInGameArray = opponent == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Baroque composers in Active state count. currentState is not checked.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Baroque && card.currentInGameState == InGameState.Active)
                        {
                            baroqueComposerCount++;
                        }
                    }
                }
                if (baroqueComposerCount > 0)
                {
                    // Example: the opponent has two active Baroque composers, so -1 then -2, for
                    // -3 in total that round.
                    gameManager.UpdateInspirationPoints(-1 * baroqueComposerCount, opponent == CardManager.Player.one ? 1 : 2);
                }
                // Recorded after both losses.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // 241 L'opposant perd 1 Inspiration, et 1 par Compositeur Classical qu'il a en jeu
        if (actionpassiveCard.cardNameKey == "241" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 241 with the owner and card id.
            var key = (cardOwner, "241", cardId);
    
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round only.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // Once-per-round gate.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                // Same way of finding the opponent as for 141.
                CardManager.Player opponent = cardOwner == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;
                // Base loss of 1 for the opponent.
                gameManager.UpdateInspirationPoints(-1, opponent == CardManager.Player.one ? 1 : 2);
    
                int classicalComposerCount = 0;
                // Reads the opponent's composer array.
                var composerInGameArray = opponent == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // Classical period and Active state make a composer count.
                        if (card != null && card.currentPeriod == CardManager.CardPeriod.Classical && card.currentInGameState == InGameState.Active)
                        {
                            classicalComposerCount++;
                        }
                    }
                }
                if (classicalComposerCount > 0)
                {
                    // Example: one active Classical composer gives -1 then -1, so -2 in total.
                    gameManager.UpdateInspirationPoints(-1 * classicalComposerCount, opponent == CardManager.Player.one ? 1 : 2);
                }
                // Marks the round as applied.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // 248 L'opposant perd 2 Inspiration, et 1 par Instrument Classical parmi ses compositeurs en jeu
        if (actionpassiveCard.cardNameKey == "248" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            CardManager.Player cardOwner = actionpassiveCard.currentPlayer;
            string cardId = actionpassiveCard.cardId;
            // Tracked under 248 with the owner and card id.
            var key = (cardOwner, "248", cardId);
    
            if (!lastEffectTurnApplied.ContainsKey(key))
            {
                // First sighting records the round only.
                lastEffectTurnApplied[key] = currentRound;
            }
    
            // Once-per-round gate for both losses.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                CardManager.Player opponent = cardOwner == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;
                // The base loss here is 2 rather than 1.
                gameManager.UpdateInspirationPoints(-2, opponent == CardManager.Player.one ? 1 : 2);
    
                int classicalInstrumentCount = 0;
                // The array scanned is the opponent's composer array.
                var composerInGameArray = opponent == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
                foreach (var cardGameObject in composerInGameArray)
                {
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // A card counts if it is in that array, has type Instrument and period
                        // Classical, and is active.
                        if (card != null && card.currentType == CardManager.CardType.Instrument && card.currentPeriod == CardManager.CardPeriod.Classical && card.currentInGameState == InGameState.Active)
                        {
                            classicalInstrumentCount++;
                        }
                    }
                }
                if (classicalInstrumentCount > 0)
                {
                    // Example: one matching card gives -2 then -1, so -3 in total for the round.
                    gameManager.UpdateInspirationPoints(-1 * classicalInstrumentCount, opponent == CardManager.Player.one ? 1 : 2);
                }
                // Records the round after both losses.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    
        // 042 Tempo verrouillé tant qu'un Instrument Choir est en jeu
        if (actionpassiveCard.cardNameKey == "042" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Unlike the period-based locks, this checks only the two instrument arrays. It does
            // not exclude this card and ignores state: any Choir instrument on either side keeps
            // the tempo locked. With none, an unlock is requested. It runs on every call, with no
            // round gate.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Choir) ||
                currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Choir))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 046 Tempo verrouillé tant qu'on a un Feuillet Renaissance en jeu
        if (actionpassiveCard.cardNameKey == "046" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Only the owner's sheet music array is scanned, unlike the two-sided locks.
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
            // A card needs type SheetMusic and period Renaissance. Its state is not checked, and
            // the lock or unlock is decided again on every call.
            if (sheetMusicInGameArray.Any(cardGameObject => cardGameObject != null && cardManagers[cardGameObject].currentType == CardManager.CardType.SheetMusic && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Renaissance))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 142 Tempo verrouillé tant qu'une autre carte Baroque est en jeu
        if (actionpassiveCard.cardNameKey == "142" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The same ten-array scan as 442, with period Baroque. This card's own GameObject is
            // excluded, so a Baroque passive card cannot keep the tempo locked by itself.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentComposerInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentComposerInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentActionPassiveInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentActionPassiveInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentActionInstantInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentActionInstantInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentSheetMusicInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque) ||
                currentSheetMusicInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Baroque))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 242 Tempo verrouillé tant qu'une autre carte Classical est en jeu
        if (actionpassiveCard.cardNameKey == "242" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Ten-array scan for any other card with period Classical on either side. The lock is
            // held while one exists and an unlock is requested otherwise.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentComposerInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentComposerInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentActionPassiveInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentActionPassiveInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentActionInstantInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentActionInstantInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentSheetMusicInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical) ||
                currentSheetMusicInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Classical))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 343 Tempo verrouillé tant qu'une autre carte Romantic est en jeu
        if (actionpassiveCard.cardNameKey == "343" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Ten-array scan for any other Romantic card. It is checked again on every call, so
            // removing the last Romantic card leads to an unlock request on the next call.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentComposerInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentComposerInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentActionPassiveInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentActionPassiveInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentActionInstantInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentActionInstantInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentSheetMusicInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic) ||
                currentSheetMusicInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Romantic))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 542 Tempo verrouillé tant qu'une autre Action passive est en jeu
        if (actionpassiveCard.cardNameKey == "542" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Matches any other card of type Action and subtype Passive in any of the ten arrays
            // of either side. Since this card is excluded, a second passive card on either side is
            // enough to lock the tempo.
            if (currentInstrumentInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentInstrumentInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentComposerInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentComposerInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentActionPassiveInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentActionPassiveInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentActionInstantInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentActionInstantInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentSheetMusicInGamePlayer1.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive) ||
            currentSheetMusicInGamePlayer2.Any(cardGameObject => cardGameObject != null && cardGameObject != actionpassiveCard.gameObject && cardManagers[cardGameObject].currentType == CardManager.CardType.Action && cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Passive))
            {
                // Lock le tempo
                tempoManager.LockTempoIndefinitely(actionpassiveCard.cardId);
            }
            else
            {
                // Unlock le tempo
                tempoManager.UnlockTempoIfNeeded(actionpassiveCard.cardId);
            }
        }
    
        // 547 Compositeurs protégés
        if (actionpassiveCard.cardNameKey == "547" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's composers are the ones protected.
            GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            foreach (var cardGameObject in composerInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // No Active check, so deactivated composers are protected too. The card must be of
                // type Composer and on the board.
                if (card != null && card.currentType == CardManager.CardType.Composer && card.currentState == CardManager.CardState.InGame)
                {
                    // Protection moves up one step: DesactiveProtect becomes FullProtect and None
                    // becomes DiscardProtect. Other levels are left as they are, so repeated calls
                    // do not change a card already at DiscardProtect or FullProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        // The passive card's id, false and 99 are passed to activateProtection,
                        // the same arguments as every other protection call in this method.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        // An unprotected composer gets DiscardProtect.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        //==================================================================== Action
        // 611 Feuillets de musique verrouillés sont déverrouillés
        if (actionpassiveCard.cardNameKey == "611" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's sheet music is reactivated and protected.
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Sheet music needs to be on the board. It may be active or deactivated.
                if (card != null && card.currentType == CardManager.CardType.SheetMusic && card.currentState == CardManager.CardState.InGame)
                {
                    // A Desactive sheet is reactivated first, then its in-game state is refreshed.
                    if (card.currentInGameState == CardManager.InGameState.Desactive)
                    {
                        // The same two true arguments are passed at every ActivateCard call in
                        // this method.
                        card.ActivateCard(true, true);
                        card.UpdateCardInGameState();
                    }
                    // Here DiscardProtect is also raised to FullProtect, so a sheet found at
                    // DiscardProtect on one call is raised to FullProtect on that call.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        // A sheet at DesactiveProtect goes straight to FullProtect.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                    {
                        // A sheet at DiscardProtect also goes to FullProtect.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        // An unprotected sheet gets DiscardProtect.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 043 / 143 / 243 / 344 Instruments du sous-type activés et protégés si un feuillet en jeu les concerne
        if (actionpassiveCard.cardNameKey == "043" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's instruments are the targets. The sheets below decide which of them
            // qualify.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // The outer loop is over the owner's sheet music. Each sheet whose name key has an
            // entry in activationMap supplies a condition.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Sheets with no activationMap entry are ignored.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // Only Choir instruments on the board are candidates. Active state is not
                        // required, since deactivated ones are reactivated below.
                        if (instrumentCard != null && instrumentCard.currentSubtype == CardManager.CardSubtype.Choir && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // Matches if the instrument's period equals the condition's Period, or
                            // the condition's Types contains its subtype, Choir. The loop runs
                            // once per sheet, so one instrument can be handled several times in a
                            // single call.
                            if (instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                            {
                                // A deactivated matching Choir is reactivated, then its state is
                                // refreshed.
                                if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                                {
                                    instrumentCard.ActivateCard(true, true);
                                    instrumentCard.UpdateCardInGameState();
                                }
                                // This ladder differs from 044: DiscardProtect becomes FullProtect
                                // and None becomes DesactiveProtect. A card already at
                                // DesactiveProtect matches neither branch, so a second matching
                                // sheet leaves it unchanged.
                                if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                                {
                                    // A Choir at DiscardProtect is raised to FullProtect.
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                                }
                                else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                                {
                                    // An unprotected Choir gets DesactiveProtect.
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Card 143 works like 043, but the candidates are the owner's String instruments.
        if (actionpassiveCard.cardNameKey == "143" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // Outer loop over the owner's sheets, each supplying a condition through
            // activationMap.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Only sheets with an activationMap entry are used.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // String instruments on the board, active or not, are candidates.
                        if (instrumentCard != null && instrumentCard.currentSubtype == CardManager.CardSubtype.String && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // Period equal to the condition's Period, or the String subtype listed
                            // in its Types.
                            if (instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                            {
                                // A deactivated match is reactivated and its state refreshed.
                                if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                                {
                                    instrumentCard.ActivateCard(true, true);
                                    instrumentCard.UpdateCardInGameState();
                                }
                                // Same ladder as 043: DiscardProtect goes to FullProtect, None
                                // goes to DesactiveProtect.
                                if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                                }
                                else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Card 243 works like 043, for the owner's Woodwind instruments.
        if (actionpassiveCard.cardNameKey == "243" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // Each sheet with an activationMap entry is checked against every Woodwind.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Sheets without a condition are skipped.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // Woodwind instruments on the board are candidates.
                        if (instrumentCard != null && instrumentCard.currentSubtype == CardManager.CardSubtype.Woodwind && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // Matches on the condition's Period or on Woodwind being in its Types.
                            if (instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                            {
                                // A deactivated match is reactivated.
                                if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                                {
                                    instrumentCard.ActivateCard(true, true);
                                    instrumentCard.UpdateCardInGameState();
                                }
                                // DiscardProtect goes to FullProtect, None goes to
                                // DesactiveProtect. Other levels stay.
                                if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                                }
                                else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Card 344 works like 043, for the owner's Brass instruments.
        if (actionpassiveCard.cardNameKey == "344" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // Outer loop over the owner's sheets.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // A sheet needs an activationMap entry to supply a condition.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // Brass instruments on the board are candidates.
                        if (instrumentCard != null && instrumentCard.currentSubtype == CardManager.CardSubtype.Brass && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // Matches on the condition's Period or on Brass being in its Types.
                            if (instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                            {
                                // A deactivated match is reactivated and refreshed.
                                if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                                {
                                    instrumentCard.ActivateCard(true, true);
                                    instrumentCard.UpdateCardInGameState();
                                }
                                // Same ladder: DiscardProtect goes to FullProtect, None goes to
                                // DesactiveProtect.
                                if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                                }
                                else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                                }
                            }
                        }
                    }
                }
            }
        }
    
        // 350 Compositeurs activés et protégés contre discard
        if (actionpassiveCard.cardNameKey == "350" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Every composer on the owner's side is handled, with no sheet condition.
            GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            foreach (var cardGameObject in composerInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Type Composer and on the board. Deactivated composers are included so they can
                // be reactivated.
                if (card != null && card.currentType == CardManager.CardType.Composer && card.currentState == CardManager.CardState.InGame)
                {
                    // A Desactive composer is reactivated before its protection is raised.
                    if (card.currentInGameState == CardManager.InGameState.Desactive)
                    {
                        card.ActivateCard(true, true);
                        card.UpdateCardInGameState();
                    }
                    // Same ladder as the instrument activators: DiscardProtect goes to
                    // FullProtect, None goes to DesactiveProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        // An unprotected composer gets DesactiveProtect.
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                    }
                }
            }
        }
    
        // 443 Instruments/SheetMusic/Composer Impressionism activés et protégés contre discard
        if (actionpassiveCard.cardNameKey == "443" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // All three of the owner's arrays are used: instruments, composers and sheet music.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // The instrument part runs once per sheet with an activationMap entry, but the
            // condition itself is not read. With no such sheet, instruments are skipped, while the
            // composer and sheet loops below still run.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // The condition only decides whether the inner loop runs for this sheet.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // Every owner instrument with period Impressionism on the board qualifies,
                        // whatever its subtype.
                        if (instrumentCard != null && instrumentCard.currentPeriod == CardManager.CardPeriod.Impressionism && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // A deactivated Impressionism instrument is reactivated and refreshed.
                            if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                            {
                                instrumentCard.ActivateCard(true, true);
                                instrumentCard.UpdateCardInGameState();
                            }
                            // DiscardProtect goes to FullProtect, None goes to DesactiveProtect.
                            if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                            {
                                instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                            }
                            else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                            {
                                instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                            }
                        }
                    }
                }
            }
            // Composers are handled regardless of activationMap: any Impressionism composer on the
            // board qualifies.
            foreach (var composerGameObject in composerInGameArray)
            {
                if (composerGameObject == null) continue;
                CardManager composerCard = cardManagers[composerGameObject];
                if (composerCard != null && composerCard.currentPeriod == CardManager.CardPeriod.Impressionism && composerCard.currentState == CardManager.CardState.InGame)
                {
                    // A deactivated Impressionism composer is reactivated first.
                    if (composerCard.currentInGameState == CardManager.InGameState.Desactive)
                    {
                        composerCard.ActivateCard(true, true);
                        composerCard.UpdateCardInGameState();
                    }
                    // Same ladder for composers.
                    if (composerCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                    {
                        composerCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (composerCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        composerCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                    }
                }
            }
            // The sheet array is walked a second time, now for the Impressionism sheets themselves
            // rather than as condition sources.
            foreach (var sheetGameObject in sheetMusicInGameArray)
            {
                if (sheetGameObject == null) continue;
                CardManager sheetCard = cardManagers[sheetGameObject];
                if (sheetCard != null && sheetCard.currentPeriod == CardManager.CardPeriod.Impressionism && sheetCard.currentState == CardManager.CardState.InGame)
                {
                    // A deactivated Impressionism sheet is reactivated.
                    if (sheetCard.currentInGameState == CardManager.InGameState.Desactive)
                    {
                        sheetCard.ActivateCard(true, true);
                        sheetCard.UpdateCardInGameState();
                    }
                    // Same ladder for sheets: DiscardProtect goes to FullProtect, None goes to
                    // DesactiveProtect.
                    if (sheetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                    {
                        sheetCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (sheetCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        sheetCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                    }
                }
            }
        }
    
        // 543 Instruments Percussion activés et protégés si un feuillet en jeu les concerne
        if (actionpassiveCard.cardNameKey == "543" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Card 543 works like 043, for the owner's Percussion instruments.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // Each owner sheet with an activationMap entry is tested against every Percussion
            // instrument.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Sheets with no condition are skipped.
                if (card != null && activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrumentGameObject in instrumentInGameArray)
                    {
                        if (instrumentGameObject == null) continue;
                        CardManager instrumentCard = cardManagers[instrumentGameObject];
                        // Percussion instruments on the board are candidates.
                        if (instrumentCard != null && instrumentCard.currentSubtype == CardManager.CardSubtype.Percussion && instrumentCard.currentState == CardManager.CardState.InGame)
                        {
                            // Matches on the condition's Period or on Percussion being in its
                            // Types.
                            if (instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                            {
                                // A deactivated match is reactivated and refreshed.
                                if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                                {
                                    instrumentCard.ActivateCard(true, true);
                                    instrumentCard.UpdateCardInGameState();
                                }
                                // DiscardProtect goes to FullProtect, None goes to
                                // DesactiveProtect.
                                if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                                }
                                else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                                {
                                    instrumentCard.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DesactiveProtect, 99);
                                }
                            }
                        }
                    }
                }
            }
        }
    
        // 044 Instruments Choir : protection renforcée
        if (actionpassiveCard.cardNameKey == "044" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Protection only, with no reactivation: the owner's Choir instruments.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
    
            foreach (var cardGameObject in instrumentInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Choir instruments on the board, active or not.
                if (card != null && card.currentSubtype == CardManager.CardSubtype.Choir && card.currentState == CardManager.CardState.InGame)
                {
                    // Same ladder as 547: DesactiveProtect becomes FullProtect and None becomes
                    // DiscardProtect. DiscardProtect and FullProtect are left as they are.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 144 Instruments String : protection renforcée
        if (actionpassiveCard.cardNameKey == "144" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's String instruments are protected.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
    
            foreach (var cardGameObject in instrumentInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // String instruments on the board.
                if (card != null && card.currentSubtype == CardManager.CardSubtype.String && card.currentState == CardManager.CardState.InGame)
                {
                    // DesactiveProtect goes to FullProtect, None goes to DiscardProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 244 Instruments Woodwind : protection renforcée
        if (actionpassiveCard.cardNameKey == "244" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's Woodwind instruments are protected.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
    
            foreach (var cardGameObject in instrumentInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Woodwind instruments on the board.
                if (card != null && card.currentSubtype == CardManager.CardSubtype.Woodwind && card.currentState == CardManager.CardState.InGame)
                {
                    // DesactiveProtect goes to FullProtect, None goes to DiscardProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 345 Instruments Brass : protection renforcée
        if (actionpassiveCard.cardNameKey == "345" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's Brass instruments are protected.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
    
            foreach (var cardGameObject in instrumentInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // Brass instruments on the board.
                if (card != null && card.currentSubtype == CardManager.CardSubtype.Brass && card.currentState == CardManager.CardState.InGame)
                {
                    // DesactiveProtect goes to FullProtect, None goes to DiscardProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 444 Instruments/SheetMusic/Composer Impressionism : protection renforcée
        if (actionpassiveCard.cardNameKey == "444" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // Protection for all three of the owner's arrays, filtered by period rather than
            // subtype.
            GameObject[] instrumentInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            GameObject[] composerInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            GameObject[] sheetMusicInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
    
            // Owner instruments with period Impressionism on the board.
            foreach (var cardGameObject in instrumentInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                if (card != null && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame)
                {
                    // DesactiveProtect goes to FullProtect, None goes to DiscardProtect.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
            // Owner composers with period Impressionism get the same ladder.
            foreach (var cardGameObject in composerInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                if (card != null && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame)
                {
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
            // Owner sheets with period Impressionism get the same ladder.
            foreach (var cardGameObject in sheetMusicInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                if (card != null && card.currentPeriod == CardManager.CardPeriod.Impressionism && card.currentState == CardManager.CardState.InGame)
                {
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    
        // 544 Autres Actions passives : protection renforcée
        if (actionpassiveCard.cardNameKey == "544" && actionpassiveCard.currentInGameState == InGameState.Active)
        {
            // The owner's passive action array is the one protected.
            GameObject[] actionPassiveInGameArray = actionpassiveCard.currentPlayer == CardManager.Player.one ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2;
    
            foreach (var cardGameObject in actionPassiveInGameArray)
            {
                if (cardGameObject == null) continue;
                CardManager card = cardManagers[cardGameObject];
                // The card must have subtype Passive and be on the board. It is compared by cardId
                // so this card does not protect itself.
                if (card != null && card.currentSubtype == CardManager.CardSubtype.Passive && card.currentState == CardManager.CardState.InGame && card.cardId != actionpassiveCard.cardId)
                {
                    // DesactiveProtect goes to FullProtect, None goes to DiscardProtect, with this
                    // card's id passed as the source.
                    if (card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (card.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        card.activateProtection(actionpassiveCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
    }
}
