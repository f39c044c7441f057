using System;
using UnityEngine;
using TMPro;
using System.Linq;
using UnityEngine.UI;
using FMODUnity;
using Steamworks;
using Random = System.Random;
#if MIRROR
using Mirror;
#endif

public partial class CardsManager : MonoBehaviour
{
    //Action Cards
        public void ApplyInstantActionEffect(CardManager targetCard)
        {
            //Instant Orchestra
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "607" &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant Choir
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "033" && targetCard.currentSubtype == CardManager.CardSubtype.Choir &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant String
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "133" && targetCard.currentSubtype == CardManager.CardSubtype.String &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                    if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant Baroque
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "148" &&
                targetCard.currentPeriod != CardManager.CardPeriod.Baroque &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant Classic
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "233" && targetCard.currentSubtype == CardManager.CardSubtype.Woodwind &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                    if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant Romantics
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "334" && targetCard.currentSubtype == CardManager.CardSubtype.Brass &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                    if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }
            
            //Instant Impressionism
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "433" &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                if (!((selectedInstantActionCard.currentPlayer == CardManager.Player.one
                    ? currentSheetMusicInGamePlayer1
                    : currentSheetMusicInGamePlayer2)
                    .Any(cardGameObject => cardGameObject != null && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism)))
                {
                    selectedCard.InvalidCardSfx();
                    return;
                }

                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Instant Modernism
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "533" && targetCard.currentSubtype == CardManager.CardSubtype.Percussion &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                    if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect)
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                selectedCard = targetCard;
                selectedCard.HighlightCardForSelection(false);
                MoveCardToDiscard();
            }

            //Reactivate Orchestra
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "608" &&
                targetCard.currentInGameState == CardManager.InGameState.Desactive &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 == 0 && targetCard.currentType == CardManager.CardType.Instrument) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 == 0 && targetCard.currentType == CardManager.CardType.Instrument))
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.ActivateCard(true, true);
                targetCard.ResetDeepDeactivation();
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Reactivate Choir
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "034" && targetCard.currentSubtype == CardManager.CardSubtype.Choir &&
                targetCard.currentInGameState == CardManager.InGameState.Desactive &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 == 0) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 == 0))
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.ActivateCard(true, true);
                targetCard.ResetDeepDeactivation();
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Reactivate Woodwind
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "234" && targetCard.currentSubtype == CardManager.CardSubtype.Woodwind &&
                targetCard.currentInGameState == CardManager.InGameState.Desactive &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 == 0) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 == 0))
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.ActivateCard(true, true);
                targetCard.ResetDeepDeactivation();
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Reactivate Percussion
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "534" && targetCard.currentSubtype == CardManager.CardSubtype.Percussion &&
                targetCard.currentInGameState == CardManager.InGameState.Desactive &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 == 0) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 == 0))
                {
                    selectedCard.ActionDoneFailCardText(false);
                }
                else
                {
                    selectedCard.ActionDoneFailCardText(true);
                }
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.ActivateCard(true, true);
                targetCard.ResetDeepDeactivation();
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Deactivate Orchestra
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "609" &&
                targetCard.currentInGameState == CardManager.InGameState.Active &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                bool actionSucceeded = true;
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                {
                    actionSucceeded = false;
                }
                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer2 == 0 && targetCard.currentType == CardManager.CardType.Instrument) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer1 == 0 && targetCard.currentType == CardManager.CardType.Instrument))
                {
                    actionSucceeded = false;
                }
                selectedCard.ActionDoneFailCardText(actionSucceeded);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.DesactivateCard(true);
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Deactivate String
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "134" && targetCard.currentSubtype == CardManager.CardSubtype.String &&
                targetCard.currentState == CardManager.CardState.InGame &&
                targetCard.currentInGameState == CardManager.InGameState.Active)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                bool actionSucceeded = true;
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                {
                    actionSucceeded = false;
                }
                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer2 == 0 && targetCard.currentType == CardManager.CardType.Instrument) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer1 == 0 && targetCard.currentType == CardManager.CardType.Instrument))
                {
                    actionSucceeded = false;
                }
                selectedCard.ActionDoneFailCardText(actionSucceeded);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.DesactivateCard(true);
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Deactivate Instrument outside Romantic
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "335" && targetCard.currentType == CardManager.CardType.Instrument &&
                targetCard.currentPeriod != CardManager.CardPeriod.Romantic &&
                targetCard.currentState == CardManager.CardState.InGame &&
                targetCard.currentInGameState == CardManager.InGameState.Active)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                bool actionSucceeded = true;
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                {
                    actionSucceeded = false;
                }
                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer2 == 0 && targetCard.currentType == CardManager.CardType.Instrument) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer1 == 0 && targetCard.currentType == CardManager.CardType.Instrument))
                {
                    actionSucceeded = false;
                }
                selectedCard.ActionDoneFailCardText(actionSucceeded);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.DesactivateCard(true);
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Deactivate with Impressionism Instrument
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "434" && targetCard.currentSubtype != CardManager.CardSubtype.Instant &&
                targetCard.currentState == CardManager.CardState.InGame &&
                targetCard.currentInGameState == CardManager.InGameState.Active)
            {
                if (!((selectedInstantActionCard.currentPlayer == CardManager.Player.one
                    ? currentInstrumentInGamePlayer1
                    : currentInstrumentInGamePlayer2)
                    .Any(cardGameObject => cardGameObject != null && cardManagers[cardGameObject].currentPeriod == CardManager.CardPeriod.Impressionism)))
                {
                    selectedCard.InvalidCardSfx();
                    return;
                }

                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                bool actionSucceeded = true;
                if (targetCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    targetCard.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                {
                    actionSucceeded = false;
                }
                if ((selectedCard.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer2 == 0 && targetCard.currentType == CardManager.CardType.Instrument) ||
                    (selectedCard.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer1 == 0 && targetCard.currentType == CardManager.CardType.Instrument))
                {
                    actionSucceeded = false;
                }
                selectedCard.ActionDoneFailCardText(actionSucceeded);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.DesactivateCard(true);
                CheckAndActivateInstruments();
                UpdateInstrumentCardsState();
            }

            //Swap Choir with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "035" && targetCard.currentSubtype == CardManager.CardSubtype.Choir &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "035" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap Renaissance card with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "045" && targetCard.currentPeriod == CardManager.CardPeriod.Renaissance &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "045" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap String with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "135" && targetCard.currentSubtype == CardManager.CardSubtype.String &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "135" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap Woodwind with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "235" && targetCard.currentSubtype == CardManager.CardSubtype.Woodwind &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "235" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap Brass with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "336" && targetCard.currentSubtype == CardManager.CardSubtype.Brass &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "336" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap Impressionism card with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "435" && targetCard.currentPeriod == CardManager.CardPeriod.Impressionism &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "435" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Swap Percussion with a hand card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "535" && targetCard.currentSubtype == CardManager.CardSubtype.Percussion &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (!selectHandCardsTarget)
                {
                    selectHandCardsTarget = true;
                    inGameSelectedCard = targetCard;
                    return;
                }
            }
            else if (selectedInstantActionCard != null && targetCard != null && inGameSelectedCard != null && selectedInstantActionCard.cardNameKey == "535" &&
                targetCard.currentState == CardManager.CardState.InHand)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                if (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                CardManager inGameCard = inGameSelectedCard;
                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = inGameCard;
                selectedCard.HighlightCardForSelection(false);
                StartCoroutine(MoveCardToHandFromInGame(selectedCard));

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
                selectHandCardsTarget = false;
            }

            //Bonus Choir
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "036" && targetCard.currentSubtype == CardManager.CardSubtype.Choir &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints++;
                targetCard.concertPoints++;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Bonus String
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "136" && targetCard.currentSubtype == CardManager.CardSubtype.String &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints++;
                targetCard.concertPoints++;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Bonus Baroque Keyboard
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "146" && targetCard.currentPeriod == CardManager.CardPeriod.Baroque &&
                targetCard.currentSubtype == CardManager.CardSubtype.Keyboard &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints += 2;
                targetCard.concertPoints += 2;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Bonus Percussion
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "536" && targetCard.currentSubtype == CardManager.CardSubtype.Percussion &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints++;
                targetCard.concertPoints++;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Bonus from opponent's concert points
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "612")
            {
                if (targetCard.currentType == CardManager.CardType.Instrument || targetCard.currentType == CardManager.CardType.SheetMusic ||
                    targetCard.currentType == CardManager.CardType.Composer)
                {
                    if (targetCard.currentState == CardManager.CardState.InGame)
                    {
                        int opponentPlayer = 0;
                        if (selectedInstantActionCard.currentPlayer == CardManager.Player.one)
                        {
                            opponentPlayer = 2;
                        }
                        else if (selectedInstantActionCard.currentPlayer == CardManager.Player.two)
                        {
                            opponentPlayer = 1;
                        }
                        int opponentConcertPoints = GetTotalConcertPointsForPlayer(opponentPlayer);

                        targetCard.HighlightCardForSelection(true);
                        selectedCard = selectedInstantActionCard;
                        if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                        {
                            targetCard.HighlightCardForSelection(false);
                            selectedCard.InvalidCardSfx();
                            return;
                        }
                        else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                        {
                            targetCard.HighlightCardForSelection(false);
                            selectedCard.InvalidCardSfx();
                            return;
                        }

                        selectedCard.ActionDoneFailCardText(true);
                        PlayCard();

                        targetCard.HighlightCardForSelection(false);
                        targetCard.permanentBonusConcertPoints += opponentConcertPoints;
                        targetCard.concertPoints += opponentConcertPoints;
                        targetCard.UpdateConcertPointsTextColor();
                    }
                }
            }

            //Malus Woodwind
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "236" && targetCard.currentSubtype == CardManager.CardSubtype.Woodwind &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints -= 2;
                targetCard.concertPoints -= 2;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Malus Brass
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "337" && targetCard.currentSubtype == CardManager.CardSubtype.Brass &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints -= 2;
                targetCard.concertPoints -= 2;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Malus Percussion
            if (selectedInstantActionCard != null && targetCard != null && targetCard.currentInGameState == CardManager.InGameState.Active &&
                selectedInstantActionCard.cardNameKey == "436" && targetCard.currentSubtype == CardManager.CardSubtype.Percussion &&
                targetCard.currentState == CardManager.CardState.InGame)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                targetCard.HighlightCardForSelection(false);
                targetCard.permanentBonusConcertPoints -= 2;
                targetCard.concertPoints -= 2;
                targetCard.UpdateConcertPointsTextColor();
            }

            //Free play Renaissance Composer or Sheet Music
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "039")
            {
                if (targetCard.currentType == CardManager.CardType.Composer || targetCard.currentType == CardManager.CardType.SheetMusic)
                {
                    if (targetCard.currentState == CardManager.CardState.InHand && targetCard.currentPeriod == CardManager.CardPeriod.Renaissance)
                    {
                        targetCard.HighlightCardForSelection(true);
                        selectedCard = selectedInstantActionCard;
                        if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                        {
                            targetCard.HighlightCardForSelection(false);
                            selectedCard.InvalidCardSfx();
                            return;
                        }
                        else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                        {
                            targetCard.HighlightCardForSelection(false);
                            selectedCard.InvalidCardSfx();
                            return;
                        }

                        if (selectedCard.currentPlayer == CardManager.Player.one)
                        {
                            if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                                (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                                (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                                (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                                (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                            {
                                targetCard.HighlightCardForSelection(false);
                                selectedCard.InvalidCardSfx();
                                return;
                            }
                        }
                        if (selectedCard.currentPlayer == CardManager.Player.two)
                        {
                            if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                                (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                                (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                                (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                                (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                            {
                                targetCard.HighlightCardForSelection(false);
                                selectedCard.InvalidCardSfx();
                                return;
                            }
                        }

                        selectedCard.ActionDoneFailCardText(true);
                        PlayCard();

                        selectedCard = targetCard;
                        selectedCard.isFreeInspirationPoints = true;
                        selectedCard.UpdateInspirationPointsTextColor();
                        selectedCard.HighlightCardForSelection(false);
                        PlayCard();
                    }
                }
            }

            //Free play Baroque Instrument
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "139" && targetCard.currentType == CardManager.CardType.Instrument &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Baroque)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }

            //Free play Classical Instrument
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "239" && targetCard.currentType == CardManager.CardType.Instrument &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Classical)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }

            //Free play Romantic Instrument
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "340" && targetCard.currentType == CardManager.CardType.Instrument &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Romantic)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }

            //Free play Romantic card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "346" && targetCard.currentSubtype != CardManager.CardSubtype.Instant &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Romantic)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }

            //Free play Impressionism card
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "439" && targetCard.currentSubtype != CardManager.CardSubtype.Instant &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Impressionism)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }

            //Free play Modernism Passive
            if (selectedInstantActionCard != null && targetCard != null && selectedInstantActionCard.cardNameKey == "539" && targetCard.currentSubtype == CardManager.CardSubtype.Passive &&
                targetCard.currentState == CardManager.CardState.InHand &&
                targetCard.currentPeriod == CardManager.CardPeriod.Modernism)
            {
                targetCard.HighlightCardForSelection(true);
                selectedCard = selectedInstantActionCard;
                if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }
                else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
                {
                    targetCard.HighlightCardForSelection(false);
                    selectedCard.InvalidCardSfx();
                    return;
                }

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer1 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer1 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer1 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer1 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }
                if (selectedCard.currentPlayer == CardManager.Player.two)
                {
                    if ((targetCard.currentType == CardManager.CardType.Instrument && cardsInInstrumentPlayer2 >= MaxInstruments) ||
                        (targetCard.currentType == CardManager.CardType.SheetMusic && cardsInSheetMusicPlayer2 >= MaxSheetMusic) ||
                        (targetCard.currentType == CardManager.CardType.Composer && cardsInComposerPlayer2 >= MaxComposers) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Passive && cardsInActionPassivePlayer2 >= MaxActionPassive) ||
                        (targetCard.currentType == CardManager.CardType.Action && targetCard.currentSubtype == CardManager.CardSubtype.Instant))
                    {
                        targetCard.HighlightCardForSelection(false);
                        selectedCard.InvalidCardSfx();
                        return;
                    }
                }

                selectedCard.ActionDoneFailCardText(true);
                PlayCard();

                selectedCard = targetCard;
                selectedCard.isFreeInspirationPoints = true;
                selectedCard.UpdateInspirationPointsTextColor();
                selectedCard.HighlightCardForSelection(false);
                PlayCard();
            }
        }
}
