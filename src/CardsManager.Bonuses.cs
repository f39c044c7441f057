/*
 * Recomputes the concert and inspiration points of both players' cards and keeps protection in
 * line with which cards are active. RecalculateBonuses resets each card group to its original
 * values plus any permanent bonus. It then hands each active in-game card to a per-type
 * calculator, which adds composer-pairing, tempo and hard-coded card-key bonuses or grants
 * protection sourced from a composer's cardId. After every group is handled, a sweep removes
 * protection whose source card is no longer active, and the baton inspiration check runs last.
 * Composer key 505 keeps a per-owner, per-card round stamp in lastEffectTurnApplied so its
 * permanent bonus grows at most once per round.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public partial class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Gathers every card object in play for both players from the ten per-type arrays into one
    /// list. Cards in hand are not included, so IsProtectionSourceActive only counts cards on the
    /// table.
    /// </summary>
    private List<GameObject> GetAllCardsInGame()
    {
        List<GameObject> allCards = new List<GameObject>();
        allCards.AddRange(currentInstrumentInGamePlayer1);
        allCards.AddRange(currentInstrumentInGamePlayer2);
        allCards.AddRange(currentComposerInGamePlayer1);
        allCards.AddRange(currentComposerInGamePlayer2);
        allCards.AddRange(currentActionPassiveInGamePlayer1);
        allCards.AddRange(currentActionPassiveInGamePlayer2);
        allCards.AddRange(currentActionInstantInGamePlayer1);
        allCards.AddRange(currentActionInstantInGamePlayer2);
        allCards.AddRange(currentSheetMusicInGamePlayer1);
        allCards.AddRange(currentSheetMusicInGamePlayer2);

        // Array slots can be empty, and dropping the nulls lets callers pass each entry straight
        // to cardManagers lookups.
        return allCards.Where(card => card != null).ToList(); // filter out nulls
    }


    /// <summary>
    /// The attribute adds the method to the component's context menu in the Unity editor. Every
    /// group resets concertPoints to originalConcertPoints plus permanentBonusConcertPoints before
    /// its bonuses are added, so calling this repeatedly never stacks bonuses.
    /// </summary>
    [ContextMenu("Recalculate Bonuses")]
    public void RecalculateBonuses()
    {
        musicManager.AdjustMetronomeVolume();
        // Cards in hand only get the reset, with no bonuses: points go back to original plus
        // permanent bonus, inspiration goes back to its original value, and the free-inspiration
        // flag is cleared.
        foreach (var card in currentHandPlayer1.Concat(currentHandPlayer2))
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                // Example: original 3 with permanent bonus 1 gives 4, whatever the card showed
                // before.
                cardManager.concertPoints = cardManager.originalConcertPoints;
                cardManager.concertPoints += cardManager.permanentBonusConcertPoints;
                cardManager.isFreeInspirationPoints = false;
                cardManager.inspirationPoints = cardManager.originalInspirationPoints;
                cardManager.UpdateConcertPointsTextColor();
                cardManager.UpdateInspirationPointsTextColor();

            }
        }
        // For each sheet music slot, an active sheet music card publishes its cardNameKey as its
        // owner's sheet music key. Otherwise a player whose sheet music counter is zero gets the
        // key "000". UpdateSheetmusic is called on every slot, empty ones included.
        foreach (var card in currentSheetMusicInGamePlayer1.Concat(currentSheetMusicInGamePlayer2))
        {
            // The else branch below also runs for empty slots and for inactive cards, not just for
            // missing sheet music.
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager)
                && cardManager.currentType == CardManager.CardType.SheetMusic && cardManager.currentInGameState == CardManager.InGameState.Active)
            {
                cardManager.concertPoints = cardManager.originalConcertPoints;
                cardManager.concertPoints += cardManager.permanentBonusConcertPoints;
                CalculateAndApplyBonusesSheetMusic(cardManager);
                cardManager.UpdateConcertPointsTextColor();
                if (cardManager.currentPlayer == CardManager.Player.one)
                {
                    // If one player has several active sheet music cards, the last one in array
                    // order sets the key.
                    player1SheetMusicKey = cardManager.cardNameKey;
                }
                if (cardManager.currentPlayer == CardManager.Player.two)
                {
                    player2SheetMusicKey = cardManager.cardNameKey;
                }
                musicManager.UpdateSheetmusic();
            }
            else
            {
                // The key is cleared only when the counter is zero, so an empty slot next to an
                // active card leaves the key in place.
                if (cardsInSheetMusicPlayer1 == 0)
                {
                    player1SheetMusicKey = "000";
                }
                if (cardsInSheetMusicPlayer2 == 0)
                {
                    player2SheetMusicKey = "000";
                }
                musicManager.UpdateSheetmusic();
            }
        }
        foreach (var card in currentInstrumentInGamePlayer1.Concat(currentInstrumentInGamePlayer2))
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                if (cardManager.currentType == CardManager.CardType.Instrument && cardManager.currentInGameState == CardManager.InGameState.Active)
                {
                    // An owner with no sheet music in play loses every protection on active
                    // instruments before their points are rebuilt. Composer 101, handled later in
                    // this pass, can grant protection again.
                    if (cardManager.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 == 0)
                    {
                        cardManager.desactivateAllProtection();
                    }
                    else if (cardManager.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 == 0)
                    {
                        cardManager.desactivateAllProtection();
                    }
                    cardManager.concertPoints = cardManager.originalConcertPoints;
                    cardManager.concertPoints += cardManager.permanentBonusConcertPoints;
                    CalculateAndApplyBonusesInstrument(cardManager);
                    cardManager.UpdateConcertPointsTextColor();
                }
            }
        }
        foreach (var card in currentActionInstantInGamePlayer1.Concat(currentActionInstantInGamePlayer2))
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                // Instant actions are the one group that does not add permanentBonusConcertPoints
                // after the reset.
                if (cardManager.currentType == CardManager.CardType.Action && cardManager.currentSubtype == CardManager.CardSubtype.Instant && cardManager.currentInGameState == CardManager.InGameState.Active)
                {
                    cardManager.concertPoints = cardManager.originalConcertPoints;
                    CalculateAndApplyBonusesActionInstant(cardManager);
                    cardManager.UpdateConcertPointsTextColor();
                }
            }
        }
        foreach (var card in currentActionPassiveInGamePlayer1.Concat(currentActionPassiveInGamePlayer2))
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                // This group checks only the Passive subtype and the active state, not the card
                // type.
                if (cardManager.currentSubtype == CardManager.CardSubtype.Passive && cardManager.currentInGameState == CardManager.InGameState.Active)
                {
                    cardManager.concertPoints = cardManager.originalConcertPoints;
                    cardManager.concertPoints += cardManager.permanentBonusConcertPoints;
                    CalculateAndApplyBonusesActionPassive(cardManager);
                    cardManager.UpdateConcertPointsTextColor();
                }
            }
        }
        // Composers run after the other groups, so protection and activation they grant on
        // instruments and passive actions is not undone by those groups' resets in this pass.
        foreach (var card in currentComposerInGamePlayer1.Concat(currentComposerInGamePlayer2))
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                if (cardManager.currentType == CardManager.CardType.Composer && cardManager.currentInGameState == CardManager.InGameState.Active)
                {
                    cardManager.concertPoints = cardManager.originalConcertPoints;
                    cardManager.concertPoints += cardManager.permanentBonusConcertPoints;
                    CalculateAndApplyBonusesComposer(cardManager);
                    cardManager.UpdateConcertPointsTextColor();
                }
            }
        }
        // Final sweep over each player's in-game cards: any protection entry whose source id no
        // longer matches an active card anywhere in play is removed. Keys are copied with ToList
        // so a removal inside the loop doesn't break the enumeration.
        foreach (int playerNumber in new[] { 1, 2 })
        {
            var activeCards = GetCardsInGame(playerNumber);
            foreach (var card in activeCards)
            {

                // Automatska provjera svih izvora zaštite
                foreach (var sourceId in card.protectionSources.Keys.ToList())
                {
                    if (!IsProtectionSourceActive(sourceId))
                    {
                        card.desactivateProtection(sourceId);
                    }
                }
            }
        }
        // Runs only after all points and protections are settled.
        AddInspirationPointIfBatonActive();
    }

    // Event handler for when tempo changes
    private void HandleTempoChanged(TempoManager.TempoState newTempo)
    {
        // The flag is true only while this recalculation runs, so code that reads it sees the
        // tempo change during this one pass.
        tempoHasChangedSinceLastCheck = true;
        RecalculateBonuses();
        tempoHasChangedSinceLastCheck = false;
    }

    /// <summary>
    /// Returns true when any active in-game card of either player has this cardId. It scans all
    /// cards on every call, and cards in hand never count.
    /// </summary>
    private bool IsProtectionSourceActive(string sourceId)
    {
        var allInGameCards = GetAllCardsInGame();
        foreach (var card in allInGameCards)
        {
            if (cardManagers.TryGetValue(card, out CardManager cm))
            {
                if (cm.cardId == sourceId && cm.currentInGameState == CardManager.InGameState.Active)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // Function to apply bonus for composers
    private void ApplyComposerBonusSheetMusic(CardManager sheetMusicCard)
    {

        // Despite its name, this holds the owner's player number, 1 or 2, as FindCardByIdAndPlayer
        // expects.
        int currentPlayerInstruments = sheetMusicCard.currentPlayer == CardManager.Player.one ? 1 : 2;

        // composerSheetMusicPairs maps a composer id to its sheet music ids. Each active composer
        // of the same owner whose list resolves to this exact card adds 1, so two such composers
        // give +2.
        foreach (var pair in composerSheetMusicPairs)
        {
            string composerId = pair.Key;
            List<string> associatedSheetMusics = pair.Value;

            // Check if the composer card is active
            CardManager composerCard = FindCardByIdAndPlayer(composerId, currentPlayerInstruments);
            if (composerCard != null && composerCard.currentInGameState == CardManager.InGameState.Active)
            {
                // Check each associated SheetMusic to see if the current card matches any
                foreach (var sheetMusicId in associatedSheetMusics)
                {
                    // Comparing the instance, not just the id, gives the bonus only to the card
                    // that the lookup actually resolves.
                    CardManager sheetMusicCardInstance = FindCardByIdAndPlayer(sheetMusicId, currentPlayerInstruments);
                    if (sheetMusicCardInstance != null && sheetMusicCardInstance.currentInGameState == CardManager.InGameState.Active &&
                        sheetMusicCardInstance == sheetMusicCard)
                    {
                        // Apply bonus since the current SheetMusic card matches an associated pair
                        sheetMusicCard.concertPoints += 1;
                    }
                }
            }
        }
    }


    // Function to apply the Tempo bonus for each SheetMusic card
    private void ApplyTempoBonusSheetMusic(CardManager sheetMusicCard)
    {
        // Check if the sheetMusicCard is affected by the current tempo and calculate the bonus points
        int bonusPoints = CalculateTempoBonusPoints(sheetMusicCard.cardNameKey, tempoManager.currentTempo);

        // Apply the bonus points
        sheetMusicCard.concertPoints += bonusPoints;
    }


    /// <summary>
    /// The per-type calculators below share one pattern. A card in the InGame state gets its
    /// bonuses added on top of the caller's reset. Any other state puts points and inspiration back
    /// to their originals.
    /// </summary>
    private void CalculateAndApplyBonusesSheetMusic(CardManager sheetMusicCard)
    {
        // Composer, tempo and special bonuses only add points, so their order doesn't change the
        // total.
        if (sheetMusicCard.currentState == CardManager.CardState.InGame)
        {
            ApplyComposerBonusSheetMusic(sheetMusicCard); // Call to apply The Composer bonuses
            ApplyTempoBonusSheetMusic(sheetMusicCard); // Call to apply The Tempo bonuses
            ApplySpecialsBonusSheetMusic(sheetMusicCard);
        }
        else
        {
            // This overwrites the permanent bonus the caller has just added.
            sheetMusicCard.concertPoints = sheetMusicCard.originalConcertPoints;
            sheetMusicCard.inspirationPoints = sheetMusicCard.originalInspirationPoints;
        }
    }

    /// <summary>
    /// Instruments in play get ApplyInstrumentsBonus; other states fall back to the original points
    /// and inspiration.
    /// </summary>
    private void CalculateAndApplyBonusesInstrument(CardManager instrumentCard)
    {
        if (instrumentCard.currentState == CardManager.CardState.InGame)
        {
            ApplyInstrumentsBonus(instrumentCard);
        }
        else
        {
            instrumentCard.concertPoints = instrumentCard.originalConcertPoints;
            instrumentCard.inspirationPoints = instrumentCard.originalInspirationPoints;
        }
    }

    /// <summary>
    /// Same pattern for instant actions, which have no permanent bonus in the first place.
    /// </summary>
    private void CalculateAndApplyBonusesActionInstant(CardManager actioninstantCard)
    {
        if (actioninstantCard.currentState == CardManager.CardState.InGame)
        {
            ApplyActionInstantBonuses(actioninstantCard);
        }
        else
        {
            actioninstantCard.concertPoints = actioninstantCard.originalConcertPoints;
            actioninstantCard.inspirationPoints = actioninstantCard.originalInspirationPoints;
        }
    }

    /// <summary>
    /// Same pattern for passive actions, which route to ApplyActionPassiveBonuses.
    /// </summary>
    private void CalculateAndApplyBonusesActionPassive(CardManager actionpassiveCard)
    {
        if (actionpassiveCard.currentState == CardManager.CardState.InGame)
        {
            ApplyActionPassiveBonuses(actionpassiveCard);
        }
        else
        {
            actionpassiveCard.concertPoints = actionpassiveCard.originalConcertPoints;
            actionpassiveCard.inspirationPoints = actionpassiveCard.originalInspirationPoints;
        }
    }

    /// <summary>
    /// Same pattern for composers; while in play, ApplyComposerBonuses changes other cards and can
    /// raise this card's permanent bonus.
    /// </summary>
    private void CalculateAndApplyBonusesComposer(CardManager composerCard)
    {
        if (composerCard.currentState == CardManager.CardState.InGame)
        {
            ApplyComposerBonuses(composerCard);
        }
        else
        {
            composerCard.concertPoints = composerCard.originalConcertPoints;
            composerCard.inspirationPoints = composerCard.originalInspirationPoints;
        }
    }

   
    /// <summary>
    /// Runs the activation check for player 1 and then for player 2. Each gets its own sheet music
    /// and instrument arrays but the same activationMap.
    /// </summary>
    public void CheckAndActivateInstruments()
    {
        // Poziv za prvog igrača
        CheckAndActivateForPlayer(currentSheetMusicInGamePlayer1, currentInstrumentInGamePlayer1, activationMap);

        // Poziv za drugog igrača
        CheckAndActivateForPlayer(currentSheetMusicInGamePlayer2, currentInstrumentInGamePlayer2, activationMap);
    }


    // New method to calculate tempo bonus points
    private int CalculateTempoBonusPoints(string cardNameKey, TempoManager.TempoState currentTempo)
    {
        // Check if the card has any tempo bonuses defined
        if (tempoBonusMap.TryGetValue(cardNameKey, out var bonusesByTempo))
        {
            // Check if the current tempo is in the card's bonus map
            if (bonusesByTempo.TryGetValue(currentTempo, out int bonusPoints))
            {
                // tempoBonusMap is keyed first by card name key and then by tempo. Example: an
                // entry mapping the current tempo to 2 returns 2, and a missing key or tempo falls
                // through to 0.
                return bonusPoints;
            }
        }

        // Return 0 if there are no bonuses for this card in the current tempo
        return 0;
    }

    /// <summary>
    /// Bonuses for a few hard-coded sheet music keys, each granted only when
    /// FindActiveCardByCondition finds a card for the same owner that matches the given type,
    /// subtype, period and key.
    /// </summary>
    private void ApplySpecialsBonusSheetMusic(CardManager sheetMusicCard)
    {
        
        if (sheetMusicCard.cardNameKey == "107" && sheetMusicCard.currentInGameState == CardManager.InGameState.Active)
        {
            if (FindActiveCardByCondition(
                sheetMusicCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Keyboard,
                CardManager.CardPeriod.Baroque,
                "117"
            ))
            {
                sheetMusicCard.concertPoints += 1;
            }
        }

        // The two checks are independent, so finding both listed instruments gives +2.
        if (sheetMusicCard.cardNameKey == "213" && sheetMusicCard.currentInGameState == CardManager.InGameState.Active)
        {
            if (FindActiveCardByCondition(
                sheetMusicCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Woodwind,
                CardManager.CardPeriod.Classical,
                "216"
            ))
            {
                sheetMusicCard.concertPoints += 1;
            }

            if (FindActiveCardByCondition(
                sheetMusicCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Woodwind,
                CardManager.CardPeriod.Classical,
                "217"
            ))
            {
                sheetMusicCard.concertPoints += 1;
            }
        }
        // This key pays +2 for a single matching instrument, where the other keys pay +1.
        if (sheetMusicCard.cardNameKey == "311" && sheetMusicCard.currentInGameState == CardManager.InGameState.Active)
        {
            if (FindActiveCardByCondition(
                sheetMusicCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Percussion,
                CardManager.CardPeriod.Romantic,
                "331"
            ))
            {
                sheetMusicCard.concertPoints += 2;
            }
        }
    }

    /// <summary>
    /// Each branch tests a different key, so at most one runs for a given composer. Each branch
    /// acts only on the owner's side, except the Modernism count in key 505.
    /// </summary>
    private void ApplyComposerBonuses(CardManager composerCard)
    {
        if (composerCard.cardNameKey == "101" && composerCard.currentInGameState == CardManager.InGameState.Active)
        {
            GameObject[] targetInstruments = composerCard.currentPlayer == CardManager.Player.one
                ? currentInstrumentInGamePlayer1
                : currentInstrumentInGamePlayer2;

            GameObject[] targetSheetsMusic = composerCard.currentPlayer == CardManager.Player.one
                ? currentSheetMusicInGamePlayer1
                : currentSheetMusicInGamePlayer2;

            // For every sheet music card the owner has, the activationMap entry supplies the
            // period and subtype list that instruments are tested against.
            foreach (var sheetMusicObj in targetSheetsMusic)
            {
                if (sheetMusicObj == null) continue;
                CardManager activeSheetMusic = cardManagers[sheetMusicObj];
                if (activeSheetMusic == null) continue;

                // A sheet music card with no activationMap entry contributes nothing.
                if (!activationMap.TryGetValue(activeSheetMusic.cardNameKey, out ActivationCondition condition))
                    continue;

                foreach (var instrumentObj in targetInstruments)
                {
                    if (instrumentObj == null) continue;

                    if (!cardManagers.TryGetValue(instrumentObj, out CardManager instrumentCard))
                        continue;

                    // Provjera ispunjava li instrument subtype i period
                    if ((instrumentCard.currentPeriod == condition.Period || condition.Types.Contains(instrumentCard.currentSubtype))
                        && instrumentCard.currentSubtype == CardManager.CardSubtype.Keyboard
                        && instrumentCard.currentState == CardManager.CardState.InGame)
                    {
                        // A deactivated qualifying keyboard is turned back on and its in-game
                        // state refreshed.
                        if (instrumentCard.currentInGameState == CardManager.InGameState.Desactive)
                        {
                            instrumentCard.ActivateCard(true, true);
                            instrumentCard.UpdateCardInGameState();
                        }

                        // DesactiveProtect, None and DiscardProtect are all raised to FullProtect
                        // for 99, and FullProtect is left as it is. The source is the composer's
                        // cardId, so the final sweep in RecalculateBonuses removes it once the
                        // composer is no longer active.
                        if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                        {
                            instrumentCard.activateProtection(composerCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                        }
                        else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None || instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                        {
                            instrumentCard.activateProtection(composerCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                        }

                    }
                }
            }
        }
        // Choir instruments in play: DesactiveProtect becomes FullProtect, None becomes
        // DiscardProtect, and every other level is left as it is.
        if (composerCard.cardNameKey == "105" && composerCard.currentInGameState == CardManager.InGameState.Active)
        {
            GameObject[] targetInstruments = composerCard.currentPlayer == CardManager.Player.one
                ? currentInstrumentInGamePlayer1
                : currentInstrumentInGamePlayer2;

            foreach (var instrumentObj in targetInstruments)
            {
                // Dohvati CardManager za instrument
                if (instrumentObj == null) continue;
                if (!cardManagers.TryGetValue(instrumentObj, out CardManager instrumentCard))
                    continue;

                // Primjena efekta
                if (instrumentCard.currentSubtype == CardManager.CardSubtype.Choir && instrumentCard.currentState == CardManager.CardState.InGame)
                {
                    // Post-check status zaštite instrumenta
                    if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                    {
                        instrumentCard.activateProtection(composerCard.cardId, false, CardManager.ProtectionLevel.FullProtect, 99);
                    }
                    else if (instrumentCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        instrumentCard.activateProtection(composerCard.cardId, false, CardManager.ProtectionLevel.DiscardProtect, 99);
                    }
                }
            }
        }
        // Passive actions in play: None gains DesactiveProtect and DiscardProtect is raised to
        // FullProtect, both lasting int.MaxValue; other levels are unchanged.
        if (composerCard.cardNameKey == "501" && composerCard.currentInGameState == CardManager.InGameState.Active)
        {
            GameObject[] targetPassiveActions = composerCard.currentPlayer == CardManager.Player.one
                ? currentActionPassiveInGamePlayer1
                : currentActionPassiveInGamePlayer2;

            foreach (var actionObj in targetPassiveActions)
            {
                if (actionObj == null) continue;

                // Dohvati CardManager za passive action
                if (!cardManagers.TryGetValue(actionObj, out CardManager actionCard))
                    continue;

                // Primjena efekta
                if (actionCard.currentState == CardManager.CardState.InGame)
                {
                    if (actionCard.currentProtectionLevel == CardManager.ProtectionLevel.None)
                    {
                        actionCard.activateProtection(
                            composerCard.cardId,
                            false,
                            CardManager.ProtectionLevel.DesactiveProtect,
                            int.MaxValue // Trajna protekcija
                        );
                    }
                    else if (actionCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                    {
                        actionCard.activateProtection(
                            composerCard.cardId,
                            false,
                            CardManager.ProtectionLevel.FullProtect,
                            int.MaxValue // Trajna protekcija
                        );
                    }
                }
            }
        }
        // Adds one permanent point per active Modernism passive action at most once per round,
        // using a stamp kept per owner and card id.
        if (composerCard.cardNameKey == "505" && composerCard.currentInGameState == CardManager.InGameState.Active)
        {
            int currentRound = gameManager.currentRound;
            var owner = composerCard.currentPlayer;
            string cardId = composerCard.cardId;
            var key = (owner, "505", cardId);

            // On first sight the current round is recorded, so no bonus is applied in the round
            // the composer is first recalculated.
            if (!lastEffectTurnApplied.ContainsKey(key))
                lastEffectTurnApplied[key] = currentRound;

            // Example: stamp 3 and current round 4 applies the bonus once and then stamps 4, so
            // later recalculations in round 4 skip it.
            if (lastEffectTurnApplied[key] < currentRound)
            {
                int activeModernismPassives = 0;
                // Passive actions from both players are counted, not just the owner's.
                var allPassiveActions = currentActionPassiveInGamePlayer1.Concat(currentActionPassiveInGamePlayer2).ToArray();
                
                foreach (var obj in allPassiveActions)
                {
                    if (obj == null) continue;
                    var ac = cardManagers[obj];
                    if (ac == null) continue;

                    if (ac.currentPeriod == CardManager.CardPeriod.Modernism
                        && ac.currentSubtype == CardManager.CardSubtype.Passive
                        && ac.currentInGameState == CardManager.InGameState.Active)
                    {
                        activeModernismPassives++;
                    }
                }

                // Primjena bonusa ako je aktivan barem jedan takav passive
                if (activeModernismPassives > 0)
                {
                    // Example: two qualifying passives give +2 to the permanent bonus.
                    // concertPoints was already set before this call, so the gain appears at the
                    // next recalculation.
                    composerCard.permanentBonusConcertPoints += activeModernismPassives; 
                    composerCard.UpdateConcertPointsTextColor();
                }

                // The stamp is updated even when none were found, so that round's chance is used
                // up.
                lastEffectTurnApplied[key] = currentRound;
            }
        }
    }
}
