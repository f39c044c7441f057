/*
 * Holds the text, artwork, card-mesh and new-badge references of one revealed card slot, which the
 * pack manager fills after a pack opens. It also plays the pack sound events through FMOD, each
 * attached to this object so the sound follows its position.
 */
using FMODUnity;
using UnityEngine;

public class UI_CardDetailCardPack : MonoBehaviour
{
    public GameObject newImage;

    public TMPro.TextMeshProUGUI cardName;
    public TMPro.TextMeshProUGUI cardType;
    public TMPro.TextMeshProUGUI cardSubtype;
    public TMPro.TextMeshProUGUI cardConcertPoints;
    public TMPro.TextMeshProUGUI cardInspirationPoints;
    public TMPro.TextMeshProUGUI cardDescription;
    public UnityEngine.UI.Image artworkImage;
    public GameObject cardRender;


    /// <summary>
    /// The pack manager plays this once per slot during the reveal. It calls the other four sounds
    /// only on its first slot.
    /// </summary>
    public void RevealCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Draw Card", gameObject);
    }

    public void OpenPackSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Open Pack", gameObject);
    }

    public void GainCardsSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Gain Cards", gameObject);
    }

    public void MovePackSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Move Pack", gameObject);
    }

    public void ExitCardsSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Exit Cards", gameObject);
    }
}
