/*
 * Builds pretend opponent profiles. Each profile gets a name, a JPG-encoded avatar, a random rank,
 * a set of equipped clothing items and two different hex colours. Start fills the name and avatar
 * lists once, then builds one profile per name into aiStatsList. GetRandomAIStats builds a single
 * profile on demand and uses those lists, so it depends on Start having run first. Rank drives the
 * rest: items and colours unlock at rank thresholds, and items also need enough matching cards in
 * the given deck, counted through the scene's CardDictionary.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class L_AiNamesAvatar : MonoBehaviour
{

    /// <summary>
    /// One profile per name, replaced with a new list each time Start runs.
    /// </summary>
    public List<AIStats> aiStatsList;
    /// <summary>
    /// Filled in Start and handed to PlayerStats by GetRandomAIStats to choose the next name.
    /// </summary>
    private List<string> names;
    /// <summary>
    /// Flipped, JPG-encoded copies of every texture in Resources/AiAvatars, built once in Start and
    /// handed to PlayerStats by GetRandomAIStats.
    /// </summary>
    private List<byte[]> avatars;
    /// <summary>
    /// Maps a colour index to a hex string. An index is offered only once the rank reaches its
    /// entry in colorRankRequirements.
    /// </summary>
    private Dictionary<int, string> availableColors = new Dictionary<int, string>
{
    { 0, "#B18928" }, // Color dorado
    { 1, "#2874B1" }, // Color azul
    { 2, "#298723" }, // Color verde
    { 3, "#7F28B1" }, // Color morado
    { 4, "#28B195" }, // Color turquesa
    { 5, "#B13628" }, // Color rojo
    { 6, "#3946DB" }, // Color índigo
    { 7, "#B12895" }, // Color rosa
    { 8, "#B16B28" }, // Color naranja
    { 9, "#BABABA" }  // Color gris
};

    /// <summary>
    /// Data for one opponent. EquippedItems maps a category key from itemCategories ("2" to "5") to
    /// the chosen item id, and a category is absent when no item qualified.
    /// </summary>
    [System.Serializable]
    public class AIStats
    {
        public string Name;
        public byte[] Avatar;
        public Dictionary<string, int> EquippedItems;
        public int Rank;
        public string PrimaryColor;
        public string SecondaryColor;
    }

    /// <summary>
    /// Minimum rank for each colour index. Indices 0 and 1 need rank 0, so any rank of at least 0
    /// has two colours, and the secondary pick still has one left after the primary is excluded.
    /// </summary>
    private Dictionary<int, int> colorRankRequirements = new Dictionary<int, int>
    {
        { 0, 0},
        { 1, 0},
        { 2, 150 },
        { 3, 300 },
        { 4, 600 },
        { 5, 1200 },
        { 6, 2400 }, 
        { 7, 4800 },
        { 8, 9600 },
        { 9, 19200 }
    };

    /// <summary>
    /// Candidate item ids per category key. Each list starts with -1, which has no entry in
    /// GetRequiredRankForItem, so it gets int.MaxValue and is never offered.
    /// </summary>
    private Dictionary<string, int[]> itemCategories = new Dictionary<string, int[]>
    {
        { "2", new int[] { -1, 200, 201, 202, 203, 204, 205 } },
        { "3", new int[] { -1, 300, 301, 302, 303, 304, 305, 306, 307, 308, 309 } },
        { "4", new int[] { -1, 400, 401, 402, 403, 404, 405 } },
        { "5", new int[] { -1, 500, 501, 502, 503, 504} }
    };

    /// <summary>
    /// Taken from the same GameObject in Start. It supplies a deck for each profile built there.
    /// </summary>
    private L_AiDeck aiDeckProvider;

    /// <summary>
    /// Looked up in Start. The card counters resolve deck keys through it, so it must be set before
    /// items are generated.
    /// </summary>
    public CardDictionary cardDictionary;

    /// <summary>
    /// Builds one profile for the given deck. The name and avatar come from the loaded PlayerStats
    /// using the lists cached in Start, and the rank, items and colours follow the same steps as in
    /// Start.
    /// </summary>
    public AIStats GetRandomAIStats(List<string> aiDeck)
    {
        PlayerStats loadedStats = StatsSaveLoadManager.LoadStats();
        string name = loadedStats.GetNextAIName(names);
        byte[] avatar = loadedStats.GetNextAIAvatar(avatars);

        AIStats aiStats = new AIStats();
        aiStats.Name = name;
        aiStats.Avatar = avatar;
        // The integer Random.Range excludes its upper bound. For example, a player rank of 500
        // gives an opponent rank from 100 to 499.
        aiStats.Rank = UnityEngine.Random.Range(100, loadedStats.rank);
        aiStats.EquippedItems = GenerateRandomEquippedItems(aiStats.Rank, aiDeck);
        aiStats.PrimaryColor = GetRandomColor(aiStats.Rank);
        // Passing the primary colour excludes it, so the two colours always differ.
        aiStats.SecondaryColor = GetRandomColor(aiStats.Rank, aiStats.PrimaryColor);
        return aiStats;
    }

    void Start()
    {
        // The L_AiDeck component must sit on the same GameObject. The loop below asks it for a
        // deck per profile.
        aiDeckProvider = GetComponent<L_AiDeck>();

        // Encontrar y asignar la referencia de CardDictionary
        cardDictionary = FindFirstObjectByType<CardDictionary>();
        // Inicializar las listas y cargar los datos
        aiStatsList = new List<AIStats>();
        names = GetNames();
        avatars = LoadAvatars();

        // Cargar las estadísticas del jugador para obtener el rango
    PlayerStats loadedStats = StatsSaveLoadManager.LoadStats();

        // Builds one profile per name, in list order. Each avatar here is picked at random, so two
        // profiles can share the same picture.
        foreach (var name in names)
        {
            AIStats aiStats = new AIStats();
            aiStats.Name = name;
            // Each call reloads the whole avatar folder and flips and encodes one texture again.
            aiStats.Avatar = LoadRandomAvatar();
            aiStats.Rank = UnityEngine.Random.Range(100, loadedStats.rank);
            List<string> aiDeck = aiDeckProvider.GetRandomAiDeck();
            aiStats.EquippedItems = GenerateRandomEquippedItems(aiStats.Rank, aiDeck);
            aiStats.PrimaryColor = GetRandomColor(aiStats.Rank);
            aiStats.SecondaryColor = GetRandomColor(aiStats.Rank, aiStats.PrimaryColor);

            aiStatsList.Add(aiStats);
        }

        // Writes back the stats loaded above. Nothing in this method changes them.
        StatsSaveLoadManager.SaveStats(loadedStats);
    }

    /// <summary>
    /// A fixed pool of opponent names. A new list is built on every call.
    /// </summary>
    List<string> GetNames()
    {
        return new List<string>
        {
            "Covid20",
            "AnandaPanther",
            "I_watch_you_2",
            "meeseeks_v2",
            "idea_by_google",
            "if_i_die_lag2",
            "Serial_killer2",
            "BestSrvdFrozen",
            "iam_a_ghost_2",
            "user_not_taken",
            "Kaleenbhaiya2",
            "invld_user2",
            "lagging_exe2",
            "tappu_ke_uncle",
            "bot_gamer_2",
            "pro_player",
            "consume_pets",
            "angel_queen",
            "i_need_sleep",
            "fueled_but_hpy",
            "All_good_names",
            "Fast_n_serious",
            "purebloodrage",
            "anger_club",
            "ihate_rachel2",
            "groot_vuitton",
            "Not_spoiled",
            "NiceNerd2",
            "shooter_girl",
            "do_not_disturb",
            "PS4_signing_out",
            "Rocking_dreams",
            "worst_nightmre",
            "energetic_crt",
            "potato_crisps",
            "purrfect_vict",
            "skinny_potato",
            "smartest_man",
            "Error404_NotFd",
            "oggy_and_frnds",
            "Mind_bends",
            "boys_play_well",
            "spoderman_2",
            "2_cute_2_win",
            "LoveMyLife",
            "online_10y_ago",
            "pro_name",
            "tuesday_blues",
            "fries_burgers",
            "not_smart_guy",
            "pros_gang",
            "innocentHead",
            "RealNameVisble",
            "accepted_by_u",
            "totally_crazy",
            "search4_you2",
            "LookWhatICanDo",
            "fresh_out_ideas",
            "cheat_my_WiFi2",
            "AGiantBugger",
            "itHurtsToType",
            "common_friend",
            "SuperGuy",
            "power_punch",
            "Ninja_onesie",
            "HotChzPopcorn",
            "AllNamesHere",
            "IMAPRO_ONION",
            "lowIQ_avgIQ",
            "Frog_Catcher",
            "ID_RecognizeU",
            "legend_player",
            "ImmortalSprt",
            "I_Am_A_Myth",
            "i_am_defender",
            "i_am_warrior",
            "gangsOFheroes",
            "deadly_slayer",
            "sharkKing",
            "I_AM_THE_FEAR",
            "UnicornHntrss",
            "BattleQueen",
            "Dark-Knight",
            "BillieJim",
            "YumtheQUEEN",
            "TheGodMother",
            "ALivingGhost",
            "LordLucifer2",
            "Mythic",
            "CrazyPlayer",
            "Shadow_Blade",
            "Beg_for_love",
            "Shoot2win",
            "AggrsiveSlayr",
            "Object2Pride",
            "IamTheFear",
            "Incred_SheHlk",
            "Can’tTouchMe",
            "MasterOfGAME",
            "PerfectWinner",
            "king_minor_fls",
            "TheExtermintr",
            "TalkMoreLess",
            "SLASHER",
            "GodOfTheGames",
            "SniperCatchU",
            "Bomb_Defuser",
            "WatchYourStep",
            "MasterOfChaos",
            "DomintrixYoru",
            "ThunderStrike",
            "eternal_life",
            "smartest_all",
            "GoodKarma",
            "Ripper_2",
            "Angelish",
            "Saint",
            "friendly_beast",
            "anime_lover",
            "i_am_cat_lover",
            "Super-Insane",
            "swordGang",
            "FadedToBlack",
            "alwaysbest_you",
            "grammar_mstr",
            "DankPlayer",
            "solitary_wolf",
            "goal_keeper",
            "No_Deaths",
            "only2hr_sleep",
            "play-slp-rpt",
            "ICan’tPauseIt",
            "Killer_Hero",
            "name_is_thing",
            "TheQueenHere",
            "Iam_a_night_owl",
            "guardian_gamr",
            "ibuprofen",
            "your_nightmare",
            "perfect_nosmkr",
            "2strong2lose",
            "Lone_slayer",
            "Incred_SheHulk",
            "innocent_gamer",
            "superior_to_u",
            "In_your_DM_2",
            "MasterTIGER",
            "SilentSlayer",
            "EaglePlayer",
            "Night_Warrior",
            "DaylightFury",
            "Mystery_Man",
            "BlazingComet",
            "Elec_Eagle",
            "FrozenShadow",
            "Gamer_Ghost",
            "Hunter_Killer",
            "Iron_Legend",
            "LethalStrikr",
            "MagicMarauder",
            "Noble_Ninja",
            "OceanicWave",
            "Plasma_Flame",
            "QuantumQuake",
            "RadiantRaider",
            "ShadowSpectr",
            "ThunderTitan",
            "Unstoppable",
            "VengefulViper",
            "WarriorKnght",
            "Xtreme_Xterm",
            "YearningYeti",
            "ZealousZebra",
            "Silent_Storm",
            "PeacefulPhnx",
            "Brave_Bison",
            "Clever_Cobra",
            "DaringDragon",
            "Eager_Eagle",
            "Fearless_Flcn",
            "GentleGiant",
            "Heroic_Hawk",
            "Intrepid_Igu",
            "Jovial_Jaguar",
            "KindKangaroo",
            "Lively_Lynx",
            "MightyMantis",
            "NobleNarwhal",
            "OptimisticOt",
            "PowerPanther",
            "Quick_Quokka",
            "RadiantRabbit",
            "StealthyStot",
            "TenaciousTgr",
            "Unique_Uni",
            "ValiantVultr"
        };
    }

    /// <summary>
    /// Picks one texture from Resources/AiAvatars at random, flips it vertically and returns it as
    /// JPG bytes.
    /// </summary>
    byte[] LoadRandomAvatar()
    {
        Texture2D[] avatars = Resources.LoadAll<Texture2D>("AiAvatars");
        // An empty folder gives a null avatar, and the error is logged.
        if (avatars.Length == 0)
        {
            Debug.LogError("No avatars found in Resources/AiAvatars.");
            return null;
        }
        Texture2D avatar = avatars[UnityEngine.Random.Range(0, avatars.Length)];
        Texture2D flippedAvatar = FlipTexture(avatar);
        byte[] encodedAvatar = flippedAvatar.EncodeToJPG(); // Encode texture into JPG format
        // The flipped texture is only a temporary copy. Destroying it frees the texture while the
        // encoded bytes stay valid.
        Destroy(flippedAvatar);
        return encodedAvatar;
    }
    /// <summary>
    /// Returns a new texture mirrored top to bottom: pixel row y moves to row height-y-1, so with
    /// height 4, row 0 lands on row 3 and row 3 on row 0. GetPixel needs a readable source texture,
    /// and the caller owns the result and must Destroy it.
    /// </summary>
    Texture2D FlipTexture(Texture2D original)
    {
        Texture2D flippedTexture = new Texture2D(original.width, original.height);

        for (int x = 0; x < original.width; x++)
        {
            for (int y = 0; y < original.height; y++)
            {
                flippedTexture.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }

        // Apply pushes the SetPixel changes to the texture so that the later EncodeToJPG sees
        // them.
        flippedTexture.Apply();
        return flippedTexture;
    }

    /// <summary>
    /// Does the same flip and encode as LoadRandomAvatar, but for every texture in the folder, in
    /// load order. An empty folder gives an empty list.
    /// </summary>
    List<byte[]> LoadAvatars()
    {
        List<byte[]> avatarsList = new List<byte[]>();
        Texture2D[] avatars = Resources.LoadAll<Texture2D>("AiAvatars");
        foreach (var avatar in avatars)
        {
            Texture2D flippedAvatar = FlipTexture(avatar);
            avatarsList.Add(flippedAvatar.EncodeToJPG());
            Destroy(flippedAvatar);
        }
        return avatarsList;
    }

    /// <summary>
    /// Picks at most one item per category, choosing at random among items whose rank threshold is
    /// met and whose deck requirement holds.
    /// </summary>
    private Dictionary<string, int> GenerateRandomEquippedItems(int aiRank, List<string> aiDeckList)
    {
        Dictionary<string, int> aiDeck = new Dictionary<string, int>();
        // Turns the key list into copy counts. For example, ["a","a","b"] becomes {a:2, b:1}, so
        // the counters can add copies per distinct card.
        foreach (var key in aiDeckList)
        {
            if (aiDeck.ContainsKey(key))
            {
                aiDeck[key]++;
            }
            else
            {
                aiDeck[key] = 1;
            }
        }

        Dictionary<string, int> equippedItems = new Dictionary<string, int>();

        foreach (var category in itemCategories)
        {
            List<int> availableItems = new List<int>();

            foreach (int itemId in category.Value)
            {
                // A rank of 1000 passes the top (765) and bottom (985) thresholds but not hats
                // (1069) or outfits (1170). Those tops and bottoms are then kept only if the deck
                // condition also holds.
                if (GetRequiredRankForItem(itemId) <= aiRank && CheckItemRequirements(itemId, aiDeck))
                {
                    availableItems.Add(itemId);
                }
            }

            // Categories with no candidates are left out of the result rather than stored with a
            // placeholder.
            if (availableItems.Count > 0)
            {
                int selectedItemId = availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
                equippedItems[category.Key] = selectedItemId;
            }
        }

        return equippedItems;
    }
    /// <summary>
    /// Deck condition per item id. Hats and bottoms need 2 type-1 cards of one period (0 to 5).
    /// Tops need 5 type-2 cards of one period or 5 cards of one subtype. Outfits need 20 cards of
    /// one period. Ids not listed return false.
    /// </summary>
    private bool CheckItemRequirements(int itemId, Dictionary<string, int> aiDeck)
    {
        switch (itemId)
        {
            // Hat Items
            case 200: return CountCardsOfTypeAndPeriod(aiDeck, 1, 0) >= 2; // Tricorne hat
            case 201: return CountCardsOfTypeAndPeriod(aiDeck, 1, 1) >= 2; // Barrister Wig
            case 202: return CountCardsOfTypeAndPeriod(aiDeck, 1, 2) >= 2; // Straw Hat
            case 203: return CountCardsOfTypeAndPeriod(aiDeck, 1, 3) >= 2; // Top Hat
            case 204: return CountCardsOfTypeAndPeriod(aiDeck, 1, 4) >= 2; // Fedora Hat
            case 205: return CountCardsOfTypeAndPeriod(aiDeck, 1, 5) >= 2; // Winter Hat (Beanie)

            // Top Items
            case 300: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 0) >= 5; // Archers jacket
            case 301: return CountCardsOfSubType(aiDeck, 3) >= 5; // Baggy Sleeve Tshirt
            case 302: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 1) >= 5; // Pearly Shell
            case 303: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 4) >= 5; // Jesus Top
            case 304: return CountCardsOfSubType(aiDeck, 4) >= 5; // NormCore T shirt
            case 305: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 2) >= 5; // Flyy Beach shirt
            case 306: return CountCardsOfSubType(aiDeck, 5) >= 5; // Woolen knitted Sweater
            case 307: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 3) >= 5; // Wing Crested Coat
            case 308: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 4) >= 5; // clean ShortT
            case 309: return CountCardsOfTypeAndPeriod(aiDeck, type: 2, 5) >= 5; // sigCrased Top

            // Bottom Items
            case 400: return CountCardsOfTypeAndPeriod(aiDeck, 1, 0) >= 2; // Trouser No stripes
            case 401: return CountCardsOfTypeAndPeriod(aiDeck, 1, 1) >= 2; // Wooden heels, calfTie
            case 402: return CountCardsOfTypeAndPeriod(aiDeck, 1, 2) >= 2; // Wooden clogs, linenWrap
            case 403: return CountCardsOfTypeAndPeriod(aiDeck, 1, 3) >= 2; // Leather jeans, petCoat
            case 404: return CountCardsOfTypeAndPeriod(aiDeck, 1, 4) >= 2; // Leather PU
            case 405: return CountCardsOfTypeAndPeriod(aiDeck, 1, 5) >= 2; // Chained Breaches, Ripped Jeans

            // Outfit Items
            case 500: return CountCardsOfPeriod(aiDeck, 0) >= 20; // Civil Suit
            case 501: return CountCardsOfPeriod(aiDeck, 1) >= 20; // Park Suit
            case 502: return CountCardsOfPeriod(aiDeck, 2) >= 20; // Somber Suit
            case 503: return CountCardsOfPeriod(aiDeck, 3) >= 20; // DinnerJacket
            case 504: return CountCardsOfPeriod(aiDeck, 4) >= 20; // Party Dress
            case 505: return CountCardsOfPeriod(aiDeck, 5) >= 20; // Sports Vest

            default: return false;
        }
    }

    /// <summary>
    /// Sums copies of deck cards with the given type and period. Keys unknown to CardDictionary are
    /// skipped.
    /// </summary>
    private int CountCardsOfTypeAndPeriod(Dictionary<string, int> aiDeck, int type, int period)
    {
        int count = 0;
        foreach (var key in aiDeck.Keys)
        {
            Card card = cardDictionary.GetCardByNameKey(key);
            if (card != null && card.cardTypeN == type && card.cardPeriodN == period)
            {
                count += aiDeck[key];
            }
        }
        return count;
    }

    /// <summary>
    /// Sums copies of deck cards with the given subtype, skipping keys CardDictionary does not
    /// return a card for.
    /// </summary>
    private int CountCardsOfSubType(Dictionary<string, int> aiDeck, int subType)
    {
        int count = 0;
        foreach (var key in aiDeck.Keys)
        {
            Card card = cardDictionary.GetCardByNameKey(key);
            if (card != null && card.cardSubtypeN == subType)
            {
                count += aiDeck[key];
            }
        }
        return count;
    }

    /// <summary>
    /// Sums copies of deck cards from one period, of any type, skipping unknown keys.
    /// </summary>
    private int CountCardsOfPeriod(Dictionary<string, int> aiDeck, int period)
    {
        int count = 0;
        foreach (var key in aiDeck.Keys)
        {
            Card card = cardDictionary.GetCardByNameKey(key);
            if (card != null && card.cardPeriodN == period)
            {
                count += aiDeck[key];
            }
        }
        return count;
    }
    /// <summary>
    /// Minimum rank for an item id. The table is rebuilt on each call.
    /// </summary>
    private int GetRequiredRankForItem(int itemId)
    {
        Dictionary<int, int> itemRankRequirements = new Dictionary<int, int>
    {
        // Hat Items
        {200, 1069},
        {201, 1069},
        {202, 1069},
        {203, 1069},
        {204, 1069},
        {205, 1069},
        
        // Top Items

        {300, 765},
        {301, 765},
        {302, 765},
        {303, 765},
        {304, 765},
        {305, 765},
        {306, 765},
        {307, 765},
        {308, 765},
        {309, 765},
        
        // Bottom Items
        {400, 985},
        {401, 985},
        {402, 985},
        {403, 985},
        {404, 985},
        {405, 985},
        
        // Outfit Items
        {500, 1170},
        {501, 1170},
        {502, 1170},
        {503, 1170},
        {504, 1170},
    };

        // Ids without an entry (-1, 505) get int.MaxValue, which fails every rank check because
        // ranks are drawn below the player's own rank.
        if (!itemRankRequirements.ContainsKey(itemId))
        {
            return int.MaxValue;
        }

        return itemRankRequirements[itemId];
    }

    /// <summary>
    /// Collects the colours unlocked at this rank, minus excludeColor, and returns one at random.
    /// For example, rank 700 unlocks indices 0 to 4 (thresholds 0, 0, 150, 300, 600), so the
    /// secondary colour comes from the four left after the primary is removed.
    /// </summary>
    private string GetRandomColor(int rank, string excludeColor = null)
    {
        List<string> availableColorsForRank = new List<string>();

        foreach (var colorPair in availableColors)
        {
            if (colorRankRequirements[colorPair.Key] <= rank && (excludeColor == null || excludeColor != colorPair.Value))
            {
                availableColorsForRank.Add(colorPair.Value);
            }
        }
        // Not empty for any rank of at least 0, since indices 0 and 1 need rank 0 and only one
        // colour is ever excluded.
        return availableColorsForRank[UnityEngine.Random.Range(0, availableColorsForRank.Count)];
    }


}
