using System.Collections.Generic;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Item
{
    public int itemId;
    public string itemName;
    public string description;
    public float price;
    public GameObject model;
    public int quantity;
    public string requirement; // Descripción legible del requisito (opcional)
    public string requirementId; // ID del requisito (opcional)
    /// <summary>
    /// Period codes: 0 none, 1 win streak, 2 lose streak, 3 total.
    /// </summary>
    public int requirementPeriod; // 0: Ninguno, 1: Win Streak, 2: Lose Streak, 3: Total
    public int requirementCardAmount; // Cantidad requerida (opcional)
}

[System.Serializable]
public class Category
{
    public int categoryId;
    public string categoryName;
    public List<Item> items;
}
