/*
 * Debug buttons that edit the saved player stats: one adds 100 claps and refreshes the stats UI,
 * the other grants every card in the scene's CardDictionary. Listeners added in Start are removed
 * in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cheats : MonoBehaviour
{
    public Button cheatButton;
    public Button cheatCardsButton;
    public UI_PlayerStats playerStatsUI;

    private void Start()
    {
        if (cheatButton != null)
        {
            cheatButton.onClick.AddListener(AddClaps);
        }
        if (cheatCardsButton != null)
        {
            cheatCardsButton.onClick.AddListener(AddAllCards);
        }
    }

    private void AddClaps()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        if (stats != null)
        {
            stats.AddClaps(100); 
            StatsSaveLoadManager.SaveStats(stats);
            // The stats UI is told to reload so the new claps total shows at once.
            playerStatsUI.OnStatsChanged();
        }
    }

    /// <summary>
    /// Maps every card key to PlayerStats.MaxCardsPerType, so duplicate keys collapse into one
    /// entry. The map is applied through AddCard and saved. A missing stats file or CardDictionary
    /// only logs an error.
    /// </summary>
    private void AddAllCards()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        if (stats != null)
        {
            CardDictionary cards = FindFirstObjectByType<CardDictionary>();
            if (cards != null && cards.cards != null)
            {
                Dictionary<string, int> newCards = new Dictionary<string, int>();
                foreach (Card card in cards.cards)
                {
                    newCards[card.cardNameKey] = PlayerStats.MaxCardsPerType; 
                }

                UpdatePlayerCards(stats, newCards);
                StatsSaveLoadManager.SaveStats(stats);
            }
            else
            {
                Debug.LogError("CardDictionary no encontrado o no inicializado.");
            }
        }
        else
        {
            Debug.LogError("No se pudieron cargar los datos del jugador.");
        }
    }


    private void UpdatePlayerCards(PlayerStats playerStats, Dictionary<string, int> newCards)
    {
        foreach (var card in newCards)
        {
            playerStats.AddCard(card.Key, card.Value);
        }
    }

    private void OnDestroy()
    {
        if (cheatButton != null)
        {
            cheatButton.onClick.RemoveListener(AddClaps);
        }
        if (cheatCardsButton != null)
        {
            cheatCardsButton.onClick.RemoveListener(AddAllCards);
        }
    }
}
