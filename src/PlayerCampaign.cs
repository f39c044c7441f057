using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// BinaryFormatter does not call the constructor when loading. The defaults below apply only to new
/// campaigns, which is why LoadCampaign null-checks every collection.
/// </summary>
[Serializable]
public class PlayerCampaign
{
    public int playerLife; // Stores how many times the player can lose their deck
    public int playerChangeDeck; // Stores how many times the player can choose a new deck with the same rules (New decks after loosing)
    public int gameLevel; // Stores the player's current level in the game
    public int matchWin; // Stores how many times the player has won the match
    public int matchLoose; // Stores how many times the player has lost the match
    public int previousMatchWin; // Stores how many times the player has won the match
    public int previousMatchLoose; // Stores how many times the player has lost the match
    public bool matchStarted; // Stores if the match has started with a specific deck  

    public bool campaignFinished; // Stores if the campaign has been finished

    public float sliderPositionZ; // Stores the level slider position

    public List<string> campaignDecks; // List of decks names eg: "deck1", "deck2", "deck3"

    public string selectedCampaignDeck; // Stores which deck is selected

    /// <summary>
    /// The outer key is a deck name, and the inner map goes from card key to quantity.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> campaignDeckCards; // Stores the cards in each deck with their quantities

    // State of each level
    public Dictionary<string, bool> levelStates;

    // Opponent is selected for each level
    public Dictionary<string, string> opponentAssignments; // { "Level01_LeftPath": "OpponentA", ... }
    public Dictionary<string, string> itemAssignments;     // { "Level01_LeftPath": "FlashBomb_2perc", ... }
    public Dictionary<string, string> bossAssignments;
    
    // RENAISSANCE
    public Dictionary<string, bool> renaissanceLevelStates;
    /// <summary>
    /// The Baroque maps are declared in the Renaissance block. BinaryFormatter matches fields by
    /// name, so their position here does not affect saved files.
    /// </summary>
    public Dictionary<string, bool> baroqueLevelStates;

    public Dictionary<string, bool> renaissancePathStates;
    public Dictionary<string, bool> baroquePathStates;

    public Dictionary<string, bool> renaissanceBossStates;
    public Dictionary<string, bool> baroqueBossStates;


    // CLASSIC
    public Dictionary<string, bool> classicLevelStates;
    public Dictionary<string, bool> classicPathStates;
    public Dictionary<string, bool> classicBossStates;
    
    
    // ROMANTIC
    public Dictionary<string, bool> romanticLevelStates;
    public Dictionary<string, bool> romanticPathStates;
    public Dictionary<string, bool> romanticBossStates;
    
    
    // IMPRESSIONISM
    public Dictionary<string, bool> impressionismLevelStates;
    public Dictionary<string, bool> impressionismPathStates;
    public Dictionary<string, bool> impressionismBossStates;
    
    
    // MODERNISM
    public Dictionary<string, bool> modernismLevelStates;
    public Dictionary<string, bool> modernismPathStates;
    public Dictionary<string, bool> modernismBossStates;


    // Stores campaign opponent
    public string currentOpponent;

    /// <summary>
    /// Any collection added here also needs a null check in CampaignSaveLoadManager.LoadCampaign,
    /// because loaded objects skip this constructor.
    /// </summary>
    public PlayerCampaign()
    {
        playerLife = 3; // The player can lose their deck 3 times
        playerChangeDeck = 1; // The player can change between decks 1 time
        // Level 0 means no level has been entered yet.
        gameLevel = 0; // The player starts at level 0 (NONE)
        matchWin = 0; // The player has won 0 matches
        matchLoose = 0; // The player has lost 0 matches
        matchStarted = false; // The match has not started yet
        campaignFinished = false;

        previousMatchWin = 0;
        previousMatchLoose = 0;
        sliderPositionZ = 0; // The level slider is at the beginning of the level

        campaignDecks = new List<string>();
        // The selected deck starts as an empty string while the opponent starts as null. Code that
        // tests either one must expect its own starting value.
        selectedCampaignDeck = "";
        campaignDeckCards = new Dictionary<string, Dictionary<string, int>>(); // Stores the cards in each deck
        
        levelStates = new Dictionary<string, bool>(); // Stores the state of each level

        currentOpponent = null;
       
       // The assignment maps start empty and are keyed per level and path, such as
       // "Level01_LeftPath".
       opponentAssignments = new Dictionary<string, string>();
       itemAssignments = new Dictionary<string, string>();
       bossAssignments = new Dictionary<string, string>();


       
       // RENAISSANCE
       renaissanceLevelStates = new Dictionary<string, bool>();
       baroqueLevelStates = new Dictionary<string, bool>();

       renaissancePathStates = new Dictionary<string, bool>();
       baroquePathStates = new Dictionary<string, bool>();

       renaissanceBossStates = new Dictionary<string, bool>();
       baroqueBossStates = new Dictionary<string, bool>();
       
       
       
       // CLASSIC
       classicLevelStates = new Dictionary<string, bool>();
       classicPathStates = new Dictionary<string, bool>();
       classicBossStates = new Dictionary<string, bool>();
       
       
       
       // ROMANTIC
       romanticLevelStates = new Dictionary<string, bool>();
       romanticPathStates = new Dictionary<string, bool>();
       romanticBossStates = new Dictionary<string, bool>();
       
       
       // IMPRESSIONISM
       impressionismLevelStates = new Dictionary<string, bool>();
       impressionismPathStates = new Dictionary<string, bool>();
       impressionismBossStates = new Dictionary<string, bool>();
       
       
       // MODERNISM
       modernismLevelStates = new Dictionary<string, bool>();
       modernismPathStates = new Dictionary<string, bool>();
       modernismBossStates = new Dictionary<string, bool>();




    }
}
