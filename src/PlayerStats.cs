using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerStats
{
    // Player name
    public string playerName;

    // Player avatar
    public byte[] playerAvatar; 
    
    // Player claps
    public int claps;
    
    // Player cards
    public Dictionary<string, int> playerCards;
    
    // Player items
    public Dictionary<int, int> playerItems;
    
    // Player basic packs
    public int basicPack;
    
    // Player Equipped Items
    public Dictionary<string, int> equippedItems;

    public Dictionary<string, List<string>> playerDecks;

    public Dictionary<string, Dictionary<string, int>> playerDeckCards;

    public string lastSelectedDeckName;

    public const int MaxCardsPerType = 10;

    // Variables for stats
    public int rank; // Player's rank based in claps
    public int clapsRecived; // How many claps has the player
    public int matchesWon; // How many matches has the player won
    public int imminentvictory; // How many times the Imminentvictory card has been used
    public int matchesLost; // How many matches the player has lost
    public int matchesPlayed; // How many matches the player has played
    public int winRate;
    public List<int> timePerMatch; // How many seconds the player has spent in the match
    public int timePlayed;
    public int cardCollection; // How many cards the player has
    public int totalCards;
    public int itemCollection; // How many items the player has
    public int cardPacksOpened; // How many cards packs the player has opened
    public int campaignFinished; // How many campaigns the player has finished
    
    // Player primary and secondary colors
    public string primaryColor;
    public string secondaryColor;
    
    // Variables for the AI opponents
    public List<string> usedNames; // List to store used names
    public List<byte[]> usedAvatars; // List to store used avatars
    public List<int> usedDecks; // List to store used decks

    
    public PlayerStats()
    {
        // Initialize the array of cards
        playerCards = new Dictionary<string, int>();
        
        // Initialize the array of items
        playerItems = new Dictionary<int, int>();

        // Initialize EquippedItems
        equippedItems = new Dictionary<string, int>();

        // Initialize the array of decks
        playerDecks = new Dictionary<string, List<string>>();

        // Initialize the array of cards in decks
        playerDeckCards = new Dictionary<string, Dictionary<string, int>>();

        // Initialize the last selected deck
        lastSelectedDeckName = "";
        
        // Initialize the time per match
        timePerMatch = new List<int>();

        // Initialize primary and secondary colors
        primaryColor = "#B18928"; // Gold
        secondaryColor = "#2874B1"; // Blue
        
        // Initialize playerName and playerAvatar
        playerName = "";
        playerAvatar = null;
        usedNames = new List<string>();
        usedAvatars = new List<byte[]>();
        usedDecks = new List<int>();
    }

    // Method to add cards to playerCards
    public void AddCard(string cardId, int quantity)
    {
        if (playerCards.ContainsKey(cardId))
        {
            playerCards[cardId] += quantity;

            if(playerCards[cardId] > MaxCardsPerType)
            {
                playerCards[cardId] = MaxCardsPerType;
            }
        }
        else
        {
            playerCards[cardId] = Mathf.Min(quantity, MaxCardsPerType);
        }
    }

    // Method to add items to playerItems
    public void AddItem(int itemId, int quantity)
    {
        if(itemId == 0)
        {
            basicPack += quantity;
        }
        else
        {
            if (playerItems.ContainsKey(itemId))
            {
                playerItems[itemId] += quantity;
                itemCollection += quantity;
            }
            else
            {
                playerItems.Add(itemId, quantity);
                itemCollection += quantity;
            }   
        }   
    }
    
    // Method to equip an item to a category
    public void EquipItem(string category, int itemId)
    {
        if (equippedItems == null)
        {
            equippedItems = new Dictionary<string, int>();
        }
        
        if (equippedItems.ContainsKey(category))
        {
            equippedItems[category] = itemId;
        }
        else
        {
            equippedItems.Add(category, itemId);
        }
    }
    
    // Method to add claps
    public void AddClaps(int amount)
    {
        claps += amount;
        clapsRecived += amount;
    }
    
    // Method to remove claps
    public void RemoveClaps(int amount)
    {
        claps -= amount;

        // Ensure claps do not go below 0
        if (claps < 0)
        {
            claps = 0;
        }
    }
    
    // Method to win match
    public void MatchWon(int amount)
    {
        matchesWon += amount;
        matchesPlayed += amount; // Match count
    }
    
    
    // Method to check if IMMINENTVICTORY was played
    public void Imminentvictory(int amount)
    {
        imminentvictory += amount;
    }
    
    // Method to loss match
    public void MatchesLost(int amount)
    {
        matchesLost += amount;
        matchesPlayed += amount; // Match count
    }
    
    // Method to open card pack
    public void CardPacksOpened(int amount)
    {
        cardPacksOpened += amount;
    }
    
    // Method to close campaign
    public void CampaignFinished(int amount)
    {
        campaignFinished += amount;
    }
    
    // Methods for ai opponents
    public string GetNextAIName(List<string> availableNames)
    {
        // If all names have been used, reset the usedNames list
        if (usedNames.Count >= availableNames.Count)
        {
            usedNames.Clear();
        }

        string nextAIName;
        do
        {
            // Choose a random name
            nextAIName = availableNames[UnityEngine.Random.Range(0, availableNames.Count)];
        } while (usedNames.Contains(nextAIName));
        // Add the selected name to the list of used names
        usedNames.Add(nextAIName);

        return nextAIName;
    }

    public byte[] GetNextAIAvatar(List<byte[]> availableAvatars)
    {
        if (usedAvatars.Count >= availableAvatars.Count)
        {
            usedAvatars.Clear();
        }
        
        byte[] nextAIAvatar;
        do
        {
            // Choose a random avatar from the list
            nextAIAvatar = availableAvatars[UnityEngine.Random.Range(0, availableAvatars.Count)];
        } while (usedAvatars.Contains(nextAIAvatar));
        // Add the selected avatar to the list of used avatars
        usedAvatars.Add(nextAIAvatar);
        
        return nextAIAvatar;
    }

    
    public int GetNextAIDeck(int deckCount)
    {
        if (usedDecks.Count >= deckCount)
        {
            usedDecks.Clear();
        }
        
        int nextAIDeck;
        do
        {
            nextAIDeck = UnityEngine.Random.Range(0, deckCount);
        } while (usedDecks.Contains(nextAIDeck));
        
        // Add the selected deck to the list of used decks
        usedDecks.Add(nextAIDeck);
        
        return nextAIDeck;
    }
}

// Avatar extension methods
public static class Texture2DExtensions
{
    // Method to convert Texture2D to byte array using Unity's PNG encoding
    public static byte[] ToByteArray(this Texture2D texture)
    {
        return texture.EncodeToPNG();
    }

    // Method to convert byte array back to Texture2D using Unity's PNG decoding
    public static Texture2D FromByteArray(this byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return null; // Return null for empty or invalid data
        }

        Texture2D texture = new Texture2D(2, 2); // Create texture with default size

        // LoadImage automatically handles resizing to fit the data's dimensions
        texture.LoadImage(data);

        return texture;
    }
}
