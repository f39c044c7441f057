/*
 * Shows the campaign's lives and deck-change tokens and turns match results into lost lives. Start
 * loads the campaign, shows the finished message if set, counts a match still flagged as started
 * as a loss, subtracts lives for losses since the last snapshot, flags game over at zero lives and
 * then lights the icons. Icons are driven through each Animator's IsActive bool, and the life just
 * lost plays a delayed fade-out. OnDestroy stores the current win and loss counts as the new
 * snapshot and deletes the save file after a game over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using TMPro;
using Lean.Localization;

public class C_CampaignItems : MonoBehaviour
{
    public System.Collections.Generic.List<GameObject> lives = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> changeDecks = new System.Collections.Generic.List<GameObject>();
    public bool looseMatch = false;
    public bool isGameOver = false;
    public GameObject gameOver;
    public GameObject gameOverContent;
    public GameObject campaignFinishedBox;
    private string path;
    public TextMeshProUGUI finishCampaignDialog;
    public C_PlayerNamesManager playerNamesManager;

    void Awake()
    {
        // Set in Awake so it is ready before Start or OnDestroy use it.
        path = Application.persistentDataPath + "/campaign.sav";
    }

    void Start()
    {
        playerNamesManager = FindFirstObjectByType<C_PlayerNamesManager>();
        gameOver.SetActive(false);
        gameOverContent.SetActive(false);
        campaignFinishedBox.SetActive(false);

        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();

        if(campaign.campaignFinished)
        {
            campaignFinishedBox.SetActive(true);
            finishCampaignDialog.text = string.Format(LeanLocalization.GetTranslationText("DialogCampaignFinished"),GetColoredPlayerName());
        }

        // Este bloque es para indicar si el jugador perdió ya que no existe ningún otro mecanismo para conocer el incremento de las propiedades matchLoose y matchWin
        if (campaign.matchStarted)
        {
            campaign.matchLoose++;
            campaign.matchStarted = false;
            CampaignSaveLoadManager.SaveCampaign(campaign);
        }

        // Order matters: UpdatePlayerLife lowers playerLife and sets looseMatch, which
        // CheckGameOver and SetLives then read.
        UpdatePlayerLife(campaign);
        CheckGameOver(campaign);
        SetLives(campaign.playerLife);
        SetChangeDecks(campaign.playerChangeDeck);
    }

    void UpdatePlayerLife(PlayerCampaign campaign)
    {
        // Calcular las derrotas solo como diferencia
        int lostMatches = campaign.matchLoose - campaign.previousMatchLoose;

        // Losses are counted against the snapshot taken in OnDestroy: with previousMatchLoose 2
        // and matchLoose 3, one life is lost and 3 lives become 2. Life never drops below 0.
        if (lostMatches > 0)
        {
            // Restar vidas basadas en las derrotas desde la última vez
            campaign.playerLife = Mathf.Max(campaign.playerLife - lostMatches, 0);
            CampaignSaveLoadManager.SaveCampaign(campaign);
            looseMatch = true;
        }
    }

    void CheckGameOver(PlayerCampaign campaign)
    {
        if (campaign.playerLife == 0)
        {
            gameOver.SetActive(true);
            isGameOver = true;
        }
    }

    /// <summary>
    /// Icons below lifeCount are lit and the rest turned off, except the first icon past lifeCount
    /// after a loss: it is lit, then faded by DeactivateWithAnimation, and looseMatch is cleared so
    /// later icons switch off at once. With three icons, 2 lives and a loss, icons 0 and 1 stay on
    /// and icon 2 fades; only one icon animates even if several lives were lost.
    /// </summary>
    public void SetLives(int lifeCount)
    {
        for (int i = 0; i < lives.Count; i++)
        {
            Animator animator = lives[i].GetComponent<Animator>();
            if (animator != null)
            {
                if (i < lifeCount)
                {
                    animator.SetBool("IsActive", true);
                }
                else
                {
                    if (looseMatch)
                    {
                        animator.SetBool("IsActive", true);
                        StartCoroutine(DeactivateWithAnimation(animator));
                        looseMatch = false;
                    }
                    else
                    {
                        animator.SetBool("IsActive", false);
                    }
                }
            }
            else
            {
                Debug.LogWarning($"El GameObject {lives[i].name} no tiene un componente Animator.");
            }
        }
    }

    /// <summary>
    /// Same lighting rule as SetLives without the fade; C_DeckManager also calls it after a deck
    /// change is spent.
    /// </summary>
    public void SetChangeDecks(int changeDeckCount)
    {
        for (int i = 0; i < changeDecks.Count; i++)
        {
            Animator animator = changeDecks[i].GetComponent<Animator>();
            if (animator != null)
            {
                if (i < changeDeckCount)
                {
                    animator.SetBool("IsActive", true);
                }
                else
                {
                    animator.SetBool("IsActive", false);
                }
            }
            else
            {
                Debug.LogWarning($"El GameObject {changeDecks[i].name} no tiene un componente Animator.");
            }
        }
    }

    /// <summary>
    /// Keeps the lost-life icon lit for 3 s, turns it off, waits the length of whatever state layer
    /// 0 is in, plays the loss sound, waits again and then activates gameOverContent.
    /// </summary>
    System.Collections.IEnumerator DeactivateWithAnimation(Animator animator)
    {
        yield return new WaitForSeconds(3);

        if (animator != null)
        {
            animator.SetBool("IsActive", false);

            // Espera el tiempo de la animación
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

            FMODUnity.RuntimeManager.PlayOneShot("event:/SFX/Board/Campaign Loose Item");

            // Espera de nuevo el tiempo de la animación para activar el panel
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

            gameOverContent.SetActive(true);
        }
        else
        {
            Debug.LogWarning("El Animator pasado es nulo.");
        }
    }

    public void CampaignFinished()
    {
        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();

        if(campaign.campaignFinished)
        {
            campaignFinishedBox.SetActive(true);
            finishCampaignDialog.text = string.Format(LeanLocalization.GetTranslationText("DialogCampaignFinished"),GetColoredPlayerName());
        }
    }
    public string GetColoredPlayerName()
    {
        // Relies on the manager found in Start; the result wraps the name in a TextMeshPro
        // rich-text colour tag.
        string color = playerNamesManager.colorPrimary;
        string playerName = playerNamesManager.namePlayer;
        // Formato de texto con el color
        return $"<color={color}>{playerName}</color>";
    }

    void OnDestroy()
    {
        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();
        // Snapshot so the next Start only counts losses recorded after this point.
        campaign.previousMatchWin = campaign.matchWin;
        campaign.previousMatchLoose = campaign.matchLoose;
        CampaignSaveLoadManager.SaveCampaign(campaign);

        if (isGameOver)
        {
            // Deleting the save file after a game over resets the campaign; it runs after the
            // snapshot save above, so that save is removed too.
            if (File.Exists(path))
            {
                File.Delete(path);

                Debug.Log("Archivo de campaña eliminado. La campaña se ha reiniciado.");
            }
            else
            {
                Debug.LogWarning("El archivo de campaña no existe, no se ha eliminado nada.");
            }
        }
    }
}
