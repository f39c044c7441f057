using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

/// <summary>
/// BinaryFormatter requires Serializable and restores fields by name. After a rename, the renamed
/// field is not filled from files written earlier.
/// </summary>
[Serializable]
public class PlayerDecks
{
    public List<string> player1CardKeys;
    public List<string> player2CardKeys;
    public bool player2IsAI; // Whether player 2 is AI or a human player
    public bool friendVsFriend; // Whether the match is 2 players normal 
    public bool tutorial; // Whether the match is a tutorial or not
    public bool campaign; // Whether the match is a campaign or not

    // Player names
    public string player1Name; // Name of player 1
    public string player2Name; // Name of player 2
    
    // Player avatar    
    public byte[] player1Avatar; // Avatar of player 1
    public byte[] player2Avatar; // Avatar of player 2
    
    // EquippedItems
    public Dictionary<string, int> player1EquippedItems; // EquippedItems of player 1
    public Dictionary<string, int> player2EquippedItems; // EquippedItems of player 2

    // Player rank
    public int player1Rank; // Rank of player 1
    public int player2Rank; // Rank of player 2
    
    // Player primary color
    public string player1PrimaryColor;
    public string player2PrimaryColor;
    
    // Player secondary color
    public string player1SecondaryColor;
    public string player2SecondaryColor;

    
    // Both player colors based on the board
    public string player1Color;
    public string player2Color;
    
    /// <summary>
    /// Only the card lists and equipped-item maps are created here. Names, avatars and colors stay
    /// null until something assigns them.
    /// </summary>
    public PlayerDecks()
    {
        player1CardKeys = new List<string>();
        player2CardKeys = new List<string>();
        
        // Initialize EquippedItems
        player1EquippedItems = new Dictionary<string, int>();
        player2EquippedItems = new Dictionary<string, int>();
    }

    // Method to update the client's name and avatar in the host's deck save file
    public void UpdateClientData(string name, byte[] avatar, int rank, Dictionary<string, int> equippedItems, string primaryColor, string secondaryColor)
    {
        // Only player 2 fields change here, and player 1 data is left as it is.
        player2Name = name;
        player2Avatar = avatar;
        player2Rank = rank;
        // The entries are copied into the existing map, so later changes to the caller's
        // dictionary do not reach this object. equippedItems must not be null.
        player2EquippedItems.Clear();
        foreach (var item in equippedItems)
        {
            player2EquippedItems.Add(item.Key, item.Value);
        }
        player2PrimaryColor = primaryColor;
        player2SecondaryColor = secondaryColor;
    }
}

public static class DeckSaveLoadManager
{
    /// <summary>
    /// Decks have their own file, separate from the campaign and stats saves.
    /// </summary>
    private static string path = Application.persistentDataPath + "/Info.log";

    // Saving decks information
    public static void SaveDecks(PlayerDecks decks)
    {
        BinaryFormatter formatter = new BinaryFormatter();

        FileStream stream = new FileStream(path, FileMode.Create);

        // Serializing the decks object
        formatter.Serialize(stream, decks);
        stream.Close();
    }

    // Loading decks information
    public static PlayerDecks LoadDecks()
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveFileBinder();
            FileStream stream = new FileStream(path, FileMode.Open);

            // Deserializing the decks object
            PlayerDecks data = formatter.Deserialize(stream) as PlayerDecks;
            stream.Close();

            // This loader fills no null fields, so a field absent from an older file comes back
            // null.
            return data;
        }
        else
        {
            Debug.Log("Save file not found in " + path + ". Creating a new one.");

            // Creating default decks
            PlayerDecks decks = new PlayerDecks();

            // Save default decks to file
            SaveDecks(decks);

            return decks;
        }
    }
}
