/*
 * Drives one clickable level tile on the campaign map. It paints the tile with an opponent's or
 * item's texture, tracks in the campaign save whether the level is cleared, and hands the chosen
 * opponent to the match setup. About 0.7 seconds after Start, LevelState reloads the campaign
 * save. If the win count grew while this tile was the current opponent, StartReward grants cards
 * and achievements, and then the tile is marked cleared, shows the player's Steam avatar and stops
 * taking clicks. A click either grants an item at once or opens the dialog and writes the opponent
 * into the deck save as player 2. It also records this tile's GameObject name as currentOpponent,
 * so the next LevelState pass can recognise the win; because tiles are keyed by GameObject name,
 * names must be unique on the map.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using System.Linq;
using Lean.Localization;

/// <summary>
/// Needs a BoxCollider and a MeshRenderer on the same object, since Awake fetches both without
/// checks. Pointer events come through the EventSystem, which for a 3D collider needs a physics
/// raycaster on the camera.
/// </summary>
public class C_LevelSetup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    // Colors
    public Color normalColor = Color.white;
    public Color hoverColor = Color.yellow;
    /// <summary>
    /// Stays on the tile while isClicked is true; Update puts normalColor back once the dialog is
    /// hidden again.
    /// </summary>
    public Color clickColor = Color.red;

    // Other parameters
    public bool isLevelClear;
    /// <summary>
    /// Mirrors the BoxCollider's enabled flag. Change it through SetInteractable so the collider
    /// follows; writing the field alone has no effect until UpdateInteractable runs.
    /// </summary>
    public bool interactable;
    /// <summary>
    /// Set once AssignSteamAvatar has put the player's avatar on the tile. While it is true,
    /// SetOpponentData and SetItemData keep the existing texture instead of overwriting it.
    /// </summary>
    public bool isSteamAvatarAssigned;
    public bool stateReady;
    private MeshRenderer meshRenderer;
    private BoxCollider boxCollider;
    /// <summary>
    /// Locks the tile on clickColor so hover and exit events don't repaint it while the dialog is
    /// open.
    /// </summary>
    private bool isClicked;
    public UI_AudioManager audioManager;

    // Level data fields
    private C_DialogBox dialogBox;
    public C_CampaignItems campaignItems;
    public C_LevelsManager levelsManager;
    public C_Rewards rewards;
    public GameObject dialog;
    public GameObject reward;
    /// <summary>
    /// The opponent fields below are filled by SetOpponentData and copied into the deck save as
    /// player 2 when the tile is clicked.
    /// </summary>
    public string opponentName;
    public Sprite opponentAvatar;
    public Texture2D opponentTexture;
    public List<string> opponentDeck;
    public int opponentRank;
    public Dictionary<string, int> opponentEquippedItems;
    public string opponentPrimaryColor;
    public string opponentSecondaryColor;
    /// <summary>
    /// A non-empty value turns the tile into an item pickup, so a click grants the item instead of
    /// opening the dialog. Only "Life" and "ChangeDeck" add something to the save.
    /// </summary>
    public string itemCampaignName;
    public Sprite itemCampaignAvatar;
    public Texture2D itemCampaignTexture;
    /// <summary>
    /// Holds the last localized dialog text, which is split into [bracketed] lines; one of those
    /// lines is shown.
    /// </summary>
    public string dialogString;

    private void Awake()
    {
        // dialog must be assigned in the inspector before Awake runs. The three managers are found
        // by scene search, so one of each is expected in the scene.
        dialogBox = dialog.GetComponent<C_DialogBox>();
        campaignItems = FindFirstObjectByType<C_CampaignItems>();
        levelsManager = FindFirstObjectByType<C_LevelsManager>();
        rewards = FindFirstObjectByType<C_Rewards>();

        boxCollider = GetComponent<BoxCollider>();

        meshRenderer = GetComponent<MeshRenderer>();
        // Reading .material gives this renderer its own material instance, so tinting here and in
        // the pointer handlers only changes this tile.
        meshRenderer.material.color = normalColor;

        // Applies the inspector value of interactable to the collider straight away, before
        // LevelState may disable it.
        UpdateInteractable();
    }

    void Start()
    {
        // Runs LevelState as a coroutine so its delay doesn't block Start.
        StartCoroutine(LevelState());
    }

    private void Update()
    {
        // Checked every frame, so the click tint is cleared as soon as the dialog becomes
        // inactive, whatever closed it.
        if(!dialog.activeSelf && isClicked)
        {
            isClicked = false;
            meshRenderer.material.color = normalColor;
        }
    }

    private void UpdateInteractable()
    {
        // The collider is what receives pointer raycasts, so disabling it stops hover and click
        // events for this tile.
        boxCollider.enabled = interactable;
    }

    public void SetInteractable(bool value)
    {
        interactable = value;
        UpdateInteractable();
    }

    IEnumerator LevelState()
    {
        // Nothing below runs before the delay ends, so for the first 0.7 s a cleared tile still
        // accepts clicks if interactable was true in the inspector.
        yield return new WaitForSeconds(0.7f);
        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();

        // If the campaign save don't have the state of the level, set it to false by default
        if (!campaign.levelStates.ContainsKey(gameObject.name))
        {
            campaign.levelStates[gameObject.name] = false;
        }

        // A win is detected when matchWin has grown past previousMatchWin and currentOpponent, set
        // by the click handler, names this tile. For example, matchWin 5, previousMatchWin 4 and
        // currentOpponent equal to this object's name. StartReward runs before the state update
        // and receives this same campaign object.
        if (campaign.matchWin > campaign.previousMatchWin && campaign.currentOpponent == gameObject.name)
        {
            StartReward(campaign);
        }

        // Update level state

        if ((campaign.matchWin > campaign.previousMatchWin && campaign.currentOpponent == gameObject.name) || campaign.levelStates[gameObject.name])
        {
            // Either the fresh win or an earlier saved clear marks the tile cleared, swaps in the
            // player's avatar and disables clicks.
            campaign.levelStates[gameObject.name] = true;

            AssignSteamAvatar();

            SetInteractable(false);
            isLevelClear = true;
        }
        else
        {
            // Writes false explicitly, so every tile that runs this ends up with an entry in
            // levelStates.
            campaign.levelStates[gameObject.name] = false;
        }

        // Saved once at the end. For the final boss this also persists the campaignFinished flag
        // that StartReward set on this same object.
        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    // Modify the opponent data
    public void SetOpponentData(string name, Sprite avatar, Texture2D texture, List<string> deck, int rank, Dictionary<string, int> equippedItems, string primaryColor, string secondaryColor)
    {
        // The incoming texture replaces the stored one only if there is none yet or no Steam
        // avatar is shown. A cleared tile therefore keeps the player's avatar while the rest of
        // the opponent data still updates.
        if(opponentTexture == null || !isSteamAvatarAssigned)
        {
            opponentTexture = texture;
        }
        
        opponentName = name;
        opponentAvatar = avatar;

        // The list and dictionary are kept by reference; the click handler copies them before
        // saving.
        opponentDeck = deck;
        opponentRank = rank;
        opponentEquippedItems = equippedItems;
        opponentPrimaryColor = primaryColor;
        opponentSecondaryColor = secondaryColor;

        // Change the texture of the level
        if (meshRenderer != null)
        {
            // With no texture, the material keeps whatever main texture it already had.
            if(opponentTexture != null)
            {
                Material opponentMat = meshRenderer.material;
                opponentMat.mainTexture = opponentTexture;
                // Force the update of the material
                meshRenderer.material = opponentMat;
            }
        }
    }

    /// <summary>
    /// Item counterpart of SetOpponentData. It uses the same texture rule, but the name and avatar
    /// are always replaced, and the name decides what a click grants.
    /// </summary>
    public void SetItemData(string itemName, Sprite avatar, Texture2D texture)
    {
        itemCampaignName = itemName;
        itemCampaignAvatar = avatar;

        if(itemCampaignTexture == null || !isSteamAvatarAssigned)
        {
            itemCampaignTexture = texture;
        }
        
        if (meshRenderer != null)
        {
            if (itemCampaignTexture != null)
            {
                Material itemMat = meshRenderer.material;
                itemMat.mainTexture = itemCampaignTexture;
                // Force the update of the material
                meshRenderer.material = itemMat;
            }
        }
    }

    /// <summary>
    /// Replaces the tile's texture with the local Steam user's large avatar and puts a frame,
    /// tinted with the player's saved primary colour, into the second material slot. Failures log
    /// an error, except that a zero image size does nothing. A missing frame material or slot still
    /// leaves the new avatar in place.
    /// </summary>
    void AssignSteamAvatar()
    {
        if (SteamManager.Initialized)
        {
            // Get the avatar of the Steam player and convert it to Texture2D
            int avatarHandle = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
            // Only -1 is treated as failure here; a handle whose image reports zero size is caught
            // by the size check below.
            if (avatarHandle != -1)
            {
                uint width, height;
                SteamUtils.GetImageSize(avatarHandle, out width, out height);
                if (width > 0 && height > 0)
                {
                    // RGBA uses 4 bytes per pixel, so a 64×64 avatar needs 64*64*4 = 16384 bytes.
                    // The same byte count is passed to Steam so it fills the whole buffer.
                    byte[] imageData = new byte[width * height * 4];
                    SteamUtils.GetImageRGBA(avatarHandle, imageData, (int)(width * height * 4));
                    // RGBA32 matches the byte layout Steam writes, so LoadRawTextureData can take
                    // the buffer as it is; the texture has no mipmaps.
                    Texture2D playerTexture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
                    playerTexture.LoadRawTextureData(imageData);
                    playerTexture.Apply();

                    // Flip the texture
                    Texture2D flippedTexture = FlipTexture(playerTexture);

                    // Update the level and the level opponent data
                    opponentTexture = flippedTexture;
                    // Assigning opponentTexture too means a later click sends the player's avatar
                    // as the player 2 icon. The flag set next makes SetOpponentData keep this
                    // texture.
                    meshRenderer.material.mainTexture = opponentTexture;
                    isSteamAvatarAssigned = true;

                    // Loaded by path from a Resources folder; the result is null if the asset is
                    // absent.
                    Material playerFrameMaterial = Resources.Load<Material>("Materials/PlayerFrameCampaign");

                    if (playerFrameMaterial != null)
                    {
                        // The frame goes into slot 1, so the renderer needs at least two
                        // materials.
                        if (meshRenderer.materials.Length > 1)
                        {
                            // The materials getter returns an array, and editing it does nothing
                            // until it is assigned back, hence the three steps.
                            Material[] materials = meshRenderer.materials;
                            materials[1] = playerFrameMaterial;
                            meshRenderer.materials = materials;
                            // primaryColor from the stats save must be an HTML colour string, such
                            // as #FF0000, for TryParseHtmlString to succeed.
                            if (ColorUtility.TryParseHtmlString(StatsSaveLoadManager.LoadStats().primaryColor, out Color colorPrimary))
                            {
                                playerFrameMaterial.SetColor("_BaseColor", colorPrimary);
                            }
                            else
                            {
                                Debug.LogError("No se pudo parsear el color primaryColor.");
                            }
                        }
                        else
                        {
                            Debug.LogError("El MeshRenderer no tiene suficientes materiales asignados.");
                        }
                    }
                    else
                    {
                        Debug.LogError("No se pudo cargar el material PlayerFrameCampaign.");
                    }
                }
            }
            else
            {
                Debug.LogError("No se pudo obtener el avatar de Steam.");
            }
        }
        else
        {
            Debug.LogError("Steam no está inicializado.");
        }
    }

    // Cambiar color al pasar el ratón
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Skipped while the tile is clicked, so neither the hover tint nor the hover sound fires
        // while the dialog is open.
        if (!isClicked)
        {
            meshRenderer.material.color = hoverColor;
            audioManager.OnButtonHover();
        }
    }

    // Restaurar color al salir
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isClicked)
        {
            meshRenderer.material.color = normalColor;
        }
    }

    // Cambiar color al hacer clic
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks only arrive while the collider is enabled. The tint stays until Update sees the
        // dialog inactive; the item path never opens the dialog, so there the tint is cleared on
        // the next frame if the dialog is already hidden.
        meshRenderer.material.color = clickColor;
        isClicked = true;

        // Add item if obj has it
        if (!string.IsNullOrEmpty(itemCampaignName))
        {
            // Add item
            PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();

            // Update live or ChangeDecks
            if (itemCampaignName == "Life")
            {
                Debug.Log($"Vida {campaign.playerLife}");
                // Incremented in the loaded save and then pushed to the item display, so a count
                // of 2 becomes 3 in both places.
                campaign.playerLife++;
                Debug.Log($"Vida añadida {campaign.playerLife}");
                campaignItems.SetLives(campaign.playerLife);
                FMODUnity.RuntimeManager.PlayOneShot("event:/SFX/Board/Campaign Get Item");
            }
            else if (itemCampaignName == "ChangeDeck")
            {
                campaign.playerChangeDeck++;
                Debug.Log("Cambio de mazo añadido");
                campaignItems.SetChangeDecks(campaign.playerChangeDeck);
                FMODUnity.RuntimeManager.PlayOneShot("event:/SFX/Board/Campaign Get Item");
            }

            // Update Steam avatar
            AssignSteamAvatar();
            // Update state of the level
            campaign.levelStates[gameObject.name] = true;
            // Any non-empty item name, even one other than Life or ChangeDeck, still clears the
            // tile and shows the avatar.
            isLevelClear = true;
            // Save
            CampaignSaveLoadManager.SaveCampaign(campaign);
            // Disabled after saving so the same item can't be collected twice;
            // levelsManager.UpdateUI runs last, once the save already holds the new state.
            SetInteractable(false);
            levelsManager.UpdateUI();
        }
        else
        {
            // Opponent path: once the dialog is open, Update can clear the click tint when it
            // closes.
            dialog.SetActive(true);

            // Change texts of the scripts
            if (dialogBox != null)
            {
                // dialogBox comes from the dialog object in Awake. Without a C_DialogBox the texts
                // are skipped, but the deck save below still happens.
                dialogBox.opponentName.text = opponentName;
                dialogBox.avatar.sprite = opponentAvatar;

                // Picks the era default from the object-name prefix. "Ro_" can't match the "R_"
                // test because the second character differs.
                if (gameObject.name.StartsWith("R_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCRenaissance");
                }
                else if (gameObject.name.StartsWith("B_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCBaroque");
                }
                else if (gameObject.name.StartsWith("C_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCClassic");
                }
                else if (gameObject.name.StartsWith("Ro_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCRomantic");
                }
                else if (gameObject.name.StartsWith("I_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCImpressionism");
                }
                else if (gameObject.name.StartsWith("M_"))
                {
                    dialogString = LeanLocalization.GetTranslationText("DialogNPCModernism");
                }

                // A listed boss name overrides the era default with its own translation key; other
                // opponent names keep the era text.
                switch (opponentName)
                {
                    case "Palestrina":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossPalestrina");
                        break;
                    case "Josquin des Prez":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossJosquin");
                        break;
                    case "Thomas Tallis":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossTallis");
                        break;
                    case "William Byrd":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossByrd");
                        break;
                    case "Orlando di Lasso":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossLasso");
                        break;
                    case "Bach":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossBach");
                        break;
                    case "Vivaldi":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossVivaldi");
                        break;
                    case "Handel":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossHandel");
                        break;
                    case "Pachelbel":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossPachelbel");
                        break;
                    case "Purcell":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossPurcell");
                        break;
                    case "Mozart":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossMozart");
                        break;
                    case "Beethoven":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossBeethoven");
                        break;
                    case "Haydn":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossHaydn");
                        break;
                    case "Salieri":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossSalieri");
                        break;
                    case "Gluck":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossGluck");
                        break;
                    case "Brahms":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossBrahms");
                        break;
                    case "Chopin":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossChopin");
                        break;
                    case "Tchaikovsky":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossTchaikovsky");
                        break;
                    case "Wagner":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossWagner");
                        break;
                    case "Mendelssohn":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossMendelssohn");
                        break;
                    case "Debussy":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossDebussy");
                        break;
                    case "Ravel":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossRavel");
                        break;
                    case "Satie":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossSatie");
                        break;
                    case "Delius":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossDelius");
                        break;
                    case "Albeniz":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossAlbeniz");
                        break;
                    case "Schoenberg":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossSchoenberg");
                        break;
                    case "Richard Strauss":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossStrauss");
                        break;
                    case "Webern":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossWebern");
                        break;
                    case "Respighi":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossRespighi");
                        break;
                    case "Holst":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossHolst");
                        break;
                    case "Maestro":
                        dialogString = LeanLocalization.GetTranslationText("DialogBossMaestro");
                        break;
                }

                // Each [bracketed] section becomes one candidate line. The lazy .*? stops at the
                // first closing bracket, so "[Hello][Ready?]" yields "Hello" and "Ready?"; text
                // outside brackets is ignored.
                string[] dialogList = Regex.Matches(dialogString, @"\[(.*?)\]")
                  .Cast<Match>()
                  .Select(m => m.Groups[1].Value)
                  .ToArray();

                if (dialogList.Length > 0)
                {
                    // Unity's integer Random.Range excludes its upper bound, so with 2 lines the
                    // index is 0 or 1.
                    dialogBox.dialog.text = dialogList[UnityEngine.Random.Range(0, dialogList.Length)];
                }
                else
                {
                    // A translation without any brackets produces no matches and shows "Error".
                    dialogBox.dialog.text = "Error";
                }
            }

            // Load the current decks
            PlayerDecks loadedDecks = DeckSaveLoadManager.LoadDecks();

            // Update the deck with the selected opponent deck
            Texture2D readableTexture = ConvertToReadableFormat(opponentTexture);
            // The opponent texture may not be CPU-readable, so it is first rendered into a
            // readable copy. FlipTexture then reads its pixels, and the flipped result is encoded
            // as JPG bytes for the deck save.
            byte[] iconData = FlipTexture(readableTexture).EncodeToJPG();
            loadedDecks.player2Name = opponentName;
            loadedDecks.player2Avatar = iconData;
            // New list and dictionary copies mean later edits to this tile's data don't change the
            // object handed to SaveDecks.
            loadedDecks.player2CardKeys = new List<string>(opponentDeck);
            loadedDecks.player2Rank = opponentRank;
            loadedDecks.player2EquippedItems = new Dictionary<string, int>(opponentEquippedItems);
            loadedDecks.player2PrimaryColor = opponentPrimaryColor;
            loadedDecks.player2SecondaryColor = opponentSecondaryColor;

            // Save
            DeckSaveLoadManager.SaveDecks(loadedDecks);
            audioManager.OnButtonClick();

            // Update the current opponent
            PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();

            // Stored by GameObject name; the next time LevelState runs, it compares this to decide
            // which tile earned the win.
            campaign.currentOpponent = gameObject.name;
            
            // Save the name of the current player is playing
            CampaignSaveLoadManager.SaveCampaign(campaign);
        }
    }

    /// <summary>
    /// Mirrors the texture vertically: pixel (x, y) moves to (x, height - 1 - y), so with height
    /// 64, row 0 becomes row 63. The source must be CPU-readable for GetPixel, and the result uses
    /// the constructor's default format.
    /// </summary>
    Texture2D FlipTexture(Texture2D original)
    {
        Texture2D flipped = new Texture2D(original.width, original.height);
        for (int x = 0; x < original.width; x++)
        {
            for (int y = 0; y < original.height; y++)
            {
                flipped.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }
        // Apply uploads the edited pixels to the GPU; without it the texture would render with its
        // old contents.
        flipped.Apply();
        return flipped;
    }

    /// <summary>
    /// Copies any texture, readable or not, into a new readable Texture2D. It draws the texture on
    /// the GPU into a temporary render target and reads the pixels back.
    /// </summary>
    Texture2D ConvertToReadableFormat(Texture2D texture)
    {
        RenderTexture tempRT = RenderTexture.GetTemporary(texture.width, texture.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        Graphics.Blit(texture, tempRT);

        Texture2D readableTexture = new Texture2D(texture.width, texture.height);
        // ReadPixels reads from whichever RenderTexture is active, so the previous one is saved
        // here and restored afterwards.
        RenderTexture previousRT = RenderTexture.active;
        RenderTexture.active = tempRT;
        readableTexture.ReadPixels(new Rect(0, 0, tempRT.width, tempRT.height), 0, 0);
        readableTexture.Apply();
        RenderTexture.active = previousRT;
        // Temporary render textures come from a pool and must be released, or each click would
        // keep one more allocated.
        RenderTexture.ReleaseTemporary(tempRT);

        return readableTexture;
    }

    /// <summary>
    /// Fills the three reward card keys for a defeated boss and unlocks its Steam achievement;
    /// opponents not named here get no reward panel. LevelState calls it before updating the tile's
    /// state and passes the campaign object it saves afterwards.
    /// </summary>
    private void StartReward(PlayerCampaign savedCampaign)
    {
        // Becomes true only when the opponent name matches one of the bosses below.
        bool showReward = false;

        // Give random card depending on opponentName
        if (opponentName == "Palestrina")
        {
            // Each era follows the same pattern: card 1 comes at random from a lower range, card 2
            // is fixed per boss, and card 3 comes at random from the next range. (6, 27) yields 6
            // to 26, and "D3" pads it to three digits, so 9 becomes "009".
            rewards.cardKey1 = Random.Range(6, 27).ToString("D3");
            rewards.cardKey2 = "001";
            rewards.cardKey3 = Random.Range(27, 48).ToString("D3");
            showReward = true;
            // StoreStats sends the change to Steam; SetAchievement alone only changes it locally.
            SteamUserStats.SetAchievement("ACH_BEAT_PALESTRINA");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Josquin des Prez")
        {
            rewards.cardKey1 = Random.Range(6, 27).ToString("D3");
            rewards.cardKey2 = "002";
            rewards.cardKey3 = Random.Range(27, 48).ToString("D3");
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_JOSQUIN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Thomas Tallis")
        {
            rewards.cardKey1 = Random.Range(6, 27).ToString("D3");
            rewards.cardKey2 = "003";
            rewards.cardKey3 = Random.Range(27, 48).ToString("D3");
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_TALLIS");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "William Byrd")
        {
            rewards.cardKey1 = Random.Range(6, 27).ToString("D3");
            rewards.cardKey2 = "004";
            rewards.cardKey3 = Random.Range(27, 48).ToString("D3");
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_BYRD");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Orlando di Lasso")
        {
            rewards.cardKey1 = Random.Range(6, 27).ToString("D3");
            rewards.cardKey2 = "005";
            rewards.cardKey3 = Random.Range(27, 48).ToString("D3");
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_LASSO");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Bach")
        {
            // From here on the keys already have three digits, so plain ToString is enough:
            // Random.Range(106, 128) gives 106 to 127.
            rewards.cardKey1 = Random.Range(106, 128).ToString();
            rewards.cardKey2 = "101";
            rewards.cardKey3 = Random.Range(128, 149).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_BACH");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Vivaldi")
        {
            rewards.cardKey1 = Random.Range(106, 128).ToString();
            rewards.cardKey2 = "102";
            rewards.cardKey3 = Random.Range(128, 149).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_VIVALDI");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Handel")
        {
            rewards.cardKey1 = Random.Range(106, 128).ToString();
            rewards.cardKey2 = "103";
            rewards.cardKey3 = Random.Range(128, 149).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_HANDEL");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Pachelbel")
        {
            rewards.cardKey1 = Random.Range(106, 128).ToString();
            rewards.cardKey2 = "104";
            rewards.cardKey3 = Random.Range(128, 149).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_PACHELBEL");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Purcell")
        {
            rewards.cardKey1 = Random.Range(106, 128).ToString();
            rewards.cardKey2 = "105";
            rewards.cardKey3 = Random.Range(128, 149).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_PURCELL");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Mozart")
        {
            rewards.cardKey1 = Random.Range(206, 228).ToString();
            rewards.cardKey2 = "201";
            rewards.cardKey3 = Random.Range(228, 249).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_MOZART");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Beethoven")
        {
            rewards.cardKey1 = Random.Range(206, 228).ToString();
            rewards.cardKey2 = "202";
            rewards.cardKey3 = Random.Range(228, 249).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_BEETHOVEN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Haydn")
        {
            rewards.cardKey1 = Random.Range(206, 228).ToString();
            rewards.cardKey2 = "203";
            rewards.cardKey3 = Random.Range(228, 249).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_HAYDN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Salieri")
        {
            rewards.cardKey1 = Random.Range(206, 228).ToString();
            rewards.cardKey2 = "204";
            rewards.cardKey3 = Random.Range(228, 249).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_SALIERI");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Gluck")
        {
            rewards.cardKey1 = Random.Range(206, 228).ToString();
            rewards.cardKey2 = "205";
            rewards.cardKey3 = Random.Range(228, 249).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_GLUCK");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Brahms")
        {
            // This era's ranges are wider than the others: 306 to 328 for card 1 and 329 to 350
            // for card 3.
            rewards.cardKey1 = Random.Range(306, 329).ToString();
            rewards.cardKey2 = "301";
            rewards.cardKey3 = Random.Range(329, 351).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_BRAHMS");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Chopin")
        {
            rewards.cardKey1 = Random.Range(306, 329).ToString();
            rewards.cardKey2 = "302";
            rewards.cardKey3 = Random.Range(329, 351).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_CHOPIN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Tchaikovsky")
        {
            rewards.cardKey1 = Random.Range(306, 329).ToString();
            rewards.cardKey2 = "303";
            rewards.cardKey3 = Random.Range(329, 351).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_TCHAIKOVSKY");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Wagner")
        {
            rewards.cardKey1 = Random.Range(306, 329).ToString();
            rewards.cardKey2 = "304";
            rewards.cardKey3 = Random.Range(329, 351).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_WAGNER");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Mendelssohn")
        {
            rewards.cardKey1 = Random.Range(306, 329).ToString();
            rewards.cardKey2 = "305";
            rewards.cardKey3 = Random.Range(329, 351).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_MENDELSSOHN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Debussy")
        {
            rewards.cardKey1 = Random.Range(406, 427).ToString();
            rewards.cardKey2 = "401";
            rewards.cardKey3 = Random.Range(427, 448).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_DEBUSSY");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Ravel")
        {
            rewards.cardKey1 = Random.Range(406, 427).ToString();
            rewards.cardKey2 = "402";
            rewards.cardKey3 = Random.Range(427, 448).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_RAVEL");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Satie")
        {
            rewards.cardKey1 = Random.Range(406, 427).ToString();
            rewards.cardKey2 = "403";
            rewards.cardKey3 = Random.Range(427, 448).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_SATIE");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Delius")
        {
            rewards.cardKey1 = Random.Range(406, 427).ToString();
            rewards.cardKey2 = "404";
            rewards.cardKey3 = Random.Range(427, 448).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_DELIUS");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Albeniz")
        {
            rewards.cardKey1 = Random.Range(406, 427).ToString();
            rewards.cardKey2 = "405";
            rewards.cardKey3 = Random.Range(427, 448).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_ALBENIZ");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Schoenberg")
        {
            rewards.cardKey1 = Random.Range(506, 527).ToString();
            rewards.cardKey2 = "501";
            rewards.cardKey3 = Random.Range(527, 548).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_SCHOENBERG");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Richard Strauss")
        {
            rewards.cardKey1 = Random.Range(506, 527).ToString();
            rewards.cardKey2 = "502";
            rewards.cardKey3 = Random.Range(527, 548).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_STRAUSS");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Webern")
        {
            rewards.cardKey1 = Random.Range(506, 527).ToString();
            rewards.cardKey2 = "503";
            rewards.cardKey3 = Random.Range(527, 548).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_WEBERN");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Respighi")
        {
            rewards.cardKey1 = Random.Range(506, 527).ToString();
            rewards.cardKey2 = "504";
            rewards.cardKey3 = Random.Range(527, 548).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_RESPIGHI");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Holst")
        {
            rewards.cardKey1 = Random.Range(506, 527).ToString();
            rewards.cardKey2 = "505";
            rewards.cardKey3 = Random.Range(527, 548).ToString();
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_HOLST");
            SteamUserStats.StoreStats();
        }
        if (opponentName == "Maestro")
        {
            // The final boss gives three fixed cards and no random ones.
            rewards.cardKey1 = "611";
            rewards.cardKey2 = "613";
            rewards.cardKey3 = "612";
            showReward = true;
            SteamUserStats.SetAchievement("ACH_BEAT_MAESTRO");
            SteamUserStats.StoreStats();

            // Finish the campaign (in LevelState's copy, which it saves after this)
            savedCampaign.campaignFinished = true;
            CampaignSaveLoadManager.SaveCampaign(savedCampaign);

            // Count campaign finished
            PlayerStats playerStatsLoaded = StatsSaveLoadManager.LoadStats();
            // The stats save is separate from the campaign save, so it is loaded, updated and
            // saved on its own.
            playerStatsLoaded.CampaignFinished(1);
            StatsSaveLoadManager.SaveStats(playerStatsLoaded);

            SteamUserStats.SetAchievement("ACH_CAMPAIGN_COMPLETE");
            SteamUserStats.StoreStats();
        }

        if (showReward)
        {
            // Show the reward
            reward.SetActive(true);

            // opponentName is passed as format argument {0} to the localized template.
            rewards.rewardText.text = string.Format(LeanLocalization.GetTranslationText("RewardTextCampaign"), opponentName);
            rewards.ShowRewardOptions();
        }

    }
}
