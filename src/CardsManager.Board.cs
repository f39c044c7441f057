using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;
using FMODUnity;
using Mirror;
using Lean.Localization;
using TMPro;
using System;
using System.Linq;

public partial class CardsManager : MonoBehaviour
{
    // Método para jugar una carta
    public void CardToPlay(UnityEngine.GameObject card, ref UnityEngine.GameObject[] currentHand)
    {
        // Determinar en qué array de juego (instrumentos, compositores, acciones, partitura) debemos colocar la carta
        GameObject[] destinationArray = GetCurrentPlayArray(selectedCard);

        // The destination slot comes from the field selectedCard, not from the card parameter, so
        // the two must refer to the same card when this is called.
        if (currentHand != null && destinationArray != null)
        {
            // Encontrar la posición vacía en el array destino
            int emptyIndex = Array.FindIndex(destinationArray, item => item == null);
            // The card is placed on the table before it leaves the hand. If every slot is taken,
            // the method returns early and the hand is left untouched.
            if (emptyIndex != -1)
            {
                destinationArray[emptyIndex] = card; // Colocar la carta en el array de juego
            }
            else
            {
                // No hay espacio que muestre error
                Debug.Log("No hay espacio disponible para jugar esta carta.");
                return;
            }

            // Eliminar la carta del array de mano
            int index = Array.IndexOf(currentHand, card);
            if (index != -1)
            {
                // Each card after the played one moves one slot to the left, so the hand keeps its
                // order. Resizing then drops the duplicate last slot.
                for (int i = index; i < currentHand.Length - 1; i++)
                {
                    currentHand[i] = currentHand[i + 1];
                }
                // Because the hand is passed by ref, the caller's field is bound to the new,
                // shorter array. Example: a hand of 5 becomes 4.
                Array.Resize(ref currentHand, currentHand.Length - 1);
            }
        }
    }

    // DEVUELVE UN ARRAY SEGUN SU TIPO Y JUGADOR (PUEDE CONTENER NULLS)
    private GameObject[] GetCurrentPlayArray(CardManager card)
    {
        // Action cards whose subtype is neither Passive nor Instant fall out of the switch and get
        // null, which callers treat as "no destination".
        switch (card.currentType)
        {
            case CardManager.CardType.SheetMusic:
                return card.currentPlayer == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
            case CardManager.CardType.Composer:
                return card.currentPlayer == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            case CardManager.CardType.Instrument:
                return card.currentPlayer == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            case CardManager.CardType.Action:
                if (card.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    return card.currentPlayer == CardManager.Player.one ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2;
                }
                else if (card.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    return card.currentPlayer == CardManager.Player.one ? currentActionInstantInGamePlayer1 : currentActionInstantInGamePlayer2;
                }
                break;
        }
        return null;
    }

    // Calcular la posición de juego
    private UnityEngine.Vector3 CalculatePlayPosition(CardManager.Player player)
    {
        UnityEngine.Vector3 position = UnityEngine.Vector3.zero;
        int cardIndex = 0;

        // The card type is read from selectedCard; the player argument only picks which side of
        // the table is used.
        switch (selectedCard.currentType)
        {
            case CardManager.CardType.SheetMusic:
                // Player two's positions mirror player one's, with X and Z negated.
                position = player == CardManager.Player.one
                    ? new UnityEngine.Vector3(0.5198f, 0.0010000000f, 0.0427999999f)
                    : new UnityEngine.Vector3(-0.5204f, 0.0010000000f, -0.0427999999f);
                break;

            case CardManager.CardType.Composer:
                // The counter is passed only as a fallback for when the table array has no empty
                // slot.
                cardIndex = player == CardManager.Player.one ? cardsInComposerPlayer1 : cardsInComposerPlayer2;
                position = GetComposerPosition(player, cardIndex);
                break;

            case CardManager.CardType.Instrument:
                cardIndex = player == CardManager.Player.one ? cardsInInstrumentPlayer1 : cardsInInstrumentPlayer2;
                position = GetInstrumentPosition(player, cardIndex);
                break;

            case CardManager.CardType.Action:
                if (selectedCard.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    cardIndex = player == CardManager.Player.one ? cardsInActionPassivePlayer1 : cardsInActionPassivePlayer2;
                    position = GetActionPosition(player, cardIndex);
                }
                if (selectedCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    // An instant action always goes to one fixed spot. It is discarded by the
                    // coroutine started below rather than staying on the table.
                    position = player == CardManager.Player.one
                        ? new UnityEngine.Vector3(0.5204f, 0.2019000100f, 0.1226999983f)
                        : new UnityEngine.Vector3(-0.5204f, 0.2019000100f, -0.1226999983f);
                    // The discard runs on its own, and this method returns the position at once.
                    // The card is shown at this spot for about one second before it moves.
                    StartCoroutine(HandleInstantCardDiscard(selectedCard.gameObject));
                }
                break;
        }

        return position;
    }

