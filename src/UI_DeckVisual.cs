/*
 * Shows the selected deck on two 3D models with a name label, a period label and a texture loaded
 * from Resources. UpdateDeckVisual first checks three fixed decks, matched by name and a number
 * present in playerItems, which get their own texture and starter objects. Any other deck gets the
 * period most of its cards belong to, computed from the saved card counts, or a default texture
 * when it has none. ItemRotator lets the player spin each model by dragging the mouse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lean.Localization;
using TMPro;

public class UI_DeckVisual : MonoBehaviour
{
    public GameObject deckModelPlay;
    public GameObject deckModelDeck;
    public TMP_Text deckPlayName;
    public TMP_Text[] deckPlayPeriod;
    public TMP_Text deckDeckName;
    public TMP_Text[] deckDeckPeriod;
    public GameObject deckPlayPeriodStarter;
    public GameObject deckDeckPeriodStarter;

    public MeshRenderer modelPlay;
    public MeshRenderer modelDeck;
    public Material materialModel;
    private UI_DeckManager deckManager;

    /// <summary>
    /// Maps a card's cardPeriodN to the period key used for counting, translation and texture
    /// names; cards with other values are not counted.
    /// </summary>
    private Dictionary<int, string> periodMapping = new Dictionary<int, string>
    {
        {0, "Renaissance"},
        {1, "Baroque"},
        {2, "Classical"},
        {3, "Romantic"},
        {4, "Impressionism"},
        {5, "Modernism"},
        {6, "Conductor"}
    };

    /// <summary>
    /// Loaded by UpdateDeckVisual and read by CalculateDeckPeriod, so the period is computed from
    /// the data of the latest update.
    /// </summary>
    private PlayerStats playerStats;

    void Start()
    {
        InitializeDeckModel();

        // Assigned here and used later by CalculateDeckPeriod to reach the assignment manager's
        // card dictionary.
        deckManager = GetComponent<UI_DeckManager>();
        if (deckManager != null)
        {
            UpdateDeckVisual(deckManager.selectedDeck);
        }
    }

    private void InitializeDeckModel()
    {
        if (deckModelPlay != null)
        {
            deckModelPlay.SetActive(true);
            if (deckModelPlay.GetComponent<ItemRotator>() == null)
            {
                deckModelPlay.AddComponent<ItemRotator>();
            }
        }
        else
        {
            Debug.LogWarning("No se ha asignado ningún modelo 3D para el mazo.");
        }
        if (deckModelDeck != null)
        {
            deckModelDeck.SetActive(true);
            if (deckModelDeck.GetComponent<ItemRotator>() == null)
            {
                deckModelDeck.AddComponent<ItemRotator>();
            }
        }
        else
        {
            Debug.LogWarning("No se ha asignado ningún modelo 3D para el mazo.");
        }
    }

    /// <summary>
    /// Null is ignored. The starter objects show only for the three fixed decks. A fixed deck whose
    /// number is not a key in playerItems falls through to the card-count path like any other deck.
    /// </summary>
    public void UpdateDeckVisual(UI_Deck selectedDeck)
    {
        if (selectedDeck == null)
        {
            return;
        }

        playerStats = StatsSaveLoadManager.LoadStats();
        string deckName = selectedDeck.GetDeckName();
        string renaissanceName = LeanLocalization.GetTranslationText("Renaissance Deck");
        string classicalName = LeanLocalization.GetTranslationText("Classical Deck");
        string baroqueName = LeanLocalization.GetTranslationText("Baroque Deck");
        string texturePath = null;

        if (deckPlayName.text != deckName)
        {
            deckPlayName.text = deckName;
            deckDeckName.text = deckName;
        }

        // Each newly shown deck starts from the default orientation, undoing any ItemRotator spin.
        ResetModelRotation();

        bool specificPeriodSet = false;
        if ((deckName == "Renaissance Deck" || deckName == "Mazo Renacentista") && playerStats.playerItems.ContainsKey(100))
        {
            SetPeriodUI(true, renaissanceName);
            texturePath = "Decks/Deck Renaissance";
            specificPeriodSet = true;
        }

        if ((deckName == "Classical Deck" || deckName == "Mazo Clásico") && playerStats.playerItems.ContainsKey(102))
        {
            SetPeriodUI(true, classicalName);
            texturePath = "Decks/Deck Classical";
            specificPeriodSet = true;
        }

        if ((deckName == "Baroque Deck" || deckName == "Mazo Barroco") && playerStats.playerItems.ContainsKey(101))
        {
            SetPeriodUI(true, baroqueName);
            texturePath = "Decks/Deck Baroque";
            specificPeriodSet = true;
        }

        if (!specificPeriodSet)
        {
            string deckPeriod = CalculateDeckPeriod(selectedDeck);
            if (string.IsNullOrEmpty(deckPeriod))
            {
                SetPeriodUI(false, string.Empty);
                texturePath = "Decks/Conductor"; // Textura por defecto para mazos vacíos
            }
            else
            {
                // A two-period result such as "Baroque - Classical" is split and each part
                // translated separately.
                string translatedPeriod = deckPeriod.Contains(" - ")
                    ? TranslateCompositePeriod(deckPeriod)
                    : LeanLocalization.GetTranslationText(deckPeriod);

                SetPeriodUI(false, translatedPeriod);
                // The texture path is built from the untranslated key, so texture names do not
                // depend on language.
                texturePath = GetTexturePathForPeriod(deckPeriod);
            }
        }

        AssignTextureToModel(texturePath);
    }

    private void SetPeriodUI(bool activateStarter, string periodText)
    {
        deckPlayPeriodStarter.SetActive(activateStarter);
        deckDeckPeriodStarter.SetActive(activateStarter);
        foreach (TMP_Text periodText2 in deckDeckPeriod)
        {
            periodText2.text = periodText;
        }
        foreach (TMP_Text periodText2 in deckPlayPeriod)
        {
            periodText2.text = periodText;
        }
    }

    /// <summary>
    /// Splits on " - " and translates the first two parts, so "Baroque - Classical" becomes the two
    /// translated names joined by " - ".
    /// </summary>
    private string TranslateCompositePeriod(string period)
    {
        string[] periods = period.Split(new string[] { " - " }, System.StringSplitOptions.None);
        return $"{LeanLocalization.GetTranslationText(periods[0])} - {LeanLocalization.GetTranslationText(periods[1])}";
    }

    /// <summary>
    /// Empty paths are ignored, and a texture that fails to load only logs a warning and leaves the
    /// current one. Only modelPlay's texture is compared; when it differs, both models get the new
    /// one.
    /// </summary>
    private void AssignTextureToModel(string texturePath)
    {
        if (string.IsNullOrEmpty(texturePath))
        {
            return;
        }

        Texture2D texture = Resources.Load<Texture2D>(texturePath);
        if (texture != null)
        {
            if (modelPlay.material.GetTexture("_BaseMap") != texture)
            {
                modelPlay.material.SetTexture("_BaseMap", texture);
                modelDeck.material.SetTexture("_BaseMap", texture);
            }
        }
        else
        {
            Debug.LogWarning("No se encontró la textura para el periodo en la ruta: " + texturePath);
        }
    }

    /// <summary>
    /// Returns empty for a deck with no saved counts. Otherwise it sums each card's count into its
    /// period; a period holding at least 51% wins alone, else the top two are joined. Example: 30
    /// Baroque and 10 Classical gives 30 / 40 = 0.75, so "Baroque"; 18 Baroque, 12 Classical and 10
    /// Romantic gives 0.45, so "Baroque - Classical".
    /// </summary>
    private string CalculateDeckPeriod(UI_Deck deck)
    {
        string deckName = deck.GetDeckName();

        if (!playerStats.playerDeckCards.ContainsKey(deckName) || playerStats.playerDeckCards[deckName].Count == 0)
        {
            return string.Empty;
        }

        var deckCards = playerStats.playerDeckCards[deckName];
        var periodCounts = new Dictionary<string, int>
        {
            { "Renaissance", 0 },
            { "Baroque", 0 },
            { "Classical", 0 },
            { "Romantic", 0 },
            { "Impressionism", 0 },
            { "Modernism", 0 },
            { "Conductor", 0 }
        };

        int totalPeriodCards = 0;

        foreach (var cardEntry in deckCards)
        {
            var card = deckManager.deckAssignmentManager.cardDictionary.GetCardByNameKey(cardEntry.Key);
            if (card != null && periodMapping.ContainsKey(card.cardPeriodN))
            {
                string period = periodMapping[card.cardPeriodN];
                periodCounts[period] += cardEntry.Value;
                totalPeriodCards += cardEntry.Value;
            }
        }

        var sortedPeriods = periodCounts.OrderByDescending(x => x.Value).ToList();
        float dominancePercentage = (float)sortedPeriods[0].Value / totalPeriodCards;

        return dominancePercentage >= 0.51f ? sortedPeriods[0].Key : $"{sortedPeriods[0].Key} - {sortedPeriods[1].Key}";
    }

    /// <summary>
    /// "Baroque - Classical" maps to "Decks/Baroque_Classical" and "Romantic" to "Decks/Romantic".
    /// </summary>
    private string GetTexturePathForPeriod(string period)
    {
        return $"Decks/{(period.Contains(" - ") ? period.Replace(" - ", "_") : period)}";
    }

    private void ResetModelRotation()
    {
        if (deckModelPlay != null)
        {
            deckModelPlay.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }

        if (deckModelDeck != null)
        {
            deckModelDeck.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }
}

/// <summary>
/// Rotates its object while the mouse is dragged over it; Unity sends OnMouseDrag only to objects
/// with a collider.
/// </summary>
public class ItemRotator : MonoBehaviour
{
    public float rotationSpeed = 500f;

    /// <summary>
    /// Horizontal mouse movement spins around world up and vertical movement around world right,
    /// scaled by frame time: a Mouse X of 0.1 at 60 frames per second turns 0.1 x 500 / 60, about
    /// 0.83 degrees.
    /// </summary>
    void OnMouseDrag()
    {
        float rotationX = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;
        float rotationY = Input.GetAxis("Mouse Y") * rotationSpeed * Time.deltaTime;

        transform.Rotate(Vector3.up, -rotationX, Space.World);
        transform.Rotate(Vector3.right, rotationY, Space.World);
    }
}
