/*
 * Adds card-specific bonuses to one instrument card. It reads that card's name key, its owner and
 * what is currently in play, then changes its concert points, deactivates or weakens an opponent's
 * card, boosts one of the owner's cards, or grants inspiration points. Each block needs both a
 * matching name key and an Active card, and every key is a different literal, so at most one block
 * runs per call. The blocks get their data from FindActiveCardByCondition and
 * CountCardsByCondition, from the tempo, game and concert-point managers, and from the per-player
 * instrument arrays with their cardManagers lookup. Three blocks share the lastEffectTurnApplied
 * dictionary so that their effect fires at most once per round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public partial class CardsManager : MonoBehaviour
{

/// <summary>
/// Adds to concertPoints with += and never resets it first, so each call adds on top of the value
/// the card already has. A caller that wants a fresh total must restore the base value before each
/// call, or the same bonus builds up again. Blocks 129, 228 and 230 are the exception: they guard
/// themselves with a per-round tracker. Block 025 is guarded by its appliedBonus flag. Block 129
/// may return early, but since only one key block can match, that return skips no other bonus.
/// </summary>
private void ApplyInstrumentsBonus(CardManager instrumentCard)
{
    // Needs two lookups to succeed: one for key "016" and one for key "017", which is this card's
    // own key. Both search only the owner's instruments. If either fails, the card gets nothing.
    if (instrumentCard.cardNameKey == "017" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        // The two lookups are joined with &&, so the second lookup is not made when the first one
        // fails.
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "016"    
            ) &&
            FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "017"    
            ))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Has the same shape as the 017 block. It needs key "019" and the card's own key "020" among
    // the owner's instruments, and then gives +1.
    if (instrumentCard.cardNameKey == "020" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "019"    
            ) &&
            FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "020"    
            ))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Gives +1 when the owner has any active sheet music whose period is Renaissance. The subtype
    // is not checked. Only the owner's side is searched, not the opponent's.
    if (instrumentCard.cardNameKey == "022" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.SheetMusic,
                period: CardManager.CardPeriod.Renaissance))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Passes this card's own id as excludeCardId, so the card cannot count toward its own
    // condition. The +1 needs another String instrument on the owner's side.
    if (instrumentCard.cardNameKey == "023" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.String,
                excludeCardId: instrumentCard.cardId))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Is the reverse of the 023 check: the lookup is negated. The +1 applies only when no other
    // Keyboard instrument is active for the owner. This card is left out of the search through
    // excludeCardId.
    if (instrumentCard.cardNameKey == "024" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (!FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Keyboard,
                excludeCardId: instrumentCard.cardId))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Acts on two fields, tempoHasChangedSinceLastCheck and the card's appliedBonus flag. While
    // the tempo has not changed and the flag is false, each call adds +1. The first call that sees
    // a tempo change instead sets concertPoints back to originalConcertPoints and sets
    // appliedBonus. After that, neither branch matches again, so from then on this block leaves
    // the card alone.
    if (instrumentCard.cardNameKey == "025" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (!tempoHasChangedSinceLastCheck && !instrumentCard.appliedBonus)
        {
            instrumentCard.concertPoints += 1;
        }
        else if (tempoHasChangedSinceLastCheck && !instrumentCard.appliedBonus)
        {
            // Assigns the value rather than adding to it. Any points this card had gathered from
            // earlier calls are lost at this moment, not only the +1 from this block.
            instrumentCard.concertPoints = instrumentCard.originalConcertPoints;
            instrumentCard.appliedBonus = true;
        }
    }
    
    // Needs exactly one active Brass instrument for the owner, as counted with flags (true,
    // false). Two or more Brass cards make the count miss the == 1 test, so the bonus is lost. A
    // count of zero loses it too.
    if (instrumentCard.cardNameKey == "026" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Brass,
                null,
                null,
                null,
                true,
                false) == 1)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Has no excludeCardId, so this card itself is part of the Brass search. The +1 applies only
    // when the owner has no active Brass at all.
    if (instrumentCard.cardNameKey == "030" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (!FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Brass))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Uses the same rule as block 024, with no other active Keyboard for the owner, but pays +2
    // instead of +1.
    if (instrumentCard.cardNameKey == "116" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (!FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Keyboard,
                excludeCardId: instrumentCard.cardId))
        {
            instrumentCard.concertPoints += 2;
        }
    }
    
    // Adds the two counts without any threshold. For example, 3 opponent instruments and 2 of the
    // owner's Woodwinds give +5, and both counts at zero give +0. Both calls use flags (false,
    // true). Every other CountCardsByCondition call in this method uses (true, false).
    if (instrumentCard.cardNameKey == "117" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        // The first count is the opponent's instruments and the second is this card's owner's
        // Woodwind instruments; the total is the sum of the two counts.
        int opponentInstruments = CountCardsByCondition(
            instrumentCard.currentPlayer == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one,
            CardManager.CardType.Instrument,
            null,
            null,
            null,
            null,
            false,
            true    
        );

        int ownWoodwind = CountCardsByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            CardManager.CardSubtype.Woodwind,
            null,
            null,
            null,
            false,
            true   
        );

        instrumentCard.concertPoints += opponentInstruments + ownWoodwind;
    }

    // Passes the card's own key "118" in the fifth argument slot of the String count. It needs a
    // count of 4 or more, and then pays +4. For example, a count of 3 gives nothing, and a count
    // of 4 or 5 gives exactly +4, since the bonus does not grow past the threshold.
    if (instrumentCard.cardNameKey == "118" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.String,
                null,
                "118",
                null,
                true,
                false) >= 4)
        {
            instrumentCard.concertPoints += 4;
        }
    }

    // Follows the 118 pattern with a threshold of 2. It passes "119" in the fifth slot, and a
    // String count of 2 or more gives +2.
    if (instrumentCard.cardNameKey == "119" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.String,
                null,
                "119",
                null,
                true,
                false) >= 2)
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Is the same as 119, but with "120" in the fifth slot. A count of 2 or more gives +2.
    if (instrumentCard.cardNameKey == "120" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.String,
                null,
                "120",
                null,
                true,
                false) >= 2)
        {
            instrumentCard.concertPoints += 2;
        }
    }
    
    // Is the same as 119, but with "121" in the fifth slot. A count of 2 or more gives +2. Key 121
    // is also the card that block 324 looks for.
    if (instrumentCard.cardNameKey == "121" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.String,
                null,
                "121",
                null,
                true,
                false) >= 2)
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Works like block 026, but for Woodwind. An owner Woodwind count of exactly 1 gives +1, and
    // any other count gives nothing.
    if (instrumentCard.cardNameKey == "123" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Woodwind,
                null,
                null,
                null,
                true,
                false) == 1)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Looks among the owner's Composer cards, not instruments, for key "103". If it finds one, the
    // card gets +3.
    if (instrumentCard.cardNameKey == "124" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Composer,
                null,
                null,
                requiredCardNameKey: "103"))
        {
            instrumentCard.concertPoints += 3;
        }
    }

    // Treats a tempo of None the same as Andante, so the +1 also applies before any tempo has been
    // set. Block 229 differs here: it accepts Andante only.
    if (instrumentCard.cardNameKey == "125" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (tempoManager.currentTempo == TempoManager.TempoState.Andante || tempoManager.currentTempo == TempoManager.TempoState.None)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Deactivates one active opponent instrument, at most once per round. The tracking key is
    // (owner, "129", cardId), so two copies of the card keep separate rounds. The first time a
    // copy is seen, only its current round is recorded. Nothing fires until
    // gameManager.currentRound has moved past that value.
    if (instrumentCard.cardNameKey == "129" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        // Guards against reentry. While the flag is set, a nested call that reaches this block
        // returns at once. This means a deactivation that leads back into this method cannot start
        // a second removal in the same pass. The flag is cleared again at the end of the block.
        if (isEffectApplying129) return;
        isEffectApplying129 = true;

        int currentRound = gameManager.currentRound;

        var effectTracker = (instrumentCard.currentPlayer, "129", instrumentCard.cardId);

        // Seeds the tracker with the current round on first sight. Because of this, the < test
        // below fails in the round the card is first processed. For example, a card first seen in
        // round 2 first acts in round 3.
        if (!lastEffectTurnApplied.ContainsKey(effectTracker))
        {
            lastEffectTurnApplied[effectTracker] = currentRound;
        }

        if (lastEffectTurnApplied[effectTracker] < currentRound)
        {
            // Takes the opponent's side: owner one reads player 2's instrument array, and any
            // other owner reads player 1's.
            GameObject[] opponentInstruments = instrumentCard.currentPlayer == CardManager.Player.one
                ? currentInstrumentInGamePlayer2
                : currentInstrumentInGamePlayer1;

            bool effectApplied = false;
            List<int> listInstruments;
            
            // Builds a shuffled list of indices by sorting 0..n-1 on a random key. OrderBy is
            // stable, so indices with the same key keep their original order. For example, with 3
            // slots and keys 2, 0, 2, the order becomes 1, 0, 2. UnityEngine.Random.Range(int,
            // int) excludes its upper bound. The multiplayer branch draws its keys from
            // multiplayerManager.GetRandomValue instead.
            if (gameManager.aiPlayer.player2IsAI == true)
            {
                listInstruments = Enumerable.Range(0, opponentInstruments.Length)
                    .OrderBy(x => UnityEngine.Random.Range(0, opponentInstruments.Length))
                    .ToList();
            }
            else
            {
                listInstruments = Enumerable.Range(0, opponentInstruments.Length)
                    .OrderBy(x => multiplayerManager.GetRandomValue(0, opponentInstruments.Length))
                    .ToList();
            }
            // Walks the shuffled indices and skips empty slots. It deactivates the first card that
            // is an Instrument, InGame and Active, then stops after one deactivation.
            foreach (int randomIndex in listInstruments)
            {
                GameObject card = opponentInstruments[randomIndex];

                if (card != null)
                {
                    // Reads cardManagers with the indexer, without a ContainsKey test. The 230 and
                    // 323 blocks do add that test before indexing.
                    CardManager cardManager = cardManagers[card];
                    if (cardManager != null && 
                        cardManager.currentType == CardManager.CardType.Instrument &&
                        cardManager.currentState == CardManager.CardState.InGame &&
                        cardManager.currentInGameState == CardManager.InGameState.Active)
                    {
                        cardManager.DesactivateCard(true);
                        effectApplied = true;
                        break;
                    }
                }
            }

            // Runs only when the shuffled pass deactivated nothing. It scans the same array in
            // plain index order with the same filter.
            if (!effectApplied)
            {
                foreach (GameObject card in opponentInstruments)
                {
                    if (card != null && !effectApplied)
                    {
                        CardManager cardManager = cardManagers[card];
                        if (cardManager != null && 
                            cardManager.currentType == CardManager.CardType.Instrument &&
                            cardManager.currentState == CardManager.CardState.InGame &&
                            cardManager.currentInGameState == CardManager.InGameState.Active)
                        {
                            cardManager.DesactivateCard(true);
                            effectApplied = true;
                            break;
                        }
                    }
                }
            }

            // Records the round even when no card was eligible, so an empty opponent side still
            // uses up this round's chance.
            lastEffectTurnApplied[effectTracker] = currentRound;
        }

        isEffectApplying129 = false;
    }
    
    // Needs the other three keys of the 216–219 set, "217", "218" and "219", among the owner's
    // active instruments. If all are there, it gives +1. The nested ifs stop at the first lookup
    // that fails.
    if (instrumentCard.cardNameKey == "216" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "217"))    
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "218"))    
            {
                if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "219"))    
                {
                    instrumentCard.concertPoints += 1;
                }
            }
        }
    }

    // Is the same set check seen from key 217. It needs "216", "218" and "219", and then gives +1.
    // So when all four cards are active, each one gets +1.
    if (instrumentCard.cardNameKey == "217" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "216"))    
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "218"))    
            {
                if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "219"))    
                {
                    instrumentCard.concertPoints += 1;
                }
            }
        }
    }

    // Is the set check for key 218. It needs "216", "217" and "219", and then gives +1.
    if (instrumentCard.cardNameKey == "218" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "216"))    
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "217"))    
            {
                if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "219"))    
                {
                    instrumentCard.concertPoints += 1;
                }
            }
        }
    }

    // Is the set check for key 219. It needs "216", "217" and "218", and then gives +1.
    if (instrumentCard.cardNameKey == "219" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "216"))    
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "217"))    
            {
                if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                requiredCardNameKey: "218"))    
                {
                    instrumentCard.concertPoints += 1;
                }
            }
        }
    }

    // Pays +8 only when the owner's count of all active instruments, with no subtype filter, is
    // exactly 1. Any second active instrument, whatever its kind, cancels the bonus.
    if (instrumentCard.cardNameKey == "220" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,
                null,
                null,
                true,
                false) == 1)
        {
            instrumentCard.concertPoints += 8;
        }
    }

    // Checks both players, joined with ||, for an active Composer of the Classical period. It
    // gives +2 once, no matter how many such Composers are in play.
    if (instrumentCard.cardNameKey == "222" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Classical)
            
            || 
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Classical))
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Checks both players for a Composer with key "201". A match on either side gives +1. Player
    // two is not searched if player one already matched.
    if (instrumentCard.cardNameKey == "223" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                null,
                requiredCardNameKey: "201")
            
            || 
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                null,                   
                requiredCardNameKey: "201"))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Grants 5 inspiration points to this card's owner. This happens when the tempo changed this
    // turn and the game is currently in the opponent's phase. Unlike block 228, no round tracker
    // guards this grant.
    if (instrumentCard.cardNameKey == "224" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        var currentPlayer = instrumentCard.currentPlayer;
        // Casts through int. Underlying value 0 maps to 1, and every other value maps to 0.
        var oppositePlayer = (CardManager.Player)((int)currentPlayer == 0 ? 1 : 0);

        if (tempoManager.tempoChangedThisTurn)
        {
            if ((gameManager.currentState == GameManager.GameState.Player1GamePhase && oppositePlayer == CardManager.Player.one) 
                || (gameManager.currentState == GameManager.GameState.Player2GamePhase && oppositePlayer == CardManager.Player.two))
            {
                // Turns the owner into the 1-or-2 number that UpdateInspirationPoints takes. Owner
                // one maps to 1, and anything else maps to 2.
                var playerNumber = currentPlayer == CardManager.Player.one ? 1 : 2;
                gameManager.UpdateInspirationPoints(5, playerNumber);
            }
        }
    }

    // Adds the opponent's count of active Woodwind instruments as points. For example, 2 opposing
    // Woodwinds give +2, and none gives +0.
    if (instrumentCard.cardNameKey == "225" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        CardManager.Player otherPlayer = instrumentCard.currentPlayer == CardManager.Player.one 
            ? CardManager.Player.two 
            : CardManager.Player.one;
        int points = CountCardsByCondition(
            otherPlayer,
            CardManager.CardType.Instrument,
            CardManager.CardSubtype.Woodwind,
            null,
            null,
            null,
            true,
            false
        );
        instrumentCard.concertPoints += points;
    }

    // Counts active Brass instruments on both sides and adds the sum. This card's id goes in the
    // sixth argument slot of each count. For example, 1 Brass for player one and 2 for player two
    // give +3.
    if (instrumentCard.cardNameKey == "227" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        int brassForPlayer1 = 
            CountCardsByCondition(
                CardManager.Player.one,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Brass,
                null,
                null,
                instrumentCard.cardId,
                true,
                false
            );
        
        int brassForPlayer2 = 
            CountCardsByCondition(
                CardManager.Player.two,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Brass,
                null,
                null,
                instrumentCard.cardId,
                true,
                false
            );
    
        instrumentCard.concertPoints += brassForPlayer1 + brassForPlayer2;
    }

    // Grants 2 inspiration points to the owner once per round. It fires only when neither side has
    // an active Percussion instrument, counted with this card's id in the sixth slot. It uses the
    // same (owner, key, cardId) round tracker as block 129, so the first round the card is seen
    // only seeds the tracker.
    if (instrumentCard.cardNameKey == "228" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        int currentRound = this.gameManager.currentRound;

        var effectTracker = (instrumentCard.currentPlayer, "228", instrumentCard.cardId);

        if (!lastEffectTurnApplied.ContainsKey(effectTracker))
        {
            lastEffectTurnApplied[effectTracker] = currentRound;
        }

        // Requires the sum of both sides' Percussion counts to be exactly 0. A single Percussion
        // card on either side blocks the grant for this round.
        if (lastEffectTurnApplied[effectTracker] < currentRound)
        {
            if (
                CountCardsByCondition(
                    CardManager.Player.one,
                    CardManager.CardType.Instrument,
                    CardManager.CardSubtype.Percussion,
                    null,
                    null,
                    instrumentCard.cardId,
                    true,
                    false
                )
                +
                CountCardsByCondition(
                    CardManager.Player.two,
                    CardManager.CardType.Instrument,
                    CardManager.CardSubtype.Percussion,
                    null,
                    null,
                    instrumentCard.cardId,
                    true,
                    false
                )
                == 0
            )
            {
                this.gameManager.UpdateInspirationPoints(2, instrumentCard.currentPlayer == CardManager.Player.one ? 1 : 2);
            }
            // Stores the round whether or not the grant was paid, so the block checks only once
            // per round.
            lastEffectTurnApplied[effectTracker] = currentRound;
        }
    }

    if (instrumentCard.cardNameKey == "229" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (tempoManager.currentTempo == TempoManager.TempoState.Andante)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Once per round, picks one active String instrument from the opponent at random. It lowers
    // that card by 1 point, both in permanentBonusConcertPoints and in concertPoints, and then
    // refreshes the card's text colour. It uses the same round tracker pattern as blocks 129 and
    // 228.
    if (instrumentCard.cardNameKey == "230" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        int currentRound = this.gameManager.currentRound;

        var effectTracker = (instrumentCard.currentPlayer, "230", instrumentCard.cardId);

        if (!lastEffectTurnApplied.ContainsKey(effectTracker))
        {
            lastEffectTurnApplied[effectTracker] = currentRound;
        }

        if (lastEffectTurnApplied[effectTracker] < currentRound)
        {
            // Filters the opponent's array down to slots that are not null, are present in
            // cardManagers, have the String subtype and are InGame and Active. Every card in the
            // list is therefore safe to index in cardManagers below.
            var opponentStringInstruments = (instrumentCard.currentPlayer == CardManager.Player.one
                ? currentInstrumentInGamePlayer2
                : currentInstrumentInGamePlayer1)
                    .Where(cardGameObject =>
                        cardGameObject != null &&
                        cardManagers.ContainsKey(cardGameObject) &&
                        cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.String &&
                        cardManagers[cardGameObject].currentState == CardManager.CardState.InGame &&
                        cardManagers[cardGameObject].currentInGameState == CardManager.InGameState.Active
                    )
                    .ToList();

            // Skips the draw when the list is empty. The round is still recorded below, so that
            // round's effect is used up.
            if (opponentStringInstruments.Count > 0)
            {
                int randomStringIndex;

                if (gameManager.aiPlayer.player2IsAI == true)
                {
                    randomStringIndex = UnityEngine.Random.Range(0, opponentStringInstruments.Count);
                }
                else
                {
                    randomStringIndex = multiplayerManager.GetRandomValue(0, opponentStringInstruments.Count);
                }

                GameObject targetStringCard = opponentStringInstruments[randomStringIndex];
                CardManager stringCardManager = cardManagers[targetStringCard];
                // Lowers the permanent field and the current value together. The drop then shows
                // at once and is also kept in the permanent bonus.
                stringCardManager.permanentBonusConcertPoints -= 1;
                stringCardManager.concertPoints -= 1;
                stringCardManager.UpdateConcertPointsTextColor();
            }
            lastEffectTurnApplied[effectTracker] = currentRound;
        }
    }

    // Gives +3 when either player has the Composer "302" in play. On top of that, the owner's
    // sheet music "308", or failing that "309", adds +2 more. Because the second check is else-if,
    // having both sheet cards still adds only +2. The most this block can give is +5.
    if (instrumentCard.cardNameKey == "316" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                null,
                requiredCardNameKey: "302")

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                null,                   
                requiredCardNameKey: "302"))
        {
            instrumentCard.concertPoints += 3;

            if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.SheetMusic,
                    null,
                    null,                    
                    requiredCardNameKey: "308"))
            {
                instrumentCard.concertPoints += 2;
            }
            else if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.SheetMusic,
                    null,
                    null,                    
                    requiredCardNameKey: "309"))
            {
                instrumentCard.concertPoints += 2;
            }
        }
    }

    // Pays +4 only when all four keys "317", "318", "319" and "320" are among the owner's active
    // instruments. Block 325 checks the same set but pays +3.
    if (instrumentCard.cardNameKey == "321" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            null,
            null,                    
            requiredCardNameKey: "317"))
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,                    
                requiredCardNameKey: "318"))
            {
                if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.Instrument,
                    null,
                    null,                    
                    requiredCardNameKey: "319"))
                {
                    if (FindActiveCardByCondition(
                        instrumentCard.currentPlayer,
                        CardManager.CardType.Instrument,
                        null,
                        null,                    
                        requiredCardNameKey: "320"))
                    {
                        instrumentCard.concertPoints += 4;
                    }
                }
            }
        }
    }

    // Boosts one of the owner's active Brass or Percussion instruments, chosen at random, by +2.
    // The filter does not exclude this card. If its subtype matches, the card itself can be the
    // one chosen. No round tracker guards this block, so each call adds +2 again.
    if (instrumentCard.cardNameKey == "323" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        var gameObjects = (instrumentCard.currentPlayer == CardManager.Player.one
            ? currentInstrumentInGamePlayer1
            : currentInstrumentInGamePlayer2)
            .Where(cardGameObject =>
                cardGameObject != null &&
                cardManagers.ContainsKey(cardGameObject) &&
                
                (cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Brass ||
                cardManagers[cardGameObject].currentSubtype == CardManager.CardSubtype.Percussion) &&
                
                cardManagers[cardGameObject].currentState == CardManager.CardState.InGame &&
                cardManagers[cardGameObject].currentInGameState == CardManager.InGameState.Active
            )
            .ToList();

        if (gameObjects.Count > 0)
        {
            // The variable name says Brass, but the list also holds Percussion cards. The index
            // can point to either.
            int randomBrass;
            if (gameManager.aiPlayer.player2IsAI == true)
            {
                randomBrass = UnityEngine.Random.Range(0, gameObjects.Count);
            }
            else
            {
                randomBrass = multiplayerManager.GetRandomValue(0, gameObjects.Count);
            }
            
            GameObject targetBrass = gameObjects[randomBrass];
            cardManagers[targetBrass].concertPoints += 2;
        }
    }

    // Needs the instrument "121" on the owner's side before anything is paid. If it is there, the
    // card gets +1, and one more +1 if the owner also has Romantic-period sheet music. The most it
    // can give is +2.
    if (instrumentCard.cardNameKey == "324" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            null,
            null,                    
            requiredCardNameKey: "121"))
        {
            instrumentCard.concertPoints += 1;
            if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.SheetMusic,
                    null,
                    CardManager.CardPeriod.Romantic))
            {
                instrumentCard.concertPoints += 1;
            }
        }
    }

    // Uses the same four-card check as block 321, needing "317", "318", "319" and "320" all active
    // for the owner. It pays +3 instead of +4.
    if (instrumentCard.cardNameKey == "325" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            null,
            null,                    
            requiredCardNameKey: "317"))
        {
            if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                null,
                null,                    
                requiredCardNameKey: "318"))
            {
                if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.Instrument,
                    null,
                    null,                    
                    requiredCardNameKey: "319"))
                {
                    if (FindActiveCardByCondition(
                        instrumentCard.currentPlayer,
                        CardManager.CardType.Instrument,
                        null,
                        null,                    
                        requiredCardNameKey: "320"))
                    {
                        instrumentCard.concertPoints += 3;
                    }
                }
            }
        }
    }

    // Gives +1 when the owner has at least one active Woodwind. This card's id goes in the sixth
    // slot of the count.
    if (instrumentCard.cardNameKey == "329" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Woodwind,
                null,
                null,
                instrumentCard.cardId,
                true,
                false) > 0)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Has the same shape as block 316. The Composer "304" on either side gives +2. The owner's
    // sheet music "312", or else "313", adds +2 more, for a maximum of +4.
    if (instrumentCard.cardNameKey == "330" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                null,
                requiredCardNameKey: "304")

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                null,                   
                requiredCardNameKey: "304"))
        {
            instrumentCard.concertPoints += 2;
            if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.SheetMusic,
                    null,
                    null,                    
                    requiredCardNameKey: "312"))
            {
                instrumentCard.concertPoints += 2;
            }
            else if (FindActiveCardByCondition(
                    instrumentCard.currentPlayer,
                    CardManager.CardType.SheetMusic,
                    null,
                    null,                    
                    requiredCardNameKey: "313"))
            {
                instrumentCard.concertPoints += 2;
            }
        }
    }

    // Has three independent checks, each worth +5. They are sheet music "311" on either side, a
    // Presto tempo, and the Composer "303" on either side. All three together give +15.
    if (instrumentCard.cardNameKey == "331" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.SheetMusic,
                null,
                null,
                requiredCardNameKey: "311")

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.SheetMusic,
                null,
                null,                   
                requiredCardNameKey: "311"))
        {
            instrumentCard.concertPoints += 5;
        }

        if (tempoManager.currentTempo == TempoManager.TempoState.Presto)
        {
            instrumentCard.concertPoints += 5;
        }

        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                null,
                requiredCardNameKey: "303")

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                null,                   
                requiredCardNameKey: "303"))
        {
            instrumentCard.concertPoints += 5;
        }
    }

    // Gives +1 when the owner has an active sheet music card of the Impressionism period.
    if (instrumentCard.cardNameKey == "419" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.SheetMusic,
                null,
                CardManager.CardPeriod.Impressionism))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Gives +1 when either player has the sheet music card "408" active.
    if (instrumentCard.cardNameKey == "420" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.SheetMusic,
                null,
                null,
                requiredCardNameKey: "408")

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.SheetMusic,
                null,
                null,                   
                requiredCardNameKey: "408"))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Uses the same Impressionism sheet-music condition as block 419, but pays +2.
    if (instrumentCard.cardNameKey == "421" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.SheetMusic,
                null,
                CardManager.CardPeriod.Impressionism))
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Gives +1 if either side has an active Percussion instrument. Player one's count passes this
    // card's id in the sixth slot, but player two's count passes null there.
    if (instrumentCard.cardNameKey == "424" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                CardManager.Player.one,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Percussion,
                null,
                null,
                instrumentCard.cardId,
                true,
                false) > 0

            ||
                
            CountCardsByCondition(
                CardManager.Player.two,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Percussion,
                null,
                null,
                null,
                true,
                false) > 0)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // First tests whether either side has an Impressionism Composer. If so, it adds the total from
    // both sides. For example, 1 for player one and 2 for player two give +3. When both counts are
    // 0, the outer test fails and nothing changes.
    if (instrumentCard.cardNameKey == "427" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Impressionism,
                null,
                null,
                true,
                false
            ) > 0
            
            ||
            
            CountCardsByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Impressionism,
                null,
                null,
                true,
                false
            ) > 0)
        {
            int points = 
                CountCardsByCondition(
                    CardManager.Player.one,
                    CardManager.CardType.Composer,
                    null,
                    CardManager.CardPeriod.Impressionism,
                    null,
                    null,
                    true,
                    false
                )
                +
                CountCardsByCondition(
                    CardManager.Player.two,
                    CardManager.CardType.Composer,
                    null,
                    CardManager.CardPeriod.Impressionism,
                    null,
                    null,
                    true,
                    false
                );
        
            instrumentCard.concertPoints += points;
        }
    }

    // Gives +1 when an Impressionism Composer is active on either side. Unlike block 427, the
    // amount does not grow with the number of such Composers.
    if (instrumentCard.cardNameKey == "430" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
                CardManager.Player.one,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Impressionism)

            ||
                
            FindActiveCardByCondition(
                CardManager.Player.two,
                CardManager.CardType.Composer,
                null,
                CardManager.CardPeriod.Impressionism))
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Gives +1 when the owner has an active Percussion instrument, counted with this card's id in
    // the sixth slot.
    if (instrumentCard.cardNameKey == "519" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Percussion,
                null,
                null,
                instrumentCard.cardId,
                true,
                false) > 0)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Has the same Percussion condition and +1 as block 519.
    if (instrumentCard.cardNameKey == "520" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (CountCardsByCondition(
                instrumentCard.currentPlayer,
                CardManager.CardType.Instrument,
                CardManager.CardSubtype.Percussion,
                null,
                null,
                instrumentCard.cardId,
                true,
                false) > 0)
        {
            instrumentCard.concertPoints += 1;
        }
    }

    // Gives +3 when the owner has the instrument "524" active.
    if (instrumentCard.cardNameKey == "522" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            null,
            null,                    
            requiredCardNameKey: "524"))
        {
            instrumentCard.concertPoints += 3;
        }
    }

    // Gives +4 when the owner has the instrument "524" active.
    if (instrumentCard.cardNameKey == "523" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if (FindActiveCardByCondition(
            instrumentCard.currentPlayer,
            CardManager.CardType.Instrument,
            null,
            null,                    
            requiredCardNameKey: "524"))
        {
            instrumentCard.concertPoints += 4;
        }
    }

    // Compares the owner's running total from concertPointsManager with MaxInstruments, and gives
    // +3 if the total is greater. The total is read as it stands at this call, so the result
    // depends on when concertPointsManager last updated it.
    if (instrumentCard.cardNameKey == "524" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if ((instrumentCard.currentPlayer == CardManager.Player.one
            ? concertPointsManager.totalPointsPlayer1
            : concertPointsManager.totalPointsPlayer2) > MaxInstruments)
        {
            instrumentCard.concertPoints += 3;
        }
    }

    // Gives +2 when the owner's current total is greater than 8. A total of exactly 8 gives
    // nothing.
    if (instrumentCard.cardNameKey == "525" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if ((instrumentCard.currentPlayer == CardManager.Player.one
            ? concertPointsManager.totalPointsPlayer1
            : concertPointsManager.totalPointsPlayer2) > 8)
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Has the same rule as block 525: +2 when the owner's total is greater than 8.
    if (instrumentCard.cardNameKey == "526" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if ((instrumentCard.currentPlayer == CardManager.Player.one
            ? concertPointsManager.totalPointsPlayer1
            : concertPointsManager.totalPointsPlayer2) > 8)
        {
            instrumentCard.concertPoints += 2;
        }
    }

    // Has the same rule as block 524: +3 when the owner's total is greater than MaxInstruments.
    if (instrumentCard.cardNameKey == "527" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if ((instrumentCard.currentPlayer == CardManager.Player.one
            ? concertPointsManager.totalPointsPlayer1
            : concertPointsManager.totalPointsPlayer2) > MaxInstruments)
        {
            instrumentCard.concertPoints += 3;
        }
    }

    // Gives +4 when the owner's current total is greater than 20. For example, 20 gives nothing
    // and 21 gives +4.
    if (instrumentCard.cardNameKey == "528" && instrumentCard.currentInGameState == CardManager.InGameState.Active)
    {
        if ((instrumentCard.currentPlayer == CardManager.Player.one
            ? concertPointsManager.totalPointsPlayer1
            : concertPointsManager.totalPointsPlayer2) > 20)
        {
            instrumentCard.concertPoints += 4;
        }
    }

}

}