    // Subrutina para obtener la posición de las cartas de compositores
    private UnityEngine.Vector3 GetComposerPosition(CardManager.Player player, int cardIndex)
    {
        UnityEngine.Vector3[] composerPositionsPlayer1 = new UnityEngine.Vector3[4];
        UnityEngine.Vector3[] composerPositionsPlayer2 = new UnityEngine.Vector3[4];

        // There are four composer slots, 0.0781 apart. Player one's row runs toward the centre and
        // player two's away from it. Example: slot 2 for player one has X = 0.8724 - 2*0.0781 =
        // 0.7162.
        for (int i = 0; i < 4; i++)
        {
            composerPositionsPlayer1[i] = new UnityEngine.Vector3(
                0.8724f - (i * 0.0781f), 0.0010000000f, 0.0429999992f);
            composerPositionsPlayer2[i] = new UnityEngine.Vector3(
                -0.8726f + (i * 0.0781f), 0.0010000000f, -0.0429999992f);
        }

        // Encuentra el primer índice vacío en el array para el jugador actual
        int effectiveIndex = Array.FindIndex(player == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2,
                                             item => item == null);
        // The first null slot in the table array decides the position, so a freed slot in the
        // middle is reused before the end of the row.
        if (effectiveIndex == -1) // Si no hay hueco, usamos el cardIndex como fallback
        {
            // The fallback uses the in-play count minus one, so it is only in range when that
            // count is from 1 to 4.
            effectiveIndex = (cardIndex - 1);
        }

        return player == CardManager.Player.one ? composerPositionsPlayer1[effectiveIndex] : composerPositionsPlayer2[effectiveIndex];
    }

    // Subrutina para obtener la posición de las cartas de instrumentos
    private UnityEngine.Vector3 GetInstrumentPosition(CardManager.Player player, int cardIndex)
    {
        // The ten slots alternate around the centre of the row, about 0.0785 apart, so cards fill
        // outward from the middle. Their order must follow the slot order of the instrument array.
        UnityEngine.Vector3[] instrumentCardsPositionsPlayer1 = new UnityEngine.Vector3[]
        {
            new UnityEngine.Vector3(0.55969995f         , 0.001f, 0.1604999970f), // 1.
            new UnityEngine.Vector3(0.4812f             , 0.001f, 0.1604999970f), // 2.
            new UnityEngine.Vector3(0.6373f             , 0.001f, 0.1604999970f), // 3.
            new UnityEngine.Vector3(0.4027f             , 0.001f, 0.1604999970f), // 4.
            new UnityEngine.Vector3(0.71599996f         , 0.001f, 0.1604999970f), // 5.
            new UnityEngine.Vector3(0.324f              , 0.001f, 0.1604999970f), // 6.
            new UnityEngine.Vector3(0.7942f             , 0.001f, 0.1604999970f), // 7.
            new UnityEngine.Vector3(0.2455f             , 0.001f, 0.1604999970f), // 8.
            new UnityEngine.Vector3(0.8724f             , 0.001f, 0.1604999970f), // 9.
            new UnityEngine.Vector3(0.16780001f         , 0.001f, 0.1604999970f), // 10.
        };
        // Player two's list is mirrored, but its first two entries are swapped compared with
        // player one's, so both rows grow in the same visual order.
        UnityEngine.Vector3[] instrumentCardsPositionsPlayer2 = new UnityEngine.Vector3[]
        {
            new UnityEngine.Vector3(-0.4812f            , 0.001f, -0.1604999970f), // 1.
            new UnityEngine.Vector3(-0.55969995f        , 0.001f, -0.1604999970f), // 2.
            new UnityEngine.Vector3(-0.4027f            , 0.001f, -0.1604999970f), // 3.
            new UnityEngine.Vector3(-0.6373f            , 0.001f, -0.1604999970f), // 4.
            new UnityEngine.Vector3(-0.324f             , 0.001f, -0.1604999970f), // 5.
            new UnityEngine.Vector3(-0.71599996f        , 0.001f, -0.1604999970f), // 6.
            new UnityEngine.Vector3(-0.2455f            , 0.001f, -0.1604999970f), // 7.
            new UnityEngine.Vector3(-0.7942f            , 0.001f, -0.1604999970f), // 8.
            new UnityEngine.Vector3(-0.16780001f        , 0.001f, -0.1604999970f), // 9.
            new UnityEngine.Vector3(-0.8724f            , 0.001f, -0.1604999970f), // 10.
        };

        // Encuentra el primer índice vacío en el array para el jugador actual
        int effectiveIndex = Array.FindIndex(player == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2,
                                             item => item == null);
        if (effectiveIndex == -1) // Si no hay hueco, usamos el cardIndex como fallback
        {
            // The fallback index must be from 0 to 9 to match the ten positions above.
            effectiveIndex = (cardIndex - 1);
        }

        return player == CardManager.Player.one ? instrumentCardsPositionsPlayer1[effectiveIndex] : instrumentCardsPositionsPlayer2[effectiveIndex];
    }


