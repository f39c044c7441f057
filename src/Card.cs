/*
 * Serializable data record for one card, filled by its constructor in argument order. The period,
 * type and subtype each come as a numeric code with a matching display string.
 * CardAssignmentManager maps the codes to CardManager enums and copies the strings, points and
 * description onto card objects, while cardNameKey identifies the card and names its artwork
 * resource.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Card
{
    public string cardNameKey;
    public string cardName;
    public int cardPeriodN;
    public string cardPeriod;
    public int cardTypeN;
    public string cardType;
    public int cardSubtypeN;
    public string cardSubtype;
    public int cardConcertPoints;
    public int cardInspirationPoints;
    public string cardDescription;

    public Card(string cardNameKey, string cardName, int cardPeriodN, string cardPeriod, int cardTypeN, string cardType, int cardSubtypeN, string cardSubtype, int cardConcertPoints, int cardInspirationPoints, string cardDescription)
    {
        this.cardNameKey = cardNameKey;
        this.cardName = cardName;
        this.cardPeriodN = cardPeriodN;
        this.cardPeriod = cardPeriod;
        this.cardTypeN = cardTypeN;
        this.cardType = cardType;
        this.cardSubtypeN = cardSubtypeN;
        this.cardSubtype = cardSubtype;
        this.cardConcertPoints = cardConcertPoints;
        this.cardInspirationPoints = cardInspirationPoints;
        this.cardDescription = cardDescription;
    }
}
