/*
 * Hover preview for a card tile: entering shows the shared detail panel and fills it with this
 * tile's texts and sprites, and leaving hides it. Start replaces any Inspector value of the panel
 * field with the collection manager's panel and hides it. Before Start runs, the hover handlers
 * act only if a panel was assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class UI_CardDetail : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string cardNameKey;

    public TextMeshProUGUI cardName;
    public TextMeshProUGUI cardType;
    public TextMeshProUGUI cardSubtype;
    public TextMeshProUGUI cardConcertPoints;
    public TextMeshProUGUI cardInspirationPoints;
    public TextMeshProUGUI cardDescription;
    public Image artworkImage;
    public Image cardBackgroundImage;
    public Image[] flagImage;
    public TextMeshProUGUI amountText;

    public GameObject uiCardDetailPanel;
    private UI_CardCollectionAssignmentManager assignmentManager;
    private PlayerStats playerStats;


    void Start()
    {
        assignmentManager = Object.FindFirstObjectByType<UI_CardCollectionAssignmentManager>();

        uiCardDetailPanel = assignmentManager.uiCardDetailPanel;

        playerStats = StatsSaveLoadManager.LoadStats();

        if (uiCardDetailPanel != null)
        {
            uiCardDetailPanel.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (uiCardDetailPanel != null)
        {
            uiCardDetailPanel.SetActive(true);
            UpdateDetailPanel();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (uiCardDetailPanel != null)
        {
            uiCardDetailPanel.SetActive(false);
        }
    }

    void UpdateDetailPanel()
    {
        // The panel needs its own UI_CardDetail holding the target fields; without one nothing is
        // copied, yet the panel stays visible.
        UI_CardDetail detailPanel = uiCardDetailPanel.GetComponent<UI_CardDetail>();
        if (detailPanel != null)
        {
            detailPanel.cardName.text = cardName.text;
            detailPanel.cardType.text = cardType.text;
            detailPanel.cardSubtype.text = cardSubtype.text;
            detailPanel.cardConcertPoints.text = cardConcertPoints.text;
            detailPanel.cardInspirationPoints.text = cardInspirationPoints.text;
            detailPanel.cardDescription.text = cardDescription.text;
            detailPanel.artworkImage.sprite = artworkImage.sprite;
            detailPanel.cardBackgroundImage.sprite = cardBackgroundImage.sprite;
            detailPanel.amountText.text = amountText.text;

            // All flags follow one rule: hidden when this tile's amount text is empty, shown
            // otherwise. For example, "" hides every flag and "3" shows them all.
            foreach (var flag in detailPanel.flagImage)
            {
                if (amountText.text == "")
                {
                    flag.gameObject.SetActive(false);
                } else
                {
                    flag.gameObject.SetActive(true);
                }
            }

            // The amount label is switched on in either case, even when the copied text is empty.
            detailPanel.amountText.gameObject.SetActive(true);
        }
    }
}
