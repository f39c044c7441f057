/*
 * Holds an optional card period and a list of card subtypes as one value, nested inside
 * CardsManager.
 */
using FMODUnity;
using Lean.Localization;
using Mirror;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static UnityEngine.ParticleSystem;
using Resources = UnityEngine.Resources;

public partial class CardsManager : MonoBehaviour
{
    public struct ActivationCondition
    {
        public CardManager.CardPeriod? Period;
        public List<CardManager.CardSubtype> Types;

        /// <summary>
        /// Copies the params array into a new list, so later changes to Types leave the caller's
        /// array alone; with no types given the list is empty.
        /// </summary>
        public ActivationCondition(CardManager.CardPeriod? period, params CardManager.CardSubtype[] types)
        {
            Period = period;
            Types = new List<CardManager.CardSubtype>(types);
        }
    }
}