    // Subrutina para obtener la posición de las cartas de acción
    private UnityEngine.Vector3 GetActionPosition(CardManager.Player player, int cardIndex)
    {
        UnityEngine.Vector3[] actionPositionsPlayer1 = new UnityEngine.Vector3[4];
        UnityEngine.Vector3[] actionPositionsPlayer2 = new UnityEngine.Vector3[4];

        // There are four passive action slots, 0.0783 apart, moving toward the centre. Example:
        // slot 3 for player one has X = 0.1676 + 3*0.0783 = 0.4025.
        for (int i = 0; i < 4; i++)
        {
            actionPositionsPlayer1[i] = new UnityEngine.Vector3(
                0.1676f + (i * 0.0783f), 0.0010000000f, 0.0429999992f);
            actionPositionsPlayer2[i] = new UnityEngine.Vector3(
                -0.1678f - (i * 0.0783f), 0.0010000000f, -0.0429999992f);
        }

        int effectiveIndex = Array.FindIndex(player == CardManager.Player.one ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2,
                                             item => item == null);
        if (effectiveIndex == -1) // Si no hay hueco, usamos el cardIndex como fallback
        {
            effectiveIndex = (cardIndex - 1);
        }

        return player == CardManager.Player.one ? actionPositionsPlayer1[effectiveIndex] : actionPositionsPlayer2[effectiveIndex];
    }

    /// <summary>
    /// The table slot is cleared to null instead of being removed, so the array keeps its fixed
    /// length and the slot-based positions stay valid.
    /// </summary>
    private void RemoveCardFromInGameAndUpdateCounters(CardManager cardToMove, int playerId)
    {
        // Obtener la lista de juego actual para la carta
        GameObject[] currentInGameArray = GetCurrentInGameArrayForCard(cardToMove, playerId);

        // Si hay una lista válida, remover la carta
        if (currentInGameArray != null)
        {
            int index = Array.IndexOf(currentInGameArray, cardToMove.gameObject);
            if (index != -1)
            {
                // Only the first matching slot is cleared.
                currentInGameArray[index] = null; // Marcar la posición como vacía
            }
        }

        // Actualizar los contadores de cartas en juego
        UpdateCountersBasedOnCardType(cardToMove, playerId, true);
    }

    // OPTIENE EL ARRAY ESPECÍFICO BASADO EN EL TIPO DE CARTA Y EL JUGADOR
    private GameObject[] GetCurrentInGameArrayForCard(CardManager cardToMove, int playerId)
    {
        switch (cardToMove.currentType)
        {
            case CardManager.CardType.Instrument:
                // Any playerId other than 1 is treated as player two.
                return playerId == 1 ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
            case CardManager.CardType.Composer:
                return playerId == 1 ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
            case CardManager.CardType.Action:
                if (cardToMove.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    return playerId == 1 ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2;
                }
                else if (cardToMove.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    return playerId == 1 ? currentActionInstantInGamePlayer1 : currentActionInstantInGamePlayer2;
                }
                break;
            case CardManager.CardType.SheetMusic:
                return playerId == 1 ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        }
        return null;
    }

