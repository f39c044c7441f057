/*
 * Holds fixed lookup data that CardsManager reads by three-digit card id, split into two
 * dictionaries and three hash sets. activationMap and tempoBonusMap have the same 60 keys: ids 006
 * to 015, 106 to 115, 206 to 215, 306 to 315, 406 to 415 and 506 to 515. The hash sets list other
 * ids, sorted by how their actions pick a target or affect tempo, and every id in
 * selectableOpponentCardsTarget also appears in instantActionCardsRequireTarget. All five fields
 * are private and static, so they are built once when the type is first used and shared by every
 * CardsManager instance. The static fields are never reassigned here, but their contents can still
 * be changed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class CardsManager : MonoBehaviour
{
	/// <summary>
	/// Maps each card id to an ActivationCondition. The first argument is a card period or null,
	/// and the remaining arguments are one or more subtypes. Only the 006 to 015 entries pass a
	/// period (Renaissance), and 013 is the only one of them with a second subtype, Brass. Every
	/// other entry passes null, for example "110", which lists String, Woodwind, Brass and
	/// Keyboard. Keep its keys in step with tempoBonusMap. A duplicate key in either initializer
	/// makes Add throw while the type is being set up, and the class then fails to load.
	/// </summary>
	private static Dictionary<string, ActivationCondition> activationMap = new Dictionary<string, ActivationCondition>
	{
		// Choir Cards
		{ "006", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "007", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "008", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "009", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "010", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "011", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "012", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "013", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir, CardManager.CardSubtype.Brass) },
		{ "014", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		{ "015", new ActivationCondition(CardManager.CardPeriod.Renaissance, CardManager.CardSubtype.Choir) },
		// Baroque Cards
		{ "106", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Keyboard) },
		{ "107", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "108", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Keyboard) },
		{ "109", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Keyboard) },
		{ "110", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Keyboard) },
		{ "111", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion, CardManager.CardSubtype.Keyboard, CardManager.CardSubtype.Choir) },
		{ "112", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Keyboard) },
		{ "113", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "114", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Choir) },
		{ "115", new ActivationCondition(null, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Keyboard, CardManager.CardSubtype.Choir) },
		// Classical Cards
		{ "206", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass) },
		{ "207", new ActivationCondition(null, CardManager.CardSubtype.String) },
		{ "208", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "209", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "210", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "211", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "212", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind) },
		{ "213", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind) },
		{ "214", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind) },
		{ "215", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		// Romantic Cards
		{ "306", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "307", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion, CardManager.CardSubtype.Keyboard, CardManager.CardSubtype.Choir) },
		{ "308", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "309", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "310", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "311", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "312", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "313", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "314", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "315", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		// Contemporary Cards
		{ "406", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "407", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass) },
		{ "408", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "409", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "410", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "411", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "412", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass) },
		{ "413", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "414", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		{ "415", new ActivationCondition(null, CardManager.CardSubtype.Keyboard) },
		// Bonus Cards
		{ "506", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion, CardManager.CardSubtype.Keyboard, CardManager.CardSubtype.Choir) },
		{ "507", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "508", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "509", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "510", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion, CardManager.CardSubtype.Keyboard) },
		{ "511", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "512", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "513", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "514", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) },
		{ "515", new ActivationCondition(null, CardManager.CardSubtype.String, CardManager.CardSubtype.Woodwind, CardManager.CardSubtype.Brass, CardManager.CardSubtype.Percussion) }
	};
	// Define the tempo bonus mapping for each card
	private static Dictionary<string, Dictionary<TempoManager.TempoState, int>> tempoBonusMap = new Dictionary<string, Dictionary<TempoManager.TempoState, int>>
	{
		// Renaissance Cards
		{ "006", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -1 } } },
		{ "007", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -1 } } },
		{ "008", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Moderato, 1 } } },
		{ "009", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -1 } } },
		{ "010", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "011", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "012", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "013", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "014", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "015", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -1 } } },
		// Baroque Cards
		{ "106", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "107", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Moderato, 1 } } },
		{ "108", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "109", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "110", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "111", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "112", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Presto, 2 } } },
		{ "113", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "114", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 1 } } },
		{ "115", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Presto, -2 } } },
		// Classical Cards
		{ "206", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Allegro, 1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "207", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "208", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Presto, 1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "209", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Presto, 2 }, { TempoManager.TempoState.Allegro, 1 }, { TempoManager.TempoState.Andante, -1 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "210", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "211", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Presto, 1 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "212", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Andante, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "213", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Andante, -1 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "214", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "215", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -1 } } },
		// Romantic Cards
		{ "306", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Presto, 1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "307", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Presto, 2 }, { TempoManager.TempoState.Allegro, 1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "308", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "309", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Moderato, 1 }, { TempoManager.TempoState.Presto, -1 } } },
		{ "310", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "311", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Presto, 3 }, { TempoManager.TempoState.Adagio, -3 }, { TempoManager.TempoState.Andante, -2 }, { TempoManager.TempoState.Moderato, -1 } } },
		{ "312", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "313", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Presto, 1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "314", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 1 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "315", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Andante, -1 }, { TempoManager.TempoState.Adagio, -2 } } },
		// Contemporary Cards
		{ "406", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "407", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "408", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "409", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "410", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "411", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "412", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Andante, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "413", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Andante, -1 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "414", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Andante, -1 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "415", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		// Bonus Cards
		{ "506", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "507", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -2 } } },
		{ "508", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Moderato, -1 }, { TempoManager.TempoState.Allegro, -2 }, { TempoManager.TempoState.Presto, -3 } } },
		{ "509", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "510", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Moderato, 2 }, { TempoManager.TempoState.Adagio, -2 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "511", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 } } },
		{ "512", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Presto, 2 }, { TempoManager.TempoState.Allegro, 1 } } },
		{ "513", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Adagio, -1 } } },
		{ "514", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Adagio, 2 }, { TempoManager.TempoState.Allegro, -1 }, { TempoManager.TempoState.Presto, -2 } } },
		{ "515", new Dictionary<TempoManager.TempoState, int>{ { TempoManager.TempoState.Allegro, 2 }, { TempoManager.TempoState.Moderato, 1 }, { TempoManager.TempoState.Presto, 1 }, { TempoManager.TempoState.Adagio, -2 } } }
};
	//instant action cards that require a target 033, 034, 035, 036, 039, 045, 133, 134, 135, 136, 139, 146, 148, 233, 234, 235, 236, 239, 334, 335, 336, 337, 340, 346, 433, 434, 435, 436, 439, 533, 534, 535, 536, 539, 607, 608, 609, 612
	private static HashSet<string> instantActionCardsRequireTarget = new HashSet<string> { 
		"033", "034", "035", "036", "039", "045", 
		"133", "134", "135", "136", "139", "146", "148", 
		"233", "234", "235", "236", "239", 
		"334", "335", "336", "337", "340", "346", 
		"433", "434", "435", "436", "439", 
		"533", "534", "535", "536", "539", 
		"607", "608", "609", "612" };

	//selectable opponent cards target 033, 133, 134, 148, 233, 236, 334, 335, 337, 433, 434, 436, 533, 607, 609
	private static HashSet<string> selectableOpponentCardsTarget = new HashSet<string> { "033", "133", "134", "148", "233", "236", "334", "335", "337", "433", "434", "436", "533", "607", "609" };
	
	//tempo lock pa cards 042, 046, 142, 242, 343, 442, 542
	private static HashSet<string> passiveActionCardsLockTempo = new HashSet<string> { "042", "046", "142", "242", "343", "442", "542" };
}
