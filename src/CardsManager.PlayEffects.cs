/*
 * Applies the immediate effect of the card held in the shared selectedCard field at the moment it
 * is played. First, each of the player's sheet music cards whose activationMap entry lists the
 * played card's subtype triggers a protection call. Then a chain of independent if blocks, one per
 * distinct cardNameKey literal, changes concert or inspiration points through gameManager, tempo
 * through tempoManager, draws, or activation state. Each block reads the per-player card arrays
 * and gets each card's CardManager from cardManagers. Random picks use UnityEngine.Random when
 * player two is an AI and multiplayerManager.GetRandomValue otherwise, and two blocks briefly
 * repoint selectedCard so MoveCardToDiscard acts on their target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CardsManager : MonoBehaviour
{
    // Select the effect when playing this card
    public void WhenPlayEffect()
    {
        // Si on jour une carte action/instant ou une carte texte
        if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 != 0) || (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 != 0))
        {
            // Only the playing player's own sheet music array is scanned; the cardsInSheetMusic
            // counters above just skip the loop when that player holds none.
            foreach (GameObject card in selectedCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
            {
                if (card != null)
                {
                    CardManager cardManager = cardManagers[card];
                    // A sheet music card counts only if activationMap has an entry for its key and
                    // that entry's Types include the played card's subtype, so a played card
                    // matching two such sheet music cards triggers the protection call twice.
                    if (cardManager != null && activationMap.TryGetValue(cardManager.cardNameKey, out var condition) && selectedCard != null && condition.Types.Contains(selectedCard.currentSubtype))
                    {
                        AddProtectionIfInstrumentActive();
                    }
                }
            }
        }
        // Beethoven
        if (selectedCard.cardNameKey == "001")
        {
            // Get all cards into game with the condition of the card
            int cardsCount = CountCardsByCondition(CardManager.Player.one, CardManager.CardType.Instrument, CardManager.CardSubtype.Choir);
            // Choir instruments are counted on both sides, so with 2 on the player's side and 1 on
            // the opponent's the bonus below grows by 3.
            int cardsCount2 = CountCardsByCondition(CardManager.Player.two, CardManager.CardType.Instrument, CardManager.CardSubtype.Choir);

            //Update card variables
            selectedCard.permanentBonusConcertPoints += cardsCount + cardsCount2;
            // The text colour is refreshed after every bonus change so the shown value follows
            // permanentBonusConcertPoints.
            selectedCard.UpdateConcertPointsTextColor();
        }
        // Mozart
        if (selectedCard.cardNameKey == "002")
        {
            // The second argument is the player number, 1 for Player.one and 2 for Player.two, a
            // mapping used by every gameManager and Draw1Card call in this method.
            gameManager.UpdateInspirationPoints(2, selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
            selectedCard.UpdateInspirationPointsTextColor();
        }
        // Bach
        if (selectedCard.cardNameKey == "003")
        {
            // Get all cards into game with the condition of the card
            if (CountCardsByCondition(selectedCard.currentPlayer, CardManager.CardType.SheetMusic) == 0)
            {
                // The 5 points go only to a player with no sheet music counted in play; the colour
                // refresh below runs in both cases.
                gameManager.UpdateInspirationPoints(5, selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
            }
            selectedCard.UpdateInspirationPointsTextColor();
        }
        // Tchaikovski
        if (selectedCard.cardNameKey == "004")
        {
            // Draw 1 card
            Draw1Card(selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        }
        // Brahms
        if (selectedCard.cardNameKey == "005")
        {
            // Lock tempo
            tempoManager.LockTempo(4, selectedCard.cardId);
        }
        // Lutoslawski
        if (selectedCard.cardNameKey == "027")
        {
            // Make condition if choir card is a card in the game
            int cardsCount = CountCardsByCondition(CardManager.Player.one, CardManager.CardType.Instrument, CardManager.CardSubtype.Choir);
            // Both sides are summed, so one choir card on each side already meets the threshold of
            // 2 below.
            int cardsCount2 = CountCardsByCondition(CardManager.Player.two, CardManager.CardType.Instrument, CardManager.CardSubtype.Choir);

            // The bonus is a flat +1 whatever the count, unlike the per-card bonus of the key 001
            // block.
            if (cardsCount + cardsCount2 >= 2)
            {
                selectedCard.permanentBonusConcertPoints += 1;
                selectedCard.UpdateConcertPointsTextColor();
            }
        }
        // Boulez
        if (selectedCard.cardNameKey == "028")
        {
            // Depends on tempoManager having set its per-turn flag earlier in the same turn, so
            // the order in which this card and a tempo change are played decides the bonus.
            if (tempoManager.tempoChangedThisTurn == true)
            {
                selectedCard.permanentBonusConcertPoints += 1;
                selectedCard.UpdateConcertPointsTextColor();
            }
        }
        // Stockhausen : Get all passive card type into both battlefield + battlefield 2 and get the total who equals to 0
        if (selectedCard.cardNameKey == "029")
        {
            // Uses the running passive-action counters, not a scan of the arrays, so the result is
            // only as current as those counters.
            int cardsCount = cardsInActionPassivePlayer1;
            int cardsCount2 = cardsInActionPassivePlayer2;

            // The +1 is given only when neither player has any passive action card counted.
            if (cardsCount + cardsCount2 == 0)
            {
                selectedCard.permanentBonusConcertPoints += 1;
                selectedCard.UpdateConcertPointsTextColor();
            }
        }

        // Schubert
        if (selectedCard.cardNameKey == "102")
        {
            // The bonus needs the played card itself to be Active, checked before searching for
            // the partner card.
            if (selectedCard.currentInGameState == CardManager.InGameState.Active)
            {
                // Searches the player's own side for an active string instrument with key 118;
                // default leaves the period argument unset.
                if (FindActiveCardByCondition(selectedCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.String, default, "118"))
                {
                    selectedCard.permanentBonusConcertPoints += 5;
                    selectedCard.UpdateConcertPointsTextColor();
                }
            }
        }

        // Hindemith
        if (selectedCard.cardNameKey == "103")
        {
            // Targets come from the opponent's instrument array: Player.one picks player two's
            // cards and the reverse.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
            // Liste des cartes de l'adversaire éligibles à la dé-activation (InGame seulement)
            var opponentInstrumentList = cardInGame
                .Where(card => card != null && cardManagers[card].currentState == CardManager.CardState.InGame)
                .ToList();
            // With no in-game opponent instrument nothing happens and no random value is drawn.
            if (opponentInstrumentList.Count > 0)
            {
                int deactivatedCount = 0;
                // Sélectionner les cartes à dé-activer (déterministe en multi via multiplayerManager)
                List<int> indicesToDeactivate;
                if (gameManager.aiPlayer.player2IsAI)
                {
                    // Sorting the indices by a random key shuffles them, and Take keeps at most
                    // two; with 3 eligible cards two distinct indices come out, with 1 card only
                    // index 0.
                    indicesToDeactivate = Enumerable.Range(0, opponentInstrumentList.Count).OrderBy(x => UnityEngine.Random.Range(0, opponentInstrumentList.Count)).Take(Math.Min(2, opponentInstrumentList.Count)).ToList();
                }
                else
                {
                    // Same shuffle, drawing its keys from multiplayerManager so every client
                    // orders the indices the same way.
                    indicesToDeactivate = Enumerable.Range(0, opponentInstrumentList.Count).OrderBy(x => multiplayerManager.GetRandomValue(0, opponentInstrumentList.Count)).Take(Math.Min(2, opponentInstrumentList.Count)).ToList();
                }
                foreach (int idx in indicesToDeactivate)
                {
                    GameObject cardGameObject = opponentInstrumentList[idx];
                    if (cardGameObject != null)
                    {
                        CardManager card = cardManagers[cardGameObject];
                        // The list above only required InGame, so a picked card that is already
                        // inactive is skipped without another pick, and 0 to 2 cards end up
                        // deactivated.
                        if (card != null && card.currentState == CardManager.CardState.InGame && card.currentInGameState == CardManager.InGameState.Active)
                        {
                            card.DesactivateCard(true);
                            deactivatedCount++;
                        }
                    }
                    // Take already keeps at most two indices, so this break can only fire once two
                    // cards have been deactivated.
                    if (deactivatedCount >= 2)
                        break;
                }
            }
        }

        // Stravinsky
        if (selectedCard.cardNameKey == "104")
        {
            // The played card is stored because selectedCard is repointed to the discard target
            // below.
            CardManager stravinskyCard = selectedCard;
            // Every card in play is filtered to those held in any of the opponent's five arrays,
            // instant actions included, then to those still InGame.
            List<GameObject> allCards = GetAllCardsInGame();
            // Liste des cartes éligibles (dans le jeu)
            var eligibleCards = (selectedCard.currentPlayer == CardManager.Player.one
                ? allCards.Where(card => currentInstrumentInGamePlayer2.Contains(card) ||
                                       currentComposerInGamePlayer2.Contains(card) ||
                                       currentActionPassiveInGamePlayer2.Contains(card) ||
                                       currentActionInstantInGamePlayer2.Contains(card) ||
                                       currentSheetMusicInGamePlayer2.Contains(card))
                : allCards.Where(card => currentInstrumentInGamePlayer1.Contains(card) ||
                                       currentComposerInGamePlayer1.Contains(card) ||
                                       currentActionPassiveInGamePlayer1.Contains(card) ||
                                       currentActionInstantInGamePlayer1.Contains(card) ||
                                       currentSheetMusicInGamePlayer1.Contains(card)))
                .Where(card => card != null && cardManagers[card].currentState == CardManager.CardState.InGame)
                .ToList();
            // An empty list ends the effect without drawing a random value.
            if (eligibleCards.Count > 0)
            {
                // Sélectionner la carte à défausser
                int randomIndex;
                if (gameManager.aiPlayer.player2IsAI)
                {
                    // Random.Range with int bounds excludes the maximum, so the index stays within
                    // 0 to Count - 1.
                    randomIndex = UnityEngine.Random.Range(0, eligibleCards.Count);
                }
                else
                {
                    // The result indexes eligibleCards directly, so GetRandomValue has to return a
                    // value below Count.
                    randomIndex = multiplayerManager.GetRandomValue(0, eligibleCards.Count);
                }
                CardManager randomCard = cardManagers[eligibleCards[randomIndex]];
                if (randomCard != null)
                {
                    // MoveCardToDiscard takes no argument and works on selectedCard, so the target
                    // is put there for the call.
                    selectedCard = randomCard;
                    MoveCardToDiscard();
                    // Restoring the played card keeps the later key checks in this method from
                    // running against the discarded card's key.
                    selectedCard = stravinskyCard;
                }
            }
        }

        // Dvorak
        if (selectedCard.cardNameKey == "122")
        {
            // Named arguments leave subtype and key unset, so any active Baroque sheet music on
            // the player's side qualifies.
            if (FindActiveCardByCondition(selectedCard.currentPlayer, type: CardManager.CardType.SheetMusic, period: CardManager.CardPeriod.Baroque))
            {
                selectedCard.permanentBonusConcertPoints += 1;
                selectedCard.UpdateConcertPointsTextColor();
            }
        }

        // Ill Harmonie
        if (selectedCard.cardNameKey == "127")
        {
            // Each of the player's own string instruments that is InGame and Active gains +1,
            // inactive ones are passed over.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            foreach (GameObject card in cardInGame)
            {
                if (card != null)
                {
                    CardManager cardManager = cardManagers[card];
                    if (cardManager != null && cardManager.currentSubtype == CardManager.CardSubtype.String && cardManager.currentState == CardManager.CardState.InGame && cardManager.currentInGameState == CardManager.InGameState.Active)
                    {
                        cardManager.permanentBonusConcertPoints += 1;
                        cardManager.UpdateConcertPointsTextColor();
                    }
                }
            }
        }

        // Tweet
        if (selectedCard.cardNameKey == "201")
        {
            // The opponent loses 10: Player.one maps to player number 2 and Player.two to 1, the
            // reverse of the usual mapping.
            gameManager.UpdateInspirationPoints(-10, selectedCard.currentPlayer == CardManager.Player.one ? 2 : 1);
            selectedCard.UpdateInspirationPointsTextColor();
        }
        // Critique élogieuse
        if (selectedCard.cardNameKey == "202")
        {
            // Activate all deactivated cards
            foreach (GameObject cardGameObject in selectedCard.currentPlayer == CardManager.Player.one
                ? currentInstrumentInGamePlayer1.Concat(currentSheetMusicInGamePlayer1).Concat(currentComposerInGamePlayer1).Concat(currentActionPassiveInGamePlayer1).ToArray()
                : currentInstrumentInGamePlayer2.Concat(currentSheetMusicInGamePlayer2).Concat(currentComposerInGamePlayer2).Concat(currentActionPassiveInGamePlayer2).ToArray())
            {
                // Vérifie que cardGameObject est non nul et que cardManagers le contient
                if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager cardManager) && cardManager.currentInGameState == CardManager.InGameState.Desactive)
                {
                    // Each Desactive card among the player's instrument, sheet music, composer and
                    // passive arrays is activated and its in-game state refreshed; instant actions
                    // are not included.
                    cardManager.ActivateCard(true, true);
                    cardManager.UpdateCardInGameState();
                }
            }
        }
        // Critique assassine
        if (selectedCard.cardNameKey == "203")
        {
            // Removes 5 concert points from the opponent, again through the reversed player
            // mapping.
            gameManager.UpdateConcertPoints(-5, selectedCard.currentPlayer == CardManager.Player.one ? 2 : 1);
            // Only the played card's text colour is refreshed, although the change lands on the
            // opponent's total.
            selectedCard.UpdateConcertPointsTextColor();
        }
        // Répétition
        if (selectedCard.cardNameKey == "204")
        {
            // Takes the first non-null InGame sheet music card in the player's array order; later
            // ones are ignored.
            var card = (selectedCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
                .Where(cardGameObject => cardGameObject != null)
                .Select(cardGameObject => cardManagers[cardGameObject])
                .FirstOrDefault(card => card != null && card.currentState == CardManager.CardState.InGame);

            if (card != null)
            {
                // The five tempo subtypes map one to one to tempo states; any other subtype maps
                // to the current tempo, so the call below leaves the tempo as it is.
                TempoManager.TempoState tempo = card.currentSubtype switch
                {
                    CardManager.CardSubtype.Adagio => TempoManager.TempoState.Adagio,
                    CardManager.CardSubtype.Andante => TempoManager.TempoState.Andante,
                    CardManager.CardSubtype.Moderato => TempoManager.TempoState.Moderato,
                    CardManager.CardSubtype.Allegro => TempoManager.TempoState.Allegro,
                    CardManager.CardSubtype.Presto => TempoManager.TempoState.Presto,
                    _ => tempoManager.currentTempo
                };

                tempoManager.ChangeState(tempo);
            }
        }
        // Métronome
        if (selectedCard.cardNameKey == "205")
        {
            // For Player.one indexPlayer is 1, which selects currentSheetMusicInGamePlayer2 below;
            // for Player.two it is 0, which selects player one's array, so the opponent's sheet
            // music is targeted.
            int indexPlayer = selectedCard.currentPlayer == CardManager.Player.one ? 1 : 0;

            var card = (indexPlayer == 0 ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
                .Where(cardGameObject => cardGameObject != null)
                .Select(cardGameObject => cardManagers[cardGameObject])
                .FirstOrDefault(card => card != null && card.currentState == CardManager.CardState.InGame);

            if (card != null)
            {
                // Only the first InGame sheet music card found is deactivated, whether or not it
                // was already active.
                card.DesactivateCard(true);
            }
        }
        // Médiatique
        if (selectedCard.cardNameKey == "226")
        {
            // The player's own instrument, sheet music, composer and passive arrays are merged,
            // and only cards present in cardManagers and currently Desactive are kept.
            var cards = (selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1.Concat(currentSheetMusicInGamePlayer1).Concat(currentComposerInGamePlayer1).Concat(currentActionPassiveInGamePlayer1).ToArray() : currentInstrumentInGamePlayer2.Concat(currentSheetMusicInGamePlayer2).Concat(currentComposerInGamePlayer2).Concat(currentActionPassiveInGamePlayer2).ToArray())
                    .Where(cardGameObject => cardGameObject != null && cardManagers.ContainsKey(cardGameObject))
                    .Select(cardGameObject => cardManagers[cardGameObject])
                    .Where(card => card != null && card.currentInGameState == CardManager.InGameState.Desactive)
                .ToList();

            // Nothing is activated when none of the player's cards is deactivated.
            if (cards != null && cards.Count > 0)
            {
                int randomIndex;
                if (gameManager.aiPlayer.player2IsAI)
                {
                    randomIndex = UnityEngine.Random.Range(0, cards.Count);
                }
                else
                {
                    randomIndex = multiplayerManager.GetRandomValue(0, cards.Count);
                }
                CardManager randomCard = cards[randomIndex];
                // Exactly one randomly picked deactivated card is reactivated, then its in-game
                // state is refreshed as in the key 202 block.
                randomCard.ActivateCard(true, true);
                randomCard.UpdateCardInGameState();
            }
        }
        // Paganini
        if (selectedCard.cardNameKey == "301")
        // Get all cards into game with the condition of the card
        {
            // Unlike the key 127 block, this bonus has no Active check, so inactive in-game string
            // instruments gain +1 as well.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    // Add +1 point count in concert if condition are ok
                    if (cardManager.currentSubtype == CardManager.CardSubtype.String && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.permanentBonusConcertPoints += 1;
                        cardManager.UpdateConcertPointsTextColor();
                    }
                }
            }
        }
        // Liszt
        if (selectedCard.cardNameKey == "302")
        // Get all cards into game with the condition of the card
        {
            // Same pass as the key 301 block, applied to the player's keyboard instruments.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    // Add +1 point count in concert if condition are ok
                    if (cardManager.currentSubtype == CardManager.CardSubtype.Keyboard && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.permanentBonusConcertPoints += 1;
                        cardManager.UpdateConcertPointsTextColor();
                    }
                }
            }
        }
        // Wieniawski
        if (selectedCard.cardNameKey == "303")
        // Get all cards into game with the condition of the card
        {
            // Same pass again, for percussion instruments on the player's side.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    // Add +1 point count in concert if condition are ok
                    if (cardManager.currentSubtype == CardManager.CardSubtype.Percussion && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.permanentBonusConcertPoints += 1;
                        cardManager.UpdateConcertPointsTextColor();
                    }
                }
            }
        }
        // Envie de sonner
        if (selectedCard.cardNameKey == "304")
        {
            // Every opponent brass instrument still InGame is deactivated, with no random pick and
            // no limit.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    if (cardManager.currentSubtype == CardManager.CardSubtype.Brass && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.DesactivateCard(true);
                    }
                }
            }
        }
        // Envie de Roucouler
        if (selectedCard.cardNameKey == "305")
        {
            // Every in-game string instrument on the player's own side is activated and refreshed,
            // including those already active.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    if (cardManager.currentSubtype == CardManager.CardSubtype.String && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.ActivateCard(true, true);
                        cardManager.UpdateCardInGameState();
                    }
                }
            }
        }
        // Violation
        if (selectedCard.cardNameKey == "322")
        {
            // Draw 1 card
            Draw1Card(selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        }
        // Salle des fêtes
        if (selectedCard.cardNameKey == "327")
        {
            // Make condition if brass card is a card in the game
            int cardsCount = CountCardsByCondition(selectedCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Brass);
            // One brass instrument on the player's side is enough for the +3 inspiration; more
            // brass cards add nothing.
            if (cardsCount > 0)
            {
                gameManager.UpdateInspirationPoints(3, selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
            }
            // The colour refresh runs even when no points were added.
            selectedCard.UpdateInspirationPointsTextColor();
        }
        // Rhythme endiablé
        if (selectedCard.cardNameKey == "328")
        {
            // Opponent instruments are kept only if InGame and Active, so an already inactive
            // brass card can never be the one picked.
            List<GameObject> eligibleCards = (selectedCard.currentPlayer == CardManager.Player.one
            ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1).Where(card => card != null && cardManagers[card].currentState == CardManager.CardState.InGame && cardManagers[card].currentInGameState == CardManager.InGameState.Active).ToList();

            if (eligibleCards.Count > 0)
            {
                // Filtrer uniquement les cartes de cuivres
                List<GameObject> brassCards = eligibleCards.Where(card => cardManagers[card].currentSubtype == CardManager.CardSubtype.Brass).ToList();

                // Brass is filtered in a second step, so active non-brass cards alone lead to no
                // effect.
                if (brassCards.Count > 0)
                {
                    // Sélectionner une carte aléatoire parmi les brassCards
                    int randomIndex;
                    if (gameManager.aiPlayer.player2IsAI)
                    {
                        randomIndex = UnityEngine.Random.Range(0, brassCards.Count);
                    }
                    else
                    {
                        randomIndex = multiplayerManager.GetRandomValue(0, brassCards.Count);
                    }
                    GameObject randomCard = brassCards[randomIndex];
                    // Exactly one active opponent brass instrument is deactivated per play.
                    cardManagers[randomCard].DesactivateCard(true);
                }
            }
        }
        // Piano Mécanique
        if (selectedCard.cardNameKey == "401")
        {
            // Candidates come from the opponent's instrument, sheet music, composer and passive
            // arrays; keyboard subtypes are excluded and only InGame cards stay.
            var eligibleCards = (selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2.Concat(currentSheetMusicInGamePlayer2).Concat(currentComposerInGamePlayer2).Concat(currentActionPassiveInGamePlayer2).ToArray() : currentInstrumentInGamePlayer1.Concat(currentSheetMusicInGamePlayer1).Concat(currentComposerInGamePlayer1).Concat(currentActionPassiveInGamePlayer1).ToArray())
            .Where(cardGameObject => cardGameObject != null)
            .Select(cardGameObject => cardManagers[cardGameObject])
            .Where(card => card != null && card.currentSubtype != CardManager.CardSubtype.Keyboard && card.currentState == CardManager.CardState.InGame)
            .ToList();

            // Activation state is not filtered, so the random pick can land on a card that is
            // already inactive.
            if (eligibleCards.Count > 0)
            {
                // Sélectionner une carte aléatoire parmi les eligibleCards
                int randomIndex;
                if (gameManager.aiPlayer.player2IsAI)
                {
                    randomIndex = UnityEngine.Random.Range(0, eligibleCards.Count);
                }
                else
                {
                    randomIndex = multiplayerManager.GetRandomValue(0, eligibleCards.Count);
                }
                CardManager randomCard = eligibleCards[randomIndex];
                // Only one card is hit, chosen with the same AI or multiplayer random source as
                // the other blocks.
                randomCard.DesactivateCard(true);
            }
        }

        // Glockenspiel
        if (selectedCard.cardNameKey == "402")
        {
            // Make condition if percussion card is a card in the game
            int cardsCount = CountCardsByCondition(CardManager.Player.one, CardManager.CardType.Instrument, CardManager.CardSubtype.Percussion);
            // Percussion instruments from both sides are summed into the bonus, so 0 on each side
            // leaves it unchanged.
            int cardsCount2 = CountCardsByCondition(CardManager.Player.two, CardManager.CardType.Instrument, CardManager.CardSubtype.Percussion);
            selectedCard.permanentBonusConcertPoints += cardsCount + cardsCount2;
            selectedCard.UpdateConcertPointsTextColor();
        }
        // Gymnopédie
        if (selectedCard.cardNameKey == "403")
        {
            // The tempo is set to Adagio whatever it was before.
            tempoManager.ChangeState(TempoManager.TempoState.Adagio);
        }
        // Pythagore
        if (selectedCard.cardNameKey == "404")
        {
            // Counts the player's own string instruments that are Active, with no InGame check; 2
            // or more give +2, and 5 give the same +2.
            if (((selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2).Where(cardGameObject => cardGameObject != null).Select(cardGameObject => cardManagers[cardGameObject]).Count(card => card != null && card.currentSubtype == CardManager.CardSubtype.String && card.currentInGameState == CardManager.InGameState.Active) >= 2))
            {
                selectedCard.permanentBonusConcertPoints += 2;
                selectedCard.UpdateConcertPointsTextColor();
            }
        }
        // Le piano, cet hondu
        if (selectedCard.cardNameKey == "405")
        {
            // Every opponent keyboard instrument still InGame is deactivated, mirroring the key
            // 304 block for brass.
            GameObject[] cardInGame = selectedCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer2 : currentInstrumentInGamePlayer1;
            foreach (GameObject card in cardInGame)
            {
                if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    if (cardManager.currentSubtype == CardManager.CardSubtype.Keyboard && cardManager.currentState == CardManager.CardState.InGame)
                    {
                        cardManager.DesactivateCard(true);
                    }
                }
            }
        }
        // Offenbach
        if (selectedCard.cardNameKey == "502")
        // Get all cards into game with the condition of the card
        {
            // The type plus named period count Modernism instruments on each side, with no subtype
            // filter.
            int cardsCount = CountCardsByCondition(CardManager.Player.one, CardManager.CardType.Instrument, period: CardManager.CardPeriod.Modernism);
            int cardsCount2 = CountCardsByCondition(CardManager.Player.two, CardManager.CardType.Instrument, period: CardManager.CardPeriod.Modernism);

            // Adds the combined count, so 1 on the player's side and 2 on the opponent's give +3.
            selectedCard.permanentBonusConcertPoints += cardsCount + cardsCount2;
            selectedCard.UpdateConcertPointsTextColor();
        }

        // Copland
        if (selectedCard.cardNameKey == "503")
        // Draw 1 card
        {
            // Draws one card for the playing player, as the 004 and 322 blocks do.
            Draw1Card(selectedCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        }
        // Copland
        if (selectedCard.cardNameKey == "504")
        {
            // The played card is kept so selectedCard can be restored after the discard below.
            CardManager coplandCard = selectedCard;
            List<GameObject> allCards = GetAllCardsInGame();
            // Only the opponent's passive action cards that are InGame and whose subtype is
            // Passive are eligible.
            var eligibleCards = (selectedCard.currentPlayer == CardManager.Player.one ? allCards.Where(card => currentActionPassiveInGamePlayer2.Contains(card)).ToList() : allCards.Where(card => currentActionPassiveInGamePlayer1.Contains(card)).ToList()).Where(card => card != null && cardManagers[card].currentSubtype == CardManager.CardSubtype.Passive && cardManagers[card].currentState == CardManager.CardState.InGame).ToList();

            if (eligibleCards.Count > 0)
            {
                // Sélectionner une carte aléatoire parmi les cartes passives
                int randomIndex;
                if (gameManager.aiPlayer.player2IsAI)
                {
                    randomIndex = UnityEngine.Random.Range(0, eligibleCards.Count);
                }
                else
                {
                    randomIndex = multiplayerManager.GetRandomValue(0, eligibleCards.Count);
                }
                // One eligible card is picked with the shared random rule and discarded.
                CardManager randomCard = cardManagers[eligibleCards[randomIndex]];

                if (randomCard != null)
                {
                    // MoveCardToDiscard acts on selectedCard, so the target is swapped in for the
                    // call.
                    selectedCard = randomCard;
                    MoveCardToDiscard();
                    // The played card is put back before the method returns, so code after this
                    // call sees the card that was played.
                    selectedCard = coplandCard;
                }
            }
        }
    }

}