    // Actualiza los contadores de cartas en juego basándose en el tipo de la carta para un jugador específico
    private void UpdateCountersBasedOnCardType(CardManager cardToMove, int playerId, bool decrement)
    {
        // A single flag covers both directions: true subtracts one and false adds one.
        int increment = decrement ? -1 : 1; // Decrementa o incrementa según el flag

        switch (cardToMove.currentType)
        {
            case CardManager.CardType.Instrument:
                if (playerId == 1)
                    cardsInInstrumentPlayer1 += increment;
                else
                    cardsInInstrumentPlayer2 += increment;
                break;
            case CardManager.CardType.Composer:
                if (playerId == 1)
                    cardsInComposerPlayer1 += increment;
                else
                    cardsInComposerPlayer2 += increment;
                break;
            // Action cards whose subtype is neither Passive nor Instant change no counter.
            case CardManager.CardType.Action:
                if (cardToMove.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    if (playerId == 1)
                        cardsInActionPassivePlayer1 += increment;
                    else
                        cardsInActionPassivePlayer2 += increment;
                }
                else if (cardToMove.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    if (playerId == 1)
                        cardsInActionInstantPlayer1 += increment;
                    else
                        cardsInActionInstantPlayer2 += increment;
                }
                break;
            case CardManager.CardType.SheetMusic:
                if (playerId == 1)
                    cardsInSheetMusicPlayer1 += increment;
                else
                    cardsInSheetMusicPlayer2 += increment;
                break;
        }
    }


    // Método auxiliar para añadir una carta a la mano y actualizar el contador
    private void AddCardToHandAndUpdateCounters(CardManager cardToAdd, int playerId)
    {
        // The card is added at the end of the hand. Player ids other than 1 and 2 change nothing.
        if (playerId == 1)
        {
            // A new array replaces the old one, so any earlier reference to the hand array will
            // not see the added card.
            List<GameObject> newList = new List<GameObject>(currentHandPlayer1)
        {
            cardToAdd.gameObject
        };
            currentHandPlayer1 = newList.ToArray();
            cardsInHandPlayer1++;
        }
        else if (playerId == 2)
        {
            List<GameObject> newList = new List<GameObject>(currentHandPlayer2)
        {
            cardToAdd.gameObject
        };
            currentHandPlayer2 = newList.ToArray();
            cardsInHandPlayer2++;
        }
    }

