using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Holds player stats in a separate file from the deck and campaign saves.
/// </summary>
public static class StatsSaveLoadManager
{
    private static string path = Application.persistentDataPath + "/PlayerStats.sav";

    // Saving stats information
    public static void SaveStats(PlayerStats stats)
    {
        // Creating a binary formatter
        BinaryFormatter formatter = new BinaryFormatter();

        // Opening a file stream to write to the file path
        FileStream stream = new FileStream(path, FileMode.Create);

        // Serializing the player stats object
        formatter.Serialize(stream, stats);

        // Closing the file stream
        stream.Close();
    }


    // Loading Stats information
    public static PlayerStats LoadStats()
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder is assigned before Deserialize, so this read resolves its types through
            // SaveFileBinder.
            formatter.Binder = new SaveFileBinder();
            FileStream stream = new FileStream(path, FileMode.Open);

            // Deserializing the player stats object
            PlayerStats data = formatter.Deserialize(stream) as PlayerStats;
            stream.Close();

            // Loading skips the PlayerStats constructor, so fields missing from older files arrive
            // null. Each collection is replaced with an empty one, and loaded values are kept.
            if (data.playerDecks == null)
            {
                data.playerDecks = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            }
            
            // Initialize the array of cards if it's null
            if (data.playerCards == null)
            {
                data.playerCards = new System.Collections.Generic.Dictionary<string, int>();
            }

            // Initialize the array of cards in decks if it's null
            if (data.playerDeckCards == null)
            {
                data.playerDeckCards = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>>();
            }

            // Initialize playerName and playerAvatar
            if (string.IsNullOrEmpty(data.playerName))
            {
                data.playerName = "";
            }

            if (data.playerAvatar == null)
            {
                data.playerAvatar = null;
            }

            if (data.timePerMatch == null)
            {
                data.timePerMatch = new System.Collections.Generic.List<int>();
            }

            // Initialize EquippedItems if null
            if (data.equippedItems == null)
            {
                data.equippedItems = new System.Collections.Generic.Dictionary<string, int>();
            }

            // Initialize AI opponents
            if (data.usedNames == null)
            {
                data.usedNames = new System.Collections.Generic.List<string>();
            }

            if (data.usedAvatars == null)
            {
                data.usedAvatars = new System.Collections.Generic.List<byte[]>();
            }
            
            if (data.usedDecks == null)
            {
                data.usedDecks = new System.Collections.Generic.List<int>();
            }

            return data;
        }
        else
        {
            // Only the first load, when no file exists, touches the UI. Later loads read the file
            // and have no side effects.
            Debug.Log("Save file not found in " + path + ", creating a new one with default values.");
            
            // Creating default stats
            PlayerStats stats = new PlayerStats();
            
            // Save default stats to file
            SaveStats(stats);
            
            // Get the reference to UI_MenuController
            UI_MenuController menuController = UnityEngine.Object.FindFirstObjectByType<UI_MenuController>();
            
            // The menu is reset only if a UI_MenuController exists in a loaded scene. Otherwise an
            // error is logged, and the new stats are returned either way.
            if (menuController != null)
            {
                // Call the method to deactivate all panels and then activate NameMenuPanel
                menuController.DeactivateAllPanels();
                menuController.ActivateStartingPanel();
                
                return stats;
            }
            else
            {
                Debug.LogError("UI_MenuController not found in the scene.");
            }
            
            return stats;
        }
    }
}
