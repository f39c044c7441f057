/*
 * Holds inspector references to the text and image elements of a card detail panel, such as name,
 * type, points, artwork and background, plus further indicator images and texts; it has no logic
 * of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardDetailUI : MonoBehaviour
{
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI cardType;
    public TextMeshProUGUI cardSubtype;
    public TextMeshProUGUI cardConcertPoints;
    public TextMeshProUGUI cardInspirationPoints;
    public TextMeshProUGUI cardDescription;
    public Image artworkImage;
    public Image cardBackgroundImage;
    public Image shieldImage;
    public Image chainImage;
    public Image timmerImage;
    public TextMeshProUGUI xImage;
    public Image tacetImage;
    public TextMeshProUGUI timmerText;
}