    // Método para obtener las cartas en juego de un jugador específico
    public List<CardManager> GetCardsInGame(int playerNumber)
    {
        // Instant action slots are included, so an instant card still waiting to be discarded is
        // returned too.
        List<GameObject> cardsInPlayArrayForPlayer;

        if (playerNumber == 1)
        {
            // Unir todas las listas de cartas en juego del jugador 1
            cardsInPlayArrayForPlayer = new List<GameObject>();
            cardsInPlayArrayForPlayer.AddRange(currentInstrumentInGamePlayer1);
            cardsInPlayArrayForPlayer.AddRange(currentComposerInGamePlayer1);
            cardsInPlayArrayForPlayer.AddRange(currentActionPassiveInGamePlayer1);
            cardsInPlayArrayForPlayer.AddRange(currentActionInstantInGamePlayer1);
            cardsInPlayArrayForPlayer.AddRange(currentSheetMusicInGamePlayer1);
        }
        else if (playerNumber == 2)
        {
            // Unir todas las listas de cartas en juego del jugador 2
            cardsInPlayArrayForPlayer = new List<GameObject>();
            cardsInPlayArrayForPlayer.AddRange(currentInstrumentInGamePlayer2);
            cardsInPlayArrayForPlayer.AddRange(currentComposerInGamePlayer2);
            cardsInPlayArrayForPlayer.AddRange(currentActionPassiveInGamePlayer2);
            cardsInPlayArrayForPlayer.AddRange(currentActionInstantInGamePlayer2);
            cardsInPlayArrayForPlayer.AddRange(currentSheetMusicInGamePlayer2);
        }
        else
        {
            // Retornar una lista vacía si el número de jugador no es válido
            return new List<CardManager>();
        }

        // Convertir la lista de GameObjects a una lista de CardManager, asegurándose de que el GameObject no sea null
        List<CardManager> cardsInPlay = new List<CardManager>();
        foreach (var cardObject in cardsInPlayArrayForPlayer)
        {
            // Only objects registered in cardManagers count, and only when their state is InGame.
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager cardManager))
            {
                if (cardManager.currentState == CardManager.CardState.InGame)
                {
                    cardsInPlay.Add(cardManager);
                }
            }
        }
        return cardsInPlay;
    }

    // Obtener el total de puntos de concierto de un jugador basado en los objetos de juego
    public int GetTotalConcertPointsForPlayer(int playerNumber)
    {
        int totalPoints = 0;
        // Any player number other than 1 is totalled as player two.
        GameObject[][] cardsArrays;

        if (playerNumber == 1)
        {
            cardsArrays = new GameObject[][]
            {
                currentInstrumentInGamePlayer1,
                currentComposerInGamePlayer1,
                currentActionPassiveInGamePlayer1,
                currentActionInstantInGamePlayer1,
                currentSheetMusicInGamePlayer1
            };
        }
        else
        {
            cardsArrays = new GameObject[][]
            {
                currentInstrumentInGamePlayer2,
                currentComposerInGamePlayer2,
                currentActionPassiveInGamePlayer2,
                currentActionInstantInGamePlayer2,
                currentSheetMusicInGamePlayer2
            };
        }

        foreach (GameObject[] cardsArray in cardsArrays)
        {
            foreach (GameObject cardObject in cardsArray)
            {
                if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager cardManager))
                {
                    // Sumar puntos de concierto solo si la carta está activa
                    if(cardManager.currentInGameState == CardManager.InGameState.Active)
                    {
                        totalPoints += cardManager.concertPoints;
                    }
                }
            }
        }

        return totalPoints;
    }


    // Subrutinas para coger cartas
    public IEnumerator Draw7CardsDelay() {
        // Cards alternate between the players, 7 each. With 14 draws at 0.15 s apiece, the deal
        // takes about 2.1 s.
        for (int i = 0; i < 7; i++) {
            Draw1Card(1);
            yield return new WaitForSeconds(0.15f);
            Draw1Card(2);
            yield return new WaitForSeconds(0.15f);
        }
    }

    public IEnumerator Draw2CardsDelay(int playerId) {
        for (int i = 0; i < 2; i++) {
            Draw1Card(playerId);
            yield return new WaitForSeconds(0.15f);
        }
    }

    public IEnumerator Draw3CardsDelay(int playerId) {
        for (int i = 0; i < 3; i++) {
            Draw1Card(playerId);
            yield return new WaitForSeconds(0.15f);
        }
    }

    private IEnumerator MoveCardToHand(GameObject card, Vector3 targetPosition, Quaternion targetRotation, float duration)
    {
        float time = 0;
        Vector3 startPosition = card.transform.position;
        Quaternion startRotation = card.transform.rotation;

        while (time < duration) {
            // The third argument of MoveTowards is a maximum distance from the start in world
            // units, not a fraction. The card reaches the target once that distance covers the
            // gap, and the lines after the loop snap it in place.
            card.transform.position = Vector3.MoveTowards(startPosition,targetPosition,time / duration);
            card.transform.rotation = Quaternion.Lerp(startRotation, targetRotation, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        card.transform.position = targetPosition; // Asegurar que la posición final es exacta
        card.transform.rotation = targetRotation;

        // Both hands are re-laid out, because moving one card can shift the slots of either hand.
        UpdateHandCardPosition(handPositionPlayer1, currentHandPlayer1);
        UpdateHandCardPosition(handPositionPlayer2, currentHandPlayer2);

        // Bonuses are recalculated only after the card has arrived.
        RecalculateBonuses();
    }

    // Subrutina para mover la carta al descarte
    private IEnumerator MoveCardToDiscard(GameObject card, Vector3 targetLocalPosition, float duration)
    {
        float time = 0;
        Vector3 startLocalPosition = card.transform.localPosition;

        while (time < duration)
        {
            // Local coordinates are used, so the target is relative to the card's parent.
            card.transform.localPosition = Vector3.MoveTowards(startLocalPosition, targetLocalPosition, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        card.transform.localPosition = targetLocalPosition;  // Asegurar que la posición final es exacta
    }


    // Subrutina para mover la carta a su posición local de juego
    private IEnumerator MoveCardToPlay(GameObject card, Vector3 targetLocalPosition, float duration)
    {
        float time = 0;
        Vector3 startLocalPosition = card.transform.localPosition;

        while (time < duration)
        {
            card.transform.localPosition = Vector3.MoveTowards(startLocalPosition, targetLocalPosition, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        card.transform.localPosition = targetLocalPosition;// Asegurar que la posición final es exacta
    }

    // Subrutina para descartar carta instantánea
    private IEnumerator HandleInstantCardDiscard(GameObject card)
    {
        if (cardManagers.TryGetValue(card, out CardManager cardManager))
        {
            // The flag stays true across the one-second wait and is cleared only at the end. If
            // the card is not registered, the flag is never set.
            IsHandlingInstantCard = true;
            // Recalcular los bonos después de jugar la carta
            RecalculateBonuses();

            // Espera de 1 segundo para visualizar la carta
            yield return new WaitForSeconds(1);

            cardManager.DiscardCardSfx();

        // Calcular la nueva posición del descarte y ajustar el eje Z dependiendo del jugador
        Vector3 targetLocalPosition = new Vector3(0, discardPosition, cardManager.currentPlayer == CardManager.Player.one ? 0.1f : -0.1f);

            // Añadir la carta al descarte y eliminarla del array en juego
        if (cardManager.currentPlayer == CardManager.Player.one)
        {
            // Registrar el mensaje de descarte
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DiscardCard"), gameManager.GetColoredPlayerName(1), cardManager.cardName.text));
            CardToDiscard(card, ref currentActionInstantInGamePlayer1, ref currentDiscardPlayer1);
            // The instant slot is replaced with a fresh array of length one, so the player's next
            // instant card finds an empty slot.
            currentActionInstantInGamePlayer1 = new GameObject[1]; // Reiniciar el hueco de la carta instantánea
        }
        else
        {
            // Registrar el mensaje de descarte
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DiscardCard"), gameManager.GetColoredPlayerName(2), cardManager.cardName.text));
            CardToDiscard(card, ref currentActionInstantInGamePlayer2, ref currentDiscardPlayer2);
            currentActionInstantInGamePlayer2 = new GameObject[1]; // Reiniciar el hueco de la carta instantánea
        }

            // Actualiza los contadores basados en el tipo de la carta movida y el jugador
            UpdateCountersOnDiscard(cardManager);

            // Iniciar la coroutine para mover la carta al descarte
            StartCoroutine(MoveCardToDiscard(card, targetLocalPosition, 0.8f));

            // The state changes right away; the card is still moving toward the discard pile at
            // that moment.
            cardManager.ChangeState(CardManager.CardState.InDiscard);
            IsHandlingInstantCard = false;
        }
    }

    // Subrutina para mover las cartas de juego a la mano
    private IEnumerator MoveCardToHandFromInGame(CardManager cardToMove) {

        int playerId = cardToMove.currentPlayer == CardManager.Player.one ? 1 : 2;

        // Si la mano está llena, simplemente salimos de la subrutina
        if ((playerId == 1 && cardsInHandPlayer1 >= 7) || (playerId == 2 && cardsInHandPlayer2 >= 7))
        {
            Debug.Log("Mano llena. No se puede mover la carta.");
            yield break;  // Salimos de la subrutina sin hacer nada
        }

        cardToMove.ActivateCard(true, false);
        cardToMove.desactivateAllProtection();
        cardToMove.DrawCardSfx();

        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("ToHandCard"), gameManager.GetColoredPlayerName(playerId), cardToMove.cardName.text));

        cardToMove.ChangeState(CardManager.CardState.InHand);

        // The card must be added to the hand before the hand slot is read below, because the slot
        // index comes from the hand count that this call has just raised.
        AddCardToHandAndUpdateCounters(cardToMove, playerId);
        RemoveCardFromInGameAndUpdateCounters(cardToMove, playerId);

        // The returning card takes the last occupied hand slot. Example: with 3 cards after
        // adding, slot index 2 is used.
        GameObject targetHandPosition = playerId == 1 ? handPositionPlayer1[cardsInHandPlayer1 - 1] // Iniciamos desde el último elemento
                                                    : handPositionPlayer2[cardsInHandPlayer2 - 1]; // Iniciamos desde el último elemento

        // Iniciar la coroutine para mover la carta a la mano
        yield return StartCoroutine(MoveCardToHand(cardToMove.gameObject, targetHandPosition.transform.position, targetHandPosition.transform.rotation, 0.5f));

        GameObject[] targetHandPositionValue = playerId == 1 ? currentHandPlayer1
                                                    : currentHandPlayer2;

        // The hand is laid out again after the move, since other cards may have shifted while it
        // travelled.
        UpdateHandCardPosition(playerId == 1 ? handPositionPlayer1 : handPositionPlayer2, targetHandPositionValue);
    }

    // Método para contar cartas de un tipo, subtipo y/o periodo en juego.
    int CountCardsByCondition(CardManager.Player player, CardManager.CardType? type = null, CardManager.CardSubtype? subtype = null, CardManager.CardPeriod? period = null, string cardNameKey = null, string excludeCardId = null, bool countActive = true, bool countInactive = false)
    {
        int count = 0;
        List<GameObject> cardsInPlay = new List<GameObject>();

        if (player == CardManager.Player.one)
        {
            cardsInPlay.AddRange(currentInstrumentInGamePlayer1);
            cardsInPlay.AddRange(currentComposerInGamePlayer1);
            cardsInPlay.AddRange(currentActionPassiveInGamePlayer1);
            cardsInPlay.AddRange(currentActionInstantInGamePlayer1);
            cardsInPlay.AddRange(currentSheetMusicInGamePlayer1);
        }
        else if (player == CardManager.Player.two)
        {
            cardsInPlay.AddRange(currentInstrumentInGamePlayer2);
            cardsInPlay.AddRange(currentComposerInGamePlayer2);
            cardsInPlay.AddRange(currentActionPassiveInGamePlayer2);
            cardsInPlay.AddRange(currentActionInstantInGamePlayer2);
            cardsInPlay.AddRange(currentSheetMusicInGamePlayer2);
        }

        foreach (var cardObject in cardsInPlay)
        {
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                // The card whose id matches excludeCardId is skipped; this lets a card leave
                // itself out of its own count.
                if (card.cardId != excludeCardId && ((countActive && card.currentInGameState == CardManager.InGameState.Active) || (countInactive && card.currentInGameState == CardManager.InGameState.Desactive)))
                {
                    if (type.HasValue && card.currentType != type.Value)
                        continue;
                    if (subtype.HasValue && card.currentSubtype != subtype.Value)
                        continue;
                    if (period.HasValue && card.currentPeriod != period.Value)
                        continue;
                    if (string.IsNullOrEmpty(cardNameKey) || card.cardNameKey == cardNameKey)
                        count++;
                }
            }
        }
        return count;
    }

    bool FindActiveCardByCondition(CardManager.Player player, CardManager.CardType? type, CardManager.CardSubtype? subtype = null, CardManager.CardPeriod? period = null, string requiredCardNameKey = null, string excludeCardId = null)
    {
        GameObject[] cardsToCheck;

        // Selección del array de cartas según el tipo y subtipo
        if (type == CardManager.CardType.SheetMusic)
        {
            cardsToCheck = player == CardManager.Player.one ? currentSheetMusicInGamePlayer1 : currentSheetMusicInGamePlayer2;
        }
        else if (type == CardManager.CardType.Action && subtype == CardManager.CardSubtype.Instant)
        {
            cardsToCheck = player == CardManager.Player.one ? currentActionInstantInGamePlayer1 : currentActionInstantInGamePlayer2;
        }
        else if (type == CardManager.CardType.Action && subtype == CardManager.CardSubtype.Passive)
        {
            cardsToCheck = player == CardManager.Player.one ? currentActionPassiveInGamePlayer1 : currentActionPassiveInGamePlayer2;
        }
        else if (type == CardManager.CardType.Composer)
        {
            cardsToCheck = player == CardManager.Player.one ? currentComposerInGamePlayer1 : currentComposerInGamePlayer2;
        }
        else
        {
            cardsToCheck = player == CardManager.Player.one ? currentInstrumentInGamePlayer1 : currentInstrumentInGamePlayer2;
        }

        // Busca la carta en el array seleccionado
        foreach (var cardObject in cardsToCheck)
        {
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                if (card.cardId != excludeCardId)  // Asegura que la carta no es la excluida
                {
                    if (subtype.HasValue && card.currentSubtype != subtype.Value)
                        continue;
                    if (period.HasValue && card.currentPeriod != period.Value)
                        continue;
                    // The first active card that matches ends the search; inactive matches are
                    // passed over.
                    if (string.IsNullOrEmpty(requiredCardNameKey) || card.cardNameKey == requiredCardNameKey)
                    {
                        // Solo cuenta si la carta está activa
                        if(card.currentInGameState == CardManager.InGameState.Active)
                            return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The cardId argument is compared with cardNameKey, not with cardId. Only composers and sheet
    /// music are searched, and composers come first, so a composer wins when both match.
    /// </summary>
    public CardManager FindCardByIdAndPlayer(string cardId, int playerNumber)
    {
        GameObject[] playerComposers, playerSheetMusic;

        if (playerNumber == 1)
        {
            playerComposers = currentComposerInGamePlayer1;
            playerSheetMusic = currentSheetMusicInGamePlayer1;
        }
        else
        {
            playerComposers = currentComposerInGamePlayer2;
            playerSheetMusic = currentSheetMusicInGamePlayer2;
        }

        // Primero busca en el array de compositores
        foreach (var cardObject in playerComposers)
        {
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                if (card.cardNameKey == cardId)
                {
                    return card; // Retorna la carta si se encuentra el ID
                }
            }
        }

        // Si no se ha encontrado en compositores, busca en las partituras
        foreach (var cardObject in playerSheetMusic)
        {
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                if (card.cardNameKey == cardId)
                {
                    return card; // Retorna la carta si se encuentra el ID
                }
            }
        }

        // Si no se ha encontrado ninguna carta, retorna null
        return null;
    }

    // Método actualizado para aceptar una condición de activación
    private void CheckAndActivateForPlayer(GameObject[] sheetMusicCards, GameObject[] instrumentCards, Dictionary<string, ActivationCondition> activationMap)
    {
        foreach (var cardObject in sheetMusicCards)
        {
            // Each sheet music card with an entry in the map applies its condition in turn. A
            // later condition can switch off instruments that an earlier one switched on, so the
            // order of the array decides the outcome.
            if (cardObject != null && cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                if (activationMap.TryGetValue(card.cardNameKey, out ActivationCondition condition))
                {
                    ActivateInstrumentsByCondition(instrumentCards, condition);
                }
            }
        }
    }

    private void ActivateInstrumentsByCondition(GameObject[] instrumentCards, ActivationCondition condition)
    {
        foreach (var cardObject in instrumentCards)
        {
            if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
            {
                // An instrument stays on if it matches the period or any listed subtype; it needs
                // only one of the two.
                if (card.currentPeriod == condition.Period || condition.Types.Contains(card.currentSubtype))
                {
                    if (card.currentInGameState == CardManager.InGameState.Desactive)
                    {
                        // Only cards whose state differs from the target are toggled, so matching
                        // cards that are already active are not activated a second time.
                        card.ActivateCard(false, true);
                    }
                }
                else if (card.currentPeriod != condition.Period && !condition.Types.Contains(card.currentSubtype))
                {
                    if (card.currentInGameState == CardManager.InGameState.Active)
                    {
                        card.DesactivateCard(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This pass only switches instruments off when a player has no sheet music. It never turns any
    /// back on; that happens through the activation conditions.
    /// </summary>
    public void UpdateInstrumentCardsState()
    {
        // Verificar si el jugador 1 no tiene partituras en juego
        if (cardsInSheetMusicPlayer1 == 0)
        {
            // Recorrer todas las cartas de instrumentos en juego del jugador 1 y desactivarlas
            foreach (var cardObject in currentInstrumentInGamePlayer1)
            {
                if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
                {
                    if (card.currentInGameState == CardManager.InGameState.Active)
                    {
                        card.DesactivateCard(false);
                    }
                }
            }
        }

        // Verificar si el jugador 2 no tiene partituras en juego
        if (cardsInSheetMusicPlayer2 == 0)
        {
            // Recorrer todas las cartas de instrumentos en juego del jugador 2 y desactivarlas
            foreach (var cardObject in currentInstrumentInGamePlayer2)
            {
                if (cardObject != null && cardManagers.TryGetValue(cardObject, out CardManager card))
                {
                    if (card.currentInGameState == CardManager.InGameState.Active)
                    {
                        card.DesactivateCard(false);
                    }
                }
            }
        }
    }
}
