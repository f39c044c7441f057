/*
 * Resolves the effect of an instant action card when it is played, branching on its cardNameKey
 * string. Each branch is gated by a per-key cooldown kept in the shared lastActionTimes dictionary
 * and compared against Time.time and actionCooldown. A branch that passes runs its effect, reports
 * success or failure through ActionDoneFailCardText on the played card, then stores the current
 * time for that key. The effects fall into a few groups: tempo changes through tempoManager, card
 * draws, inspiration or concert point changes through gameManager, and activating, deactivating or
 * protecting cards found in each player's in-game slot arrays via cardManagers. Many branches
 * first inspect the board, using FindActiveCardByCondition or a scan of those arrays, and pick the
 * size of the effect or the reported result from what they find.
 */
using System;
using System.Linq;
using UnityEngine;



public partial class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Runs the effect of the given instant card for the player who owns it. The branches are
    /// separate ifs rather than else-ifs, but each compares the key to a different literal, so at
    /// most one branch runs per call. When the cooldown for the key has not elapsed, nothing
    /// happens: there is no effect, no success or fail text, and the stored time is left unchanged.
    /// Four guarded branches near the end can also leave the whole method early through return.
    /// </summary>
    private void ApplyActionInstantBonuses(CardManager actioninstantCard)
{
    // Obtenir le temps écoulé depuis le démarrage du jeu
    float currentTime = Time.time;

    // Obtenir les informations de la carte d'action instantanée une seule fois
    string actioninstantCardId = actioninstantCard.cardNameKey;

    // The entry must exist before any branch reads lastActionTimes for this key. Because it is
    // seeded with 0, the first play only passes once Time.time reaches actionCooldown. For
    // example, with a cooldown of 2 and Time.time at 1.5, 1.5 - 0 is below 2, so the card does
    // nothing. A key that matches no branch still gets an entry here.
    if (!lastActionTimes.ContainsKey(actioninstantCardId))
    {
        lastActionTimes.Add(actioninstantCardId, 0); // Initialiser le temps de la dernière action si absent
    }

    // "adagio tempo" 601
    if (actioninstantCardId == "601" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // ChangeState is called first and tempoLockTurnsRemaining is read afterwards, so the
        // reported result reflects the lock counter after the change request. A counter above 0 is
        // shown as failure even though ChangeState was called; a counter of 0 is shown as success.
        tempoManager.ChangeState(TempoManager.TempoState.Adagio);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        // The timestamp is written on the failure display as well, so a tempo attempt that shows
        // failure because of the lock still starts this key's cooldown.
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "andante tempo" 602
    if (actioninstantCardId == "602" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Same call-then-check order as the card above, targeting Andante; the lock counter alone
        // decides which text the player sees.
        tempoManager.ChangeState(TempoManager.TempoState.Andante);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "moderato tempo" 603
    if (actioninstantCardId == "603" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Moderato target. The reported result still depends only on tempoLockTurnsRemaining as
        // read after ChangeState returns.
        tempoManager.ChangeState(TempoManager.TempoState.Moderato);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "allegro tempo" 604
    if (actioninstantCardId == "604" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Allegro target, with the same lock check after the call.
        tempoManager.ChangeState(TempoManager.TempoState.Allegro);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "presto tempo" 605
    if (actioninstantCardId == "605" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Presto target; the last of the unconditional tempo cards, which need no card on the
        // board.
        tempoManager.ChangeState(TempoManager.TempoState.Presto);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Cantata BWV 1 - Wie schön leuchtet der Morgenstern" 031
    if (actioninstantCardId == "031" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Unlike the plain tempo cards, this one first needs a Renaissance sheet music card on the
        // player's own side. The call passes the player, the SheetMusic type and a period, with
        // null in the slots this check does not use. Without a match the tempo is not touched and
        // failure is shown, but the cooldown below still restarts.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Renaissance, null, null))
        {tempoManager.ChangeState(TempoManager.TempoState.Adagio);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Concerto Brandebourgeois n°3 BWV 1048" 131
    if (actioninstantCardId == "131" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Same gate shape as the previous card, requiring Baroque sheet music and targeting
        // Moderato. The lock counter is only consulted when the gate passes.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Baroque, null, null))
        {tempoManager.ChangeState(TempoManager.TempoState.Moderato);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Symphonie n°40 en sol Mineur K. 550" 231
    if (actioninstantCardId == "231" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Classical sheet music gate, leading to Allegro.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Classical, null, null))
        {tempoManager.ChangeState(TempoManager.TempoState.Allegro);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "La Marche Turque" 245
    if (actioninstantCardId == "245" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Takes the player's sheet music slots in array order, skips empty slots before the
        // cardManagers lookup, and keeps the first card whose period is Classical. If two
        // Classical sheets are in play, the one in the earlier slot decides the tempo.
        var classicalSheetMusic = (actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
            .Where(cardGameObject => cardGameObject != null) // Filtrage rapide
            .Select(cardGameObject => cardManagers[cardGameObject]) // Sélection rapide
            .FirstOrDefault(card => card != null && card.currentPeriod == CardManager.CardPeriod.Classical);

        if (classicalSheetMusic != null)
        {
            TempoManager.TempoState newTempo;
            // Maps each of the five tempo-named subtypes onto the TempoState of the same name. For
            // any other subtype, the default keeps currentTempo, so ChangeState is asked for the
            // tempo already in force, and the lock check still decides the reported result.
            switch (classicalSheetMusic.currentSubtype)
            {
                case CardManager.CardSubtype.Adagio:
                    newTempo = TempoManager.TempoState.Adagio;
                    break;
                case CardManager.CardSubtype.Andante:
                    newTempo = TempoManager.TempoState.Andante;
                    break;
                case CardManager.CardSubtype.Moderato:
                    newTempo = TempoManager.TempoState.Moderato;
                    break;
                case CardManager.CardSubtype.Allegro:
                    newTempo = TempoManager.TempoState.Allegro;
                    break;
                case CardManager.CardSubtype.Presto:
                    newTempo = TempoManager.TempoState.Presto;
                    break;
                default:
                    newTempo = tempoManager.currentTempo;
                    break;
            }
            tempoManager.ChangeState(newTempo);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        }
        else
        {
            // No Classical sheet music in the player's slots means no tempo request at all and a
            // fail text.
            actioninstantCard.ActionDoneFailCardText(false);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Concerto pour piano n°2, Rachmaninov" 332
    if (actioninstantCardId == "332" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Romantic sheet music gate, leading to Presto.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Romantic, null, null))
        {tempoManager.ChangeState(TempoManager.TempoState.Presto);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Sonata en ré majeur pour deux pianos et percussion, Debussy" 431
    if (actioninstantCardId == "431" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Impressionism sheet music gate, leading to Andante.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Impressionism, null, null))
        {tempoManager.ChangeState(TempoManager.TempoState.Andante);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Sweeney Todd: Suite symphonique" 531
    if (actioninstantCardId == "531" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Same first-match selection as the Classical card above, but for the Modernism period.
        // For example, a Modernism sheet with subtype Allegro sets the tempo to Allegro, while one
        // with a non-tempo subtype re-requests the current tempo.
        var modernSheetMusic = (actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
            .Where(cardGameObject => cardGameObject != null) // Filtrage rapide
            .Select(cardGameObject => cardManagers[cardGameObject]) // Sélection rapide
            .FirstOrDefault(card => card != null && card.currentPeriod == CardManager.CardPeriod.Modernism);

        if (modernSheetMusic != null)
        {
            TempoManager.TempoState newTempo;
            switch (modernSheetMusic.currentSubtype)
            {
                case CardManager.CardSubtype.Adagio:
                    newTempo = TempoManager.TempoState.Adagio;
                    break;
                case CardManager.CardSubtype.Andante:
                    newTempo = TempoManager.TempoState.Andante;
                    break;
                case CardManager.CardSubtype.Moderato:
                    newTempo = TempoManager.TempoState.Moderato;
                    break;
                case CardManager.CardSubtype.Allegro:
                    newTempo = TempoManager.TempoState.Allegro;
                    break;
                case CardManager.CardSubtype.Presto:
                    newTempo = TempoManager.TempoState.Presto;
                    break;
                default:
                    newTempo = tempoManager.currentTempo;
                    break;
            }
            tempoManager.ChangeState(newTempo);
        if(tempoManager.tempoLockTurnsRemaining>0){actioninstantCard.ActionDoneFailCardText(false);}
        else{actioninstantCard.ActionDoneFailCardText(true);}
        }
        else
        {
            actioninstantCard.ActionDoneFailCardText(false);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "marching band tempo" 606
    if (actioninstantCardId == "606" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // The Player enum is turned into the 1 or 2 index that the draw helpers expect. This card
        // draws without any condition and always reports success.
        Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "032" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // The player draws only if they have an active Renaissance composer. Otherwise no card is
        // drawn and failure is shown, yet the cooldown still restarts.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Composer, null, CardManager.CardPeriod.Renaissance, null, null))
        {Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }


    // "Hammond - L-101" 132
    if (actioninstantCardId == "132" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Either of the two keyboard keys is enough. The || short-circuits, so the second search
        // only runs when the first finds nothing.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Keyboard, null,"117", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Keyboard, null,"116", null))
        {Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Rieti, Vittorio 133" 232
    if (actioninstantCardId == "232" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Any one of the four woodwind keys satisfies the condition; the checks stop at the first
        // hit, in the order written.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Woodwind, null,"216", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Woodwind, null,"217", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Woodwind, null,"218", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Woodwind, null,"219", null))
        {Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Vian, Boris 134" 333
    if (actioninstantCardId == "333" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // A single keyboard key gates this draw.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Keyboard, null,"316", null))
        {Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "432" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Only the period is constrained here, with type and subtype passed as null. So any of the
        // player's cards that matches the Impressionism period in this search opens the way, and
        // the reward is Draw2Cards instead of one card.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, null, null, CardManager.CardPeriod.Impressionism, null, null))
        {Draw2Cards(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Reich Steve 45" 445
    if (actioninstantCardId == "445" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Combines one String key with three Percussion keys. Any one match draws three cards
        // through Draw3Cards.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.String, null,"419", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Percussion, null,"422", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Percussion, null,"416", null)
        ||FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Instrument, CardManager.CardSubtype.Percussion, null,"430", null))       
        {Draw3Cards(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "532" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Looks for an Action card of the Passive subtype, with no period or key constraint.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.Action, CardManager.CardSubtype.Passive, null,null, null))
        {Draw1Card(actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2); // Pioche une carte pour le joueur actuel
        actioninstantCard.ActionDoneFailCardText(true);}
        else{actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "037" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // This card always succeeds. A Renaissance sheet music card on the player's side raises
        // the inspiration gain from 5 to 7, and both paths report success.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Renaissance, null, null))
        {gameManager.UpdateInspirationPoints(7, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
            actioninstantCard.ActionDoneFailCardText(true);}
        else
        {gameManager.UpdateInspirationPoints(5, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Prélude et Fugue en Ut Mineur BWV 537 - Bach, Jean-Sébastien" 137
    if (actioninstantCardId == "137" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Same 7-or-5 inspiration rule, keyed on Baroque sheet music; the card never shows
        // failure.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Baroque, null, null))
        {gameManager.UpdateInspirationPoints(7, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        else
        {gameManager.UpdateInspirationPoints(5, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Pièce pour la main gauche, Ravel" 338
    if (actioninstantCardId == "338" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Romantic sheet music raises the gain to 7; without it the player still receives 5 and
        // success is shown.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Romantic, null, null))
        {gameManager.UpdateInspirationPoints(7, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {gameManager.UpdateInspirationPoints(5, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }


    // "Life In The Four Dimenstions - Part II - Jack Body" 347
    if (actioninstantCardId == "347" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // All four key searches must succeed, and && stops at the first miss. Type, subtype and
        // period are left null, so only the key is tested. On success the player gains inspiration
        // points equal to MaxInstruments; a single missing key gives nothing and a fail text.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, null, null, null,"317", null) 
        && FindActiveCardByCondition(actioninstantCard.currentPlayer, null, null, null,"318", null)
        && FindActiveCardByCondition(actioninstantCard.currentPlayer, null, null, null,"319", null)
        && FindActiveCardByCondition(actioninstantCard.currentPlayer, null, null, null,"320", null))
        {gameManager.UpdateInspirationPoints(MaxInstruments, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {actioninstantCard.ActionDoneFailCardText(false);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Jeux - Claude Debussy" 437
    if (actioninstantCardId == "437" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Impressionism variant of the 7-or-5 inspiration card.
        if(FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Impressionism, null, null))
        {gameManager.UpdateInspirationPoints(7, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        else
        {gameManager.UpdateInspirationPoints(5, actioninstantCard.currentPlayer == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);}
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Pierre de Lune - Tōru Takemitsu" 237
    if (actioninstantCardId == "237" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // The opponent is found by flipping the player enum. The points change below targets the
        // opponent, not the player who played the card.
        CardManager.Player opponent = actioninstantCard.currentPlayer == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;

        // The test is negated: the larger loss of 5 applies when the opponent has no Classical
        // sheet music in play, and the smaller loss of 3 applies when at least one such card is
        // there. For example, an opponent holding only Baroque sheets loses 5. Both outcomes
        // report success.
        if (!(opponent == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
            .Where(cardGameObject => cardGameObject != null) // Vérifie si l'objet n'est pas null
            .Select(cardGameObject => cardManagers[cardGameObject])
            .Any(card => card != null && card.currentPeriod == CardManager.CardPeriod.Classical))
        {
            // A negative amount passed to UpdateInspirationPoints, aimed at the opponent's index.
            gameManager.UpdateInspirationPoints(-5, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {
            gameManager.UpdateInspirationPoints(-3, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "John Adams" 348
    if (actioninstantCardId == "348" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        CardManager.Player opponent = actioninstantCard.currentPlayer == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;

        // Same opponent penalty shape as the previous card, with Romantic as the period that
        // reduces the opponent's loss from 5 to 3.
        if (!(opponent == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
            .Where(cardGameObject => cardGameObject != null) // Vérifie si l'objet n'est pas null
            .Select(cardGameObject => cardManagers[cardGameObject])
            .Any(card => card != null && card.currentPeriod == CardManager.CardPeriod.Romantic))
        {
            gameManager.UpdateInspirationPoints(-5, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {
            gameManager.UpdateInspirationPoints(-3, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "349" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        CardManager.Player opponent = actioninstantCard.currentPlayer == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;

        // Unlike the neighbouring penalty cards, this condition is read from the player's own
        // side. A Romantic sheet music card there costs the opponent 10 inspiration points;
        // without it nothing happens and failure is shown. The opponent variable only supplies the
        // target index.
        if (FindActiveCardByCondition(actioninstantCard.currentPlayer, CardManager.CardType.SheetMusic, null, CardManager.CardPeriod.Romantic, null, null))
        {
           gameManager.UpdateInspirationPoints(-10, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {
            actioninstantCard.ActionDoneFailCardText(false);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "537" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        CardManager.Player opponent = actioninstantCard.currentPlayer == CardManager.Player.one ? CardManager.Player.two : CardManager.Player.one;

        // Modernism variant: the opponent loses 5 without Modernism sheet music on their side, and
        // 3 with it.
        if (!(opponent == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2)
             .Where(cardGameObject => cardGameObject != null) // Vérifie si l'objet n'est pas null
            .Select(cardGameObject => cardManagers[cardGameObject])
            .Any(card => card != null && card.currentPeriod == CardManager.CardPeriod.Modernism))
        {
            gameManager.UpdateInspirationPoints(-5, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        else
        {
            gameManager.UpdateInspirationPoints(-3, opponent == CardManager.Player.one ? 1 : 2);
        actioninstantCard.ActionDoneFailCardText(true);
        }
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "The Rest Is Noise - Max Richter" 038
    if (actioninstantCardId == "038" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Both arrays belong to the player who played the card, so this effect never reaches the
        // opponent's cards.
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        // The outer loop runs over the player's sheet music. Only sheets with an entry in
        // activationMap supply an ActivationCondition; the others contribute nothing.
        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Only Choir cards already in the InGame state are considered. One
                            // qualifies when its period equals the condition's Period or its
                            // subtype is listed in condition.Types.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.Choir && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                // The instrument loop runs once per qualifying sheet. An
                                // instrument matched by two sheets therefore goes through the
                                // activation check and receives the protection call once for each
                                // sheet.
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        // A deactivated card is switched on and its in-game state
                                        // is refreshed before protection is added. Cards that are
                                        // already active go straight to protection.
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    // Grants FullProtect, passing the card's own cardId, false and
                                    // 4 as the remaining arguments.
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // effectApplied is true if at least one instrument matched any sheet. With no sheets in
        // activationMap, or no matching Choir instruments, failure is shown and the cooldown still
        // restarts.
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "138" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Same nested scan as the Choir card, restricted to String
                            // instruments.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.String && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    // Protection value 4 again, the same as the Choir card.
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "| Jiroemon Kimura | 145" 145
    if (actioninstantCardId == "145" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Keyboard variant of the scan.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.Keyboard && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    // This variant passes 8 to activateProtection instead of the 4
                                    // used by the neighbouring cards.
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 8);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Xenakis : Concret PH" 238
    if (actioninstantCardId == "238" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Woodwind variant of the scan, with protection value 4.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.Woodwind && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Masaru Imada : Churches" 339
    if (actioninstantCardId == "339" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Brass variant of the scan, with protection value 4.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.Brass && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Sync-Mix for Guitar, Piano, Drums and Oboe" 438
    if (actioninstantCardId == "438" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Gathers all four of the player's zones. Unlike the instrument-only cards, composers,
        // sheet music and passive action cards can also be reactivated and protected here.
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerComposer = actioninstantCard.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
        GameObject[] playerActionPassive = actioninstantCard.currentPlayer == CardManager.Player.one ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    // Parcourt toutes les zones possibles
                    GameObject[][] allCards = { playerInstruments, playerComposer, playerSheetMusic, playerActionPassive };

                    foreach (var zone in allCards)
                    {
                        foreach (var card in zone)
                        {
                            if (card != null)
                            {
                                CardManager cardManager = cardManagers[card];
                                // This filter is on period, not subtype: only Impressionism cards
                                // in the InGame state pass. The following test then succeeds
                                // outright when the condition's Period is Impressionism, and
                                // otherwise falls back to the subtype list.
                                if (cardManager != null && cardManager.currentPeriod == CardManager.CardPeriod.Impressionism && cardManager.currentState == CardManager.CardState.InGame)
                                {
                                    if (cardManager.currentPeriod == condition.Period || condition.Types.Contains(cardManager.currentSubtype))
                                    {
                                        // Appliquer l'effet
                                        if (cardManager.currentInGameState == CardManager.InGameState.Desactive)
                                        {
                                            cardManager.ActivateCard(true, true);
                                            cardManager.UpdateCardInGameState();
                                        }
                                        // Protection value 4. As with the instrument scans, a card
                                        // matched under several sheets receives this call once per
                                        // sheet.
                                        cardManager.activateProtection(cardManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                        effectApplied = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Caravan of Dreams" 538
    if (actioninstantCardId == "538" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        GameObject[] playerInstruments = actioninstantCard.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        GameObject[] playerSheetMusic = actioninstantCard.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        bool effectApplied = false;

        foreach (var sheetMusicCard in playerSheetMusic)
        {
            if (sheetMusicCard != null)
            {
                CardManager sheetMusicCardMg = cardManagers[sheetMusicCard];
                if (sheetMusicCardMg != null && activationMap.TryGetValue(sheetMusicCardMg.cardNameKey, out ActivationCondition condition))
                {
                    foreach (var instrument in playerInstruments)
                    {
                        if (instrument != null)
                        {
                            CardManager instrumentManager = cardManagers[instrument];
                            // Percussion variant of the scan, with protection value 4.
                            if (instrumentManager != null && instrumentManager.currentSubtype == CardManager.CardSubtype.Percussion && instrumentManager.currentState == CardManager.CardState.InGame)
                            {
                                if (instrumentManager.currentPeriod == condition.Period || condition.Types.Contains(instrumentManager.currentSubtype))
                                {
                                    // Appliquer l'effet
                                    if (instrumentManager.currentInGameState == CardManager.InGameState.Desactive)
                                    {
                                        instrumentManager.ActivateCard(true, true);
                                        instrumentManager.UpdateCardInGameState();
                                    }
                                    instrumentManager.activateProtection(instrumentManager.cardId, false, CardManager.ProtectionLevel.FullProtect, 4);
                                    effectApplied = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(effectApplied); // Affiche si l'effet a été appliqué
        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    if (actioninstantCardId == "246" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // The flag is set before the loop and cleared after it, so it is only true while this
        // block runs. A call that arrives in that window returns from the whole method with no
        // effect, no text and no timestamp update.
        if (isEffectApplying246) return; // Sécurité contre la multi-exécution

        isEffectApplying246 = true;

        // Sélectionne les cartes du joueur actif
        foreach (var cardGameObject in actioninstantCard.currentPlayer == CardManager.Player.one
            ? currentInstrumentInGamePlayer1.Concat(currentSheetMusicInGamePlayer1)
                .Concat(currentComposerInGamePlayer1).Concat(currentActionPassiveInGamePlayer1).ToArray()
            : currentInstrumentInGamePlayer2.Concat(currentSheetMusicInGamePlayer2)
                .Concat(currentComposerInGamePlayer2).Concat(currentActionPassiveInGamePlayer2).ToArray())
        {
            // Empty slots, and objects with no entry in cardManagers, are skipped through
            // TryGetValue.
            if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager card))
            {
                // Every Classical card in those zones is activated, with no check of its current
                // state. The card reports success even when no Classical card is found.
                if (card.currentPeriod == CardManager.CardPeriod.Classical)
                {
                    card.ActivateCard(true, true);
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime;
        isEffectApplying246 = false;
    }

    // "Femmes, Piano et Samba" 546
    if (actioninstantCardId == "546" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Same guard pattern as the previous card, using its own flag, so one card's guard does
        // not block another.
        if (isEffectApplying546) return;

        isEffectApplying546 = true;

        foreach (var cardGameObject in actioninstantCard.currentPlayer == CardManager.Player.one
            ? currentActionPassiveInGamePlayer1.ToArray()
            : currentActionPassiveInGamePlayer2.ToArray())
        {
            if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager card))
            {
                // Activates each Passive-subtype card in the player's passive action zone. Success
                // is shown regardless of how many were found.
                if (card.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    card.ActivateCard(true, true);
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime;
        isEffectApplying546 = false;
    }

    if (actioninstantCardId == "147" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        if (isEffectApplying147) return;

        isEffectApplying147 = true;

        // Scans both players' instruments, so the player's own non-Baroque instruments are
        // deactivated as well. Baroque instruments are left as they are.
        foreach (var cardGameObject in currentInstrumentInGamePlayer1.Concat(currentInstrumentInGamePlayer2).ToArray())
        {
            if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager card))
            {
                if (card.currentType == CardManager.CardType.Instrument && card.currentPeriod != CardManager.CardPeriod.Baroque)
                {
                    card.DesactivateCard(true);
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime;
        isEffectApplying147 = false;
    }

    // "Quatuor pour la fin du temps" 446
    if (actioninstantCardId == "446" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        if (isEffectApplying446) return;

        isEffectApplying446 = true;

        // Covers all eight zone arrays of both sides. Each card found is either deactivated (any
        // period but Impressionism) or activated (Impressionism), so every card with a
        // cardManagers entry receives one of the two calls.
        foreach (var cardGameObject in currentInstrumentInGamePlayer1.Concat(currentInstrumentInGamePlayer2)
            .Concat(currentSheetMusicInGamePlayer1).Concat(currentSheetMusicInGamePlayer2)
            .Concat(currentComposerInGamePlayer1).Concat(currentComposerInGamePlayer2)
            .Concat(currentActionPassiveInGamePlayer1).Concat(currentActionPassiveInGamePlayer2).ToArray())
        {
            if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager card))
            {
                if (card.currentPeriod != CardManager.CardPeriod.Impressionism)
                {
                    card.DesactivateCard(true);
                }
                else if (card.currentPeriod == CardManager.CardPeriod.Impressionism)
                {
                    card.ActivateCard(true, true);
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime;
        isEffectApplying446 = false;
    }

    // "Life in the four dimensions - part III - Jack Body" 545
    if (actioninstantCardId == "545" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        if (isEffectApplying545) return; // Sécurité contre la multi-exécution

        isEffectApplying545 = true;

        // Only the player's composer zone is scanned, and only Composer-type cards are changed.
        foreach (var cardGameObject in actioninstantCard.currentPlayer == CardManager.Player.one
            ? currentComposerInGamePlayer1.ToArray()
            : currentComposerInGamePlayer2.ToArray())
        {
            if (cardGameObject != null && cardManagers.TryGetValue(cardGameObject, out CardManager card))
            {
                if (card.currentType == CardManager.CardType.Composer)
                {
                    // Both fields grow by 2, which keeps the current total and the permanent bonus
                    // in step. For example, a composer at 6 points with a bonus of 0 ends at 8
                    // points with a bonus of 2, and its text colour is then refreshed.
                    card.permanentBonusConcertPoints += 2;
                    card.concertPoints += 2;
                    card.UpdateConcertPointsTextColor();
                }
            }
        }
        actioninstantCard.ActionDoneFailCardText(true);
        lastActionTimes[actioninstantCardId] = currentTime;
        isEffectApplying545 = false;
    }

    // "Opening Ceremony" 610
    if (actioninstantCardId == "610" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // Raises gameManager.MaxConcertPoints by 50 without any condition, and the card always
        // reports success. A ceiling of 100 would become 150.
        gameManager.MaxConcertPoints += 50;
        actioninstantCard.ActionDoneFailCardText(true);

        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }

    // "Zahia Ziouani" 613
    if (actioninstantCardId == "613" && currentTime - lastActionTimes[actioninstantCardId] >= actionCooldown)
    {
        // A tie counts as trailing. With 20 points each, player one takes the first branch: the
        // opponent loses 10 and player one gains MaxInstruments. When player one leads, the swing
        // is 5 each way. Player two's branch mirrors this with the indices swapped.
        if (actioninstantCard.currentPlayer == CardManager.Player.one)
        {
            if (gameManager.concertPointsPlayer1 <= gameManager.concertPointsPlayer2)
            {
                gameManager.UpdateConcertPoints(-10, 2);
                gameManager.UpdateConcertPoints(MaxInstruments, 1);
            }
            else
            {
                gameManager.UpdateConcertPoints(-5, 2);
                gameManager.UpdateConcertPoints(5, 1);
            }
        }
        else if (actioninstantCard.currentPlayer == CardManager.Player.two)
        {
            // Player two's comparison, with the same tie rule: player two at or below player one
            // triggers the larger swing.
            if (gameManager.concertPointsPlayer2 <= gameManager.concertPointsPlayer1)
            {
                gameManager.UpdateConcertPoints(-10, 1);
                gameManager.UpdateConcertPoints(MaxInstruments, 2);
            }
            else
            {
                gameManager.UpdateConcertPoints(-5, 1);
                gameManager.UpdateConcertPoints(5, 2);
            }
        }
        // Refreshes the concert point colour of the played action card itself after both totals
        // have changed.
        actioninstantCard.UpdateConcertPointsTextColor();
        actioninstantCard.ActionDoneFailCardText(true);

        lastActionTimes[actioninstantCardId] = currentTime; // Mettre à jour le temps de la dernière action
    }
}
}
