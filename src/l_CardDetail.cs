/*
 * Holds references to one card slot's text fields and images, which the deck screen fills from
 * card data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class l_CardDetail : MonoBehaviour
{
    // Referencias a los componentes UI en la tarjeta
    public string cardNameKey;
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI cardType;
    public TextMeshProUGUI cardSubtype;
    public TextMeshProUGUI cardConcertPoints;
    public TextMeshProUGUI cardInspirationPoints;
    public TextMeshProUGUI cardDescription;
    public Image artworkImage;
    public Image cardBackgroundImage;
}
