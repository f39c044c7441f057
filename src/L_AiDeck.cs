using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the computer opponent's deck lists and turns one of them into a flat list of card codes.
/// Each dictionary maps a card code to how many copies go in the deck. Unity does not serialize
/// Dictionary, so aiDecks is not shown or filled in the Inspector. The lists the game uses are the
/// ones the constructor assigns.
/// </summary>
public class L_AiDeck : MonoBehaviour
{


    // This is the list of aiDecks that the AI can use. Add more if you want to add more decks


    public List<Dictionary<string, int>> aiDecks;

    /// <summary>
    /// Which deck is used is decided by the saved stats through GetNextAIDeck, not by anything in
    /// this method. Returns one string per copy, so the length is the sum of that deck's counts.
    /// The first list's counts add up to 40, so choosing it returns 40 codes.
    /// </summary>
    public List<string> GetRandomAiDeck()
    {
        // The value is used as a zero-based index, so the order of the decks in the constructor
        // decides which list a given value picks. Value 0 gives the list labelled "//1" and value
        // 52 gives the one labelled "//53". Inserting a deck in the middle shifts every later deck
        // by one position; appending at the end leaves existing positions alone. The index must
        // fall in 0 to aiDecks.Count - 1, or the list indexer throws ArgumentOutOfRangeException.
        // The count is passed so the stats side knows the current range, which grows or shrinks
        // whenever a deck is added or removed. Stats are loaded fresh on every call, so nothing
        // about the choice is cached on this component.
        var deckIndex = StatsSaveLoadManager.LoadStats().GetNextAIDeck(aiDecks.Count);
        // A new list is built on every call, so the caller can reorder, remove or draw from it
        // without touching the stored deck lists.
        var allCards = new List<string>();

        // Walks the chosen deck in Dictionary enumeration order. .NET does not promise that order,
        // and nothing here shuffles. The result keeps all copies of one code together, for example
        // "003","003","004","004","010". Shuffle it before use if draw order matters.
        foreach (var card in aiDecks[deckIndex])
        {
            // A count of zero or a negative count adds no copies, so that code is simply missing
            // from the result. Nothing throws in that case. A count of 10, like "421" in the list
            // labelled "//18", adds ten identical entries.
            for (int i = 0; i < card.Value; i++)
            {
                // Adds the same key string once per copy. Nothing checks that the code names a
                // real card. A mistyped code reaches the caller unchanged.
                allCards.Add(card.Key);
            }
        }

        // Nothing is cached, so repeated calls with the same index give equal but separate lists.
        return allCards;
    }

