/*
 * Saves one PlayerCampaign object to a fixed file in the app's persistent data folder with
 * BinaryFormatter, and reads it back. LoadCampaign reads the file through SaveFileBinder and then
 * replaces each null collection field it checks with an empty one, so an older file still loads
 * with usable dictionaries. If no file exists, it builds a default campaign, writes it with
 * SaveCampaign and returns it, so the next load reads from disk. Both methods use the shared
 * static path.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class CampaignSaveLoadManager
{
    /// <summary>
    /// The path is built once, when the class is first used, and every save and load uses this one
    /// file.
    /// </summary>
    private static string path = Application.persistentDataPath + "/campaign.sav";

    // Saving campaign information
    public static void SaveCampaign(PlayerCampaign campaign)
    {
        BinaryFormatter formatter = new BinaryFormatter();
       
        // FileMode.Create truncates an existing file, so each save replaces the whole previous
        // campaign instead of appending to it.
        FileStream stream = new FileStream(path, FileMode.Create);

        // Serializing the campaign object
        formatter.Serialize(stream, campaign);
        stream.Close();
    }

    // Loading campaign information
    public static PlayerCampaign LoadCampaign()
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Only reading goes through SaveFileBinder; writing uses a plain formatter.
            formatter.Binder = new SaveFileBinder();
            FileStream stream = new FileStream(path, FileMode.Open);

            // Deserializing the campaign object
            PlayerCampaign data = formatter.Deserialize(stream) as PlayerCampaign;
            stream.Close();

            // BinaryFormatter does not run the constructor, so a field missing from an older file
            // comes back null. Each check below swaps such a null for an empty collection, so
            // callers can index these dictionaries without null checks.
            if (data.campaignDecks == null)
            {
                data.campaignDecks = new List<string>();
            }

            // Initialize campaignDeckCards if null
            if (data.campaignDeckCards == null)
            {
                data.campaignDeckCards = new Dictionary<string, Dictionary<string, int>>();
            }

            // Initialize levelStates if null
            if (data.levelStates == null)
            {
                data.levelStates = new Dictionary<string, bool>();
            }
            
            
            // OTRAS O ANTIGUAS
            if (data.opponentAssignments == null)
                data.opponentAssignments = new Dictionary<string, string>();
            // The three assignment maps are patched one by one, so a file holding only some of
            // them still ends up with all three.
            if (data.itemAssignments == null)
                data.itemAssignments = new Dictionary<string, string>();
            if (data.bossAssignments == null)
                data.bossAssignments = new Dictionary<string, string>();
            
            
            // RENAISSANCE
            if (data.renaissanceLevelStates == null)
                data.renaissanceLevelStates = new Dictionary<string, bool>();

            // Each era has level, path and boss maps, and each map is checked on its own.
            if (data.renaissancePathStates == null)
                data.renaissancePathStates = new Dictionary<string, bool>();

            if (data.renaissanceBossStates == null)
                data.renaissanceBossStates = new Dictionary<string, bool>();
            
            
            
            // BAROQUE
            if (data.baroqueLevelStates == null)
                data.baroqueLevelStates = new Dictionary<string, bool>();

            if (data.baroquePathStates == null)
                data.baroquePathStates = new Dictionary<string, bool>();

            if (data.baroqueBossStates == null)
                data.baroqueBossStates = new Dictionary<string, bool>();
            
            // CLASSIC
            if (data.classicLevelStates == null)
                data.classicLevelStates = new Dictionary<string, bool>();

            if (data.classicPathStates == null)
                data.classicPathStates = new Dictionary<string, bool>();

            if (data.classicBossStates == null)
                data.classicBossStates = new Dictionary<string, bool>();
            
            // ROMANTIC
            if (data.romanticLevelStates == null)
                data.romanticLevelStates = new Dictionary<string, bool>();

            if (data.romanticPathStates == null)
                data.romanticPathStates = new Dictionary<string, bool>();

            if (data.romanticBossStates == null)
                data.romanticBossStates = new Dictionary<string, bool>();
            
            // IMPRESSIONISM
            if (data.impressionismLevelStates == null)
                data.impressionismLevelStates = new Dictionary<string, bool>();

            if (data.impressionismPathStates == null)
                data.impressionismPathStates = new Dictionary<string, bool>();

            if (data.impressionismBossStates == null)
                data.impressionismBossStates = new Dictionary<string, bool>();
            
            // MODERNISM
            if (data.modernismLevelStates == null)
                data.modernismLevelStates = new Dictionary<string, bool>();

            if (data.modernismPathStates == null)
                data.modernismPathStates = new Dictionary<string, bool>();

            if (data.modernismBossStates == null)
                data.modernismBossStates = new Dictionary<string, bool>();
            
            // Scalar fields such as playerLife or gameLevel keep whatever the file held; only the
            // listed collections are patched.
            return data;
        }
        else
        {
            Debug.Log("Save file not found in " + path + ". Creating a new one.");
            
            // A fresh campaign starts with 3 lives, 1 deck change, level 0 and all collections
            // empty.
            PlayerCampaign campaign = new PlayerCampaign();
            // Writing the default at once means the next LoadCampaign takes the file branch and
            // returns these same values.
            SaveCampaign(campaign);

            return campaign;
        }
    }
}
