using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One clickable starter deck in the 3D scene. The first click locks this object, grants its cards
/// and an item, and creates a named deck.
/// </summary>
public class UI_ChoseDeck : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public enum StarterDeck
    {
        Renaissance,
        Baroque,
        Classical
    }

    public StarterDeck starterDeck;
    public GameObject starterCanvas;

    private MeshRenderer meshRenderer;

    public Color normalColor = Color.white;
    public Color hoverColor = Color.yellow;
    public Color clickColor = Color.red;

    private bool isClicked = false;

    public Animator choseStarterDeck;

    public UI_MenuController menuController;
    public UI_CardCollectionAssignmentManager cardCollectionManager;
    public UI_CardDeckCollectionAssignmentManager cardDeckCollectionManager;

    public UI_AudioManager audioManager;

    public UI_PlayerStats uiPlayerStats;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.material.color = normalColor;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isClicked)
        {
            meshRenderer.material.color = hoverColor;
            audioManager.OnButtonHover();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isClicked)
        {
            meshRenderer.material.color = normalColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // isClicked is never reset, so each instance acts at most once.
        if (!isClicked)
        {
            meshRenderer.material.color = clickColor;

            isClicked = true;
            switch (starterDeck)
            {
                case StarterDeck.Renaissance:
                    ExecuteRenaissanceAction();
                    audioManager.MoveDeck();
                    break;
                case StarterDeck.Baroque:
                    ExecuteBaroqueAction();
                    audioManager.MoveDeck();
                    break;
                case StarterDeck.Classical:
                    ExecuteClassicalAction();
                    audioManager.MoveDeck();
                    break;
            }

            audioManager.OnButtonClick();
            starterCanvas.SetActive(false);
        }
    }

    private void ExecuteRenaissanceAction()
    {
        Debug.Log("Renaissance Button Clicked");
        // choseDeck values 1, 2 and 3 match Renaissance, Baroque and Classical for the animator.
        choseStarterDeck.SetInteger("choseDeck", 1);
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Key is card id, value is copies. The same counts go to the collection and to the deck.
        var renaissanceDeckCards = new Dictionary<string, int>
        {
            { "003", 2 }, // Leonardo da Vinci
            { "004", 2 }, // Raphael
            { "010", 1 }, // Palestrina
            { "011", 2 }, // Da Vinci's Vitruvian Man
            { "012", 1 }, // Raphael’s Madonna
            { "013", 2 }, // Michelangelo's David
            { "022", 3 }, // Anonymous madrigalist
            { "023", 3 }, // ANonymous Monophony
            { "024", 1 }, // ANonymous Polyphony
            { "025", 2 }, // Orazio Vecchi "L’Amfiparnaso"
            { "026", 2 }, // Sofonisba Anguissola
            { "028", 2 }, // Anonymous Franco-Flemish Choral Book
            { "030", 1 }, // Tielman Susato
            { "032", 1 }, // Jannequin
            { "037", 2 }, // Lasso "Matona mia cara"
            { "040", 1 }, // Anonymous Galliard
            { "046", 1 }, // Francesc Peraga
            { "031", 2 }, // Albrecht Dürer
            { "608", 4 }, // Basic cantata use
            { "609", 3 }, // Basic orchestra use
            { "607", 2 }  // Performer
        };

        // Cards are added to the collection before the deck is written, so the deck only lists
        // cards the player owns.
        UpdatePlayerCards(playerStats, renaissanceDeckCards);

        // The deck key is the localized name, so the same deck gets a different key under each
        // language.
        UpdatePlayerDeckCards(playerStats, LeanLocalization.GetTranslationText("Renaissance Deck"), renaissanceDeckCards);

        // Each starter grants a distinct item: 100, 101 or 102.
        playerStats.AddItem(100, 1);
        StatsSaveLoadManager.SaveStats(playerStats);
        uiPlayerStats.OnStatsChanged();
        StartCoroutine(ActivatePlayPanelWithDelay());
    }

    private void ExecuteBaroqueAction()
    {
        Debug.Log("Baroque Button Clicked");
        choseStarterDeck.SetInteger("choseDeck", 2);
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        var baroqueDeckCards = new Dictionary<string, int>
        {
            { "102", 2 }, // J. S. Bach "Magnificat in E-flat major"
            { "104", 2 }, // Händel: Water Music Suite
            { "108", 2 }, // Claudio Monteverdi "Madrigals, Book VIII"
            { "109", 2 }, // Jean Henri D'Anglebert
            { "112", 2 }, // Avison Concerto Nº1, Op. 6
            { "118", 6 }, // J. S. Bach "Brandenburg Concerto N. 3, BWV 1048"
            { "119", 2 }, // J. S. Bach "Brandenburg Concerto N. 6, BWV 1051"
            { "120", 2 }, // Johan Joseph Fux "Gradus ad Parnassum"
            { "121", 2 }, // Francesco Gasparini "Armonico pratico al cimbalo"
            { "127", 1 }, // Agostino Steffani
            { "116", 1 }, // Quantz Concerto in C major
            { "131", 2 }, // Vivaldi
            { "143", 2 }, // Pergolesi Concerto grosso Op. 2 No. 2
            { "147", 1 }, // Heinrich Ignaz Franz Biber
            { "148", 1 }, // Pergolesi
            { "135", 1 }, // Anonymous
            { "137", 1 }, // Anonymous
            { "604", 1 }, // Harpsichord
            { "608", 4 }, // Basic cantata use
            { "609", 2 }, // Basic orchestra use
            { "607", 1 }  // Performer
        };

        UpdatePlayerCards(playerStats, baroqueDeckCards);
        UpdatePlayerDeckCards(playerStats, LeanLocalization.GetTranslationText("Baroque Deck"), baroqueDeckCards);

        playerStats.AddItem(101, 1);
        StatsSaveLoadManager.SaveStats(playerStats);
        uiPlayerStats.OnStatsChanged();
        StartCoroutine(ActivatePlayPanelWithDelay());
    }

    private void ExecuteClassicalAction()
    {
        Debug.Log("Classical Button Clicked");
        choseStarterDeck.SetInteger("choseDeck", 3);
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        var classicalDeckCards = new Dictionary<string, int>
        {
            { "201", 2 }, // Mozart Piano Concerto N. 21
            { "205", 2 }, // Haydn "String Quartet in E Minor, Op. 77 No. 2"
            { "206", 3 }, // Haydn "Symphony No. 26 “Lamentatione”, Hob. I:26
            { "215", 3 }, // London Symphony in mib Op 9 (arrow)
            { "222", 2 }, // Haydn "Piano Trio in E Major, Hob. XV:28"
            { "230", 1 }, // Haydn Burial
            { "226", 2 }, // Concert Chorus (Schoenberg)
            { "216", 2 }, // Purcell "Dido and Aeneas overture"
            { "217", 2 }, // Georg Friedrich Handel
            { "218", 2 }, // Alessandro Scarlatti "Stabat Mater"
            { "219", 2 }, // Mozart Didone abbandonata K. 42
            { "221", 1 }, // Mozart
            { "240", 1 }, // Wolfgang Amadeus Mozart "Don Giovanni, K 527"
            { "242", 2 }, // Domenico Cimarosa "Il matrimonio segreto"
            { "245", 2 }, // Clara von Hebenstreit-Pistor
            { "232", 1 }, // Blanterveuf, Marc-Antoine
            { "247", 1 }, // Hummel
            { "233", 1 }, // Chiaramella et al
            { "237", 1 }, // Gramignani
            { "234", 2 }, // Beethoven "Trio opus 97"
            { "608", 2 }, // Basic cantata use
            { "609", 1 }, // Basic orchestra use
            { "607", 2 }  // Performer
        };

        UpdatePlayerCards(playerStats, classicalDeckCards);
        UpdatePlayerDeckCards(playerStats, LeanLocalization.GetTranslationText("Classical Deck"), classicalDeckCards);

        playerStats.AddItem(102, 1);
        StatsSaveLoadManager.SaveStats(playerStats);
        uiPlayerStats.OnStatsChanged();
        StartCoroutine(ActivatePlayPanelWithDelay());
    }

    private void UpdatePlayerCards(PlayerStats playerStats, Dictionary<string, int> newCards)
    {
        foreach (var card in newCards)
        {
            playerStats.AddCard(card.Key, card.Value);
        }
    }

    /// <summary>
    /// Creates both deck entries if they are missing. For an existing deck, counts are overwritten
    /// per card rather than added to, and cards not listed here are kept.
    /// </summary>
    private void UpdatePlayerDeckCards(PlayerStats playerStats, string deckName, Dictionary<string, int> deckCards)
    {
        if (!playerStats.playerDecks.ContainsKey(deckName))
        {
            playerStats.playerDecks[deckName] = new List<string>();
        }

        if (!playerStats.playerDeckCards.ContainsKey(deckName))
        {
            playerStats.playerDeckCards[deckName] = new Dictionary<string, int>();
        }

        foreach (var card in deckCards)
        {
            playerStats.playerDeckCards[deckName][card.Key] = card.Value;
        }
    }

    /// <summary>
    /// The 3 s wait lets the deck-choice animation play. The single-frame yields then spread the
    /// refreshes across frames, with the deck list rebuilt before the dropdown reads it.
    /// </summary>
    private IEnumerator ActivatePlayPanelWithDelay()
    {
        yield return new WaitForSeconds(3f);
        cardDeckCollectionManager.deckManager.RefreshDecksList();
        yield return null;
        cardDeckCollectionManager.UpdateDeckDropdown();
        yield return null;
        cardCollectionManager.UpdateCardsCollection();
        yield return null;
        cardDeckCollectionManager.UpdateCardsCollection();
        yield return null;
        menuController.ActivateAllButtons();
        menuController.ActivatePlayPanel();
    }
}