    /// <summary>
    /// Builds every deck list in a local variable first and assigns it to aiDecks only at the end,
    /// so aiDecks is set only once all 53 lists exist. A dictionary collection initializer calls
    /// Add for each entry, so a card code repeated inside one deck throws ArgumentException here.
    /// If that happens, aiDecks stays null and every later GetRandomAiDeck call fails. To give a
    /// card more copies, raise its count; don't add a second entry. The same code may appear in as
    /// many different decks as you like. Keys are compared as strings, so "003" and "3" would be
    /// two separate entries. Unity can run MonoBehaviour constructors more than once and off the
    /// main thread, for example during serialization. Keep this constructor to plain collection
    /// work and call no Unity API from it.
    /// </summary>
    public L_AiDeck()
    {
        // Add as many Dictionaries as you want to create more decks
        // Add the number of cards you want for each card in the deck

        var aiDeck = new List<Dictionary<string, int>>

        {
            new Dictionary<string, int> //1 AI DECK
            {
                 { "003", 2 }, // Sword of Revealing
                { "004", 2 }, // Summoned Skulls
                { "010", 1 }, // Jinzo
                { "011", 2 }, // Dark Magician Girl
                { "012", 1 }, // Celtic Guardian
                { "013", 2 }, // Flame Swordsman
                { "022", 3 }, // Ninjitsu 1
                { "023", 3 }, // Ninjitsu 2
                { "024", 1 }, // Monster Reborn
                { "025", 2 }, // Mystical Space Typhoon
                { "026", 2 }, // Ego Booster
                { "028", 2 }, // Ninjitsu 3
                { "030", 1 }, // Mage Power
                { "032", 1 }, // Thousand Knives
                { "037", 2 }, // Rare Metalwork
                { "040", 1 }, // Night Assailant
                { "046", 1 }, // Koji
                { "031", 2 }, // Magical Scientist
                { "608", 4 }, // Forbidden Spell
                { "609", 3 }, // Bottomless Trap Hole
                { "607", 2 }  // Magic Formula
            },
            new Dictionary<string, int> //2nd AI DECK -- just combining a few decks I know well
            {
                { "609", 3 }, // Cyber Jar
                { "001", 4 }, // Dark Magician
                { "006", 3 }, // Mystical Valkyria
                { "007", 3 }, // Kycoo The Ghost Destroyer
                { "016", 3 }, // Ninja deck
                { "017", 2 },
                { "018", 3 },
                { "019", 3 },
                { "020", 2 },
                { "021", 3 },
                { "034", 3 }, // Mage Power
                { "036", 2 }, // Magician's Rod
                { "038", 1 }, // Rare Metal
                { "043", 1 }, // 1000 knieves
                { "602", 2 },  // Card Destruction
                { "607", 2 }
            },
            new Dictionary<string, int> //3rd Deck - aggro
            {
                { "609", 4 }, // Cyber Jar
                { "016", 1 },
                { "017", 1 },
                { "018", 1 },
                { "019", 1 },
                { "020", 1 },
                { "021", 1 },//ninjas
                { "607", 4 },
                { "002", 2 }, // Swords of revealing light
                { "005", 2 }, // Jinzo
                { "008", 2 }, // Thousand Dragon
                { "009", 1 }, // Summoned Skull
                { "014", 2 }, // Celtic Guardian
                { "015", 1 }, // Flame Swordsman
                { "025", 1 }, // mystical space typhoon
                { "027", 3 }, // Illusion of chaos
                { "029", 2 }, // Tribute to devil
                { "037", 2 }, // rare metalwork
                { "041", 2 }, // Night Assailant
                { "047", 2 }, // nutroll
                { "608", 4 }
            },
            new Dictionary<string, int> //4
            {
                  //All 0,1,and 2 stars monsters
                { "001", 1 },
                { "002", 1 },
                { "003", 1 },
                { "004", 1 },
                { "005", 1 },
                { "006", 1 },
                { "007", 1 },
                { "008", 1 },
                { "009", 1 },
                { "010", 1 },
                { "011", 1 },
                { "012", 1 },
                { "013", 1 },
                { "014", 1 },
                { "015", 1 },
                { "016", 1 },
                { "017", 1 },
                { "018", 1 },
                { "019", 1 },
                { "020", 1 },
                { "021", 1 },
                { "022", 1 },
                { "023", 1 },
                { "024", 1 },
                { "025", 1 },
                { "026", 1 },
                { "027", 1 },
                { "028", 1 },
                { "029", 1 },
                { "030", 1 },
                { "031", 1 },
                { "610", 4 },
                { "607", 3 },
                { "608", 1 },   // new spell card that you can only summon yugioh 1 star 800 monsters when activated
                { "609", 1 }
            },
            new Dictionary<string, int> //5
            {
                { "102", 2 },
                { "104", 2 },
                { "108", 2 },
                { "109", 2 },
                { "112", 2 },
                { "118", 6 },
                { "119", 2 },
                { "120", 2 },
                { "121", 2 },
                { "127", 1 },//wildheart
                { "116", 1 }, //wild horse
                { "131", 2 },//wild ficklehoof
                { "143", 2 },
                { "147", 1 },
                { "148", 1 },
                { "135", 1 },
                { "137", 1 },
                { "604", 1 },//trance of prayer
                { "608", 4 },
                { "609", 2 },
                { "607", 1 }
            },
            new Dictionary<string, int> //6
            {
                { "101", 2 }, // Wild Jacker
                { "104", 2 }, // Wild Hyena
                { "107", 3 }, // Wild Bunny
                { "113", 3 }, // Wild Umatron
                { "116", 5 }, // Wild Horse
                { "117", 7 }, // Wild Heart
                { "132", 2 }, // Wild Wolf
                { "137", 3 }, // Sintonic ACE Wolf
                { "146", 4 }, // Reborn Wolf
                { "147", 5 }, // Reborn Bunny
                { "148", 2 },  // Trance of Prayer
                { "602", 1 },
                { "601", 1 }
            },
            new Dictionary<string, int> //7
            {
                { "101", 2 }, // Wild Jacker
                { "104", 2 }, // Wild Hyena
                { "106", 3 }, // Sintonic Lady
                { "112", 3 }, // Wild Mustang
                { "116", 1 }, // Wild Horse
                { "117", 1 }, // Wild Heart
                { "118", 4 },
                { "119", 2 },
                { "120", 2 },
                { "121", 2 },
                { "127", 2 },//wildheart
                { "601", 2 },
                { "133", 1 }, //rag dolls
                { "134", 1 },
                { "137", 1 },
                { "140", 1 },
                { "146", 1 },
                { "147", 3 },
                { "148", 3 },
                { "608", 3 }
            },
            new Dictionary<string, int> //8 monster fighters
            {
                { "103", 2 }, // The Wicked
                { "105", 2 }, // Lost Girl
                { "114", 3 }, // Wild Cherrymon
                { "111", 3 }, // Wild Ficklehoof
                { "118", 4 }, // Wild Wolf
                { "119", 2 }, // Wild Heart
                { "120", 2 }, // Wild Horse
                { "121", 2 }, // Wild Bunny//wild cards
                { "016", 1 },
                { "017", 1 }, 
                { "018", 1 },
                { "019", 1 },
                { "020", 1 },
                { "021", 1 },
                { "036", 4 }, // Magician's Rod
                { "136", 4 }, // Wild Wolf ACE (Reborn version)
                { "607", 3 }, // Magical Scientist
                { "608", 3 }}, // Forbidden Spell
           new Dictionary<string, int>//9
            {
                { "201", 2 }, // Flip Flop Frog
                { "205", 2 }, // Luster Dragon
                { "206", 3 }, // Naturinsect
                { "215", 3 }, // Colossal Fighter
                { "222", 2 }, // Luster Warrior
                { "230", 2 }, // Naturia Penguin
                { "226", 1 }, // Wild Breed
                { "216", 2 }, // Ninjitsu Art of Transformation
                { "217", 2 }, // Ninjitsu Art of Invisibility
                { "218", 2 }, // Ninjitsu Art of Decoy
                { "219", 2 }, // Ninjitsu Art of Black Whirlwind
                { "221", 1 }, // Ninjitsu Art of Notebook
                { "240", 1 }, // Magic Arrow
                { "242", 2 }, // Inferno Tempest
                { "245", 2 }, // Monster Reborn
                { "232", 1 }, // Super Rejuvenation
                { "247", 1 }, // Magic Formula
                { "233", 1 }, // Rush Recklessly
                { "237", 1 }, // Skill Drain
                { "234", 2 }, // Unearthly Rejuvenation
                { "608", 2 }, // Forbidden Spell
                { "609", 1 }, // Bottomless Trap Hole
                { "607", 2 }  // Monster Gate
            },
            new Dictionary<string, int> //10
            {
                { "208", 6 }, // Luster Gain
                { "220", 4 }, // Winged Ninja
                { "231", 4 }, // Naturia Cave Crawler
                { "239", 4 }, // Naturia Beetle
                { "240", 2 }, // Magic Arrow
                { "242", 2 }, // Inferno Tempest
                { "245", 2 }, // Monster Reborn
                { "246", 2 }, // Shrink
                { "247", 2 }, // Magic Formula
                { "202", 4 }, // Flip Flop Toad
                { "607", 2 }, // Monster Gate
                { "608", 4 }, // Forbidden Spell
                { "609", 2 }  // Bottomless Trap Hole
            },
            new Dictionary<string, int>//11
            {
                { "202", 4 }, // Flip Flop Toad
                { "209", 6 }, // Luster Flame
                { "118", 4 }, // Wild Wolf
                { "119", 2 }, // Wild Heart
                { "120", 2 }, // Wild Horse
                { "121", 2 }, // Wild Bunny
                { "216", 2 }, // Ninjitsu Art of Transformation
                { "217", 2 }, // Ninjitsu Art of Invisibility
                { "218", 2 }, // Ninjitsu Art of Decoy
                { "219", 2 }, // Ninjitsu Art of Black Whirlwind
                { "227", 2 }, // Ninjitsu Art of Assembly
                { "322", 2 }, // Monster Banquet
                { "608", 5 }, // Forbidden Spell
                { "245", 3 }  // Monster Reborn
            },
            new Dictionary<string,int>//12
            {
                { "204", 2 }, // Snow Buster
                { "205", 2 }, // Luster Dragon
                { "212", 3 }, // Frost Blade
                { "214", 3 }, // Clinging Candoll
                { "216", 2 }, // Ninjitsu Art of Transformation
                { "217", 2 }, // Ninjitsu Art of Invisibility
                { "218", 2 }, // Ninjitsu Art of Decoy
                { "219", 2 }, // Ninjitsu Art of Black Whirlwind
                { "222", 2 }, // Luster Warrior
                { "224", 2 }, // Barrel Dragon
                { "229", 1 }, // Defense Draw
                { "225", 2 }, // Luster Slasher
                { "226", 1 }, // Wild Breed
                { "230", 1 }, // Naturia Penguin
                { "232", 1 }, // Super Rejuvenation
                { "244", 1 }, // Ronintoadin Whirlwind
                { "245", 3 }, // Monster Reborn
                { "246", 1 }, // Shrink
                { "247", 1 }, // Magic Formula
                { "248", 1 }, // Magic Arrow
                { "607", 3 }, // Monster Gate
                { "608", 2 }  // Forbidden Spell
            },
            new Dictionary<string, int>//13
            {
                { "304", 4 }, // Attack reflector unit
                { "312", 3 }, // Spiked gillman
                { "313", 3 }, // Spiked gillman 
                { "317", 2 },  // Ninjitsu Art Trans.
                { "318", 2 }, // Ninjitsu Art Invis.
                { "319", 2 }, // Ninjitsu Art decoy
                { "320", 2 }, // Ninjitsu Art Whirlwind
                { "321", 1 }, // Ninjitsu Art Notebook
                { "325", 1 }, // Ninjitsu Art flight
                { "330", 4 }, // Sea Serpant Warrior 
                { "332", 3 }, // Spiked gillman 
                { "335", 3 }, // Mega thunderball
                { "342", 2 }, // protective soul ailin.
                { "341", 2 }, // protective soul ailin.
                { "339", 1 }, // Salvage 
                { "345", 1 }, // Lost Temple
                { "344", 1 }, // metal detector
                { "347", 1 }, // newfoundland
                { "607", 2 }  // Magic reformula
            },
            new Dictionary<string, int>//14
            {
                { "301", 4 }, // Slate warrior
                { "306", 3 }, // Giga gagagigo
                { "307", 3 }, // Giga gagagigo
                { "118", 3 }, // Wild wolf
                { "119", 2 }, // Wild heart 
                { "120", 3 }, // Wild horse  
                { "121", 3 }, // Wild bunney 
                { "324", 3 }, // Monster banquet 
                { "350", 1 }, // Lost temple 
                { "349", 1 }, // LostWorld 
                { "343", 1 }, // Protective soul
                { "342", 1 }, // Protective soul
                { "338", 2 }, //Seven tools of bandit 
                { "335", 2 }, //Mega thunder ball
                { "609", 2 }, // Bottomless
                { "607", 2 }, // Monster Gate
                { "608", 4 }  // Forbidden Spells

            },
            new Dictionary<string, int>//15
            {
                { "301", 2 }, // Slate warrior
                { "304", 2 }, // Attack reflector
                { "307", 3 }, // Giga gagagigo
                { "313", 3 }, // Spiked gillman 
                { "317", 2 },  // Ninjitsu art 
                { "318", 2 }, // ninjitsu art 
                { "319", 2 }, // Ninjitsu art
                { "320", 2 }, // Ninjitsu art 
                { "321", 1 }, // ninjitsu art 
                { "325", 1 }, // ninjitsu art 
                { "227", 2 }, // Ninjitsu art
                { "524", 2 }, // ninjitsu art  monster
                { "332", 3 }, // spiked gillman 
                { "335", 3 }, // Mega thunder ball
                { "339", 1 }, // Salvage 
                { "340", 1 }, // seven tools of bandit
                { "341", 2 }, // protective soul 
                { "610", 2 }, // upstart goblin 
                { "607", 2 }, // monster gate
                { "608", 2 }  // for spell

            },
            new Dictionary<string, int>//16
            {
                { "314", 1 }, // Deepsea warrior
                { "308", 1 }, // Zera the mant
                { "309", 1 }, // Dark anchor
                { "302", 2 }, // Bladefly 
                { "305", 1 }, // Sea serpent of darkness
                { "301", 1 }, // slate warrior 
                { "306", 3 }, // gagagigo
                { "316", 3 }, // Megalodon
                { "324", 2 }, //monster banquet
                { "121", 2 }, // wild bunny
                { "230", 2 }, // Naturia penguin 
                { "228", 1 }, // Naturia honey bee
                { "023", 1 }, // nobleman crossout 
                { "129", 1 }, // flamvelltunagi
                { "328", 1 }, // wicked dreadroot
                { "322", 1 }, // Monster banquet
                { "333", 2 }, //spiked gillman 
                { "350", 1 }, //lost temple
                { "337", 1 }, // Deepsea
                { "240", 1 }, // magic arrow
                { "140", 1 }, // don zak Dragon
                { "607", 5 }, // Monster Gate
                { "608", 2 }, // Forbidden Spells
                { "609", 3 } // Bottomless
            },
            new Dictionary<string, int>//17
            {
                { "408", 3 },  // Necroface
                { "413", 3 },
                { "402", 2 },  // The last warrior...
                { "404", 2 }, //Blindly Loyal..
                { "416", 2 }, //Ninjutsu Art Of Transformation
                { "417", 2 }, //Ninjutsu Art of invisability 
                { "425", 2 }, //Ninjutsu Art of decoy 
                { "424", 2 }, //Ninjutsu Art of Black Whirlwind
                { "422", 2 }, // Crafty girl, colliseum 
                { "428", 2 }, //Ninjitsu notebook
                { "429", 2 }, //Ninjitsu Art Of Mage Blow
                { "430", 2 }, // Ninjitsu Art Of Copy Cat
                { "440", 4 }, //One for one
                { "443", 2 }, //Card Destruction
                { "444", 2 }, //Monster Gate
                { "446", 2 }, // Magic Formula
                { "447", 4 }  //Forbidden spell
            },
            new Dictionary<string, int>//18
            {
                { "403", 2 }, // kazejin the thunderous driver 
                { "405", 2 }, // last warrior
                { "409", 2 }, // Darkness approaches..
                { "410", 1 }, //Evil Steaks
                { "415", 2 }, // Red eyes dagan
                { "414", 1 }, // Airknight
                { "421", 10 }, //akihiko
                { "443", 2 }, //Card Destruction
                { "444", 2 }, //Monster Gate 
                { "601", 1 }, //monster gate forbidden spell
                { "603", 1 }, //monster gate forbidden spell
                { "604", 1 }, //monster gate forbidden spell
                { "440", 2 }, //One for one 
                { "447", 2 }, //FS forbidden spell
                { "446", 2 }, // Magic Formula
                { "437", 1 },  //elf photon thrasher
                { "607", 3 }, // monster gate
                { "608", 2 }, // Forbidden spell
                { "609", 1 } // bottomless that works like forbidden spell
            },
            new Dictionary<string, int>//19
            {
                { "401", 2 },
                { "404", 2 },
                { "407", 3 },
                { "412", 3 },
                { "524", 2 },
                { "523", 1 },
                { "522", 1 }, // below frms1 
                { "525", 2 },
                { "526", 2 },
                { "419", 4 },//fms1 below
                { "431", 2 },
                { "441", 1 },
                { "447", 3 },
                { "439", 2 }, // frms1 for 419
                { "541", 2 }, // umastag 
                { "607", 4 },
                { "608", 2 },
                { "609", 2 }
            },
            new Dictionary<string, int> //20
            {
                { "505", 2 }, // Elemental Hero Neos
                { "502", 2 }, // Elemental Hero Sparkman
                { "508", 2 }, // Elemental Hero Avian
                { "509", 1 }, // Elemental Hero Wildheart
                { "515", 2 }, // Elemental Hero Bladedge
                { "514", 1 }, // Elemental Hero Burstinatrix
                { "524", 2 }, // ninjitsu art
                { "525", 2 }, // ninjitsu art 
                { "526", 2 }, // ninjitsu art 
                { "527", 2 }, // ninjitsu art 
                { "522", 1 }, // ninjitsu art 
                { "523", 1 }, // ninjitsu art
                { "531", 3 }, // Elemental Hero Flare Samurai
                { "539", 2 }, // elemental hero linhom
                { "540", 2 }, // elemental hero linhom
                { "541", 2 }, // elemental hero linhom
                { "542", 1 }, // elemental hero linhom
                { "544", 1 }, // elemental hero linhom
                { "545", 1 }, // elemental hero linhom
                { "608", 4 }, //forbidden spells
                { "609", 2 }, // bottomless trap hole
                { "607", 2 } // monster gate
            },
            new Dictionary<string, int>//21
            {
                { "501", 2 }, // Elemental Hero Sparkman
                { "503", 2 }, // elemental hero woodsman
                { "506", 3 }, // elemental hero clayman
                { "510", 3 }, // elemental hero wildedge
                { "524", 2 }, // ninjitsu art 
                { "523", 1 }, // ninjitsu art 
                { "522", 1 }, // ninjitsu art 
                { "525", 2 }, // ninjitsu art  
                { "526", 2 }, // Ninjitsu art  
                { "527", 2 }, // Ninjitsu art  
                { "528", 2 }, // elemental hero elemental saber 
                { "117", 2 }, // Wild Blue A.C.E
                { "531", 3 }, // Elemental Hero Flare Samurai
                { "541", 1 }, // Elemental Hero Flare Samurai
                { "544", 1 }, // elemental hero linhom
                { "545", 1 }, // elemental hero linhom
                { "607", 4 },  // monster gate
                { "608", 2 }, //forbidden spell
                { "609", 2 }, //boththeless
                { "540", 2 } //linhom not in the 4 dec
            },
            new Dictionary<string, int>//22
            {
                { "505", 2 }, // Elemental Hero Neos
                { "502", 2 }, // Elemental Hero Sparkman
                { "514", 3 }, // elemental hero burstinatrix 
                { "508", 3 }, // elemental hero avian 
                { "524", 3 }, // ninjitsu art 
                { "525", 2 }, // ninjitsu art 
                { "526", 2 }, // ninjitsu art 
                { "527", 2 }, // ninjitsu art 
                { "221", 1 }, // ninjitsu art
                { "322", 2 }, // monster banquet
                { "129", 1 }, // FlamVell Tunagi  
                { "227", 1 }, // Ninjitsu Art Assembly
                { "541", 2 }, //umastag
                { "540", 1 }, //umastag 
                { "544", 1 }, //sea demon 
                { "531", 3 }, // Elemental Hero Flare Samurai
                { "607", 4 }, // monster gate burst
                { "608", 3 }, // forbidden spell
                { "610", 1 }, // forceful sentry to stop monster gate
                { "609", 1 }
            },
            new Dictionary<string, int>//23 -- not in the 4
            {

                { "513", 2 },
                { "512", 1 },
                { "515", 3 },
                { "504", 2 },
                { "505", 2 },
                { "516", 2 },
                { "517", 1 },
                { "518", 1 },
                { "519", 2 },
                { "520", 2 },
                { "416", 1 },
                { "417", 1 },
                { "424", 1 },
                { "425", 1 },
                { "428", 1 },
                { "429", 1 },
                { "531", 2 },
                { "547", 1 },
                { "536", 4 },
                { "543", 1 },
                { "545", 1 },
                { "440", 2 }, //one for one
                { "610", 3 }, // forceful sentry to stop monster gate
                { "607", 2 } // monster gate
            },
            new Dictionary<string, int> //24
            {
                { "001", 4 }, // dark
                { "006", 3 }, // mystical
                { "007", 3 }, // kycoo   
                { "016", 2 }, //ninjitsu art 
                { "017", 2 }, //ninjitsu art 
                { "018", 2 }, // ninjitsu art
                { "019", 2 }, // ninjitsu art 
                { "020", 2 }, // ninjitsu art 
                { "021", 1 }, // ninjitsu art 
                { "528", 2 }, // dark magician girl 
                { "036", 3 }, // magicians rod 
                { "035", 2 }, // magic panfhom
                { "038", 1 }, // rare metalwork
                { "044", 1 }, // koumori dragon
                { "607", 4 }, // monster gate
                { "609", 4 }, // bottomless top for monster gate
                { "034", 2 } // mage power 
            },
            new Dictionary<string, int>//25
            {   
                { "002", 4 }, //swords of revealing
                { "008", 3 }, //millenium eyes
                { "009", 3 }, // summoned skull
                { "027", 3 }, //illusion of chaos 
                { "018", 1 }, //ninjitsu art
                { "016", 1 }, //ninjitsu art 
                { "017", 1 }, //ninjitsu art 
                { "019", 1 }, //ninjitsu art 
                { "020", 1 }, //ninjitsu art 
                { "021", 1 }, //ninjitsu art 
                { "029", 2 }, //tribute to the doomed 
                { "025", 2 }, //mystical space
                { "528", 1 }, //dark magiciang girl
                { "037", 1 },//rare metalwork
                { "047", 1 }, //nutroll
                { "043", 1 }, //thousand knives 
                { "604", 1 }, // trance of prayer
                { "607", 2 }, // monster gate
                { "148", 2 }, //trance of prayer
                { "602", 1 }, //card destruction
                { "609", 4 }, // oottomless 
                { "608", 3 } // forbidden
            },
            new Dictionary<string, int>//26 sword
            {   
                { "003", 4 }, //swords of revealing
                { "010", 3 }, //jinzo
                { "011", 3 }, // dark magican girl 
                { "024", 1 }, //monster reborn
                { "022", 3 }, //ninjitsu art 
                { "023", 3 }, //ninjitsu art 
                { "025", 2 }, //mystical space
                { "030", 2 }, //magical mallet
                { "028", 2 }, //time wizard
                { "031", 3 }, //magical scientist
                { "046", 3 }, // koji
                { "047", 1 }, //nutroll
                { "037", 1 }, //rare metalwork
                { "032", 1 }, //thousand knives
                { "607", 4 }, // monster gate
                { "609", 2 }, // oottomless 
                { "608", 2 } // forbidden
            },
             new Dictionary<string, int>//27
            {   
                { "004", 4 }, //swords of revealing
                { "012", 3 }, //jinzo
                { "013", 3 }, // dark magican girl 
                { "016", 1 }, //monster reborn
                { "017", 1 }, //ninjitsu art 
                { "018", 1 }, //ninjitsu art 
                { "019", 1 }, //mystical space
                { "020", 1 }, //magical mallet
                { "021", 1 }, //time wizard
                { "528", 1 }, //magical scientist
                { "027", 2 }, //magical scientist
                { "322", 2 }, //magical scientist
                { "129", 1 }, //magical scientist
                { "227", 1 }, //magical scientist
                { "526", 1 }, // koji
                { "031", 3 }, //nutroll
                { "042", 2 }, //rare metalwork
                { "341", 1 }, //thousand knives
                { "032", 2 }, //thousand knives 
                { "607", 4 }, // monster gate
                { "609", 2 }, // oottomless 
                { "608", 2 } // forbidden
            },
              new Dictionary<string, int>//28
            {   
                { "005", 4 }, //swords of revealing
                { "014", 3 }, //jinzo
                { "015", 3 }, // dark magican girl 
                { "022", 2 }, //monster reborn
                { "023", 2 }, //ninjitsu art 
                { "024", 2 }, //ninjitsu art 
                { "025", 2 }, //mystical space
                { "030", 2 }, //magical mallet
                { "602", 1 }, //magical mallet
                { "032", 2 }, //magical mallet
                { "528", 4 }, //magical scientist
                { "045", 4 }, //magical scientist
                { "607", 2 }, // monster gate
                { "609", 2 }, // oottomless 
                { "608", 2 }, // forbidden
                { "044", 1 }, //monster reborn
                { "043", 1 }, //ninjitsu art
                { "545", 1 } //ninjitsu art


            },

             new Dictionary<string, int>//29
            {   
                { "101", 4 }, //wild jacker
                { "106", 3 }, //wild jacker
                { "107", 3 }, // wild bunny
                { "116", 2 }, //ninjitsu art 
                { "117", 2 }, //ninjitsu art 
                { "118", 4 }, //mystical space
                { "119", 2 }, //mystical space
                { "120", 2 }, //magical mallet
                { "121", 2 }, //magical mallet
                { "132", 1 }, //magical mallet
                { "146", 1 }, //magical scientist
                { "148", 4 }, //magical scientist
                { "147", 4 }, // monster gate
                { "135", 2 }, //monster gate
                { "601", 1 }, //monster gate
                { "607", 1 }, // oottomless 
                { "608", 1 }, // forbidden and monster relative
                { "609", 1 } // forbidden and monster relative
            },
            new Dictionary<string, int>//30
            {   
                { "102", 4 }, //wild jacker
                { "108", 3 }, //wild jacker
                { "109", 3 }, // wild bunny
                { "118", 6 }, //ninjitsu art 
                { "119", 2 }, //ninjitsu art 
                { "120", 2 }, //mystical space
                { "121", 2 }, //mystical space
                { "116", 2 }, //magical mallet
                { "131", 1 }, //magical mallet
                { "136", 2 }, //magical mallet
                { "140", 1 }, //magical scientist
                { "142", 1 }, //magical scientist
                { "143", 1 }, // monster gate
                { "144", 1 }, //monster gate
                { "147", 1 }, //monster gate
                { "148", 2 }, // forbidden and monster relative
                { "607", 2 }, // oottomless 
                { "608", 3 }, // forbidden and monster relative
                { "609", 1 } // forbidden and monster relative
            },
            new Dictionary<string, int>//31
            {   
                { "103", 4 }, //wild jacker
                { "110", 3 }, //wild jacker
                { "111", 3 }, // wild bunny
                { "124", 4 }, //ninjitsu art 
                { "116", 1 }, //ninjitsu art 
                { "129", 2 }, //mystical space
                { "122", 2 }, //mystical space
                { "528", 1 }, //magical mallet
                { "524", 1 }, //magical mallet
                { "126", 1 }, //magical mallet
                { "130", 1 }, //magical scientist
                { "123", 1 }, //magical scientist
                { "147", 2 }, // monster gate
                { "148", 3 }, //monster gate
                { "131", 2 }, //monster gate
                { "235", 2 }, //monster gate
                { "137", 1 }, // oottomless 
                { "607", 3 }, // forbidden and monster relative
                { "608", 3 } // forbidden and monster relative
            },
            new Dictionary<string, int>//32
            {   
                { "104", 4 }, //wild jacker
                { "112", 3 }, //wild jacker
                { "113", 3 }, // wild bunny
                { "116", 2 }, //ninjitsu art 
                { "117", 2 }, //ninjitsu art 
                { "118", 4 }, //mystical space
                { "119", 2 }, //magical mallet
                { "127", 2 }, //magical mallet
                { "121", 2 }, //magical mallet
                { "601", 1 }, //magical scientist
                { "136", 3 }, //magical scientist
                { "140", 1 }, // monster gate
                { "141", 1 }, //monster gate
                { "146", 2 }, //monster gate
                { "147", 2 }, // oottomless 
                { "148", 2 }, // forbidden and monster relative
                { "607", 2 }, // forbidden and monster relative
                { "608", 2 } // forbidden and monster relative
            },
             new Dictionary<string, int>//33
            {   
                { "105", 4 }, //wild jacker
                { "114", 3 }, //wild jacker
                { "115", 3 }, // wild bunny
                { "016", 1 }, //ninjitsu art 
                { "017", 1 }, //ninjitsu art 
                { "018", 1 }, //mystical space
                { "019", 1 }, //mystical space
                { "020", 1 }, //magical mallet
                { "021", 1 }, //magical mallet
                { "528", 2 }, //magical mallet
                { "027", 1 }, //magical scientist
                { "122", 2 }, //magical scientist
                { "129", 1 }, // monster gate
                { "123", 1 }, //monster gate
                { "227", 1 }, //monster gate
                { "116", 1 }, // oottomless 
                { "035", 1 }, // forbidden and monster relative
                { "036", 1 }, // forbidden and monster relative
                { "148", 2 }, // forbidden and monster relative
                { "147", 1 }, // forbidden and monster relative
                { "133", 1 }, // forbidden and monster relative
                { "134", 1 }, // forbidden and monster relative
                { "141", 1 }, // forbidden and monster relative
                { "140", 1 }, // forbidden and monster relative
                { "607", 2 }, // forbidden and monster relative
                { "608", 2 }, // forbidden and monster relative
                { "610", 1 },
                { "609", 1 } // forbidden and monster relative
            },
            new Dictionary<string, int>//34
            {   
                { "201", 4 }, //light
                { "206", 3 }, //light
                { "207", 3 }, // naturia insect
                { "216", 1 }, //ninjitsu art 
                { "217", 1 }, //ninjitsu art 
                { "218", 1 }, //mystical space
                { "219", 1 }, //mystical space
                { "223", 3 }, //3000 naturia
                { "222", 2 }, //luster warrior
                { "226", 2 }, // light
                { "230", 2 }, // light
                { "524", 1 }, // light
                { "247", 1 }, // light
                { "246", 1 }, // light
                { "245", 1 }, // light
                { "241", 1 }, // light
                { "240", 1 }, // light
                { "237", 1 }, // light
                { "607", 4 }, // possible attractive cards to play when shift happens
                { "608", 3 }, // monster gate for dark mags
                { "609", 3 }// forbidden and monster relative
            },
            new Dictionary<string, int>//35
            {   
                { "202", 4 }, //light
                { "209", 6 }, //light
                { "216", 1 }, //ninjitsu art 
                { "217", 1 }, //ninjitsu art 
                { "218", 1 }, //mystical space
                { "219", 1 }, //mystical space
                { "221", 2 }, //3000 naturia
                { "222", 1 }, //luster warrior
                { "225", 1 }, // light
                { "226", 1 }, // light
                { "227", 1 }, // light
                { "230", 1 }, // light
                { "524", 1 }, // light
                { "525", 1 }, // light
                { "526", 1 }, // light
                { "242", 2 }, // light
                { "240", 2 }, // light
                { "245", 3 }, // light
                { "246", 1 }, // light
                { "247", 1 }, // light
                { "248", 1 }, // light
                { "607", 3 }, // monster gate
                { "610", 2 }, // forcefult to stop mg with light shift lightattractive spell
                { "608", 1 } // forbidden and monster relative
            },
            new Dictionary<string, int>//36
            {   
                { "203", 4 }, //light
                { "210", 3 }, //light
                { "211", 3 }, // light
                { "524", 1 }, // light
                { "526", 1 }, // light
                { "221", 1 }, //3000 naturia
                { "216", 1 }, //ninjitsu art 
                { "217", 1 }, //ninjitsu art 
                { "218", 1 }, //mystical space
                { "219", 1 }, //mystical space
                { "222", 2 }, //luster warrior
                { "224", 1 }, // light
                { "225", 1 }, // light
                { "226", 1 }, // light
                { "227", 1 }, // light
                { "230", 1 }, // light
                { "607", 3 }, // monster gate
                { "608", 3 }, // monster gate for dark mags
                { "245", 4 }, // forbidden and monster relative
                { "240", 2 }, // forbidden and monster relative
                { "247", 4 }  // forbidden and monster relative
            },
            new Dictionary<string, int>//37
            {   
                { "204", 4 }, //light
                { "212", 3 }, //light
                { "213", 3 }, // light
                { "216", 2 }, //ninjitsu art 
                { "217", 2 }, //ninjitsu art 
                { "218", 2 }, //mystical space
                { "219", 2 }, //mystical space
                { "224", 1 }, //3000 naturia
                { "225", 1 }, //luster warrior
                { "222", 1 }, // light
                { "226", 1 }, // light
                { "230", 1 }, // light
                { "525", 1 }, // light
                { "245", 4 }, // light
                { "232", 2 }, // light
                { "234", 2 }, // light
                { "238", 1 }, // light
                { "240", 1 }, // light
                { "242", 1 }, // light
                { "243", 1 }, // light
                { "244", 1 }, // light
                { "607", 3 }  // forbidden and monster relative

            },
            new Dictionary<string, int>//38
            {   
                { "205", 4 }, //light
                { "214", 6 }, //light
                { "216", 2 }, //ninjitsu art 
                { "217", 2 }, //ninjitsu art 
                { "218", 2 }, //mystical space
                { "219", 2 }, //mystical space
                { "222", 2 }, //3000 naturia
                { "226", 1 }, //luster warrior
                { "230", 1 }, // light
                { "229", 2 }, // light
                { "245", 4 }, // light
                { "246", 2 }, // light
                { "247", 2 }, // light
                { "240", 2 }, // light
                { "248", 2 }, // light
                { "244", 1 }, // light
                { "243", 1 }, // light
                { "241", 1 }, // light
                { "610", 1 }, // forbidden and monster relative

            },
            new Dictionary<string, int>//39 not in the 4
            {   
                { "301", 4 },   // Slate Warrior
                { "306", 3 },   // Giga-gagagigo
                { "307", 3 },   // Giga-gagagigo
                { "118", 4 },   // Wild Wolf
                { "119", 2 },   // Wild Heart
                { "120", 2 },   // Wild Horse
                { "121", 2 },   // Wild Bunny
                { "324", 1 },   // Monster Banquet
                { "527", 1 },   // Ninjitsu Art Notebook
                { "526", 1 },   // Ninjitsu Art Notebook
                { "525", 1 },   // Ninjitsu Art Decoy
                { "144", 1 },   // Jukainoid
                { "143", 1 },   // Oniga-gagagigo
                { "138", 1 },   // Power Chain
                { "136", 2 },   // Wild Wolf ACE
                { "332", 4 },   // Spiked Gillman
                { "338", 1 },   // Brain Control
                { "335", 1 },   // Mega Thunderball
                { "607", 2 },   // Monster Gate
                { "604", 1 },   // Trance of Prayer
                { "608", 1 },   // Forbidden Spell
                { "609", 1 },   // Bottomless Trap Hole
            },
            new Dictionary<string, int>//40 also not in the 4
            {   
                { "302", 6 },   // Bladefly
                { "308", 3 },   // Zera the Mant
                { "309", 3 },   // Dark Anchor
                { "316", 8 },   // Sea Serpent Warrior Of Darkness
                { "333", 2 },   // Warrior Elimination
                { "338", 1 },   // Brain Control  
                { "350", 2 },   // Lost Temple
                { "602", 1 },   // Card Destruction
                { "145", 2 },   // Cire La Mer
                { "547", 2 },   // Ninjitsu Art Triple Change
                { "540", 2 },   // Solo
                { "545", 2 },   // LinHom
                { "607", 3 },   // Monster Gate
                { "609", 2 },   // Bottomless Trap Hole
                { "608", 1 }    // Forbidden Spell
            },
            new Dictionary<string, int>//41
            {   
                { "303", 5 },   // Great White
                { "311", 6 },   // Megalodon
                { "322", 3 },   // Monster Banquet
                { "331", 5 },   // Monster Ring
                { "524", 2 },   // Ninjitsu Art Assembly
                { "525", 2 },   // Ninjitsu Art Boy
                { "526", 2 },   // Ninjitsu Art Boy
                { "527", 1 },   // Ninjitsu Art Inviter
                { "338", 3 },   // Brain Control
                { "332", 5 },   // Spiked Gillman
                { "350", 2 },   // Lost Temple
                { "607", 4 }    // Monster Gate
            },
           new Dictionary<string, int>//42
            {   
                { "304", 4 },   // Attack Reflector
                { "312", 6 },   // Spiked Gillman
                { "317", 2 },   // Ninjitsu Art Transform
                { "318", 2 },   // Ninjitsu Art Vanish
                { "319", 2 },   // Ninjitsu Art Copy Cat
                { "320", 2 },   // Ninjitsu Art Whirlwind
                { "321", 1 },   // Ninjitsu Art Notebook
                { "325", 1 },   // Ninjitsu Art Passage
                { "330", 4 },   // Sea Serpent Warrior Of Darkness
                { "350", 1 },   // Lost Temple
                { "347", 1 },   // New Labrador
                { "345", 1 },   // Marine Conservation Group
                { "344", 1 },   // ASS Wrestler
                { "343", 2 },   // Protective Soul Ailin
                { "341", 2 },   // Protective Soul Ailin
                { "339", 1 },   // Salvage
                { "338", 1 },   // Brain Control
                { "334", 1 },   // Walls Of Resistance
                { "607", 2 },   // Monster Gate
                { "608", 3 }    // Forbidden Spell
            },
            new Dictionary<string, int>//43
            {   
                { "305", 4 },   // Sea Serpent Of Darkness
                { "315", 6 },   // Megalodon
                { "524", 2 },   // Ninjitsu Art Assembly
                { "525", 2 },   // Ninjitsu Art Copy Cat
                { "527", 1 },   // Ninjitsu Art Boy
                { "317", 1 },   // Ninjitsu Art Transform
                { "318", 1 },   // Ninjitsu Art Vanish
                { "319", 1 },   // Ninjitsu Art Decoy
                { "320", 1 },   // Ninjitsu Art Whirlwind
                { "321", 1 },   // Ninjitsu Art Notebook
                { "323", 2 },   // ATKDEF Submitter
                { "325", 1 },   // Ninjitsu Art Passage
                { "322", 1 },   // Monster Banquet
                { "604", 2 },   // Trance of Prayer
                { "341", 1 },   // Protective Soul Ailin
                { "342", 1 },   // Protective Soul Ailin
                { "345", 1 },   // Marine Conservation Group
                { "344", 1 },   // ASS Wrestler
                { "607", 3 },   // Monster Gate
                { "609", 2 },   // Bottomless Trap Hole
                { "608", 3 },   // Forbidden Spell
                { "336", 2 }    // Brain Safe
            },
            new Dictionary<string, int>//44
            {   
                { "401", 4 },   // Hitotsu-Me Giant
                { "406", 6 },   // Valkyrion the Magna Warrior
                { "421", 5 },   // Akihiko
                { "427", 5 },   // UFOroid
                { "431", 3 },   // Gateway to Dark World
                { "434", 3 },   // Kagemusha of the Six Samurai
                { "438", 1 },   // Yaiba the Zanmaken
                { "440", 1 },   // One for One
                { "441", 1 },   // Polymerization
                { "442", 1 },   // Unleash Your Power
                { "443", 3 },   // Card Destruction
                { "444", 3 },   // Monster Gate
                { "446", 3 },   // Magic Formula
                { "447", 1 },   // Forbidden Spell
            },
            new Dictionary<string, int> //45
            {   
                { "402", 4 },   // The Last Warrior From Another Planet
                { "404", 2 },   // Blindly Loyal Goblin
                { "408", 4 },   // Necroface
                { "420", 3 },   // Fatal Abacus
                { "419", 2 },   // Familiar-Possessed - Hiita
                { "517", 2 },   // Kiryu
                { "524", 2 },   // Solo
                { "525", 2 },   // LinHom
                { "526", 2 },   // Umastag
                { "418", 1 },   // Airknight Parshath
                { "432", 1 },   // Evil Ryu
                { "433", 1 },   // Oni-Tank T-34
                { "434", 1 },   // Kagemusha of the Six Samurai
                { "435", 2 },   // Battle Steer
                { "442", 1 },   // Unleash Your Power
                { "443", 2 },   // Card Destruction
                { "601", 3 },   // Red-Eyes B Dragon
                { "607", 2 },   // Monster Gate
                { "608", 2 },   // Forbidden Spell
                { "609", 1 }    // Bottomless Trap Hole
            },
            new Dictionary<string, int>//46
            {   
                { "403", 4 },   // Kazejin the Thunderous Driver
                { "410", 3 },   // Evil Steaks
                { "411", 3 },
                { "601", 4 },   // Red-Eyes B Dragon
                { "421", 8 },   // Akihiko
                { "427", 4 },   // UFOroid
                { "145", 1 },   // Cire La Mer
                { "432", 1 },   // Evil Ryu
                { "433", 2 },   // Oni-Tank T-34
                { "434", 2 },   // Kagemusha of the Six Samurai
                { "438", 2 },   // Yaiba the Zanmaken
                { "440", 2 },   // One for One
                { "442", 1 },   // Unleash Your Power
                { "443", 3 }    // Card Destruction 
            },
            new Dictionary<string, int>//47
            {   
                { "404", 4 },   // Blindly Loyal Goblin
                { "413", 6 },
                { "416", 1 },   // Ninjitsu Art Transform
                { "417", 1 },   // Ninjitsu Art Vanish
                { "418", 1 },   // Airknight Parshath
                { "419", 4 },   // Familiar-Possessed - Hiita
                { "422", 1 },   // Cosmic Queen
                { "424", 1 },   // Ninjitsu Art Whirlwind
                { "425", 1 },   // Ninjitsu Art Decoy
                { "428", 1 },   // Ninjitsu Art Notebook
                { "429", 1 },   // Ninjitsu Art Boy
                { "430", 1 },   // Ninjitsu Art Copy Cat
                { "443", 2 },   // Card Destruction
                { "444", 2 },   // Monster Gate
                { "445", 1 },   // Banner of Courage
                { "446", 2 },   // Magic Formula
                { "447", 4 },    // Forbidden Spell
                { "440", 2 },
                { "604", 2 },
                { "610", 2 }
            },
            new Dictionary<string, int>//48
            {   
                { "405", 4 },   // Kazejin the Thunderous Driver
                { "414", 3 },   // Airknight Parshath
                { "415", 3 },   // Red-Eyes Dagan
                { "421", 7 },   // Akihiko
                { "427", 4 },   // UFOroid
                { "447", 1 },   // Forbidden Spell
                { "446", 1 },   // Magic Formula
                { "444", 1 },   // Monster Gate
                { "443", 1 },   // Card Destruction
                { "442", 1 },   // Unleash Your Power
                { "441", 1 },   // Polymerization
                { "440", 1 },   // One for One
                { "434", 1 },   // Kagemusha of the Six Samurai
                { "433", 1 },   // Oni-Tank T-34
                { "432", 1 },   // Evil Ryu
                { "604", 2 },   // Trance of Prayer
                { "603", 1 },   // Dark Creator
                { "607", 3 },   // Monster Gate
                { "608", 3 }    // Forbidden Spell
            },
            new Dictionary<string, int>//49
            {   
                { "501", 4 },   // Elemental Hero Sparkman
                { "506", 3 },   // Elemental Hero Clayman
                { "507", 3 },   // Elemental Hero Sonic Bom
                { "524", 3 },   // Ninjitsu Art Assembly
                { "522", 1 },   // Ninjitsu Art Passage
                { "523", 1 },   // Ninjitsu Art Senjo No Kobushi
                { "525", 2 },   // Ninjitsu Art Copy Cat
                { "526", 2 },   // Ninjitsu Art Boy
                { "527", 2 },   // Ninjitsu Art Inviter
                { "531", 3 },   // Elemental Hero Flare Samurai
                { "541", 4 },   // Umastag
                { "535", 3 },   // Elemental Hero Mirageman
                { "516", 2 },   // Elemental Hero Burstinatrix
                { "517", 1 },   // Kiryu
                { "607", 3 },   // Monster Gate
                { "608", 2 },   // Forbidden Spell
                { "609", 1 }    // Bottomless Trap Hole
            },
            new Dictionary<string, int>//50
            {   
                { "502", 4 },   // Elemental Hero Woodsman
                { "508", 3 },   // Elemental Hero Avian
                { "509", 3 },   // Elemental Hero Wildedge
                { "524", 2 },   // Ninjitsu Art Assembly
                { "523", 1 },   // Ninjitsu Art Senjo No Kobushi
                { "522", 1 },   // Ninjitsu Art Passage
                { "525", 2 },   // Ninjitsu Art Copy Cat
                { "526", 2 },   // Ninjitsu Art Boy
                { "527", 2 },   // Ninjitsu Art Inviter
                { "516", 4 },   // Elemental Hero Burstinatrix
                { "535", 3 },   // Elemental Hero Mirageman
                { "531", 4 },   // Elemental Hero Flare Samurai
                { "541", 4 },   // Umastag
                { "607", 2 },   // Monster Gate
                { "608", 2 },   // Forbidden Spell
                { "609", 1 }    // Bottomless Trap Hole
            },
            new Dictionary<string, int>//51
            {   
                { "503", 5 },   // Elemental Hero Sparkman
                { "510", 3 },   // Elemental Hero Wildedge
                { "511", 3 },   // Elemental Hero Wildheart
                { "524", 3 },   // Ninjitsu Art Assembly
                { "525", 3 },   // Ninjitsu Art Copy Cat
                { "526", 3 },   // Ninjitsu Art Boy
                { "527", 1 },   // Ninjitsu Art Inviter
                { "522", 1 },   // Ninjitsu Art Passage
                { "523", 1 },   // Ninjitsu Art Senjo No Kobushi
                { "547", 1 },   // Ninjitsu Art Triple Change
                { "531", 1 },   // Elemental Hero Flare Samurai
                { "540", 4 },   // Umastag
                { "546", 1 },   // Elemental Fusion
                { "545", 3 },   // Elemental Guidance
                { "607", 3 },   // Monster Gate
                { "608", 3 },   // Forbidden Spell
                { "541", 1 }    // Umastag
            },
            new Dictionary<string, int>//52
            {   
                { "504", 4 },   // Elemental Hero Neos
                { "512", 3 },   // Elemental Hero Blazeman
                { "513", 3 },   // Elemental Hero Glow-Up Bulb
                { "524", 2 },   // Ninjitsu Art Assembly
                { "523", 1 },   // Ninjitsu Art Senjo No Kobushi
                { "522", 1 },   // Ninjitsu Art Passage
                { "525", 2 },   // Ninjitsu Art Copy Cat
                { "526", 2 },   // Ninjitsu Art Boy
                { "527", 2 },   // Ninjitsu Art Inviter
                { "531", 3 },   // Elemental Hero Flare Samurai
                { "541", 5 },   // Umastag
                { "539", 2 },   // Elemental Hero Linhom
                { "544", 1 },   // Elemental Hero Sea Demon
                { "546", 2 },   // Elemental Fusion
                { "607", 3 },   // Monster Gate
                { "608", 2 },   // Forbidden Spell
                { "610", 2 }    // Forceful Sentry
            },
            new Dictionary<string, int>//53
            {   
                { "505", 4 },   // Elemental Hero Neos
                { "514", 3 },   // Elemental Hero Burstinatrix
                { "515", 3 },   // Elemental Hero Bladedge
                { "524", 4 },   // Ninjitsu Art Assembly
                { "525", 3 },   // Ninjitsu Art Copy Cat
                { "526", 3 },   // Ninjitsu Art Boy
                { "527", 2 },   // Ninjitsu Art Inviter
                { "531", 3 },   // Elemental Hero Flare Samurai
                { "541", 4 },   // Umastag
                { "540", 1 },   // Elemental Hero Linhom
                { "544", 1 },   // Elemental Hero Sea Demon
                { "547", 2 },   // Ninjitsu Art Triple Change
                { "610", 1 },   // Forceful Sentry
                { "607", 3 },   // Monster Gate
                { "608", 2 },   // Forbidden Spell
                { "609", 1 }    // Bottomless Trap Hole
            }
        };
        // Add all potential aiDeck here

        aiDecks = aiDeck;
         
    }

}
