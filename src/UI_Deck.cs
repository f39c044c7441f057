/*
 * Represents one entry in a deck list. Initialize stores the name and owning manager and wires the
 * button to select this deck. It must run before any card change, since AddCard and RemoveCard
 * report the whole list to that manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_Deck : MonoBehaviour
{
    public TextMeshProUGUI deckNameText;
    public Button deckButton;

    private string deckName;
    private List<string> deckCards = new List<string>();
    private UI_DeckManager deckManager;

    public void Initialize(string name, UI_DeckManager manager)
    {
        deckName = name;
        deckManager = manager;

        deckNameText.text = deckName;

        deckButton.onClick.AddListener(() => deckManager.SelectDeck(this));
    }

    public string GetDeckName()
    {
        return deckName;
    }

    /// <summary>
    /// Returns the live list, not a copy, so editing it changes this deck without notifying the
    /// manager.
    /// </summary>
    public List<string> GetDeckCards()
    {
        return deckCards;
    }

    public void SetDeckName(string newName)
    {
        deckName = newName;
        deckNameText.text = deckName;
    }

    public void Select()
    {
        deckButton.interactable = false;
    }

    public void Deselect()
    {
        deckButton.interactable = true;
    }

    public void AddCard(string cardName)
    {
        deckCards.Add(cardName);
        deckManager.UpdateDeckCards(this, deckCards);
    }

    /// <summary>
    /// Removes only the first match. An absent name leaves the list unchanged, but the manager is
    /// still notified.
    /// </summary>
    public void RemoveCard(string cardName)
    {
        deckCards.Remove(cardName);
        deckManager.UpdateDeckCards(this, deckCards);
    }
}
