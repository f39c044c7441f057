using TMPro;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive labels as children of this object; Start pre-creates initialSize of them (400 by
/// default).
/// </summary>
public class TextPool : MonoBehaviour
{
    // Reference to the TextMeshProUGUI prefab
    public TextMeshProUGUI textPrefab;

    // Initial pool size
    public int initialSize = 400;

    // Queue to store the pooled text objects
    private Queue<TextMeshProUGUI> pool = new Queue<TextMeshProUGUI>();

    void Start()
    {
        // Initialize the pool with the specified initial size
        for (int i = 0; i < initialSize; i++)
        {
            AddTextToPool();
        }
    }

    // Method to add a new text object to the pool
    private void AddTextToPool()
    {
        // Instantiate a new text object from the prefab and add it as a child of this pool
        TextMeshProUGUI newText = Instantiate(textPrefab, transform);
        // Initially, the object is inactive
        newText.gameObject.SetActive(false);
        // Enqueue the new text object into the pool
        pool.Enqueue(newText);
    }

    // Method to get a text object from the pool
    public TextMeshProUGUI GetText()
    {
        // If the pool is empty, add a new text object to the pool
        if (pool.Count == 0)
        {
            // Grows by one when empty, so GetText always returns a label; the pool never shrinks.
            AddTextToPool();
        }

        // Dequeue a text object from the pool and activate it
        TextMeshProUGUI newText = pool.Dequeue();
        newText.gameObject.SetActive(true);
        return newText;
    }

    // Method to return a text object back to the pool
    public void ReturnText(TextMeshProUGUI text)
    {
        // Deactivate the text object
        text.gameObject.SetActive(false);
        // Enqueue the text object back into the pool
        pool.Enqueue(text);
    }
}
