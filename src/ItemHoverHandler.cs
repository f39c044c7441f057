/*
 * Relays mouse hover over an item to a UI_ItemsManager: entering shows that item's description,
 * while leaving or disabling clears it.
 */
using UnityEngine;

public class ItemHoverHandler : MonoBehaviour
{
    private UI_ItemsManager itemsManager;
    private GameObject item;

    /// <summary>
    /// Must run before the first hover or disable, since those handlers dereference itemsManager.
    /// </summary>
    public void Initialize(UI_ItemsManager manager, GameObject itemObject)
    {
        itemsManager = manager;
        item = itemObject;
    }

    void OnMouseEnter()
    {
        itemsManager.ShowItemDescription(item);
    }

    void OnMouseExit()
    {
        itemsManager.ClearItemDescription();
    }

    private void OnDisable()
    {
        itemsManager.ClearItemDescription();
    }
}
