/*
 * Builds and restores the campaign map. At Start it loads the saved PlayerCampaign and fills each
 * period's opponent, item and boss level objects, either by fresh random draws that it stores or
 * from the stored assignments. It then either prunes each period's branching level graph at random
 * and saves the active flags, or reapplies the saved flags. A delayed coroutine runs an unlock
 * pass per period: a level becomes interactable when any prerequisite in that period's connection
 * table is cleared, and a cleared F-tier level opens the next period's first five levels. Last, it
 * shows the period-clear markers and writes the derived progress number into the campaign's
 * gameLevel; the campaign object loaded in Start is shared by every assign, setup and save step
 * before the coroutine reloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;

/// <summary>
/// A scene component that holds every period's level objects; Start drives the whole setup once,
/// and UpdateUI re-runs only the delayed unlock pass.
/// </summary>
public class C_LevelsManager : MonoBehaviour
{
    /// <summary>
    /// Marker objects that CheckPeriodCompletion switches on when the matching period's boss list
    /// holds a cleared level; nothing in this class switches them off again.
    /// </summary>
    public GameObject renaissanceClear;
    public GameObject baroqueClear;
    public GameObject classicClear;
    public GameObject romanticClear;
    public GameObject impressionismClear;
    public GameObject modernismClear;

    /// <summary>
    /// Per-period level groups. The first five entries of each NPC list are the pool the random
    /// pruning draws from, and they are also the group the previous period's pass unlocks, so
    /// GetRange(0, 5) needs at least five entries. NPC, path and boss flags are saved in
    /// dictionaries keyed by object name, so names must be unique within a period or later entries
    /// overwrite earlier ones.
    /// </summary>
    public List<GameObject> level_NPC_Renaissance;
    /// <summary>
    /// Item levels take part in assignment and in the unlock passes, but not in the pruning or in
    /// the saved active flags.
    /// </summary>
    public List<GameObject> level_Items_Renaissance;
    /// <summary>
    /// Boss levels: two per period are switched off when a new layout is made, their active flags
    /// are saved in their own map, and IsPeriodClear reads only this list.
    /// </summary>
    public List<GameObject> level_Bosses_Renaissance;
    /// <summary>
    /// Path objects are tied to levels only by name: DeactivatePathsConnectedTo switches off every
    /// path whose name contains a level's full name.
    /// </summary>
    public List<GameObject> paths_Renaissance;
    public List<GameObject> level_NPC_Baroque;
    public List<GameObject> level_Items_Baroque;
    public List<GameObject> level_Bosses_Baroque;
    public List<GameObject> paths_Baroque;
    public List<GameObject> level_NPC_Classic;
    public List<GameObject> level_Items_Classic;
    public List<GameObject> level_Bosses_Classic;
    public List<GameObject> paths_Classic;
    public List<GameObject> level_NPC_Romantic;
    public List<GameObject> level_Items_Romantic;
    public List<GameObject> level_Bosses_Romantic;
    public List<GameObject> paths_Romantic;
    public List<GameObject> level_NPC_Impressionism;
    public List<GameObject> level_Items_Impressionism;
    public List<GameObject> level_Bosses_Impressionism;
    public List<GameObject> paths_Impressionism;
    public List<GameObject> level_NPC_Modernism;
    public List<GameObject> level_Items_Modernism;
    public List<GameObject> level_Bosses_Modernism;
    public List<GameObject> paths_Modernism;
    /// <summary>
    /// Final boss level list; it serves as the boss list for the Conductor assignment and as the
    /// group that Modernism's unlock pass opens.
    /// </summary>
    public List<GameObject> level_FinalBoss;

    /// <summary>
    /// Source of the name list copied in Start, and of the rank, equipped items and colours looked
    /// up by opponent name.
    /// </summary>
    public C_AiNamesAvatar aiNamesAvatar;
    /// <summary>
    /// Returns a card list for a deck index; the lookup tables below decide which index each
    /// opponent uses.
    /// </summary>
    public C_AiDecks aiDeckProvider;
    private List<string> availableNames;
    /// <summary>
    /// Progress number written to campaign.gameLevel. Every cleared level the unlock pass visits
    /// overwrites it, so the value left at the end comes from the last cleared level in pass order.
    /// </summary>
    public int calculatedLevel = 0;

    /// <summary>
    /// Runs the setup in a fixed order: assignment for every period, a single save for a new
    /// campaign, then per-period pruning or restoring, and finally the delayed unlock pass.
    /// </summary>
    void Start()
    {
        // The List constructor copies the names, so changes to availableNames leave the avatar
        // component's list untouched.
        availableNames = new List<string>(aiNamesAvatar.names);
        // A single campaign instance is loaded here and mutated by every step below; the Save
        // calls write this same object.
        PlayerCampaign loadedCampaign = CampaignSaveLoadManager.LoadCampaign();

        // Determina si es una nueva campaña basándose en si no hay asignaciones guardadas
        bool isNewCampaign = (loadedCampaign.opponentAssignments == null || loadedCampaign.opponentAssignments.Count == 0) &&
                             (loadedCampaign.itemAssignments == null || loadedCampaign.itemAssignments.Count == 0) &&
                             (loadedCampaign.bossAssignments == null || loadedCampaign.bossAssignments.Count == 0);

        // A campaign counts as new only when all three assignment maps are null or empty. If any
        // one of them holds data, every period takes the restore branch.
        AssignLevelsByPeriod("Renaissance", level_NPC_Renaissance, level_Items_Renaissance, level_Bosses_Renaissance, isNewCampaign, loadedCampaign);
        AssignLevelsByPeriod("Baroque", level_NPC_Baroque, level_Items_Baroque, level_Bosses_Baroque, isNewCampaign, loadedCampaign);
        AssignLevelsByPeriod("Classic", level_NPC_Classic, level_Items_Classic, level_Bosses_Classic, isNewCampaign, loadedCampaign);
        AssignLevelsByPeriod("Romantic", level_NPC_Romantic, level_Items_Romantic, level_Bosses_Romantic, isNewCampaign, loadedCampaign);
        AssignLevelsByPeriod("Impressionism", level_NPC_Impressionism, level_Items_Impressionism, level_Bosses_Impressionism, isNewCampaign, loadedCampaign);
        AssignLevelsByPeriod("Modernism", level_NPC_Modernism, level_Items_Modernism, level_Bosses_Modernism, isNewCampaign, loadedCampaign);
        // The final boss uses the period key Conductor and passes no NPC or item lists.
        // AssignLevelsByPeriod handles that key separately: it draws the boss again on every start
        // and stores the result only if no entry exists.
        AssignLevelsByPeriod("Conductor", null, null, level_FinalBoss, isNewCampaign, loadedCampaign);

        // Saved once, after all seven periods, so the stored assignments cover every period
        // together; restored campaigns are not written here.
        if (isNewCampaign)
        {
            CampaignSaveLoadManager.SaveCampaign(loadedCampaign);
        }
        
        // The map layout is regenerated only when both the level and path state maps for the
        // period are empty; boss states are not part of this test. Setup prunes at random and Save
        // records the result, so a later start restores the same layout.
        if ((loadedCampaign.renaissanceLevelStates == null || loadedCampaign.renaissanceLevelStates.Count == 0) &&
        (loadedCampaign.renaissancePathStates == null || loadedCampaign.renaissancePathStates.Count == 0))
        {
            SetupRenaissanceLevels();
            SaveRenaissanceLevelStates(loadedCampaign);
        }
        else
        {
            // Restores the saved active flags; objects with no saved entry keep their scene state.
            LoadRenaissanceLevelStates(loadedCampaign);
        }
        // Each remaining period makes the same regenerate-or-restore choice, keyed only on its own
        // level and path maps.
        if ((loadedCampaign.baroqueLevelStates == null || loadedCampaign.baroqueLevelStates.Count == 0) &&
        (loadedCampaign.baroquePathStates == null || loadedCampaign.baroquePathStates.Count == 0))
        {
            SetupBaroqueLevels();
            SaveBaroqueLevelStates(loadedCampaign);
        }
        else
        {
            LoadBaroqueLevelStates(loadedCampaign);
        }
        if ((loadedCampaign.classicLevelStates == null || loadedCampaign.classicLevelStates.Count == 0) &&
        (loadedCampaign.classicPathStates == null || loadedCampaign.classicPathStates.Count == 0))
        {
            SetupClassicLevels();
            SaveClassicLevelStates(loadedCampaign);
        }
        else
        {
            LoadClassicLevelStates(loadedCampaign);
        }
        if ((loadedCampaign.romanticLevelStates == null || loadedCampaign.romanticLevelStates.Count == 0) &&
        (loadedCampaign.romanticPathStates == null || loadedCampaign.romanticPathStates.Count == 0))
        {
            SetupRomanticLevels();
            SaveRomanticLevelStates(loadedCampaign);
        }
        else
        {
            LoadRomanticLevelStates(loadedCampaign);
        }
        if ((loadedCampaign.impressionismLevelStates == null || loadedCampaign.impressionismLevelStates.Count == 0) &&
        (loadedCampaign.impressionismPathStates == null || loadedCampaign.impressionismPathStates.Count == 0))
        {
            SetupImpressionismLevels();
            SaveImpressionismLevelStates(loadedCampaign);
        }
        else
        {
            LoadImpressionismLevelStates(loadedCampaign);
        }
        if ((loadedCampaign.modernismLevelStates == null || loadedCampaign.modernismLevelStates.Count == 0) &&
            (loadedCampaign.modernismPathStates == null || loadedCampaign.modernismPathStates.Count == 0))
        {
            SetupModernismLevels();
            SaveModernismLevelStates(loadedCampaign);
        }
        else
        {
            LoadModernismLevelStates(loadedCampaign);
        }

        // The unlock pass runs through a coroutine after a delay and reloads the campaign from
        // storage, so every save above has to happen first.
        StartCoroutine(InitializeLevels());
    }

    /// <summary>
    /// Starts a new, independent run of the delayed unlock pass. Overlapping calls each run the
    /// full pass and each save gameLevel.
    /// </summary>
    public void UpdateUI()
    {
        StartCoroutine(InitializeLevels());
    }

    /// <summary>
    /// Fills one period's level objects with opponents, items and bosses. For a new campaign it
    /// draws at random and records each result in the campaign maps, keyed by level object name.
    /// Otherwise it rebuilds each level from the stored name, fetching fresh stats, deck and
    /// avatar. The stored opponent string has the form name;rank;items JSON;primary;secondary.
    /// </summary>
    private void AssignLevelsByPeriod(string period, List<GameObject> npcs, List<GameObject> items, List<GameObject> bosses, bool isNewCampaign, PlayerCampaign campaign)
    {
        // The Conductor key skips the new/restore split. It always draws again from periodBosses
        // and records the result only when the level has no stored entry, so a restored campaign
        // keeps its saved string while the level shows the fresh draw.
        if (period == "Conductor")
        {
            if (bosses == null)
            {
                Debug.LogError("Bosses list for period " + period + " is null.");
                return;
            }

            // With a single candidate in periodBosses, the draw always yields Maestro, whose deck
            // index is itself random between 53 and 58.
            AssignBossesToLevels(periodBosses[period], bosses, period);

            // Guardar las asignaciones de bosses en la campaña si aún no están guardadas
            foreach (var boss in bosses)
            {
                var levelSetup = boss.GetComponent<C_LevelSetup>();
                // ContainsKey keeps the first stored value; an existing entry is never
                // overwritten.
                if (levelSetup != null && !campaign.bossAssignments.ContainsKey(boss.name))
                {
                    campaign.bossAssignments[boss.name] = levelSetup.opponentName;
                    // Appends the rank, the equipped items serialised by JsonUtility and both
                    // colours after the name, separated by semicolons.
                    campaign.bossAssignments[boss.name] += $";{levelSetup.opponentRank};{JsonUtility.ToJson(levelSetup.opponentEquippedItems)};{levelSetup.opponentPrimaryColor};{levelSetup.opponentSecondaryColor}";
                }
            }

            return;
        }

        // If any list is missing for a normal period, the whole period is skipped, so none of its
        // NPC, item or boss levels are assigned.
        if (npcs == null || items == null || bosses == null)
        {
            Debug.LogError("Error: missing lists for period " + period + ".");
            return;
        }

        if (isNewCampaign)
        {
            // Covers the full NPC list (start 0, count npcs.Count) from the period's twenty-name
            // pool. Each name is used at most once, so any level past the twentieth gets no
            // opponent.
            AssignRandomOpponentsToLevels(periodOpponents[period], npcs, 0, npcs.Count, period);
            // Records an entry for each NPC level that has a setup component. A level that got no
            // draw still records whatever opponent fields its setup holds.
            foreach (var npc in npcs)
            {
                var levelSetup = npc.GetComponent<C_LevelSetup>();
                if (levelSetup != null && !campaign.opponentAssignments.ContainsKey(npc.name))
                {
                    campaign.opponentAssignments[npc.name] = levelSetup.opponentName;
                    campaign.opponentAssignments[npc.name] += $";{levelSetup.opponentRank};{JsonUtility.ToJson(levelSetup.opponentEquippedItems)};{levelSetup.opponentPrimaryColor};{levelSetup.opponentSecondaryColor}";
                }
            }

            // Places the two items on distinct random item levels, then records itemCampaignName
            // for every item level with a setup, including levels the draw did not pick.
            AssignItemsToLevels(items);
            foreach (var item in items)
            {
                var levelSetup = item.GetComponent<C_LevelSetup>();
                if (levelSetup != null && !campaign.itemAssignments.ContainsKey(item.name))
                {
                    campaign.itemAssignments[item.name] = levelSetup.itemCampaignName;
                }
            }

            // Bosses are drawn without replacement from the period's five names.
            AssignBossesToLevels(periodBosses[period], bosses, period);
            foreach (var boss in bosses)
            {
                var levelSetup = boss.GetComponent<C_LevelSetup>();
                if (levelSetup != null && !campaign.bossAssignments.ContainsKey(boss.name))
                {
                    campaign.bossAssignments[boss.name] = levelSetup.opponentName;
                    campaign.bossAssignments[boss.name] += $";{levelSetup.opponentRank};{JsonUtility.ToJson(levelSetup.opponentEquippedItems)};{levelSetup.opponentPrimaryColor};{levelSetup.opponentSecondaryColor}";
                }
            }
        }
        else
        {

            // Restore path: levels without a stored entry are left as they are in the scene.
            foreach (var npc in npcs)
            {
                var levelSetup = npc.GetComponent<C_LevelSetup>();
                if (levelSetup != null && campaign.opponentAssignments.ContainsKey(npc.name))
                {
                    var opponentData = campaign.opponentAssignments[npc.name];
                    // Only parts[0] is read here. Rank, items and colours are fetched again from
                    // aiNamesAvatar, so the other stored fields are not used on this path.
                    var parts = opponentData.Split(';');
                    var name = parts[0];
                    var aiStats = aiNamesAvatar.GetAIStatsByName(name);
                    var rank = aiStats.Rank;
                    var equippedItems = aiStats.EquippedItems;
                    var primaryColor = aiStats.PrimaryColor;
                    var secondaryColor = aiStats.SecondaryColor;
                    // The deck is rebuilt through Choose, so an opponent's deck can switch between
                    // its two options from one start to the next.
                    var deck = GetDeckForCharacter(name);
                    // The avatar path is AiCampaign/<period> Avatars/<name>, for example
                    // AiCampaign/Baroque Avatars/Lorenza. A texture that fails to load yields a
                    // null sprite and a logged error.
                    var texture = Resources.Load<Texture2D>("AiCampaign/" + period + " Avatars/" + name);
                    var sprite = ConvertTextureToSprite(texture, name);
                    levelSetup.SetOpponentData(name, sprite, texture, deck, rank, equippedItems, primaryColor, secondaryColor);
                }
            }

            foreach (var item in items)
            {
                var levelSetup = item.GetComponent<C_LevelSetup>();
                if (levelSetup != null && campaign.itemAssignments.ContainsKey(item.name))
                {
                    // Item levels store only the item name, and that name also names the texture
                    // under AiCampaign/Items Avatars.
                    var itemName = campaign.itemAssignments[item.name];
                    var texture = Resources.Load<Texture2D>("AiCampaign/Items Avatars/" + itemName);
                    var sprite = ConvertTextureToSprite(texture, itemName);
                    levelSetup.SetItemData(itemName, sprite, texture);
                }
            }

            // Bosses are restored from the same per-period avatar folder the draw used.
            foreach (var boss in bosses)
            {
                var levelSetup = boss.GetComponent<C_LevelSetup>();
                if (levelSetup != null && campaign.bossAssignments.ContainsKey(boss.name))
                {
                    var bossData = campaign.bossAssignments[boss.name];
                    var parts = bossData.Split(';');
                    var name = parts[0];
                    var aiStats = aiNamesAvatar.GetAIStatsByName(name);
                    var rank = aiStats.Rank;
                    var equippedItems = aiStats.EquippedItems;
                    var primaryColor = aiStats.PrimaryColor;
                    var secondaryColor = aiStats.SecondaryColor;
                    // Boss decks come from the fixed boss table, so only the Maestro entry varies
                    // between starts.
                    var deck = GetDeckForBoss(name);
                    var texture = Resources.Load<Texture2D>("AiCampaign/" + period + " Avatars/" + name);
                    var sprite = ConvertTextureToSprite(texture, name);
                    levelSetup.SetOpponentData(name, sprite, texture, deck, rank, equippedItems, primaryColor, secondaryColor);
                }
            }
        }
    }

    /// <summary>
    /// Gives each level in [startIndex, startIndex + count) a distinct random opponent drawn from a
    /// copy of the pool, so the caller's list is not changed. Indices past the end of levels are
    /// skipped without a log.
    /// </summary>
    private void AssignRandomOpponentsToLevels(List<string> opponents, List<GameObject> levels, int startIndex, int count, string period)
    {
        List<string> availableOpponents = new List<string>(opponents);

        for (int i = startIndex; i < startIndex + count; i++)
        {
            if (i < levels.Count)
            {
                C_LevelSetup levelSetup = levels[i].GetComponent<C_LevelSetup>();
                // When the pool runs out, or a level lacks a setup component, the same error is
                // logged and that level is left untouched.
                if (levelSetup != null && availableOpponents.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so any index from 0
                    // to Count-1 can be picked. Removing the picked name prevents a repeat.
                    string selectedName = availableOpponents[UnityEngine.Random.Range(0, availableOpponents.Count)];
                    availableOpponents.Remove(selectedName);
                    // Deck, stats, texture and sprite are all keyed by the same drawn name, so
                    // that name has to match the deck table, the stats source and the avatar file.
                    List<string> deck = GetDeckForCharacter(selectedName);
                    C_AiNamesAvatar.AIStats aiStats = aiNamesAvatar.GetAIStatsByName(selectedName);
                    Texture2D texture = Resources.Load<Texture2D>("AiCampaign/" + period + " Avatars/" + selectedName);
                    Sprite sprite = ConvertTextureToSprite(texture, selectedName);
                    int rank = aiStats.Rank;
                    Dictionary<string, int> equippedItems = aiStats.EquippedItems;
                    string primaryColor = aiStats.PrimaryColor;
                    string secondaryColor = aiStats.SecondaryColor;

                    levelSetup.SetOpponentData(selectedName, sprite, texture, deck, rank, equippedItems, primaryColor, secondaryColor);
                }
                else
                {
                    Debug.LogError($"C_LevelSetup no encontrado en el nivel {i}.");
                }
            }
        }
    }

    /// <summary>
    /// Places the Life and ChangeDeck items on different randomly chosen item levels. Each texture
    /// is loaded once and shared for the whole call.
    /// </summary>
    private void AssignItemsToLevels(List<GameObject> levels)
    {
        Texture2D lifeTexture = Resources.Load<Texture2D>("AiCampaign/Items Avatars/Life");
        Texture2D changeDeckTexture = Resources.Load<Texture2D>("AiCampaign/Items Avatars/ChangeDeck");
        Sprite lifeSprite = ConvertTextureToSprite(lifeTexture, "Life");
        Sprite changeDeckSprite = ConvertTextureToSprite(changeDeckTexture, "ChangeDeck");

        var items = new List<(string itemName, Sprite sprite, Texture2D texture)>
        {
            ("Life", lifeSprite, lifeTexture),
            ("ChangeDeck", changeDeckSprite, changeDeckTexture)
        };

        // Indexes that already hold an item; the loop below re-rolls against them so two items do
        // not land on one level.
        List<int> selectedIndexes = new List<int>();

        foreach (var item in items)
        {
            // With an empty list, an error is logged once per item and nothing is placed.
            if (levels.Count > 0)
            {
                int randomIndex;
                // Re-rolls while the index is taken and untaken indexes remain. With a single item
                // level, the second item stops re-rolling and reuses index 0, so SetItemData is
                // called twice on that level.
                do
                {
                    randomIndex = UnityEngine.Random.Range(0, levels.Count);
                } while (selectedIndexes.Contains(randomIndex) && selectedIndexes.Count < levels.Count);

                selectedIndexes.Add(randomIndex);

                C_LevelSetup levelSetup = levels[randomIndex].GetComponent<C_LevelSetup>();
                if (levelSetup != null)
                {
                    levelSetup.SetItemData(item.itemName, item.sprite, item.texture);
                    Debug.Log("Item " + item.itemName + " asignado al nivel " + levelSetup.gameObject.name);
                }
                else
                {
                    Debug.LogError("C_LevelSetup no encontrado en el nivel seleccionado.");
                }
            }
            else
            {
                Debug.LogError("No hay suficientes niveles disponibles para asignar todos los ítems.");
            }
        }
    }

    /// <summary>
    /// Assigns one distinct boss per level in list order. With five names and more than five
    /// levels, the extra levels get the error log and no boss.
    /// </summary>
    private void AssignBossesToLevels(List<string> bosses, List<GameObject> levels, string period)
    {
        List<string> availableBosses = new List<string>(bosses);

        for (int i = 0; i < levels.Count; i++)
        {
            C_LevelSetup levelSetup = levels[i].GetComponent<C_LevelSetup>();
            if (levelSetup != null && availableBosses.Count > 0)
            {
                // Picks uniformly from the names still left and removes the pick, the same way the
                // opponent draw does.
                string selectedBoss = availableBosses[UnityEngine.Random.Range(0, availableBosses.Count)];
                availableBosses.Remove(selectedBoss);

                List<string> deck = GetDeckForBoss(selectedBoss);
                C_AiNamesAvatar.AIStats aiStats = aiNamesAvatar.GetAIStatsByName(selectedBoss);
                Texture2D texture = Resources.Load<Texture2D>("AiCampaign/" + period + " Avatars/" + selectedBoss);
                Sprite sprite = ConvertTextureToSprite(texture, selectedBoss);
                int rank = aiStats.Rank;
                Dictionary<string, int> equippedItems = aiStats.EquippedItems;
                string primaryColor = aiStats.PrimaryColor;
                string secondaryColor = aiStats.SecondaryColor;

                levelSetup.SetOpponentData(selectedBoss, sprite, texture, deck, rank, equippedItems, primaryColor, secondaryColor);
            }
            else
            {
                Debug.LogError($"C_LevelSetup no encontrado en el nivel {i}.");
            }
        }
    }

    /// <summary>
    /// A fair coin: Random.value lies in [0, 1], so values below 0.5 pick option1 and the rest pick
    /// option2, each about half the time.
    /// </summary>
    private int Choose(int option1, int option2)
    {
        return UnityEngine.Random.value < 0.5f ? option1 : option2;
    }

    /// <summary>
    /// Builds the whole name-to-deck table on each call, rolling Choose and calling GetDeckByIndex
    /// for every entry, then returns only the requested deck. Each period uses its own band of deck
    /// indexes: Renaissance 0–3, Baroque 4–7, Classic 8–11, Romantic 12–15, Impressionism 16–18 and
    /// Modernism 19–22.
    /// </summary>
    private List<string> GetDeckForCharacter(string characterName)
    {
        // Example: Cantoro maps to Choose(1, 2), so a call returns deck 1 or deck 2 with equal
        // odds, and a second call may return the other one.
        var characterDecks = new Dictionary<string, List<string>>
        {
            //Renaissance
            { "Ariafino", aiDeckProvider.GetDeckByIndex(Choose(0, 1)) },
            { "Bellora", aiDeckProvider.GetDeckByIndex(Choose(0, 2)) },
            { "Cantare", aiDeckProvider.GetDeckByIndex(Choose(0, 2)) },
            { "Viandor", aiDeckProvider.GetDeckByIndex(Choose(0, 3)) },
            { "Cantoro", aiDeckProvider.GetDeckByIndex(Choose(1, 2)) },
            { "Serafie", aiDeckProvider.GetDeckByIndex(Choose(1, 3)) },
            { "Gioia", aiDeckProvider.GetDeckByIndex(Choose(1, 3)) },
            { "Rinalto", aiDeckProvider.GetDeckByIndex(Choose(2, 3)) },
            { "Frescanza", aiDeckProvider.GetDeckByIndex(Choose(2, 3)) },
            { "Luterno", aiDeckProvider.GetDeckByIndex(Choose(0, 1)) },
            { "Praelio", aiDeckProvider.GetDeckByIndex(Choose(0, 2)) },
            { "Furgazia", aiDeckProvider.GetDeckByIndex(Choose(0, 3)) },
            { "Tessoro", aiDeckProvider.GetDeckByIndex(Choose(1, 2)) },
            { "Corvina", aiDeckProvider.GetDeckByIndex(Choose(1, 3)) },
            { "Dolcetto", aiDeckProvider.GetDeckByIndex(Choose(2, 3)) },
            { "Sospira", aiDeckProvider.GetDeckByIndex(Choose(1, 3)) },
            { "Armoncio", aiDeckProvider.GetDeckByIndex(Choose(2, 3)) },
            { "Liriana", aiDeckProvider.GetDeckByIndex(Choose(0, 1)) },
            { "Rondello", aiDeckProvider.GetDeckByIndex(Choose(0, 2)) },
            { "Veltino", aiDeckProvider.GetDeckByIndex(Choose(0, 3)) },
            //Barque
            { "Lorenza", aiDeckProvider.GetDeckByIndex(Choose(4, 5)) },
            { "Maffio", aiDeckProvider.GetDeckByIndex(Choose(4, 5)) },
            { "Anselmo", aiDeckProvider.GetDeckByIndex(Choose(4, 6)) },
            { "Velasco", aiDeckProvider.GetDeckByIndex(Choose(4, 6)) },
            { "Ottavio", aiDeckProvider.GetDeckByIndex(Choose(4, 7)) },
            { "Rosalia", aiDeckProvider.GetDeckByIndex(Choose(4, 7)) },
            { "Gaspara", aiDeckProvider.GetDeckByIndex(Choose(5, 6)) },
            { "Costanza", aiDeckProvider.GetDeckByIndex(Choose(5, 6)) },
            { "Fabriano", aiDeckProvider.GetDeckByIndex(Choose(5, 7)) }, 
            { "Giusto", aiDeckProvider.GetDeckByIndex(Choose(5, 7)) },
            { "Bettina", aiDeckProvider.GetDeckByIndex(Choose(6, 7)) },
            { "Albano", aiDeckProvider.GetDeckByIndex(Choose(6, 7)) },
            { "Martino", aiDeckProvider.GetDeckByIndex(Choose(4, 5)) },
            { "Orsino", aiDeckProvider.GetDeckByIndex(Choose(4, 6)) },
            { "Flavia", aiDeckProvider.GetDeckByIndex(Choose(4, 7)) },
            { "Domenica", aiDeckProvider.GetDeckByIndex(Choose(5, 6)) },
            { "Ludovico", aiDeckProvider.GetDeckByIndex(Choose(5, 7)) },
            { "Brunetta", aiDeckProvider.GetDeckByIndex(Choose(6, 7)) },
            { "Stefano", aiDeckProvider.GetDeckByIndex(Choose(4, 5)) },
            { "Vittorio", aiDeckProvider.GetDeckByIndex(Choose(4, 6)) },
            //Classic
            { "Amadeus", aiDeckProvider.GetDeckByIndex(Choose(8, 9)) },
            { "Helga", aiDeckProvider.GetDeckByIndex(Choose(8, 9)) },
            { "Heinrich", aiDeckProvider.GetDeckByIndex(Choose(8, 10)) },
            { "Elise", aiDeckProvider.GetDeckByIndex(Choose(8, 10)) },
            { "Karl", aiDeckProvider.GetDeckByIndex(Choose(8, 11)) },
            { "Therese", aiDeckProvider.GetDeckByIndex(Choose(9, 10)) },
            { "Friedl", aiDeckProvider.GetDeckByIndex(Choose(9, 10)) },
            { "Marie", aiDeckProvider.GetDeckByIndex(Choose(9, 11)) },
            { "Franz", aiDeckProvider.GetDeckByIndex(Choose(9, 11)) },
            { "Anna", aiDeckProvider.GetDeckByIndex(Choose(8, 9)) },
            { "Wolfgang", aiDeckProvider.GetDeckByIndex(Choose(10, 11)) },
            { "Johann", aiDeckProvider.GetDeckByIndex(Choose(10, 11)) },
            { "Greta", aiDeckProvider.GetDeckByIndex(Choose(8, 11)) },
            { "Ludwig", aiDeckProvider.GetDeckByIndex(Choose(9, 11)) },
            { "Clara", aiDeckProvider.GetDeckByIndex(Choose(10, 11)) },
            { "Anton", aiDeckProvider.GetDeckByIndex(Choose(8, 10)) },
            { "Helene", aiDeckProvider.GetDeckByIndex(Choose(9, 10)) },
            { "Fritz", aiDeckProvider.GetDeckByIndex(Choose(8, 9)) },
            { "Rosalind", aiDeckProvider.GetDeckByIndex(Choose(9, 10)) },
            { "Leopold", aiDeckProvider.GetDeckByIndex(Choose(10, 11)) },
            //Romantic
            { "Viktor", aiDeckProvider.GetDeckByIndex(Choose(12, 13)) },
            { "Emilia", aiDeckProvider.GetDeckByIndex(Choose(12, 13)) },
            { "Felix", aiDeckProvider.GetDeckByIndex(Choose(12, 14)) },
            { "Adele", aiDeckProvider.GetDeckByIndex(Choose(12, 14)) },
            { "Gustav", aiDeckProvider.GetDeckByIndex(Choose(12, 15)) },
            { "Isolde", aiDeckProvider.GetDeckByIndex(Choose(13, 14)) },
            { "Erich", aiDeckProvider.GetDeckByIndex(Choose(13, 14)) },
            { "Leonore", aiDeckProvider.GetDeckByIndex(Choose(13, 15)) },
            { "Rainer", aiDeckProvider.GetDeckByIndex(Choose(13, 15)) },
            { "Elsa", aiDeckProvider.GetDeckByIndex(Choose(12, 13)) },
            { "Johan", aiDeckProvider.GetDeckByIndex(Choose(14, 15)) },
            { "Liese", aiDeckProvider.GetDeckByIndex(Choose(14, 15)) },
            { "Albrecht", aiDeckProvider.GetDeckByIndex(Choose(12, 15)) },
            { "Wilma", aiDeckProvider.GetDeckByIndex(Choose(13, 15)) },
            { "Konrad", aiDeckProvider.GetDeckByIndex(Choose(14, 15)) },
            { "Minna", aiDeckProvider.GetDeckByIndex(Choose(12, 14)) },
            { "Frieda", aiDeckProvider.GetDeckByIndex(Choose(13, 14)) },
            { "Otto", aiDeckProvider.GetDeckByIndex(Choose(12, 13)) },
            { "Hilde", aiDeckProvider.GetDeckByIndex(Choose(13, 14)) },
            { "Bernd", aiDeckProvider.GetDeckByIndex(Choose(14, 15)) },
            //Impressionism
            { "Claude", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Manon", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Pierre", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Sabine", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Armand", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Liliane", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Gaston", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Camille", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Rene", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Solene", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Marcel", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Fleur", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Lucien", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Sophie", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Edgar", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Odette", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Maurice", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            { "Celine", aiDeckProvider.GetDeckByIndex(Choose(16, 17)) },
            { "Theo", aiDeckProvider.GetDeckByIndex(Choose(17, 18)) },
            { "Juliette", aiDeckProvider.GetDeckByIndex(Choose(16, 18)) },
            //Modernism
            { "Vera", aiDeckProvider.GetDeckByIndex(Choose(19, 20)) },
            { "Igor", aiDeckProvider.GetDeckByIndex(Choose(19, 20)) },
            { "Nina", aiDeckProvider.GetDeckByIndex(Choose(19, 21)) },
            { "Alex", aiDeckProvider.GetDeckByIndex(Choose(19, 21)) },
            { "Lydia", aiDeckProvider.GetDeckByIndex(Choose(19, 22)) },
            { "Maxim", aiDeckProvider.GetDeckByIndex(Choose(20, 21)) },
            { "Astrid", aiDeckProvider.GetDeckByIndex(Choose(20, 21)) },
            { "Leon", aiDeckProvider.GetDeckByIndex(Choose(20, 22)) },
            { "Anya", aiDeckProvider.GetDeckByIndex(Choose(20, 22)) },
            { "Milo", aiDeckProvider.GetDeckByIndex(Choose(19, 20)) },
            { "Dora", aiDeckProvider.GetDeckByIndex(Choose(21, 22)) },
            { "Nicolai", aiDeckProvider.GetDeckByIndex(Choose(21, 22)) },
            { "Lea", aiDeckProvider.GetDeckByIndex(Choose(19, 22)) },
            { "Ivan", aiDeckProvider.GetDeckByIndex(Choose(20, 22)) },
            { "Mira", aiDeckProvider.GetDeckByIndex(Choose(21, 22)) },
            { "Rolf", aiDeckProvider.GetDeckByIndex(Choose(19, 21)) },
            { "Lena", aiDeckProvider.GetDeckByIndex(Choose(20, 21)) },
            { "Boris", aiDeckProvider.GetDeckByIndex(Choose(19, 20)) },
            { "Iris", aiDeckProvider.GetDeckByIndex(Choose(20, 21)) },
            { "Kurt", aiDeckProvider.GetDeckByIndex(Choose(21, 22)) }
    };
        // A name absent from the table gets a new empty list instead of an exception.
        return characterDecks.ContainsKey(characterName) ? characterDecks[characterName] : new List<string>();
    }
    /// <summary>
    /// Each named boss maps to a fixed deck index from 23 to 52, in the order of periodBosses.
    /// Maestro draws one of 53–58, because Random.Range with int bounds excludes 59. As with
    /// characters, the table is rebuilt on every call.
    /// </summary>
    private List<string> GetDeckForBoss(string bossName)
    {
        var bossDecks = new Dictionary<string, List<string>>
        {
            { "Palestrina", aiDeckProvider.GetDeckByIndex(23) },
            { "Josquin des Prez", aiDeckProvider.GetDeckByIndex(24) },
            { "Thomas Tallis", aiDeckProvider.GetDeckByIndex(25) },
            { "William Byrd", aiDeckProvider.GetDeckByIndex(26) },
            { "Orlando di Lasso", aiDeckProvider.GetDeckByIndex(27) },
            { "Bach", aiDeckProvider.GetDeckByIndex(28) },
            { "Vivaldi", aiDeckProvider.GetDeckByIndex(29) },
            { "Handel", aiDeckProvider.GetDeckByIndex(30) },
            { "Pachelbel", aiDeckProvider.GetDeckByIndex(31) },
            { "Purcell", aiDeckProvider.GetDeckByIndex(32) },
            { "Mozart", aiDeckProvider.GetDeckByIndex(33) },
            { "Beethoven", aiDeckProvider.GetDeckByIndex(34) },
            { "Haydn", aiDeckProvider.GetDeckByIndex(35) },
            { "Salieri", aiDeckProvider.GetDeckByIndex(36) },
            { "Gluck", aiDeckProvider.GetDeckByIndex(37) },
            { "Brahms", aiDeckProvider.GetDeckByIndex(38) },
            { "Chopin", aiDeckProvider.GetDeckByIndex(39) },
            { "Tchaikovsky", aiDeckProvider.GetDeckByIndex(40) },
            { "Wagner", aiDeckProvider.GetDeckByIndex(41) },
            { "Mendelssohn", aiDeckProvider.GetDeckByIndex(42) },
            { "Debussy", aiDeckProvider.GetDeckByIndex(43) },
            { "Ravel", aiDeckProvider.GetDeckByIndex(44) },
            { "Satie", aiDeckProvider.GetDeckByIndex(45) },
            { "Delius", aiDeckProvider.GetDeckByIndex(46) },
            { "Albeniz", aiDeckProvider.GetDeckByIndex(47) },
            { "Schoenberg", aiDeckProvider.GetDeckByIndex(48) },
            { "Richard Strauss", aiDeckProvider.GetDeckByIndex(49) },
            { "Webern", aiDeckProvider.GetDeckByIndex(50) },
            { "Respighi", aiDeckProvider.GetDeckByIndex(51) },
            { "Holst", aiDeckProvider.GetDeckByIndex(52) },
            { "Maestro", aiDeckProvider.GetDeckByIndex(UnityEngine.Random.Range(53, 59)) }
    };
        // An unknown boss name gets an empty deck.
        return bossDecks.ContainsKey(bossName) ? bossDecks[bossName] : new List<string>();
    }
    /// <summary>
    /// Wraps a whole texture in a sprite with a centred pivot and names it after the resource. A
    /// null texture is logged and yields null, which callers pass on unchanged to SetOpponentData
    /// or SetItemData.
    /// </summary>
    private Sprite ConvertTextureToSprite(Texture2D texture, string spriteName)
    {
        if (texture == null)
        {
            Debug.LogError("Texture is null, cannot create sprite. Texture name: " + spriteName);
            return null;
        }

        // The rect covers the full texture: a 256×256 texture, for example, becomes a 256×256
        // sprite pivoting at (0.5, 0.5), its centre.
        Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        newSprite.name = spriteName;
        return newSprite;
    }
    /// <summary>
    /// Opponent name pools per period key, twenty names each; every draw copies a pool, so these
    /// lists stay intact. Conductor has an empty pool because that key only receives a boss.
    /// </summary>
    private Dictionary<string, List<string>> periodOpponents = new Dictionary<string, List<string>>
    {
        {
            "Renaissance", new List<string>
            {
                "Ariafino", "Bellora", "Cantare", "Viandor", "Rinalto", "Frescanza", "Luterno", "Praelio", "Dolcetto", "Sospira", "Armoncio", "Liriana", "Cantoro", "Furgazia", "Rondello", "Serafie", "Tessoro", "Veltino", "Gioia", "Corvina"
            }
        },
        {
            "Baroque", new List<string>
            {
                "Lorenza", "Maffio", "Anselmo", "Velasco", "Ottavio", "Rosalia", "Gaspara", "Costanza", "Fabriano", "Giusto", "Bettina", "Albano", "Martino", "Orsino", "Flavia", "Domenica", "Ludovico", "Brunetta", "Stefano", "Vittorio"
            }
        },
        {
            "Classic", new List<string>
            {
                "Amadeus", "Helga", "Heinrich", "Elise", "Karl", "Therese", "Friedl", "Marie", "Franz", "Anna", "Wolfgang", "Johann", "Greta", "Ludwig", "Clara", "Anton", "Helene", "Fritz", "Rosalind", "Leopold"
            }
        },
        {
            "Romantic", new List<string>
            {
                "Viktor", "Emilia", "Felix", "Adele", "Gustav", "Isolde", "Erich", "Leonore", "Rainer", "Elsa", "Johan", "Liese", "Albrecht", "Wilma", "Konrad", "Minna", "Frieda", "Otto", "Hilde", "Bernd"
            }
        },
        {
            "Impressionism", new List<string>
            {
                "Claude", "Manon", "Pierre", "Sabine", "Armand", "Liliane", "Gaston", "Camille", "Rene", "Solene", "Marcel", "Fleur", "Lucien", "Sophie", "Edgar", "Odette", "Maurice", "Celine", "Theo", "Juliette"
            }
        },
        {
            "Modernism", new List<string>
            {
                "Vera", "Igor", "Nina", "Alex", "Lydia", "Maxim", "Astrid", "Leon", "Anya", "Milo", "Dora", "Nicolai", "Lea", "Ivan", "Mira", "Rolf", "Lena", "Boris", "Iris", "Kurt"
            }
        },
        {
            "Conductor", new List<string>
            {
            }
        }
    };

    /// <summary>
    /// Boss name pools: five per period, plus the single Conductor entry. Each name has to match
    /// GetDeckForBoss, the stats source and the avatar file in that period's folder.
    /// </summary>
    private Dictionary<string, List<string>> periodBosses = new Dictionary<string, List<string>>
    {
        {
            "Renaissance", new List<string>
            {
               "Palestrina", "Josquin des Prez", "Thomas Tallis", "William Byrd", "Orlando di Lasso"
            }
        },
        {
            "Baroque", new List<string>
            {
                 "Bach", "Vivaldi", "Handel", "Pachelbel", "Purcell"
            }
        },
        {
            "Classic", new List<string>
            {
                "Mozart", "Beethoven", "Haydn", "Salieri", "Gluck"
            }
        },
        {
            "Romantic", new List<string>
            {
                "Brahms", "Chopin", "Tchaikovsky", "Wagner", "Mendelssohn"
            }
        },
        {
            "Impressionism", new List<string>
            {
                "Debussy", "Ravel", "Satie", "Delius", "Albeniz"
            }
        },
        {
            "Modernism", new List<string>
            {
                "Schoenberg", "Richard Strauss", "Webern", "Respighi", "Holst"
            }
        },
        {
            "Conductor", new List<string>
            {
                "Maestro"
            }
        }

    };

    /// <summary>
    /// Prunes the Renaissance map at random. Two or three of the first five NPC levels are switched
    /// off, then each later level is switched off when all of its listed predecessors are inactive,
    /// and finally two boss levels are switched off. The connected paths go with every level that
    /// is switched off.
    /// </summary>
    private void SetupRenaissanceLevels()
    {
        // Int Random.Range excludes the upper bound, so this is 2 or 3.
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Renaissance, paths_Renaissance, 0, 5, levelsToDeactivate);
        // The rules run tier by tier (B, then C, then D), so a switch-off in one tier can cascade
        // into the next. Example: with A1 and A2 off, B1 (A1) and B2 (A1, A2) go off, which turns
        // off C1 (B1, B2) and then D1 (C1); D2 stays if C2 is still active.
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B1", new List<string> { "R_Level A1" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B2", new List<string> { "R_Level A1", "R_Level A2" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B3", new List<string> { "R_Level A2", "R_Level A3" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B4", new List<string> { "R_Level A3", "R_Level A4" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B5", new List<string> { "R_Level A4", "R_Level A5" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level B6", new List<string> { "R_Level A5" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level C1", new List<string> { "R_Level B1", "R_Level B2" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level C2", new List<string> { "R_Level B3" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level C3", new List<string> { "R_Level B3" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level C4", new List<string> { "R_Level B4", "R_Level B5" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level C5", new List<string> { "R_Level B5", "R_Level B6" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level D1", new List<string> { "R_Level C1" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level D2", new List<string> { "R_Level C1", "R_Level C2" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level D3", new List<string> { "R_Level C3", "R_Level C4" });
        DeactivateLevelWithRules(level_NPC_Renaissance, paths_Renaissance, "R_Level D4", new List<string> { "R_Level C5" });
        // Two boss levels are switched off at random, so the boss list needs at least two entries.
        // The rule lists above match the B–D entries of RenaissanceLevelConnections.
        DeactivateRandomLevels(level_Bosses_Renaissance, paths_Renaissance, 0, level_Bosses_Renaissance.Count, 2);
    }

    /// <summary>
    /// Stores the active flag of every NPC level, path and boss level by object name, then writes
    /// the campaign; item levels are not stored.
    /// </summary>
    private void SaveRenaissanceLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Renaissance)
        {
            campaign.renaissanceLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Renaissance)
        {
            campaign.renaissancePathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Renaissance)
        {
            campaign.renaissanceBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    /// <summary>
    /// Reapplies saved flags by name, only for objects that have an entry; anything without one
    /// keeps its scene default.
    /// </summary>
    private void LoadRenaissanceLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Renaissance)
        {
            if (campaign.renaissanceLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.renaissanceLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Renaissance)
        {
            if (campaign.renaissancePathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.renaissancePathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Renaissance)
        {
            if (campaign.renaissanceBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.renaissanceBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Same pruning shape as Renaissance, using the Baroque rule set. D1 stays active while any of
    /// C1, C2 or C3 is active.
    /// </summary>
    private void SetupBaroqueLevels()
    {
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Baroque, paths_Baroque, 0, 5, levelsToDeactivate);
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B1", new List<string> { "B_Level A1" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B2", new List<string> { "B_Level A1", "B_Level A2" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B3", new List<string> { "B_Level A2", "B_Level A3" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B4", new List<string> { "B_Level A3", "B_Level A4" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B5", new List<string> { "B_Level A4", "B_Level A5" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level B6", new List<string> { "B_Level A5" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level C1", new List<string> { "B_Level B1" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level C2", new List<string> { "B_Level B2" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level C3", new List<string> { "B_Level B3" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level C4", new List<string> { "B_Level B4", "B_Level B5" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level C5", new List<string> { "B_Level B5", "B_Level B6" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level D1", new List<string> { "B_Level C1", "B_Level C2", "B_Level C3" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level D2", new List<string> { "B_Level C3" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level D3", new List<string> { "B_Level C4", "B_Level C5" });
        DeactivateLevelWithRules(level_NPC_Baroque, paths_Baroque, "B_Level D4", new List<string> { "B_Level C5" });
        DeactivateRandomLevels(level_Bosses_Baroque, paths_Baroque, 0, level_Bosses_Renaissance.Count, 2);
    }

    /// <summary>
    /// Same by-name save as the Renaissance version, over the Baroque lists and maps.
    /// </summary>
    private void SaveBaroqueLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Baroque)
        {
            campaign.baroqueLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Baroque)
        {
            campaign.baroquePathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Baroque)
        {
            campaign.baroqueBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    /// <summary>
    /// Same by-name restore as the Renaissance version, over the Baroque lists and maps.
    /// </summary>
    private void LoadBaroqueLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Baroque)
        {
            if (campaign.baroqueLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.baroqueLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Baroque)
        {
            if (campaign.baroquePathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.baroquePathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Baroque)
        {
            if (campaign.baroqueBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.baroqueBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Classic rules: B1 and B2 both depend only on A1, so switching A1 off removes both, and C1
    /// (B1, B2) follows.
    /// </summary>
    private void SetupClassicLevels()
    {
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Classic, paths_Classic, 0, 5, levelsToDeactivate);
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B1", new List<string> { "C_Level A1" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B2", new List<string> { "C_Level A1" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B3", new List<string> { "C_Level A2", "C_Level A3" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B4", new List<string> { "C_Level A3" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B5", new List<string> { "C_Level A3", "C_Level A4" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level B6", new List<string> { "C_Level A4", "C_Level A5" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level C1", new List<string> { "C_Level B1", "C_Level B2" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level C2", new List<string> { "C_Level B2", "C_Level B3" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level C3", new List<string> { "C_Level B3" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level C4", new List<string> { "C_Level B4", "C_Level B5" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level C5", new List<string> { "C_Level B5", "C_Level B6" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level D1", new List<string> { "C_Level C1" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level D2", new List<string> { "C_Level C1", "C_Level C2" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level D3", new List<string> { "C_Level C3", "C_Level C4" });
        DeactivateLevelWithRules(level_NPC_Classic, paths_Classic, "C_Level D4", new List<string> { "C_Level C5" });
        DeactivateRandomLevels(level_Bosses_Classic, paths_Classic, 0, level_Bosses_Renaissance.Count, 2);
    }

    private void SaveClassicLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Classic)
        {
            campaign.classicLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Classic)
        {
            campaign.classicPathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Classic)
        {
            campaign.classicBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    private void LoadClassicLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Classic)
        {
            if (campaign.classicLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.classicLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Classic)
        {
            if (campaign.classicPathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.classicPathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Classic)
        {
            if (campaign.classicBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.classicBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Romantic rules: D3 stays while any of C2, C3 or C4 is active, the widest set of predecessors
    /// in this period.
    /// </summary>
    private void SetupRomanticLevels()
    {
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Romantic, paths_Romantic, 0, 5, levelsToDeactivate);
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B1", new List<string> { "Ro_Level A1" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B2", new List<string> { "Ro_Level A1", "Ro_Level A2" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B3", new List<string> { "Ro_Level A2", "Ro_Level A3" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B4", new List<string> { "Ro_Level A3", "Ro_Level A4" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B5", new List<string> { "Ro_Level A4", "Ro_Level A5" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level B6", new List<string> { "Ro_Level A5" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level C1", new List<string> { "Ro_Level B1" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level C2", new List<string> { "Ro_Level B2" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level C3", new List<string> { "Ro_Level B3", "Ro_Level B4" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level C4", new List<string> { "Ro_Level B5" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level C5", new List<string> { "Ro_Level B5", "Ro_Level B6" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level D1", new List<string> { "Ro_Level C1" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level D2", new List<string> { "Ro_Level C1", "Ro_Level C2" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level D3", new List<string> { "Ro_Level C2", "Ro_Level C3", "Ro_Level C4" });
        DeactivateLevelWithRules(level_NPC_Romantic, paths_Romantic, "Ro_Level D4", new List<string> { "Ro_Level C5" });
        DeactivateRandomLevels(level_Bosses_Romantic, paths_Romantic, 0, level_Bosses_Renaissance.Count, 2);
    }

    private void SaveRomanticLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Romantic)
        {
            campaign.romanticLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Romantic)
        {
            campaign.romanticPathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Romantic)
        {
            campaign.romanticBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    private void LoadRomanticLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Romantic)
        {
            if (campaign.romanticLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.romanticLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Romantic)
        {
            if (campaign.romanticPathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.romanticPathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Romantic)
        {
            if (campaign.romanticBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.romanticBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Impressionism rules: B5 and B6 both depend only on A5, so switching A5 off removes both,
    /// then C5 (B5, B6) and then D4 (C5).
    /// </summary>
    private void SetupImpressionismLevels()
    {
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Impressionism, paths_Impressionism, 0, 5, levelsToDeactivate);
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B1", new List<string> { "I_Level A1" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B2", new List<string> { "I_Level A1", "I_Level A2" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B3", new List<string> { "I_Level A2", "I_Level A3" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B4", new List<string> { "I_Level A4", "I_Level A5" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B5", new List<string> { "I_Level A5" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level B6", new List<string> { "I_Level A5" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level C1", new List<string> { "I_Level B1" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level C2", new List<string> { "I_Level B1", "I_Level B2", "I_Level B3" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level C3", new List<string> { "I_Level B3" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level C4", new List<string> { "I_Level B4", "I_Level B5" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level C5", new List<string> { "I_Level B5", "I_Level B6" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level D1", new List<string> { "I_Level C1", "I_Level C2" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level D2", new List<string> { "I_Level C2", "I_Level C3" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level D3", new List<string> { "I_Level C4" });
        DeactivateLevelWithRules(level_NPC_Impressionism, paths_Impressionism, "I_Level D4", new List<string> { "I_Level C5" });
        DeactivateRandomLevels(level_Bosses_Impressionism, paths_Impressionism, 0, level_Bosses_Renaissance.Count, 2);
    }
    private void SaveImpressionismLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Impressionism)
        {
            campaign.impressionismLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Impressionism)
        {
            campaign.impressionismPathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Impressionism)
        {
            campaign.impressionismBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    private void LoadImpressionismLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Impressionism)
        {
            if (campaign.impressionismLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.impressionismLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Impressionism)
        {
            if (campaign.impressionismPathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.impressionismPathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Impressionism)
        {
            if (campaign.impressionismBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.impressionismBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Modernism uses the same rule set as Renaissance, with M_ names.
    /// </summary>
    private void SetupModernismLevels()
    {
        int levelsToDeactivate = UnityEngine.Random.Range(2, 4);
        DeactivateRandomLevels(level_NPC_Modernism, paths_Modernism, 0, 5, levelsToDeactivate);
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B1", new List<string> { "M_Level A1" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B2", new List<string> { "M_Level A1", "M_Level A2" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B3", new List<string> { "M_Level A2", "M_Level A3" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B4", new List<string> { "M_Level A3", "M_Level A4" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B5", new List<string> { "M_Level A4", "M_Level A5" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level B6", new List<string> { "M_Level A5" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level C1", new List<string> { "M_Level B1", "M_Level B2" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level C2", new List<string> { "M_Level B3" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level C3", new List<string> { "M_Level B3" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level C4", new List<string> { "M_Level B4", "M_Level B5" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level C5", new List<string> { "M_Level B5", "M_Level B6" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level D1", new List<string> { "M_Level C1" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level D2", new List<string> { "M_Level C1", "M_Level C2" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level D3", new List<string> { "M_Level C3", "M_Level C4" });
        DeactivateLevelWithRules(level_NPC_Modernism, paths_Modernism, "M_Level D4", new List<string> { "M_Level C5" });
        DeactivateRandomLevels(level_Bosses_Modernism, paths_Modernism, 0, level_Bosses_Renaissance.Count, 2);
    }
    private void SaveModernismLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Modernism)
        {
            campaign.modernismLevelStates[level.name] = level.activeSelf;
        }

        foreach (var path in paths_Modernism)
        {
            campaign.modernismPathStates[path.name] = path.activeSelf;
        }

        foreach (var boss in level_Bosses_Modernism)
        {
            campaign.modernismBossStates[boss.name] = boss.activeSelf;
        }

        CampaignSaveLoadManager.SaveCampaign(campaign);
    }

    private void LoadModernismLevelStates(PlayerCampaign campaign)
    {
        foreach (var level in level_NPC_Modernism)
        {
            if (campaign.modernismLevelStates.ContainsKey(level.name))
            {
                level.SetActive(campaign.modernismLevelStates[level.name]);
            }
        }

        foreach (var path in paths_Modernism)
        {
            if (campaign.modernismPathStates.ContainsKey(path.name))
            {
                path.SetActive(campaign.modernismPathStates[path.name]);
            }
        }

        foreach (var boss in level_Bosses_Modernism)
        {
            if (campaign.modernismBossStates.ContainsKey(boss.name))
            {
                boss.SetActive(campaign.modernismBossStates[boss.name]);
            }
        }
    }

    /// <summary>
    /// Switches off count distinct levels drawn from indexes startIndex to endIndex-1, along with
    /// their paths. Drawing from a shrinking index list prevents picking the same level twice.
    /// count must not exceed endIndex - startIndex, and endIndex must not exceed levels.Count.
    /// Example: start 0, end 5, count 3 might switch off indexes 4, 0 and 2.
    /// </summary>
    private void DeactivateRandomLevels(List<GameObject> levels, List<GameObject> paths, int startIndex, int endIndex, int count)
    {
        List<int> indexes = new List<int>();
        for (int i = startIndex; i < endIndex; i++)
        {
            indexes.Add(i);
        }

        for (int i = 0; i < count; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, indexes.Count);
            int levelIndex = indexes[randomIndex];
            indexes.RemoveAt(randomIndex);
            // The level goes inactive first and its paths follow. GetComponent still finds
            // components on inactive objects, so later unlock passes still see this level.
            levels[levelIndex].SetActive(false);
            DeactivatePathsConnectedTo(levels[levelIndex], paths);
        }
    }
    /// <summary>
    /// Switches off levelName only if it is found, still active, and none of requiredLevels is
    /// active; a required name not found in the list counts as inactive. A level that is already
    /// off is left alone, so repeating the rules changes nothing.
    /// </summary>
    private void DeactivateLevelWithRules(List<GameObject> levels, List<GameObject> paths, string levelName, List<string> requiredLevels)
    {
        // Find matches the exact object name and returns null when there is no match.
        GameObject level = levels.Find(l => l.name == levelName);
        if (level == null || !level.activeSelf) return;
        bool shouldDeactivate = true;
        foreach (string requiredLevelName in requiredLevels)
        {
            GameObject requiredLevel = levels.Find(l => l.name == requiredLevelName);
            if (requiredLevel != null && requiredLevel.activeSelf)
            {
                shouldDeactivate = false;
                break;
            }
        }
        if (shouldDeactivate)
        {
            level.SetActive(false);
            DeactivatePathsConnectedTo(level, paths);
        }
    }
    /// <summary>
    /// Uses a substring test on the full level name, so a path whose name includes two level names
    /// goes off when either of them does.
    /// </summary>
    private void DeactivatePathsConnectedTo(GameObject level, List<GameObject> paths)
    {
        foreach (var path in paths)
        {
            if (path.name.Contains(level.name))
            {
                path.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs the unlock pass for each period in order. Each pass receives the next period's first
    /// five NPC levels as the group to open, and Modernism receives the final boss list. The method
    /// then updates the clear markers and stores calculatedLevel in a freshly loaded campaign.
    /// </summary>
    private IEnumerator InitializeLevels()
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the pass does not
        // proceed.
        yield return new WaitForSeconds(1f);

        // GetRange(0, 5) throws if the next period's NPC list has fewer than five entries.
        InitializeLevelsForPeriod(level_NPC_Renaissance, level_Items_Renaissance, level_Bosses_Renaissance, level_NPC_Baroque.GetRange(0, 5));
        InitializeLevelsForPeriod(level_NPC_Baroque, level_Items_Baroque, level_Bosses_Baroque, level_NPC_Classic.GetRange(0, 5));
        InitializeLevelsForPeriod(level_NPC_Classic, level_Items_Classic, level_Bosses_Classic, level_NPC_Romantic.GetRange(0, 5));
        InitializeLevelsForPeriod(level_NPC_Romantic, level_Items_Romantic, level_Bosses_Romantic, level_NPC_Impressionism.GetRange(0, 5));
        InitializeLevelsForPeriod(level_NPC_Impressionism, level_Items_Impressionism, level_Bosses_Impressionism, level_NPC_Modernism.GetRange(0, 5));
        InitializeLevelsForPeriod(level_NPC_Modernism, level_Items_Modernism, level_Bosses_Modernism, level_FinalBoss);
        // The last pass covers only the final boss list; with no next group, a cleared F-tier
        // level here opens nothing.
        InitializeLevelsForPeriod(null, null, level_FinalBoss);

        CheckPeriodCompletion();

        // Reloads from storage instead of reusing Start's instance, and changes only gameLevel
        // before saving.
        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();
        campaign.gameLevel = calculatedLevel;
        CampaignSaveLoadManager.SaveCampaign(campaign);

        Debug.Log($"gameLevel actualizado a: {calculatedLevel} = {campaign.gameLevel}");

    }

    /// <summary>
    /// Unlock pass for one period's NPC, item and boss levels. A level not yet marked stateReady is
    /// locked, then opened if it is an uncleared Renaissance A1–A5 level or if any of its
    /// prerequisites in the period table is cleared. Opened levels are marked stateReady and
    /// skipped on later passes, so they keep their state. If any F-tier level here is cleared, the
    /// uncleared levels of nextPeriodGroupA are opened.
    /// </summary>
    private void InitializeLevelsForPeriod(List<GameObject> npcLevels, List<GameObject> itemsLevels = null, List<GameObject> bossesLevels = null, List<GameObject> nextPeriodGroupA = null)
    {
        // Combined in NPC, item, boss order; the prerequisite lookup below returns the first name
        // match in this order.
        List<GameObject> allLevels = new List<GameObject>();

        if (npcLevels != null) allLevels.AddRange(npcLevels);
        if (itemsLevels != null) allLevels.AddRange(itemsLevels);
        if (bossesLevels != null) allLevels.AddRange(bossesLevels);

        bool isNextPeriodGroupAActivated = false;

        // Paso 1: Verificar y marcar todos los niveles completados o bloqueados
        foreach (var level in allLevels)
        {
            C_LevelSetup levelSetup = level.GetComponent<C_LevelSetup>();
            if (levelSetup != null && !levelSetup.stateReady)
            {
                // Every unready level starts each pass locked, so a level that opens only through
                // a prerequisite stays closed until one of them is cleared.
                levelSetup.SetInteractable(false); // Inicialmente todos los niveles están bloqueados

                // The key is the second space-separated token, so R_Level B3 gives B3; a name with
                // no space uses the whole name.
                string[] parts = level.name.Split(' ');
                string levelKey = parts.Length > 1 ? parts[1] : level.name;

                // Renaissance entry levels: for R_Level A3, Substring(1) is 3 and 3 <= 5, so the
                // level opens unless it is cleared. These are marked ready even when cleared, so a
                // cleared Renaissance A level never reaches the calculatedLevel update below. A
                // levels of other periods open only through nextPeriodGroupA.
                if (level.name.StartsWith("R_") && levelKey.StartsWith("A") && int.TryParse(levelKey.Substring(1), out int levelNumber) && levelNumber <= 5)
                {
                    levelSetup.SetInteractable(!levelSetup.isLevelClear);
                    levelSetup.stateReady = true;
                }
                else
                {
                    // A cleared level with an F-tier key means one of this period's bosses is
                    // beaten, which opens the next period's group after the loop.
                    if (levelKey.StartsWith("F") && levelSetup.isLevelClear)
                    {
                        isNextPeriodGroupAActivated = true;
                        Debug.Log("El Jefe " + level.name + " ha sido derrotado");
                    }

                    // Cleared levels other than Renaissance entries stay locked and unmarked, so
                    // each pass derives calculatedLevel from them again.
                    if (levelSetup.isLevelClear)
                    {
                        // Example: B_Level C2 maps to 1 * 6 + 2 = 8.
                        calculatedLevel = CalculateGameLevel(level.name);
                    }

                    if (!levelSetup.isLevelClear)
                    {
                        // Starts from an empty table, so a name with none of the prefixes below
                        // finds no prerequisites and stays locked.
                        Dictionary<string, List<string>> periodConnections = new Dictionary<string, List<string>>();
                        // StartsWith("R_") is false for Ro_ names, because the second character
                        // differs, so Romantic levels reach their own test.
                        if (level.name.StartsWith("R_")) periodConnections = RenaissanceLevelConnections;
                        else if (level.name.StartsWith("B_")) periodConnections = BaroqueLevelConnections;
                        else if (level.name.StartsWith("C_")) periodConnections = ClassicLevelConnections;
                        else if (level.name.StartsWith("Ro_")) periodConnections = RomanticLevelConnections;
                        else if (level.name.StartsWith("I_")) periodConnections = ImpressionismLevelConnections;
                        else if (level.name.StartsWith("M_")) periodConnections = ModernismLevelConnections;

                        // A keys have no entry in any table, so apart from the Renaissance rule
                        // above they stay locked here.
                        if (periodConnections.ContainsKey(levelKey))
                        {
                            foreach (string connectedLevelName in periodConnections[levelKey])
                            {
                                // Substring match on the key, so A1 matches R_Level A1; only the
                                // first match in NPC, item, boss order is tested.
                                GameObject connectedLevelGO = allLevels.Find(l => l.name.Contains(connectedLevelName));
                                if (connectedLevelGO != null)
                                {
                                    C_LevelSetup connectedLevelSetup = connectedLevelGO.GetComponent<C_LevelSetup>();
                                    if (connectedLevelSetup != null && connectedLevelSetup.isLevelClear)
                                    {
                                        // One cleared prerequisite is enough, as the break shows;
                                        // the remaining ones are not checked.
                                        levelSetup.SetInteractable(true); // Activa el nivel actual
                                        levelSetup.stateReady = true;
                                        break; // Ya encontramos un vínculo completado
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs after the whole loop, so it sees the flag from any F-tier level in this period.
        // Targets that are already cleared are skipped and keep whatever their own pass gives
        // them.
        if (isNextPeriodGroupAActivated && nextPeriodGroupA != null)
        {
            foreach (var boss in nextPeriodGroupA)
            {
                C_LevelSetup bossSetup = boss.GetComponent<C_LevelSetup>();

                if (bossSetup != null && !bossSetup.isLevelClear)
                {
                    bossSetup.SetInteractable(true);
                    // Marking these ready makes the next period's own pass skip them, so they stay
                    // open instead of being locked again.
                    bossSetup.stateReady = true;
                    Debug.Log("Activando " + boss.name + " ");
                }
            }
        }
    }

    /// <summary>
    /// Maps a cleared level name to a progress number: period index times six plus tier. Tiers A–E
    /// give 0–4 and anything else, such as F, gives 5. The prefixes R_, B_, C_, Ro_, I_ and M_ give
    /// 0–5, and any other prefix gives 6. Example: M_Level F3 gives 5 * 6 + 5 = 35, and Ro_Level A2
    /// gives 3 * 6 + 0 = 18.
    /// </summary>
    private int CalculateGameLevel(string levelName)
    {
        // Tested in A to E order, so a name containing more than one of these patterns takes the
        // first match.
        int periodLevelValue = levelName.Contains(" A") ? 0 :
            levelName.Contains(" B") ? 1 :
            levelName.Contains(" C") ? 2 :
            levelName.Contains(" D") ? 3 :
            levelName.Contains(" E") ? 4 : 5;

        // StartsWith("R_") is false for Ro_ names, so Romantic levels fall through to the Ro_
        // test.
        int periodBaseValue = levelName.StartsWith("R_") ? 0 :
            levelName.StartsWith("B_") ? 1 :
            levelName.StartsWith("C_") ? 2 :
            levelName.StartsWith("Ro_") ? 3 :
            levelName.StartsWith("I_") ? 4 :
            levelName.StartsWith("M_") ? 5 : 6;

        int finalValue = (periodBaseValue * 6) + periodLevelValue;

        return finalValue;
    }

    /// <summary>
    /// Switches on a period's marker when IsPeriodClear finds a cleared boss level in that period.
    /// Markers that are already on stay on, and the final boss has no marker here.
    /// </summary>
    private void CheckPeriodCompletion()
    {
        if (IsPeriodClear(level_Bosses_Renaissance))
        {
            renaissanceClear.SetActive(true);
        }

        if (IsPeriodClear(level_Bosses_Baroque))
        {
            baroqueClear.SetActive(true);
        }

        if (IsPeriodClear(level_Bosses_Classic))
        {
            classicClear.SetActive(true);
        }

        if (IsPeriodClear(level_Bosses_Romantic))
        {
            romanticClear.SetActive(true);
        }

        if (IsPeriodClear(level_Bosses_Impressionism))
        {
            impressionismClear.SetActive(true);
        }

        if (IsPeriodClear(level_Bosses_Modernism))
        {
            modernismClear.SetActive(true);
        }
    }

    /// <summary>
    /// Returns true as soon as any one level in the list is cleared; an empty list, or one with no
    /// cleared level, gives false.
    /// </summary>
    private bool IsPeriodClear(List<GameObject> levels)
    {
        foreach (var level in levels)
        {
            C_LevelSetup levelSetup = level.GetComponent<C_LevelSetup>();
            if (levelSetup != null && levelSetup.isLevelClear)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Renaissance prerequisite table: each key opens when any one of its listed levels is cleared.
    /// Keys A1–A5 are absent, since those levels open through the Renaissance entry rule or the
    /// previous period's group. Example: D2 opens once C1 or C2 is cleared, and F3 once E1 or E2
    /// is.
    /// </summary>
    private Dictionary<string, List<string>> RenaissanceLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1", "A2"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A3", "A4"}}, {"B5", new List<string> {"A4", "A5"}}, {"B6", new List<string> {"A5"}},
        {"C1", new List<string> {"B1", "B2"}}, {"C2", new List<string> {"B3"}}, {"C3", new List<string> {"B3"}},
        {"C4", new List<string> {"B4", "B5"}}, {"C5", new List<string> {"B5", "B6"}},
        {"D1", new List<string> {"C1"}}, {"D2", new List<string> {"C1", "C2"}}, {"D3", new List<string> {"C3", "C4"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E1", "E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };

    /// <summary>
    /// Baroque differs from Renaissance in the C and D tiers: each of C1–C3 has a single
    /// predecessor, and D1 accepts any of C1–C3.
    /// </summary>
    private Dictionary<string, List<string>> BaroqueLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1", "A2"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A3", "A4"}}, {"B5", new List<string> {"A4", "A5"}}, {"B6", new List<string> {"A5"}},
        {"C1", new List<string> {"B1"}}, {"C2", new List<string> {"B2"}}, {"C3", new List<string> {"B3"}},
        {"C4", new List<string> {"B4", "B5"}}, {"C5", new List<string> {"B5", "B6"}}, {"D1", new List<string> {"C1", "C2", "C3"}},
        {"D2", new List<string> {"C3"}}, {"D3", new List<string> {"C4", "C5"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E1", "E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };
    /// <summary>
    /// Classic: B1 and B2 both depend on A1, and F3 needs E2 alone, while the other periods let F3
    /// open from E1 or E2.
    /// </summary>
    private Dictionary<string, List<string>> ClassicLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A3"}}, {"B5", new List<string> {"A3", "A4"}}, {"B6", new List<string> {"A4", "A5"}},
        {"C1", new List<string> {"B1", "B2"}}, {"C2", new List<string> {"B2", "B3"}}, {"C3", new List<string> {"B3"}},
        {"C4", new List<string> {"B4", "B5"}}, {"C5", new List<string> {"B5", "B6"}},
        {"D1", new List<string> {"C1"}}, {"D2", new List<string> {"C1", "C2"}}, {"D3", new List<string> {"C3", "C4"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };
    /// <summary>
    /// Romantic: C3 opens from B3 or B4, C4 only from B5, and D3 from any of C2–C4.
    /// </summary>
    private Dictionary<string, List<string>> RomanticLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1", "A2"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A3", "A4"}}, {"B5", new List<string> {"A4", "A5"}}, {"B6", new List<string> {"A5"}},
        {"C1", new List<string> {"B1"}}, {"C2", new List<string> {"B2"}}, {"C3", new List<string> {"B3", "B4"}},
        {"C4", new List<string> {"B5"}}, {"C5", new List<string> {"B5", "B6"}},
        {"D1", new List<string> {"C1"}}, {"D2", new List<string> {"C1", "C2"}}, {"D3", new List<string> {"C2", "C3", "C4"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E1", "E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };
    /// <summary>
    /// Impressionism: B4 opens from A4 or A5, B5 and B6 only from A5, and C2 from any of B1–B3.
    /// </summary>
    private Dictionary<string, List<string>> ImpressionismLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1", "A2"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A4", "A5"}}, {"B5", new List<string> {"A5"}}, {"B6", new List<string> {"A5"}},
        {"C1", new List<string> {"B1"}}, {"C2", new List<string> {"B1", "B2", "B3"}}, {"C3", new List<string> {"B3"}},
        {"C4", new List<string> {"B4", "B5"}}, {"C5", new List<string> {"B5", "B6"}},
        {"D1", new List<string> {"C1", "C2"}}, {"D2", new List<string> {"C2", "C3"}}, {"D3", new List<string> {"C4"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E1", "E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };
    /// <summary>
    /// Modernism uses the same graph as Renaissance.
    /// </summary>
    private Dictionary<string, List<string>> ModernismLevelConnections = new Dictionary<string, List<string>>
    {
        {"B1", new List<string> {"A1"}}, {"B2", new List<string> {"A1", "A2"}}, {"B3", new List<string> {"A2", "A3"}},
        {"B4", new List<string> {"A3", "A4"}}, {"B5", new List<string> {"A4", "A5"}}, {"B6", new List<string> {"A5"}},
        {"C1", new List<string> {"B1", "B2"}}, {"C2", new List<string> {"B3"}}, {"C3", new List<string> {"B3"}},
        {"C4", new List<string> {"B4", "B5"}}, {"C5", new List<string> {"B5", "B6"}},
        {"D1", new List<string> {"C1"}}, {"D2", new List<string> {"C1", "C2"}}, {"D3", new List<string> {"C3", "C4"}}, {"D4", new List<string> {"C5"}},
        {"E1", new List<string> {"D1", "D2"}}, {"E2", new List<string> {"D3", "D4"}}, {"F1", new List<string> {"E1"}},
        {"F2", new List<string> {"E1"}}, {"F3", new List<string> {"E1", "E2"}}, {"F4", new List<string> {"E2"}}, {"F5", new List<string> {"E2"}}
    };
}
