/*
 * Drives the card-pack screen from one Animator. Each frame, Update reads the current state to
 * show or hide the open and next buttons, lock or unlock the menu, and start sounds once per state
 * entry. HandleOpenPack leads to WaitAndHandlePack, which spends a saved pack, draws five cards,
 * saves, and fills the card slots. The animator parameter cardPackAnim carries the flow: 1 when
 * packs remain, 0 when none are left, and 2 while opening. HandleNextButton resets it after the
 * spin ends.
 */
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class UI_CardPackAssignmentManager : MonoBehaviour
{
    public Animator packAnim;

    public TMPro.TextMeshProUGUI packsAmount;

    public Button openPack;
    public Button next;

    /// <summary>
    /// Latches the end of the non-looping spin state, so the collection refresh and the next button
    /// run once per visit.
    /// </summary>
    private bool hasIdleSpinCardsCompleted = false;
    /// <summary>
    /// Gates the open button in the idle state. PacksButton clears it, and it is set again 2.5
    /// seconds later.
    /// </summary>
    public bool openOk = false;

    /// <summary>
    /// Set when the sound sequence starts in the open state and cleared on leaving that state, so
    /// the sequence starts once per entry rather than every frame.
    /// </summary>
    private bool isSFXCoroutineRunning = false;
    private bool hasPlayedMovePackSfx = false;

    public UI_MenuController menuController;
    public UI_CardCollectionAssignmentManager cardCollectionManager;
    public UI_CardDeckCollectionAssignmentManager cardDeckCollectionManager;

    /// <summary>
    /// These are sound sources for the reveal, and slot 1 also plays the pack-level sounds.
    /// DisplayCardsInUI fills slots found by a scene search, not these fields.
    /// </summary>
    public UI_CardDetailCardPack uiCard1;
    public UI_CardDetailCardPack uiCard2;
    public UI_CardDetailCardPack uiCard3;
    public UI_CardDetailCardPack uiCard4;
    public UI_CardDetailCardPack uiCard5;

    void Update()
    {
        // State handling is skipped while the animator is inactive or has no controller, but the
        // space-bar shortcut below still runs.
        if (packAnim != null && packAnim.runtimeAnimatorController != null && packAnim.gameObject.activeSelf)
        {
            AnimatorStateInfo refreshPacks = packAnim.GetCurrentAnimatorStateInfo(0);
            if (refreshPacks.IsName("CardPack_Idle"))
            {
                // Idle with packs shows the open button only once openOk is set. Idle without
                // packs hides it but frees the menu. Any other state is mid-animation, so both the
                // button and the menu are locked.
                if (openOk)
                {
                    openPack.gameObject.SetActive(true);
                    menuController.ActivateAllButtons();
                }
            }
            else if (refreshPacks.IsName("CardPack_IdleNoPacks"))
            {
                openPack.gameObject.SetActive(false);
                menuController.ActivateAllButtons();
            }
            else
            {
                openPack.gameObject.SetActive(false);
                menuController.DeactivateAllButtons();
            }

            AnimatorStateInfo animStateCards = packAnim.GetCurrentAnimatorStateInfo(0);
            if (animStateCards.IsName("CardPack_Open"))
            {
                if (!isSFXCoroutineRunning)
                {
                    StartCoroutine(CardsPackSFX());
                    isSFXCoroutineRunning = true;
                }
            }
            else
            {
                isSFXCoroutineRunning = false;
            }

            AnimatorStateInfo moveCards = packAnim.GetCurrentAnimatorStateInfo(0);
            if (moveCards.IsName("CardPack_Entry"))
            {
                if (!hasPlayedMovePackSfx)
                {
                    uiCard1.MovePackSfx();
                    hasPlayedMovePackSfx = true;
                }
            }
            else
            {
                hasPlayedMovePackSfx = false;
            }

            AnimatorStateInfo stateInfo = packAnim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("CardPack_IdleSpinCards"))
            {
                // normalizedTime reaches 1 once a non-looping clip has played through. A value of
                // 1.02 with loop off triggers the refresh; a looping clip never does.
                if (stateInfo.normalizedTime >= 1f && !stateInfo.loop && !hasIdleSpinCardsCompleted)
                {
                    cardCollectionManager.UpdateCardsCollection();
                    cardDeckCollectionManager.UpdateCardsCollection();
                    next.gameObject.SetActive(true);
                    hasIdleSpinCardsCompleted = true;
                    isSFXCoroutineRunning = false;
                }
            }
            else
            {
                // Leaving the spin state rearms the latch and hides next each frame, so next is
                // visible only while the finished spin state holds.
                hasIdleSpinCardsCompleted = false;
                next.gameObject.SetActive(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space presses whichever button is usable, and open takes precedence over next.
            if (openPack.gameObject.activeSelf && openPack.interactable)
            {
                openPack.onClick.Invoke();
            }
            else if (next.gameObject.activeSelf && next.interactable)
            {
                next.onClick.Invoke();
            }
        }
    }

    public void UpdateCardPackAnimation()
    {
        if (!menuController.packsPanel3D.activeSelf)
        {
            return;
        }

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // The parameter is 1 when any basic pack is saved and 0 otherwise; for example, basicPack
        // 3 gives 1.
        packAnim.SetInteger("cardPackAnim", playerStats.basicPack > 0 ? 1 : 0);
        packsAmount.text = LeanLocalization.GetTranslationText("BasicPacks") + ": " + playerStats.basicPack.ToString();
    }

    public void HandleOpenPack()
    {
        if (!menuController.packsPanel3D.activeSelf)
        {
            return;
        }

        // Disabled at once, so clicks during the delay cannot start a second opening. The else
        // branch below or HandleNextButton re-enables it.
        openPack.interactable = false;
        StartCoroutine(WaitAndHandlePack());
    }

    private IEnumerator WaitAndHandlePack()
    {
        yield return new WaitForSeconds(0.2f);

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Proceeds only when the animator was told packs remain; otherwise the loaded stats are
        // neither changed nor saved.
        if (packAnim.GetInteger("cardPackAnim") == 1)
        {
            packAnim.SetInteger("cardPackAnim", 2);

            playerStats.basicPack -= 1;

            List<Card> randomCards = GetRandomCards(5);
            // Newness is recorded before any card is added, so a new card drawn twice in one pack
            // is marked new in both slots.
            List<bool> isNewCardList = new List<bool>();

            foreach (var card in randomCards)
            {
                bool isNew = !playerStats.playerCards.ContainsKey(card.cardNameKey);
                isNewCardList.Add(isNew);
            }

            foreach (var card in randomCards)
            {
                playerStats.AddCard(card.cardNameKey, 1);
            }

            playerStats.CardPacksOpened(1);
            SteamUserStats.SetAchievement("ACH_FIRST_PACK_OPENED");
            SteamUserStats.StoreStats();

            StatsSaveLoadManager.SaveStats(playerStats);

            // Reloaded after saving to read the updated opened count. The checks use >=, so every
            // opening past 100 or 500 sets that achievement again.
            playerStats = StatsSaveLoadManager.LoadStats();
            if (playerStats.cardPacksOpened >= 100)
            {
                SteamUserStats.SetAchievement("ACH_100_PACKS_OPENED");
                SteamUserStats.StoreStats();
            }
            if (playerStats.cardPacksOpened >= 500)
            {
                SteamUserStats.SetAchievement("ACH_500_PACKS_OPENED");
                SteamUserStats.StoreStats();
            }

            DisplayCardsInUI(randomCards, isNewCardList);

        }
        else
        {
            Debug.Log("Button pressed but no action taken. cardPackAnim is not 1, actual value: " + packAnim.GetInteger("cardPackAnim"));
            openPack.interactable = true;
        }

        yield return new WaitForSeconds(0.1f);
        // Shows the decremented count after an opening, or the unchanged count when nothing was
        // opened.
        packsAmount.text = LeanLocalization.GetTranslationText("BasicPacks") + ": " + playerStats.basicPack.ToString();
    }

    private IEnumerator CardsPackSFX()
    {
        // With the waits below, the sounds fall at about 0, 0.75, 1.25, 1.75, 2.25, 2.75 and 3.25
        // seconds. The exit sound then waits, polling each frame, for the exit state.
        uiCard1.OpenPackSfx();
        yield return new WaitForSeconds(0.75f);

        uiCard1.GainCardsSfx();
        yield return new WaitForSeconds(0.5f);

        uiCard1.RevealCardSfx();
        yield return new WaitForSeconds(0.5f);
        uiCard2.RevealCardSfx();

        yield return new WaitForSeconds(0.5f);
        uiCard3.RevealCardSfx();

        yield return new WaitForSeconds(0.5f);
        uiCard4.RevealCardSfx();

        yield return new WaitForSeconds(0.5f);
        uiCard5.RevealCardSfx();

        AnimatorStateInfo stateInfo = packAnim.GetCurrentAnimatorStateInfo(0);
        while (!stateInfo.IsName("CardPack_ExitCards"))
        {
            yield return null;
            stateInfo = packAnim.GetCurrentAnimatorStateInfo(0);
        }

        uiCard1.ExitCardsSfx();
    }

    List<Card> GetRandomCards(int count)
    {
        // Three card keys are excluded from the pool. Draws are with replacement, so one pack can
        // hold duplicates.
        List<Card> filteredCards = FindFirstObjectByType<CardDictionary>().cards.Where(card => card.cardNameKey != "611" && card.cardNameKey != "612" && card.cardNameKey != "613").ToList();

        List<Card> randomCards = new List<Card>();
        for (int i = 0; i < count; i++)
        {
            int index = Random.Range(0, filteredCards.Count);
            randomCards.Add(filteredCards[index]);
        }

        return randomCards;
    }


    void DisplayCardsInUI(List<Card> cards, List<bool> isNewCardList)
    {
        // FindObjectsSortMode.None gives no fixed order, so which slot shows which drawn card is
        // not tied to uiCard1 through uiCard5. Cards beyond the number of slots are not shown.
        UI_CardDetailCardPack[] uiCards = FindObjectsByType<UI_CardDetailCardPack>(FindObjectsSortMode.None);

        for (int i = 0; i < cards.Count && i < uiCards.Length; i++)
        {
            Card card = cards[i];
            UI_CardDetailCardPack detailCard = uiCards[i];
            bool isNew = isNewCardList[i];

            detailCard.cardName.text = card.cardName;
            detailCard.cardType.text = card.cardType;
            detailCard.cardSubtype.text = card.cardSubtype;
            // Cards with cardTypeN 3 show a blank concert-points value and use the action-card
            // front material.
            if (card.cardTypeN == 3)
            {
                detailCard.cardConcertPoints.text = "";
            }
            else
            {
                detailCard.cardConcertPoints.text = card.cardConcertPoints.ToString();
            }
            detailCard.cardInspirationPoints.text = card.cardInspirationPoints.ToString();
            detailCard.cardDescription.text = card.cardDescription;

            string artworkPath = "Artwork/" + card.cardNameKey;
            detailCard.artworkImage.sprite = LoadSprite(artworkPath);

            // For example, cardTypeN 3 with period 1 gives "Materials/Cards/Front Action Card
            // Baroque". An unmatched period yields "Unknown", and a material that fails to load is
            // skipped by the null check.
            string periodMaterialName = (card.cardTypeN == 3 ? "Materials/Cards/Front Action Card " : "Materials/Cards/Front Card ") + GetPeriodName(card.cardPeriodN);
            Material newMaterial = Resources.Load<Material>(periodMaterialName);
            Renderer renderer = detailCard.cardRender.GetComponent<MeshRenderer>();
            if (newMaterial != null && renderer != null && renderer.materials.Length > 1)
            {
                // Unity's materials property returns an array, so the slot-1 change takes effect
                // only when the whole array is assigned back.
                Material[] materials = renderer.materials;
                materials[1] = newMaterial;
                renderer.materials = materials;
            }

            Image newImageComponent = detailCard.newImage.GetComponent<Image>();
            if (newImageComponent != null)
            {
                // Only the alpha changes: opaque for a new card and transparent otherwise, so the
                // badge keeps its place in the layout.
                newImageComponent.color = new Color(
                    newImageComponent.color.r,
                    newImageComponent.color.g,
                    newImageComponent.color.b,
                    isNew ? 1f : 0f
                );
            }
        }
    }

    Sprite LoadSprite(string resourcePath)
    {
        // A missing path gives null, and that null sprite is still returned and assigned after the
        // warning.
        Sprite sprite = Resources.Load<Sprite>(resourcePath);
        if (sprite == null)
        {
            Debug.LogWarning("No se encontró el recurso en " + resourcePath);
        }
        return sprite;
    }

    string GetPeriodName(int periodN)
    {
        switch (periodN)
        {
            case 0:
                return "Renaissance";
            case 1:
                return "Baroque";
            case 2:
                return "Classical";
            case 3:
                return "Romantic";
            case 4:
                return "Impressionism";
            case 5:
                return "Modernism";
            case 6:
                return "Conductor";
            default:
                return "Unknown";
        }
    }

    public void HandleNextButton()
    {
        // Resets the animator parameter from the saved pack count, so the animator can return to
        // idle with or without packs, then restores the open button.
        UpdateCardPackAnimation();
        next.gameObject.SetActive(false);
        openPack.interactable = true;
    }

    public void PacksButton()
    {
        openOk = false;
        StartCoroutine(WaitAndSetAnimator());
    }

    private IEnumerator WaitAndSetAnimator()
    {
        yield return new WaitForSeconds(2.5f);
        openOk = true;
    }
}
