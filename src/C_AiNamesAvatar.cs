/*
 * Holds a fixed table of computer opponents keyed by name, each with a rank, two HTML colour
 * strings and a map of equipped items, and hands out copies of those records. On Awake it loads
 * the saved deck settings, switches them to campaign mode and saves them back. It then fills the
 * names list in a set order and builds aiStatsList by copying each listed name's record from the
 * table. GetAIStatsByName reads the same table directly, so it answers for any table key whether
 * or not that name is in the list. Each record handed out is a new object with its own item
 * dictionary, so callers can change it without touching the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour so that Unity calls Awake when the component loads. The name-to-record table is
/// built by its field initializer when the component object is created, which is before Awake runs.
/// The two public lists are only appended to during Awake. The table is filled through a collection
/// initializer, which calls Add for each pair, so a repeated key in it would throw
/// ArgumentException while the component is being created, and neither list would be filled.
/// </summary>
public class C_AiNamesAvatar : MonoBehaviour
{
    /// <summary>
    /// Plain data record used two ways: as the template values stored in the table and as the
    /// copies handed out to callers. It is marked Serializable so that Unity can show and store
    /// lists of it. Unity's serializer does not store Dictionary fields, so EquippedItems is not
    /// kept in scenes or the Inspector and only exists at runtime.
    /// </summary>
    [Serializable]
    public class AIStats
    {
        /// <summary>
        /// Left unset in the table templates, where the dictionary key carries the name instead.
        /// Both copying paths fill it, from the loop variable in InitializeNamesAndAvatars or from
        /// the requested name in GetAIStatsByName, so every record that leaves this class has it
        /// set.
        /// </summary>
        public string Name;
        public byte[] Avatar;
        /// <summary>
        /// Across the table it runs from 1100 (Rinalto) up to 2000 (Maestro). Several opponents
        /// share a value, for example 1280 for Serafie, Velasco and Johann, so it cannot serve as a
        /// unique id or a sort key without ties.
        /// </summary>
        public int Rank;
        /// <summary>
        /// In this table the keys are the strings "2" to "5", and each value's hundreds digit
        /// matches its key, so "3" pairs with values from 300 to 309. Several opponents have an
        /// empty map rather than null. The copies made below keep it that way, so callers get a
        /// dictionary they can enumerate without a null check.
        /// </summary>
        public Dictionary<string, int> EquippedItems;
        /// <summary>
        /// Equal to SecondaryColor in every table entry except Maestro, whose two colours differ.
        /// </summary>
        public string PrimaryColor;   // Color Primario HTML (ej. "#FF5733")
        public string SecondaryColor; // Color Secundario HTML (ej. "#33FF57")
    }
    // Lista para almacenar los datos de las IA
    public List<AIStats> aiStatsList = new List<AIStats>();

    // Lista para almacenar los nombres de las IA
    public List<string> names = new List<String>();

    // Mapeo de nombres a atributos específicos
    private Dictionary<string, AIStats> characterAttributesMapping = new Dictionary<string, AIStats>
    {
        { "Ariafino", new AIStats { Rank = 1200, PrimaryColor = "#A69C8A", SecondaryColor = "#A69C8A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 }, { "5", 500 } } } },

        { "Bellora", new AIStats { Rank = 1250, PrimaryColor = "#73726C", SecondaryColor = "#73726C",
                                    EquippedItems = new Dictionary<string, int> { { "5", 500 } } } },

        { "Cantare", new AIStats { Rank = 1300, PrimaryColor = "#594E2D", SecondaryColor = "#594E2D",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 }, { "5", 500 } } } },

        { "Viandor", new AIStats { Rank = 1150, PrimaryColor = "#8C623E", SecondaryColor = "#8C623E",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "5", 500 } } } },

        { "Cantoro", new AIStats { Rank = 1170, PrimaryColor = "#A62121", SecondaryColor = "#A62121",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "5", 500 } } } },

        { "Serafie", new AIStats { Rank = 1280, PrimaryColor = "#BF8B5E", SecondaryColor = "#BF8B5E",
                                    EquippedItems = new Dictionary<string, int> { { "5", 500 } } } },

        { "Gioia", new AIStats { Rank = 1210, PrimaryColor = "#6C735D", SecondaryColor = "#6C735D",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 }, { "5", 500 } } } },

        { "Rinalto", new AIStats { Rank = 1100, PrimaryColor = "#736151", SecondaryColor = "#736151",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "4", 400 }, {"5", 500 } } } },

        { "Frescanza", new AIStats { Rank = 1120, PrimaryColor = "#517330", SecondaryColor = "#517330",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 },{ "5", 500 } } } },

        { "Luterno", new AIStats { Rank = 1190, PrimaryColor = "#8C5B3E", SecondaryColor = "#8C5B3E",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 }, { "5", 500 } } } },

        { "Praelio", new AIStats { Rank = 1130, PrimaryColor = "#8C2C16", SecondaryColor = "#8C2C16",
                                    EquippedItems = new Dictionary<string, int> { { "4", 400 }, { "5", 500 } } } },

        { "Furgazia", new AIStats { Rank = 1160, PrimaryColor = "#554416", SecondaryColor = "#554416",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "5", 500 }} } },

        { "Tessoro", new AIStats { Rank = 1110, PrimaryColor = "#BF863F", SecondaryColor = "#BF863F",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "4", 400 }, { "5", 500 } } } },

        { "Corvina", new AIStats { Rank = 1140, PrimaryColor = "#4F5950", SecondaryColor = "#4F5950",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "5", 500 } } } },

        { "Dolcetto", new AIStats { Rank = 1180, PrimaryColor = "#8C7765", SecondaryColor = "#8C7765",
                                    EquippedItems = new Dictionary<string, int> { { "5", 500 } } } },

        { "Sospira", new AIStats { Rank = 1220, PrimaryColor = "#3B4034", SecondaryColor = "#3B4034",
                                    EquippedItems = new Dictionary<string, int> { { "5", 500 } } } },

        { "Armoncio", new AIStats { Rank = 1240, PrimaryColor = "#65768C", SecondaryColor = "#65768C",
                                    EquippedItems = new Dictionary<string, int> { { "4", 400 },  { "5", 500 } } } },

        { "Liriana", new AIStats { Rank = 1230, PrimaryColor = "#3C592E", SecondaryColor = "#3C592E",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "5", 500 } } } },

        { "Rondello", new AIStats { Rank = 1290, PrimaryColor = "#BF6956", SecondaryColor = "#BF6956",
                                    EquippedItems = new Dictionary<string, int> { { "3", 300 }, { "5", 500 } } } },

        { "Veltino", new AIStats { Rank = 1260, PrimaryColor = "#A63740", SecondaryColor = "#A63740",
                                    EquippedItems = new Dictionary<string, int> { { "5", 500 } } } },

        { "Palestrina", new AIStats { Rank = 1500, PrimaryColor = "#732A19", SecondaryColor = "#732A19",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "3", 300 }, { "4", 400 }, { "5", 500 } } } },

        { "Josquin des Prez", new AIStats { Rank = 1480, PrimaryColor = "#A6372D", SecondaryColor = "#A6372D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "3", 300 }, { "4", 400 }, { "5", 500 } } } },

        { "Thomas Tallis", new AIStats { Rank = 1450, PrimaryColor = "#8C463F", SecondaryColor = "#8C463F",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "3", 300 }, { "4", 400 }, { "5", 500 } } } },

        { "William Byrd", new AIStats { Rank = 1470, PrimaryColor = "#3B4036", SecondaryColor = "#3B4036",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "3", 300 }, { "4", 400 }, { "5", 500 } } } },

        { "Orlando di Lasso", new AIStats { Rank = 1490, PrimaryColor = "#4B4239", SecondaryColor = "#4B4239",
                                    EquippedItems = new Dictionary<string, int> { { "2", 200 }, { "3", 300 }, { "4", 400 }, { "5", 500 } } } },

        { "Lorenza", new AIStats { Rank = 1350, PrimaryColor = "#BF7534", SecondaryColor = "#BF7534",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Maffio", new AIStats { Rank = 1320, PrimaryColor = "#A67C49", SecondaryColor = "#A67C49",
                                    EquippedItems = new Dictionary<string, int> { { "3", 301 }, { "5", 501 } } } },

        { "Anselmo", new AIStats { Rank = 1370, PrimaryColor = "#A68B6A", SecondaryColor = "#A68B6A",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "5", 501 } } } },

        { "Velasco", new AIStats { Rank = 1280, PrimaryColor = "#8C5535", SecondaryColor = "#8C5535",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "4", 401 },  { "5", 501 } } } },

        { "Ottavio", new AIStats { Rank = 1300, PrimaryColor = "#8A8C4D", SecondaryColor = "#8A8C4D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "5", 501 } } } },

        { "Rosalia", new AIStats { Rank = 1340, PrimaryColor = "#BF7069", SecondaryColor = "#BF7069",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Gaspara", new AIStats { Rank = 1380, PrimaryColor = "#594838", SecondaryColor = "#594838",
                                    EquippedItems = new Dictionary<string, int> { { "4", 401 }, { "5", 501 } } } },

        { "Costanza", new AIStats { Rank = 1360, PrimaryColor = "#D9AD5B", SecondaryColor = "#D9AD5B",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Fabriano", new AIStats { Rank = 1290, PrimaryColor = "#8C7456", SecondaryColor = "#8C7456",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "5", 501 } } } },

        { "Giusto", new AIStats { Rank = 1310, PrimaryColor = "#73564C", SecondaryColor = "#73564C",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Bettina", new AIStats { Rank = 1330, PrimaryColor = "#A62B1F", SecondaryColor = "#A62B1F",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Albano", new AIStats { Rank = 1270, PrimaryColor = "#6B7332", SecondaryColor = "#6B7332",
                                    EquippedItems = new Dictionary<string, int> { { "3", 301 },  { "5", 501 } } } },

        { "Martino", new AIStats { Rank = 1260, PrimaryColor = "#8C7E7D", SecondaryColor = "#8C7E7D",
                                    EquippedItems = new Dictionary<string, int> {  { "4", 401 }, { "5", 501 } } } },

        { "Orsino", new AIStats { Rank = 1250, PrimaryColor = "#592316", SecondaryColor = "#592316",
                                    EquippedItems = new Dictionary<string, int> {  { "3", 302 }, { "5", 501 } } } },

        { "Flavia", new AIStats { Rank = 1240, PrimaryColor = "#4C5958", SecondaryColor = "#4C5958",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Domenica", new AIStats { Rank = 1230, PrimaryColor = "#A3798F", SecondaryColor = "#A3798F",
                                    EquippedItems = new Dictionary<string, int> { { "5", 501 } } } },

        { "Ludovico", new AIStats { Rank = 1220, PrimaryColor = "#8C582A", SecondaryColor = "#8C582A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 302 }, { "5", 501 } } } },

        { "Brunetta", new AIStats { Rank = 1210, PrimaryColor = "#8C2A2A", SecondaryColor = "#8C2A2A",
                                    EquippedItems = new Dictionary<string, int> {  { "3", 302 },  { "5", 501 } } } },

        { "Stefano", new AIStats { Rank = 1200, PrimaryColor = "#65696A", SecondaryColor = "#65696A",
                                    EquippedItems = new Dictionary<string, int> {  { "3", 301 }, { "5", 501 } } } },

        { "Vittorio", new AIStats { Rank = 1190, PrimaryColor = "#736C5A", SecondaryColor = "#736C5A",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "5", 501 } } } },

        { "Bach", new AIStats { Rank = 1600, PrimaryColor = "#42391A", SecondaryColor = "#42391A",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "3", 301 }, { "4", 401 }, { "5", 501 } } } },

        { "Vivaldi", new AIStats { Rank = 1580, PrimaryColor = "#73221A", SecondaryColor = "#73221A",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "3", 301 }, { "4", 401 }, { "5", 501 } } } },

        { "Handel", new AIStats { Rank = 1570, PrimaryColor = "#8C735D", SecondaryColor = "#8C735D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "3", 301 }, { "4", 401 }, { "5", 501 } } } },

        { "Pachelbel", new AIStats { Rank = 1560, PrimaryColor = "#733729", SecondaryColor = "#733729",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "3", 302 }, { "4", 401 }, { "5", 501 } } } },

        { "Purcell", new AIStats { Rank = 1550, PrimaryColor = "#8C5B30", SecondaryColor = "#8C5B30",
                                    EquippedItems = new Dictionary<string, int> { { "2", 201 }, { "3", 302 }, { "4", 401 }, { "5", 501 } } } },

        { "Amadeus", new AIStats { Rank = 1400, PrimaryColor = "#587E8C", SecondaryColor = "#587E8C",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "4", 402 }, { "5", 502 } } } },

        { "Helga", new AIStats { Rank = 1380, PrimaryColor = "#6C6451", SecondaryColor = "#6C6451",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Heinrich", new AIStats { Rank = 1370, PrimaryColor = "#595127", SecondaryColor = "#595127",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Elise", new AIStats { Rank = 1360, PrimaryColor = "#728A7A", SecondaryColor = "#728A7A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 304 }, { "5", 502 } } } },

        { "Karl", new AIStats { Rank = 1350, PrimaryColor = "#A6662E", SecondaryColor = "#A6662E",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "5", 502 } } } },

        { "Therese", new AIStats { Rank = 1340, PrimaryColor = "#B67A6F", SecondaryColor = "#B67A6F",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Friedl", new AIStats { Rank = 1330, PrimaryColor = "#8C7B65", SecondaryColor = "#8C7B65",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Marie", new AIStats { Rank = 1320, PrimaryColor = "#8C6573", SecondaryColor = "#8C6573",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Franz", new AIStats { Rank = 1310, PrimaryColor = "#617346", SecondaryColor = "#617346",
                                    EquippedItems = new Dictionary<string, int> { { "3", 304 },  { "5", 502 } } } },

        { "Anna", new AIStats { Rank = 1300, PrimaryColor = "#7B8965", SecondaryColor = "#7B8965",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Wolfgang", new AIStats { Rank = 1290, PrimaryColor = "#A63921", SecondaryColor = "#A63921",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "5", 502 } } } },

        { "Johann", new AIStats { Rank = 1280, PrimaryColor = "#414E54", SecondaryColor = "#414E54",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Greta", new AIStats { Rank = 1270, PrimaryColor = "#4F6C73", SecondaryColor = "#4F6C73",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Ludwig", new AIStats { Rank = 1260, PrimaryColor = "#8C5E35", SecondaryColor = "#8C5E35",
                                    EquippedItems = new Dictionary<string, int> { { "5", 502 } } } },

        { "Clara", new AIStats { Rank = 1250, PrimaryColor = "#848C72", SecondaryColor = "#848C72",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "5", 502 } } } },

        { "Anton", new AIStats { Rank = 1240, PrimaryColor = "#736B5C", SecondaryColor = "#736B5C",
                                    EquippedItems = new Dictionary<string, int> { { "3", 305 }, { "5", 502 } } } },

        { "Helene", new AIStats { Rank = 1230, PrimaryColor = "#56594C", SecondaryColor = "#56594C",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "5", 502 } } } },

        { "Fritz", new AIStats { Rank = 1220, PrimaryColor = "#A6926D", SecondaryColor = "#A6926D",
                                    EquippedItems = new Dictionary<string, int> { { "3", 304 }, { "5", 502 } } } },

        { "Rosalind", new AIStats { Rank = 1210, PrimaryColor = "#BF8B4B", SecondaryColor = "#BF8B4B",
                                    EquippedItems = new Dictionary<string, int> { { "3", 305 }, { "5", 502 } } } },

        { "Leopold", new AIStats { Rank = 1200, PrimaryColor = "#8C754A", SecondaryColor = "#8C754A",
                                    EquippedItems = new Dictionary<string, int> { { "4", 402 }, { "5", 502 } } } },

        { "Mozart", new AIStats { Rank = 1700, PrimaryColor = "#BF3636", SecondaryColor = "#BF3636",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "3", 305 }, { "4", 402 }, { "5", 502 } } } },

        { "Beethoven", new AIStats { Rank = 1680, PrimaryColor = "#A63429", SecondaryColor = "#A63429",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "3", 305 }, { "4", 402 }, { "5", 502 } } } },

        { "Haydn", new AIStats { Rank = 1650, PrimaryColor = "#73604F", SecondaryColor = "#73604F",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "3", 304 }, { "4", 402 }, { "5", 502 } } } },

        { "Salieri", new AIStats { Rank = 1630, PrimaryColor = "#735026", SecondaryColor = "#735026", EquippedItems = new Dictionary<string, int> { { "2", 202 },
                                { "3", 304 }, { "4", 402 }, { "5", 502 } } } },

        { "Gluck", new AIStats { Rank = 1640, PrimaryColor = "#675D44", SecondaryColor = "#675D44",
                                    EquippedItems = new Dictionary<string, int> { { "2", 202 }, { "3", 304 }, { "4", 402 }, { "5", 502 } } } },

        { "Viktor", new AIStats { Rank = 1500, PrimaryColor = "#590F0F", SecondaryColor = "#590F0F",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Emilia", new AIStats { Rank = 1480, PrimaryColor = "#733838", SecondaryColor = "#733838",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "5", 503 } } } },

        { "Felix", new AIStats { Rank = 1470, PrimaryColor = "#59462E", SecondaryColor = "#59462E",
                                    EquippedItems = new Dictionary<string, int> { { "3", 306 }, { "5", 503 } } } },

        { "Adele", new AIStats { Rank = 1460, PrimaryColor = "#A6430A", SecondaryColor = "#A6430A", 
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Gustav", new AIStats { Rank = 1450, PrimaryColor = "#A65B1B", SecondaryColor = "#A65B1B",
                                    EquippedItems = new Dictionary<string, int> { { "4", 403 }, { "5", 503 } } } },

        { "Isolde", new AIStats { Rank = 1440, PrimaryColor = "#C7A453", SecondaryColor = "#C7A453",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Erich", new AIStats { Rank = 1430, PrimaryColor = "#647684", SecondaryColor = "#647684",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "5", 503 } } } },

        { "Leonore", new AIStats { Rank = 1420, PrimaryColor = "#353D3F", SecondaryColor = "#353D3F",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Rainer", new AIStats { Rank = 1410, PrimaryColor = "#545B3A", SecondaryColor = "#545B3A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 307 }, { "5", 503 } } } },

        { "Elsa", new AIStats { Rank = 1400, PrimaryColor = "#9592A6", SecondaryColor = "#9592A6",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Johan", new AIStats { Rank = 1390, PrimaryColor = "#735438", SecondaryColor = "#735438",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "5", 503 } } } },

        { "Liese", new AIStats { Rank = 1380, PrimaryColor = "#8A8C79", SecondaryColor = "#8A8C79",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "5", 503 } } } },

        { "Albrecht", new AIStats { Rank = 1370, PrimaryColor = "#73260A", SecondaryColor = "#73260A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 306 }, { "5", 503 } } } },

        { "Wilma", new AIStats { Rank = 1360, PrimaryColor = "#8C3027", SecondaryColor = "#8C3027",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Konrad", new AIStats { Rank = 1350, PrimaryColor = "#6E7346", SecondaryColor = "#6E7346",
                                    EquippedItems = new Dictionary<string, int> { { "3", 307 }, { "5", 503 } } } },

        { "Minna", new AIStats { Rank = 1340, PrimaryColor = "#5F7D75", SecondaryColor = "#5F7D75",
                                    EquippedItems = new Dictionary<string, int> { { "3", 306 }, { "5", 503 } } } },

        { "Frieda", new AIStats { Rank = 1330, PrimaryColor = "#D9806C", SecondaryColor = "#D9806C",
                                    EquippedItems = new Dictionary<string, int> { { "4", 403 }, { "5", 503 }}  } },

        { "Otto", new AIStats { Rank = 1320, PrimaryColor = "#D9AF62", SecondaryColor = "#D9AF62",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "5", 503 } } } },

        { "Hilde", new AIStats { Rank = 1310, PrimaryColor = "#75545B", SecondaryColor = "#75545B",
                                    EquippedItems = new Dictionary<string, int> { { "5", 503 } } } },

        { "Bernd", new AIStats { Rank = 1300, PrimaryColor = "#A65221", SecondaryColor = "#A65221",
                                    EquippedItems = new Dictionary<string, int> { { "3", 306 }, { "5", 503 } } } },

        { "Brahms", new AIStats { Rank = 1750, PrimaryColor = "#737373", SecondaryColor = "#737373",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "3", 307 }, { "4", 403 }, { "5", 503 } } } },

        { "Chopin", new AIStats { Rank = 1730, PrimaryColor = "#7A7066", SecondaryColor = "#7A7066",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "3", 306 }, { "4", 403 }, { "5", 503 } } } },

        { "Tchaikovsky", new AIStats { Rank = 1710, PrimaryColor = "#556363", SecondaryColor = "#556363",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "3", 306 }, { "4", 403 }, { "5", 503 } } } },

        { "Wagner", new AIStats { Rank = 1700, PrimaryColor = "#733729", SecondaryColor = "#733729", EquippedItems = new Dictionary<string, int> { { "2", 203 },
                                { "3", 307 }, { "4", 403 },                                 { "5", 503 }
                                } } },
        { "Mendelssohn", new AIStats { Rank = 1690, PrimaryColor = "#594B42", SecondaryColor = "#594B42",
                                    EquippedItems = new Dictionary<string, int> { { "2", 203 }, { "3", 306 }, { "4", 403 }, { "5", 503 } } } },

        { "Claude", new AIStats { Rank = 1600, PrimaryColor = "#687273", SecondaryColor = "#687273",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "5", 504 } } } },

        { "Manon", new AIStats { Rank = 1550, PrimaryColor = "#94A1A6", SecondaryColor = "#94A1A6",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Pierre", new AIStats { Rank = 1530, PrimaryColor = "#798C65", SecondaryColor = "#798C65",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Sabine", new AIStats { Rank = 1510, PrimaryColor = "#BFB639", SecondaryColor = "#BFB639",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Armand", new AIStats { Rank = 1490, PrimaryColor = "#A68932", SecondaryColor = "#A68932",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "4", 404 }, { "5", 504 } } } },

        { "Liliane", new AIStats { Rank = 1480, PrimaryColor = "#D99E89", SecondaryColor = "#D99E89",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Gaston", new AIStats { Rank = 1470, PrimaryColor = "#6B7C8C", SecondaryColor = "#6B7C8C",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Camille", new AIStats { Rank = 1460, PrimaryColor = "#588582", SecondaryColor = "#588582",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "5", 504 } } } },

        { "Rene", new AIStats { Rank = 1450, PrimaryColor = "#8C7354", SecondaryColor = "#8C7354",
                                    EquippedItems = new Dictionary<string, int> { { "3", 308 }, { "5", 504 } } } },

        { "Solene", new AIStats { Rank = 1440, PrimaryColor = "#8C8665", SecondaryColor = "#8C8665",
                                    EquippedItems = new Dictionary<string, int> { { "4", 404 }, { "5", 504 } } } },

        { "Marcel", new AIStats { Rank = 1430, PrimaryColor = "#434A59", SecondaryColor = "#434A59",
                                    EquippedItems = new Dictionary<string, int> { { "3", 308 }, { "5", 504 } } } },

        { "Fleur", new AIStats { Rank = 1420, PrimaryColor = "#537345", SecondaryColor = "#537345",
                                    EquippedItems = new Dictionary<string, int> { { "3", 308 }, { "5", 504 } } } },

        { "Lucien", new AIStats { Rank = 1410, PrimaryColor = "#737372", SecondaryColor = "#737372",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Sophie", new AIStats { Rank = 1400, PrimaryColor = "#A4BDBF", SecondaryColor = "#A4BDBF",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Edgar", new AIStats { Rank = 1390, PrimaryColor = "#734930", SecondaryColor = "#734930",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "5", 504 } } } },

        { "Odette", new AIStats { Rank = 1380, PrimaryColor = "#344F59", SecondaryColor = "#344F59",
                                    EquippedItems = new Dictionary<string, int> { { "5", 504 } } } },

        { "Maurice", new AIStats { Rank = 1370, PrimaryColor = "#BFA065", SecondaryColor = "#BFA065",
                                    EquippedItems = new Dictionary<string, int> { { "4", 404 }, { "5", 504 } } } },

        { "Celine", new AIStats { Rank = 1360, PrimaryColor = "#9481A6", SecondaryColor = "#9481A6",
                                    EquippedItems = new Dictionary<string, int> { { "3", 308 }, { "5", 504 } } } },

        { "Theo", new AIStats { Rank = 1350, PrimaryColor = "#A69B8D", SecondaryColor = "#A69B8D",
                                    EquippedItems = new Dictionary<string, int> { { "3", 308 }, { "5", 504 } } } },

        { "Juliette", new AIStats { Rank = 1340, PrimaryColor = "#818B8C", SecondaryColor = "#818B8C",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "5", 504 } } } },

        { "Debussy", new AIStats { Rank = 1800, PrimaryColor = "#A67449", SecondaryColor = "#A67449",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "3", 308 }, { "4", 404 }, { "5", 504 } } } },

        { "Ravel", new AIStats { Rank = 1780, PrimaryColor = "#5671A6", SecondaryColor = "#5671A6",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "3", 308 }, { "4", 404 }, { "5", 504 } } } },

        { "Satie", new AIStats { Rank = 1760, PrimaryColor = "#8D9AAD", SecondaryColor = "#8D9AAD",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "3", 308 }, { "4", 404 }, { "5", 504 } } } },

        { "Delius", new AIStats { Rank = 1750, PrimaryColor = "#D9B573", SecondaryColor = "#D9B573",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "3", 308 }, { "4", 404 }, { "5", 504 } } } },

        { "Albeniz", new AIStats { Rank = 1740, PrimaryColor = "#869AA6", SecondaryColor = "#869AA6",
                                    EquippedItems = new Dictionary<string, int> { { "2", 204 }, { "3", 308 }, { "4", 404 }, { "5", 504 } } } },

        { "Vera", new AIStats { Rank = 1700, PrimaryColor = "#4654A6", SecondaryColor = "#4654A6",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "4", 405 } } } },

        { "Igor", new AIStats { Rank = 1680, PrimaryColor = "#736E66", SecondaryColor = "#736E66",
                                    EquippedItems = new Dictionary<string, int> { { "3", 309 } } } },

        { "Nina", new AIStats { Rank = 1660, PrimaryColor = "#224D73", SecondaryColor = "#224D73",
                                    EquippedItems = new Dictionary<string, int> {  } } },

        { "Alex", new AIStats { Rank = 1640, PrimaryColor = "#A62205", SecondaryColor = "#A62205",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Lydia", new AIStats { Rank = 1620, PrimaryColor = "#718C65", SecondaryColor = "#718C65",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 },  { "4", 405 } } } },

        { "Maxim", new AIStats { Rank = 1600, PrimaryColor = "#2A4759", SecondaryColor = "#2A4759",
                                    EquippedItems = new Dictionary<string, int> {  } } },

        { "Astrid", new AIStats { Rank = 1580, PrimaryColor = "#818971", SecondaryColor = "#818971",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Leon", new AIStats { Rank = 1560, PrimaryColor = "#8C745E", SecondaryColor = "#8C745E",
                                    EquippedItems = new Dictionary<string, int> {  } } },

        { "Anya", new AIStats { Rank = 1540, PrimaryColor = "#A6330A", SecondaryColor = "#A6330A",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 },   { "4", 405 }} } },

        { "Milo", new AIStats { Rank = 1520, PrimaryColor = "#73620D", SecondaryColor = "#73620D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Dora", new AIStats { Rank = 1500, PrimaryColor = "#BFAE99", SecondaryColor = "#BFAE99",
                                    EquippedItems = new Dictionary<string, int> { } } },

        { "Nicolai", new AIStats { Rank = 1480, PrimaryColor = "#7D909F", SecondaryColor = "#7D909F",
                                    EquippedItems = new Dictionary<string, int> { { "3", 309 } } } },

        { "Lea", new AIStats { Rank = 1460, PrimaryColor = "#736346", SecondaryColor = "#736346",
                                    EquippedItems = new Dictionary<string, int> {  } } },

        { "Ivan", new AIStats { Rank = 1440, PrimaryColor = "#8C5320", SecondaryColor = "#8C5320",
                                    EquippedItems = new Dictionary<string, int> { { "3", 309 }, { "4", 405 } } } },

        { "Mira", new AIStats { Rank = 1420, PrimaryColor = "#49798C", SecondaryColor = "#49798C",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Rolf", new AIStats { Rank = 1400, PrimaryColor = "#535922", SecondaryColor = "#535922",
                                    EquippedItems = new Dictionary<string, int> {  } } },

        { "Lena", new AIStats { Rank = 1380, PrimaryColor = "#D9A23D", SecondaryColor = "#D9A23D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Boris", new AIStats { Rank = 1360, PrimaryColor = "#313F4A", SecondaryColor = "#313F4A",
                                  EquippedItems = new Dictionary<string, int> {  } } },

        { "Iris", new AIStats { Rank = 1340, PrimaryColor = "#BF8B2A", SecondaryColor = "#BF8B2A",
                                    EquippedItems = new Dictionary<string, int> { { "3", 309 } } } },

        { "Kurt", new AIStats { Rank = 1320, PrimaryColor = "#343D59", SecondaryColor = "#343D59",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "4", 405 } } } },

        { "Schoenberg", new AIStats { Rank = 1900, PrimaryColor = "#747C8C", SecondaryColor = "#747C8C",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Richard Strauss", new AIStats { Rank = 1880, PrimaryColor = "#736E55", SecondaryColor = "#736E55",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Webern", new AIStats { Rank = 1860, PrimaryColor = "#595954", SecondaryColor = "#595954",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Respighi", new AIStats { Rank = 1850, PrimaryColor = "#734636", SecondaryColor = "#734636",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Holst", new AIStats { Rank = 1840, PrimaryColor = "#8C644D", SecondaryColor = "#8C644D",
                                    EquippedItems = new Dictionary<string, int> { { "2", 205 }, { "3", 309 }, { "4", 405 } } } },

        { "Maestro", new AIStats { Rank = 2000, PrimaryColor = "#BABABA", SecondaryColor = "#B16B28",
                                    EquippedItems = new Dictionary<string, int> { } } }

    };
    /// <summary>
    /// Unity calls this once per component instance when the component is loaded. The deck settings
    /// are switched and saved first, and the opponent lists are built afterwards. The mode change
    /// therefore does not depend on anything in the name table.
    /// </summary>
    private void Awake()
    {
        // Reads the saved deck data through DeckSaveLoadManager. The three mode flags below are
        // changed on this loaded object, and they are only handed back for storage by the
        // SaveDecks call that follows.
        PlayerDecks loadedDecks = DeckSaveLoadManager.LoadDecks();
        // Clears the two other mode flags and sets campaign. Whatever the saved data held before,
        // it ends up with exactly one of these three flags set to true, so friend-versus-friend or
        // tutorial settings left over from an earlier session do not stay active alongside
        // campaign.
        loadedDecks.friendVsFriend = false;
        loadedDecks.tutorial = false;
        loadedDecks.campaign = true;
        // Passes the changed object back to DeckSaveLoadManager to be saved, so that later loads
        // of the deck data see campaign mode set. Setting the flags without this call would only
        // change the object held in this method.
        DeckSaveLoadManager.SaveDecks(loadedDecks);


        // Runs after the deck settings are saved. It appends to both public lists rather than
        // replacing them, so it relies on being called once per component instance, which Awake
        // provides.
        InitializeNamesAndAvatars();

    }

    /// <summary>
    /// Fills names in a fixed order, then builds one aiStatsList entry for each listed name that
    /// has a table record, in the same order. A listed name that is missing from the table is
    /// skipped without any warning, unlike in GetAIStatsByName. A table key that is absent from
    /// names never reaches aiStatsList. Both lists are appended to, so any entries already in them,
    /// for example values set in the Inspector, stay in front. A name listed twice would produce
    /// two entries.
    /// </summary>
    private void InitializeNamesAndAvatars()
    {
        // Each string must match a table key exactly, including case and spaces, because the
        // lookup below uses the dictionary's default string comparer, which is ordinal and
        // case-sensitive. For example, "ariafino" would find nothing and be dropped silently. This
        // first block of ten covers ranks 1100 to 1300, and every opponent in it has item values
        // from the 200 to 500 range.
        names.Add("Ariafino");
        names.Add("Bellora");
        names.Add("Cantare");
        names.Add("Viandor");
        names.Add("Rinalto");
        names.Add("Frescanza");
        names.Add("Luterno");
        names.Add("Praelio");
        names.Add("Dolcetto");
        names.Add("Sospira");

        // This block lists its table entries in a different order from the one the table declares
        // them in. aiStatsList follows the order here, not the table's order.
        names.Add("Armoncio");
        names.Add("Liriana");
        names.Add("Cantoro");
        names.Add("Furgazia");
        names.Add("Rondello");
        names.Add("Serafie");
        names.Add("Tessoro");
        names.Add("Veltino");

        // Closes the first twenty opponents, with Gioia at 1210 and Corvina at 1140.
        names.Add("Gioia");
        names.Add("Corvina");

        // Five opponents ranked 1450 to 1500, each with all four item slots, "2" to "5", filled.
        names.Add("Palestrina");
        names.Add("Josquin des Prez");
        names.Add("Thomas Tallis");
        names.Add("William Byrd");
        names.Add("Orlando di Lasso");

        // Twenty opponents ranked 1190 to 1380. Each has a "5" slot holding 501, and some also
        // have slots with values such as 201, 301, 302 or 401.
        names.Add("Lorenza");
        names.Add("Maffio");
        names.Add("Anselmo");
        names.Add("Velasco");
        names.Add("Ottavio");
        names.Add("Rosalia");
        names.Add("Gaspara");
        names.Add("Costanza");
        names.Add("Fabriano");
        names.Add("Giusto");
        names.Add("Bettina");
        names.Add("Albano");
        names.Add("Martino");
        names.Add("Orsino");
        names.Add("Flavia");
        names.Add("Domenica");
        names.Add("Ludovico");
        names.Add("Brunetta");
        names.Add("Stefano");
        names.Add("Vittorio");

        // Five opponents ranked 1550 to 1600, each with all four item slots filled.
        names.Add("Bach");
        names.Add("Vivaldi");
        names.Add("Handel");
        names.Add("Pachelbel");
        names.Add("Purcell");

        // Twenty opponents ranked 1200 to 1400, each with 502 in slot "5".
        names.Add("Amadeus");
        names.Add("Helga");
        names.Add("Heinrich");
        names.Add("Elise");
        names.Add("Karl");
        names.Add("Therese");
        names.Add("Friedl");
        names.Add("Marie");
        names.Add("Franz");
        names.Add("Anna");
        names.Add("Wolfgang");
        names.Add("Johann");
        names.Add("Greta");
        names.Add("Ludwig");
        names.Add("Clara");
        names.Add("Anton");
        names.Add("Helene");
        names.Add("Fritz");
        names.Add("Rosalind");
        names.Add("Leopold");

        // Five opponents ranked 1630 to 1700, each with all four item slots filled. In the table,
        // Salieri at 1630 sits below Gluck at 1640, even though it appears before Gluck here.
        names.Add("Mozart");
        names.Add("Beethoven");
        names.Add("Haydn");
        names.Add("Salieri");
        names.Add("Gluck");

        // Twenty opponents ranked 1300 to 1500, each with 503 in slot "5". "Johan" in this block
        // and "Johann" in the previous one are separate table keys, because they differ by one
        // letter under the exact-match lookup.
        names.Add("Viktor");
        names.Add("Emilia");
        names.Add("Felix");
        names.Add("Adele");
        names.Add("Gustav");
        names.Add("Isolde");
        names.Add("Erich");
        names.Add("Leonore");
        names.Add("Rainer");
        names.Add("Elsa");
        names.Add("Johan");
        names.Add("Liese");
        names.Add("Albrecht");
        names.Add("Wilma");
        names.Add("Konrad");
        names.Add("Minna");
        names.Add("Frieda");
        names.Add("Otto");
        names.Add("Hilde");
        names.Add("Bernd");

        // Five opponents ranked 1690 to 1750, each with all four item slots filled.
        names.Add("Brahms");
        names.Add("Chopin");
        names.Add("Tchaikovsky");
        names.Add("Wagner");
        names.Add("Mendelssohn");

        // Twenty opponents ranked 1340 to 1600, each with 504 in slot "5".
        names.Add("Claude");
        names.Add("Manon");
        names.Add("Pierre");
        names.Add("Sabine");
        names.Add("Armand");
        names.Add("Liliane");
        names.Add("Gaston");
        names.Add("Camille");
        names.Add("Rene");
        names.Add("Solene");
        names.Add("Marcel");
        names.Add("Fleur");
        names.Add("Lucien");
        names.Add("Sophie");
        names.Add("Edgar");
        names.Add("Odette");
        names.Add("Maurice");
        names.Add("Celine");
        names.Add("Theo");
        names.Add("Juliette");

        // Five opponents ranked 1740 to 1800, each with all four item slots filled.
        names.Add("Debussy");
        names.Add("Ravel");
        names.Add("Satie");
        names.Add("Delius");
        names.Add("Albeniz");

        // Twenty opponents ranked 1320 to 1700. None of them has a "5" slot, and Nina, Maxim,
        // Leon, Dora, Lea, Rolf and Boris have empty item maps, so code reading slot "5" from
        // these records must handle a missing key.
        names.Add("Vera");
        names.Add("Igor");
        names.Add("Nina");
        names.Add("Alex");
        names.Add("Lydia");
        names.Add("Maxim");
        names.Add("Astrid");
        names.Add("Leon");
        names.Add("Anya");
        names.Add("Milo");
        names.Add("Dora");
        names.Add("Nicolai");
        names.Add("Lea");
        names.Add("Ivan");
        names.Add("Mira");
        names.Add("Rolf");
        names.Add("Lena");
        names.Add("Boris");
        names.Add("Iris");
        names.Add("Kurt");

        // Five opponents ranked 1840 to 1900, each with slots "2", "3" and "4" filled but no "5"
        // slot.
        names.Add("Schoenberg");
        names.Add("Richard Strauss");
        names.Add("Webern");
        names.Add("Respighi");
        names.Add("Holst");

        // Added last, so when every name is found it is the final aiStatsList entry. Its rank of
        // 2000 is the highest in the table, its item map is empty, and its primary and secondary
        // colours differ.
        names.Add("Maestro");

        // Copiar los atributos de cada nombre a la lista de datos de las IA
        foreach (string aiName in names)
        {
            // TryGetValue keeps a name that is not in the table from throwing. When the lookup
            // fails, nothing is added and the loop moves on. The template found here belongs to
            // the table, so it is only read, never stored.
            if (characterAttributesMapping.TryGetValue(aiName, out AIStats attributes))
            {
                // Copies the fields one by one instead of adding the table's own object. Later
                // edits to an aiStatsList entry, whether its rank, colours or item map, therefore
                // cannot alter the table that GetAIStatsByName reads. The new Dictionary is filled
                // from the template's pairs. For Ariafino it starts as {"3":300, "5":500} and is a
                // separate object from the template's map. Strings need no copying because they
                // are immutable.
                AIStats aIStats = new AIStats()
                {
                    Name = aiName,
                    Rank = attributes.Rank,
                    PrimaryColor = attributes.PrimaryColor,
                    SecondaryColor = attributes.SecondaryColor,
                    EquippedItems = new Dictionary<string, int>(attributes.EquippedItems)
                };
                // Entries are appended in names order. With every name found, index 0 is Ariafino
                // (rank 1200) and the last index is Maestro (rank 2000).
                aiStatsList.Add(aIStats);
            }
        }

    }

    /// <summary>
    /// Looks the name up in the table directly rather than searching aiStatsList. It therefore
    /// answers for any table key, even one not in names, and works even before Awake has filled the
    /// lists. Each call builds a new copy, so two calls for the same name return two independent
    /// objects. A null name makes TryGetValue throw ArgumentNullException instead of reaching the
    /// warning below.
    /// </summary>
    public AIStats GetAIStatsByName(string opponentName)
    {
        // Si el oponente es uno de los nombres en el diccionario, retornar sus atributos específicos
        if (characterAttributesMapping.TryGetValue(opponentName, out AIStats specificAttributes))
        {
            // Same copy as in InitializeNamesAndAvatars. For "Maestro" this yields Name "Maestro",
            // Rank 2000, PrimaryColor "#BABABA", SecondaryColor "#B16B28" and a new, empty
            // EquippedItems dictionary rather than null.
            AIStats aIStats = new AIStats()
            {
                Name = opponentName,
                Rank = specificAttributes.Rank,
                PrimaryColor = specificAttributes.PrimaryColor,
                SecondaryColor = specificAttributes.SecondaryColor,
                EquippedItems = new Dictionary<string, int>(specificAttributes.EquippedItems)
            };
            // The caller owns this object. Changing it or its EquippedItems leaves the table and
            // every other copy untouched.
            return aIStats;
        }

        // Si el nombre no está en el diccionario, se retorna null
        Debug.LogWarning("No se encontraron atributos específicos para " + opponentName + " en characterAttributesMapping.");
        // Reached for any name that is not a table key, including names that differ only in case
        // or spacing, such as "bach" or "Josquin desPrez". Callers must check for null before
        // reading any field of the result.
        return null;
    }
}
