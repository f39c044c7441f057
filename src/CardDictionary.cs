/*
 * Builds a list of localized Card objects from a fixed in-code table of card records, once the
 * Lean Localization system can translate the key "N001". Awake starts a coroutine that polls that
 * key every frame. When the key resolves, InitializeCardsManually turns each CardData record into
 * a Card, translating its name, period, type, subtype and description keys along the way.
 * VerifyInitialization then checks that each record's translated name appears among the built
 * cards, and only a passed check sets the flag that IsInitialized reports. The public cards list
 * is the shared state: InitializeCardsManually clears and refills it, and GetCardByNameKey
 * searches it, so callers should wait for IsInitialized before relying on its contents.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean.Localization;
using System.Linq;

/// <summary>
/// Derives from MonoBehaviour so that Unity drives startup through Awake and can run the waiting
/// coroutine on this component. The GameObject must be active for Awake to run, and deactivating it
/// stops a running coroutine before the cards are built. Each instance keeps its own copy of the
/// record table and its own cards list. Two CardDictionary components in a scene therefore build
/// and verify separately, and each lookup method reads only its own instance's list.
/// </summary>
public class CardDictionary : MonoBehaviour
{
    /// <summary>
    /// Output list of built cards, public so other scripts can read or replace it. It must refer to
    /// a list before InitializeCardsManually runs, because that method calls Clear and Add on it
    /// without a null check. After a full rebuild its order follows cardDatas, so the Card built
    /// from record index i sits at index i. Anything placed in the list before the build is thrown
    /// away by the Clear call.
    /// </summary>
    public List<Card> cards; // List to store multiple cards
    /// <summary>
    /// Becomes true only after VerifyInitialization has passed for a build started by the
    /// coroutine, and no code here sets it back to false. A later rebuild through
    /// InitializeCardsManually is not verified, yet it leaves the flag true. The flag stays false
    /// for good if the key N001 never translates or the first verification fails, because nothing
    /// retries.
    /// </summary>
    private bool initialized = false; // Ensure the dictionary is initialized only once

    /// <summary>
    /// Plain record for one card as written in the table below. It holds integer codes, which are
    /// handed to Card unchanged, and string keys, which are looked up with LeanLocalization before
    /// being handed on. It has no behaviour and no validation, so a record whose integer code and
    /// matching label disagree is passed through exactly as written.
    /// </summary>
    public class CardData
    {
        /// <summary>
        /// Card identifier, passed as the first Card constructor argument without translation. In
        /// the table it is a three-digit string whose first digit equals Period, so "213" has
        /// Period 2. The other two digits count up from 01 within each period. Keys are distinct
        /// across the table, but nothing in this class checks that.
        /// </summary>
        public string Key;
        /// <summary>
        /// Translation key for the card name, written as "N" followed by Key in every entry, for
        /// instance "N213". It is the only key that VerifyInitialization checks, so a missing name
        /// translation fails the whole dictionary while missing translations for the other keys do
        /// not.
        /// </summary>
        public string NameKey;
        /// <summary>
        /// Period code from 0 to 6 in the table, in the same order as the period comment blocks. It
        /// goes into Card as a number, while PeriodText supplies the displayed text.
        /// </summary>
        public int Period;
        /// <summary>
        /// Period label, used as the translation key for the displayed period, so "Renaissance" is
        /// looked up as a key and not shown as written. It must be kept in step with Period by
        /// hand: 0 Renaissance, 1 Baroque, 2 Classical, 3 Romantic, 4 Impressionism, 5 Modernism, 6
        /// Conductor.
        /// </summary>
        public string PeriodText;
        /// <summary>
        /// Card type code: 0 goes with TypeText Composer, 1 with Sheet Music, 2 with Instrument and
        /// 3 with Action. The number is passed to Card unchanged, and nothing here keeps it in step
        /// with TypeText.
        /// </summary>
        public int Type;
        /// <summary>
        /// Type label, used as a translation key including the space in "Sheet Music". The
        /// localization data needs an entry with that exact name, or the Card receives whatever
        /// GetTranslationText returns for a missing key.
        /// </summary>
        public string TypeText;
        /// <summary>
        /// Subtype code, whose range depends on Type in the table: 0 for composers, 1 or 2 for
        /// actions, 3 to 8 for instruments and 9 to 13 for sheet music. Codes therefore do not
        /// overlap between types, and a subtype number alone is enough to tell which type a card
        /// has.
        /// </summary>
        public int SubType;
        /// <summary>
        /// Subtype label, used as a translation key and paired with SubType as follows: 0 None, 1
        /// Instant, 2 Passive, 3 String, 4 Woodwind, 5 Brass, 6 Percussion, 7 Choir, 8 Keyboard, 9
        /// AdagioT, 10 AndanteT, 11 ModeratoT, 12 AllegroT, 13 PrestoT. The label is what gets
        /// translated, not the number.
        /// </summary>
        public string SubTypeName;
        /// <summary>
        /// Integer passed to Card unchanged, with no translation or range check. Values in the
        /// table run from 0 to 5.
        /// </summary>
        public int CP;
        /// <summary>
        /// Integer passed to Card unchanged, with no translation or range check. Values in the
        /// table run from 0 to 10.
        /// </summary>
        public int IP;
        /// <summary>
        /// Translation key for the card description, written as "D" followed by Key in every entry.
        /// Its translation is never checked for null or empty, so a missing description reaches the
        /// Card as whatever the lookup returned.
        /// </summary>
        public string DescriptionKey;
    }

    /// <summary>
    /// The full card table, one CardData per card, grouped by period. Inside each group the order
    /// is composers, then sheet music, then instruments, then actions; the Conductor group holds
    /// only actions. The table is built when the component instance is created, nothing here
    /// changes it afterwards, and its order sets the order of the cards list. A new card needs a
    /// record here whose keys exist in the localization data, because a record with an untranslated
    /// name key makes verification fail for the whole dictionary.
    /// </summary>
    List<CardData> cardDatas = new List<CardData>
    {
        // Renaissance
        new CardData { Key = "001", NameKey = "N001", Period = 0, PeriodText = "Renaissance", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 0, IP = 6, DescriptionKey = "D001" },
        new CardData { Key = "002", NameKey = "N002", Period = 0, PeriodText = "Renaissance", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 0, DescriptionKey = "D002" },
        new CardData { Key = "003", NameKey = "N003", Period = 0, PeriodText = "Renaissance", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 0, DescriptionKey = "D003" },
        new CardData { Key = "004", NameKey = "N004", Period = 0, PeriodText = "Renaissance", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D004" },
        new CardData { Key = "005", NameKey = "N005", Period = 0, PeriodText = "Renaissance", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D005" },
        new CardData { Key = "006", NameKey = "N006", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D006" },
        new CardData { Key = "007", NameKey = "N007", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D007" },
        new CardData { Key = "008", NameKey = "N008", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D008" },
        new CardData { Key = "009", NameKey = "N009", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D009" },
        new CardData { Key = "010", NameKey = "N010", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D010" },
        new CardData { Key = "011", NameKey = "N011", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D011" },
        new CardData { Key = "012", NameKey = "N012", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D012" },
        new CardData { Key = "013", NameKey = "N013", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 2, IP = 6, DescriptionKey = "D013" },
        new CardData { Key = "014", NameKey = "N014", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D014" },
        new CardData { Key = "015", NameKey = "N015", Period = 0, PeriodText = "Renaissance", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D015" },
        new CardData { Key = "016", NameKey = "N016", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 2, DescriptionKey = "D016" },
        new CardData { Key = "017", NameKey = "N017", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 3, DescriptionKey = "D017" },
        new CardData { Key = "018", NameKey = "N018", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 2, DescriptionKey = "D018" },
        new CardData { Key = "019", NameKey = "N019", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 2, DescriptionKey = "D019" },
        new CardData { Key = "020", NameKey = "N020", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 3, DescriptionKey = "D020" },
        new CardData { Key = "021", NameKey = "N021", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 1, IP = 2, DescriptionKey = "D021" },
        new CardData { Key = "022", NameKey = "N022", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D022" },
        new CardData { Key = "023", NameKey = "N023", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D023" },
        new CardData { Key = "024", NameKey = "N024", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 2, IP = 4, DescriptionKey = "D024" },
        new CardData { Key = "025", NameKey = "N025", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D025" },
        new CardData { Key = "026", NameKey = "N026", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 3, DescriptionKey = "D026" },
        new CardData { Key = "027", NameKey = "N027", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 3, DescriptionKey = "D027" },
        new CardData { Key = "028", NameKey = "N028", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D028" },
        new CardData { Key = "029", NameKey = "N029", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 3, DescriptionKey = "D029" },
        new CardData { Key = "030", NameKey = "N030", Period = 0, PeriodText = "Renaissance", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D030" },
        new CardData { Key = "031", NameKey = "N031", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D031" },
        new CardData { Key = "032", NameKey = "N032", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D032" },
        new CardData { Key = "033", NameKey = "N033", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D033" },
        new CardData { Key = "034", NameKey = "N034", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D034" },
        new CardData { Key = "035", NameKey = "N035", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D035" },
        new CardData { Key = "036", NameKey = "N036", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D036" },
        new CardData { Key = "037", NameKey = "N037", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 0, DescriptionKey = "D037" },
        new CardData { Key = "038", NameKey = "N038", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D038" },
        new CardData { Key = "039", NameKey = "N039", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D039" },
        new CardData { Key = "040", NameKey = "N040", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 8, DescriptionKey = "D040" },
        new CardData { Key = "041", NameKey = "N041", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D041" },
        new CardData { Key = "042", NameKey = "N042", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D042" },
        new CardData { Key = "043", NameKey = "N043", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D043" },
        new CardData { Key = "044", NameKey = "N044", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D044" },
        new CardData { Key = "045", NameKey = "N045", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D045" },
        new CardData { Key = "046", NameKey = "N046", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 6, DescriptionKey = "D046" },
        new CardData { Key = "047", NameKey = "N047", Period = 0, PeriodText = "Renaissance", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 6, DescriptionKey = "D047" },

        // Baroque
        new CardData { Key = "101", NameKey = "N101", Period = 1, PeriodText = "Baroque", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 2, IP = 7, DescriptionKey = "D101" },
        new CardData { Key = "102", NameKey = "N102", Period = 1, PeriodText = "Baroque", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 0, IP = 6, DescriptionKey = "D102" },
        new CardData { Key = "103", NameKey = "N103", Period = 1, PeriodText = "Baroque", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D103" },
        new CardData { Key = "104", NameKey = "N104", Period = 1, PeriodText = "Baroque", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D104" },
        new CardData { Key = "105", NameKey = "N105", Period = 1, PeriodText = "Baroque", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D105" },
        new CardData { Key = "106", NameKey = "N106", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D106" },
        new CardData { Key = "107", NameKey = "N107", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 4, IP = 5, DescriptionKey = "D107" },
        new CardData { Key = "108", NameKey = "N108", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D108" },
        new CardData { Key = "109", NameKey = "N109", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D109" },
        new CardData { Key = "110", NameKey = "N110", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D110" },
        new CardData { Key = "111", NameKey = "N111", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D111" },
        new CardData { Key = "112", NameKey = "N112", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 6, DescriptionKey = "D112" },
        new CardData { Key = "113", NameKey = "N113", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 4, IP = 5, DescriptionKey = "D113" },
        new CardData { Key = "114", NameKey = "N114", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 4, DescriptionKey = "D114" },
        new CardData { Key = "115", NameKey = "N115", Period = 1, PeriodText = "Baroque", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D115" },
        new CardData { Key = "116", NameKey = "N116", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 3, DescriptionKey = "D116" },
        new CardData { Key = "117", NameKey = "N117", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 0, IP = 5, DescriptionKey = "D117" },
        new CardData { Key = "118", NameKey = "N118", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D118" },
        new CardData { Key = "119", NameKey = "N119", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D119" },
        new CardData { Key = "120", NameKey = "N120", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D120" },
        new CardData { Key = "121", NameKey = "N121", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D121" },
        new CardData { Key = "122", NameKey = "N122", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D122" },
        new CardData { Key = "123", NameKey = "N123", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D123" },
        new CardData { Key = "124", NameKey = "N124", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 4, DescriptionKey = "D124" },
        new CardData { Key = "125", NameKey = "N125", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D125" },
        new CardData { Key = "126", NameKey = "N126", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D126" },
        new CardData { Key = "127", NameKey = "N127", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 5, DescriptionKey = "D127" },
        new CardData { Key = "128", NameKey = "N128", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 2, DescriptionKey = "D128" },
        new CardData { Key = "129", NameKey = "N129", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 5, DescriptionKey = "D129" },
        new CardData { Key = "130", NameKey = "N130", Period = 1, PeriodText = "Baroque", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D130" },
        new CardData { Key = "131", NameKey = "N131", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D131" },
        new CardData { Key = "132", NameKey = "N132", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D132" },
        new CardData { Key = "133", NameKey = "N133", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D133" },
        new CardData { Key = "134", NameKey = "N134", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D134" },
        new CardData { Key = "135", NameKey = "N135", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D135" },
        new CardData { Key = "136", NameKey = "N136", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D136" },
        new CardData { Key = "137", NameKey = "N137", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 0, DescriptionKey = "D137" },
        new CardData { Key = "138", NameKey = "N138", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D138" },
        new CardData { Key = "139", NameKey = "N139", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D139" },
        new CardData { Key = "140", NameKey = "N140", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 8, DescriptionKey = "D140" },
        new CardData { Key = "141", NameKey = "N141", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D141" },
        new CardData { Key = "142", NameKey = "N142", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D142" },
        new CardData { Key = "143", NameKey = "N143", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D143" },
        new CardData { Key = "144", NameKey = "N144", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D144" },
        new CardData { Key = "145", NameKey = "N145", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D145" },
        new CardData { Key = "146", NameKey = "N146", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D146" },
        new CardData { Key = "147", NameKey = "N147", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 8, DescriptionKey = "D147" },
        new CardData { Key = "148", NameKey = "N148", Period = 1, PeriodText = "Baroque", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D148" },

        // Classical
        new CardData { Key = "201", NameKey = "N201", Period = 2, PeriodText = "Classical", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 3, DescriptionKey = "D201" },
        new CardData { Key = "202", NameKey = "N202", Period = 2, PeriodText = "Classical", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D202" },
        new CardData { Key = "203", NameKey = "N203", Period = 2, PeriodText = "Classical", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D203" },
        new CardData { Key = "204", NameKey = "N204", Period = 2, PeriodText = "Classical", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D204" },
        new CardData { Key = "205", NameKey = "N205", Period = 2, PeriodText = "Classical", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D205" },
        new CardData { Key = "206", NameKey = "N206", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D206" },
        new CardData { Key = "207", NameKey = "N207", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D207" },
        new CardData { Key = "208", NameKey = "N208", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 4, IP = 5, DescriptionKey = "D208" },
        new CardData { Key = "209", NameKey = "N209", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D209" },
        new CardData { Key = "210", NameKey = "N210", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D210" },
        new CardData { Key = "211", NameKey = "N211", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D211" },
        new CardData { Key = "212", NameKey = "N212", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D212" },
        new CardData { Key = "213", NameKey = "N213", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D213" },
        new CardData { Key = "214", NameKey = "N214", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D214" },
        new CardData { Key = "215", NameKey = "N215", Period = 2, PeriodText = "Classical", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D215" },
        new CardData { Key = "216", NameKey = "N216", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D216" },
        new CardData { Key = "217", NameKey = "N217", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D217" },
        new CardData { Key = "218", NameKey = "N218", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D218" },
        new CardData { Key = "219", NameKey = "N219", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D219" },
        new CardData { Key = "220", NameKey = "N220", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 3, IP = 7, DescriptionKey = "D220" },
        new CardData { Key = "221", NameKey = "N221", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D221" },
        new CardData { Key = "222", NameKey = "N222", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 3, IP = 6, DescriptionKey = "D222" },
        new CardData { Key = "223", NameKey = "N223", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D223" },
        new CardData { Key = "224", NameKey = "N224", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D224" },
        new CardData { Key = "225", NameKey = "N225", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 5, DescriptionKey = "D225" },
        new CardData { Key = "226", NameKey = "N226", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D226" },
        new CardData { Key = "227", NameKey = "N227", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 5, DescriptionKey = "D227" },
        new CardData { Key = "228", NameKey = "N228", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 4, DescriptionKey = "D228" },
        new CardData { Key = "229", NameKey = "N229", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D229" },
        new CardData { Key = "230", NameKey = "N230", Period = 2, PeriodText = "Classical", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 4, DescriptionKey = "D230" },
        new CardData { Key = "231", NameKey = "N231", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D231" },
        new CardData { Key = "232", NameKey = "N232", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D232" },
        new CardData { Key = "233", NameKey = "N233", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D233" },
        new CardData { Key = "234", NameKey = "N234", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D234" },
        new CardData { Key = "235", NameKey = "N235", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D235" },
        new CardData { Key = "236", NameKey = "N236", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D236" },
        new CardData { Key = "237", NameKey = "N237", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D237" },
        new CardData { Key = "238", NameKey = "N238", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D238" },
        new CardData { Key = "239", NameKey = "N239", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D239" },
        new CardData { Key = "240", NameKey = "N240", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 9, DescriptionKey = "D240" },
        new CardData { Key = "241", NameKey = "N241", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D241" },
        new CardData { Key = "242", NameKey = "N242", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D242" },
        new CardData { Key = "243", NameKey = "N243", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D243" },
        new CardData { Key = "244", NameKey = "N244", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D244" },
        new CardData { Key = "245", NameKey = "N245", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 5, DescriptionKey = "D245" },
        new CardData { Key = "246", NameKey = "N246", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D246" },
        new CardData { Key = "247", NameKey = "N247", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D247" },
        new CardData { Key = "248", NameKey = "N248", Period = 2, PeriodText = "Classical", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D248" },

        // Romantic
        new CardData { Key = "301", NameKey = "N301", Period = 3, PeriodText = "Romantic", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D301" },
        new CardData { Key = "302", NameKey = "N302", Period = 3, PeriodText = "Romantic", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D302" },
        new CardData { Key = "303", NameKey = "N303", Period = 3, PeriodText = "Romantic", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D303" },
        new CardData { Key = "304", NameKey = "N304", Period = 3, PeriodText = "Romantic", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D304" },
        new CardData { Key = "305", NameKey = "N305", Period = 3, PeriodText = "Romantic", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D305" },
        new CardData { Key = "306", NameKey = "N306", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D306" },
        new CardData { Key = "307", NameKey = "N307", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D307" },
        new CardData { Key = "308", NameKey = "N308", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 4, IP = 7, DescriptionKey = "D308" },
        new CardData { Key = "309", NameKey = "N309", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 4, IP = 7, DescriptionKey = "D309" },
        new CardData { Key = "310", NameKey = "N310", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D310" },
        new CardData { Key = "311", NameKey = "N311", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D311" },
        new CardData { Key = "312", NameKey = "N312", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D312" },
        new CardData { Key = "313", NameKey = "N313", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D313" },
        new CardData { Key = "314", NameKey = "N314", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 3, IP = 6, DescriptionKey = "D314" },
        new CardData { Key = "315", NameKey = "N315", Period = 3, PeriodText = "Romantic", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D315" },
        new CardData { Key = "316", NameKey = "N316", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 0, IP = 4, DescriptionKey = "D316" },
        new CardData { Key = "317", NameKey = "N317", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 2, DescriptionKey = "D317" },
        new CardData { Key = "318", NameKey = "N318", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 2, DescriptionKey = "D318" },
        new CardData { Key = "319", NameKey = "N319", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 2, DescriptionKey = "D319" },
        new CardData { Key = "320", NameKey = "N320", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 2, DescriptionKey = "D320" },
        new CardData { Key = "321", NameKey = "N321", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 6, DescriptionKey = "D321" },
        new CardData { Key = "322", NameKey = "N322", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 3, DescriptionKey = "D322" },
        new CardData { Key = "323", NameKey = "N323", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 4, DescriptionKey = "D323" },
        new CardData { Key = "324", NameKey = "N324", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 4, DescriptionKey = "D324" },
        new CardData { Key = "325", NameKey = "N325", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 5, DescriptionKey = "D325" },
        new CardData { Key = "326", NameKey = "N326", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 2, DescriptionKey = "D326" },
        new CardData { Key = "327", NameKey = "N327", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D327" },
        new CardData { Key = "328", NameKey = "N328", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 3, DescriptionKey = "D328" },
        new CardData { Key = "329", NameKey = "N329", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 3, DescriptionKey = "D329" },
        new CardData { Key = "330", NameKey = "N330", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 1, IP = 4, DescriptionKey = "D330" },
        new CardData { Key = "331", NameKey = "N331", Period = 3, PeriodText = "Romantic", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 0, IP = 5, DescriptionKey = "D331" },
        new CardData { Key = "332", NameKey = "N332", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D332" },
        new CardData { Key = "333", NameKey = "N333", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D333" },
        new CardData { Key = "334", NameKey = "N334", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D334" },
        new CardData { Key = "335", NameKey = "N335", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D335" },
        new CardData { Key = "336", NameKey = "N336", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D336" },
        new CardData { Key = "337", NameKey = "N337", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D337" },
        new CardData { Key = "338", NameKey = "N338", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 0, DescriptionKey = "D338" },
        new CardData { Key = "339", NameKey = "N339", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D339" },
        new CardData { Key = "340", NameKey = "N340", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D340" },
        new CardData { Key = "341", NameKey = "N341", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 8, DescriptionKey = "D341" },
        new CardData { Key = "342", NameKey = "N342", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D342" },
        new CardData { Key = "343", NameKey = "N343", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D343" },
        new CardData { Key = "344", NameKey = "N344", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D344" },
        new CardData { Key = "345", NameKey = "N345", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D345" },
        new CardData { Key = "346", NameKey = "N346", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D346" },
        new CardData { Key = "347", NameKey = "N347", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 0, DescriptionKey = "D347" },
        new CardData { Key = "348", NameKey = "N348", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D348" },
        new CardData { Key = "349", NameKey = "N349", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D349" },
        new CardData { Key = "350", NameKey = "N350", Period = 3, PeriodText = "Romantic", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D350" },

        // Impressionism
        new CardData { Key = "401", NameKey = "N401", Period = 4, PeriodText = "Impressionism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D401" },
        new CardData { Key = "402", NameKey = "N402", Period = 4, PeriodText = "Impressionism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D402" },
        new CardData { Key = "403", NameKey = "N403", Period = 4, PeriodText = "Impressionism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D403" },
        new CardData { Key = "404", NameKey = "N404", Period = 4, PeriodText = "Impressionism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D404" },
        new CardData { Key = "405", NameKey = "N405", Period = 4, PeriodText = "Impressionism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 0, IP = 6, DescriptionKey = "D405" },
        new CardData { Key = "406", NameKey = "N406", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 3, IP = 8, DescriptionKey = "D406" },
        new CardData { Key = "407", NameKey = "N407", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D407" },
        new CardData { Key = "408", NameKey = "N408", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D408" },
        new CardData { Key = "409", NameKey = "N409", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 3, IP = 8, DescriptionKey = "D409" },
        new CardData { Key = "410", NameKey = "N410", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 2, IP = 7, DescriptionKey = "D410" },
        new CardData { Key = "411", NameKey = "N411", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 2, IP = 7, DescriptionKey = "D411" },
        new CardData { Key = "412", NameKey = "N412", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 10, SubTypeName = "AndanteT", CP = 0, IP = 5, DescriptionKey = "D412" },
        new CardData { Key = "413", NameKey = "N413", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D413" },
        new CardData { Key = "414", NameKey = "N414", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 2, IP = 7, DescriptionKey = "D414" },
        new CardData { Key = "415", NameKey = "N415", Period = 4, PeriodText = "Impressionism", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 2, IP = 7, DescriptionKey = "D415" },
        new CardData { Key = "416", NameKey = "N416", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D416" },
        new CardData { Key = "417", NameKey = "N417", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 3, DescriptionKey = "D417" },
        new CardData { Key = "418", NameKey = "N418", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D418" },
        new CardData { Key = "419", NameKey = "N419", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 3, DescriptionKey = "D419" },
        new CardData { Key = "420", NameKey = "N420", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D420" },
        new CardData { Key = "421", NameKey = "N421", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 2, DescriptionKey = "D421" },
        new CardData { Key = "422", NameKey = "N422", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D422" },
        new CardData { Key = "423", NameKey = "N423", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D423" },
        new CardData { Key = "424", NameKey = "N424", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 3, DescriptionKey = "D424" },
        new CardData { Key = "425", NameKey = "N425", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D425" },
        new CardData { Key = "426", NameKey = "N426", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D426" },
        new CardData { Key = "427", NameKey = "N427", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 2, DescriptionKey = "D427" },
        new CardData { Key = "428", NameKey = "N428", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D428" },
        new CardData { Key = "429", NameKey = "N429", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D429" },
        new CardData { Key = "430", NameKey = "N430", Period = 4, PeriodText = "Impressionism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 3, DescriptionKey = "D430" },
        new CardData { Key = "431", NameKey = "N431", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D431" },
        new CardData { Key = "432", NameKey = "N432", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D432" },
        new CardData { Key = "433", NameKey = "N433", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D433" },
        new CardData { Key = "434", NameKey = "N434", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D434" },
        new CardData { Key = "435", NameKey = "N435", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D435" },
        new CardData { Key = "436", NameKey = "N436", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D436" },
        new CardData { Key = "437", NameKey = "N437", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 0, DescriptionKey = "D437" },
        new CardData { Key = "438", NameKey = "N438", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D438" },
        new CardData { Key = "439", NameKey = "N439", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D439" },
        new CardData { Key = "440", NameKey = "N440", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 8, DescriptionKey = "D440" },
        new CardData { Key = "441", NameKey = "N441", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D441" },
        new CardData { Key = "442", NameKey = "N442", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D442" },
        new CardData { Key = "443", NameKey = "N443", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 6, DescriptionKey = "D443" },
        new CardData { Key = "444", NameKey = "N444", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 8, DescriptionKey = "D444" },
        new CardData { Key = "445", NameKey = "N445", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D445" },
        new CardData { Key = "446", NameKey = "N446", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 10, DescriptionKey = "D446" },
        new CardData { Key = "447", NameKey = "N447", Period = 4, PeriodText = "Impressionism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 9, DescriptionKey = "D447" },

        // Modernism
        new CardData { Key = "501", NameKey = "N501", Period = 5, PeriodText = "Modernism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D501" },
        new CardData { Key = "502", NameKey = "N502", Period = 5, PeriodText = "Modernism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 0, IP = 6, DescriptionKey = "D502" },
        new CardData { Key = "503", NameKey = "N503", Period = 5, PeriodText = "Modernism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D503" },
        new CardData { Key = "504", NameKey = "N504", Period = 5, PeriodText = "Modernism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 1, IP = 6, DescriptionKey = "D504" },
        new CardData { Key = "505", NameKey = "N505", Period = 5, PeriodText = "Modernism", Type = 0, TypeText = "Composer", SubType = 0, SubTypeName = "None", CP = 0, IP = 6, DescriptionKey = "D505" },
        new CardData { Key = "506", NameKey = "N506", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D506" },
        new CardData { Key = "507", NameKey = "N507", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D507" },
        new CardData { Key = "508", NameKey = "N508", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D508" },
        new CardData { Key = "509", NameKey = "N509", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D509" },
        new CardData { Key = "510", NameKey = "N510", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 11, SubTypeName = "ModeratoT", CP = 0, IP = 5, DescriptionKey = "D510" },
        new CardData { Key = "511", NameKey = "N511", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D511" },
        new CardData { Key = "512", NameKey = "N512", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 13, SubTypeName = "PrestoT", CP = 0, IP = 5, DescriptionKey = "D512" },
        new CardData { Key = "513", NameKey = "N513", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D513" },
        new CardData { Key = "514", NameKey = "N514", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 9, SubTypeName = "AdagioT", CP = 0, IP = 5, DescriptionKey = "D514" },
        new CardData { Key = "515", NameKey = "N515", Period = 5, PeriodText = "Modernism", Type = 1, TypeText = "Sheet Music", SubType = 12, SubTypeName = "AllegroT", CP = 0, IP = 5, DescriptionKey = "D515" },
        new CardData { Key = "516", NameKey = "N516", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D516" },
        new CardData { Key = "517", NameKey = "N517", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D517" },
        new CardData { Key = "518", NameKey = "N518", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 2, DescriptionKey = "D518" },
        new CardData { Key = "519", NameKey = "N519", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 3, DescriptionKey = "D519" },
        new CardData { Key = "520", NameKey = "N520", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 1, IP = 3, DescriptionKey = "D520" },
        new CardData { Key = "521", NameKey = "N521", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 2, DescriptionKey = "D521" },
        new CardData { Key = "522", NameKey = "N522", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 2, IP = 6, DescriptionKey = "D522" },
        new CardData { Key = "523", NameKey = "N523", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 1, IP = 6, DescriptionKey = "D523" },
        new CardData { Key = "524", NameKey = "N524", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 3, SubTypeName = "String", CP = 4, IP = 8, DescriptionKey = "D524" },
        new CardData { Key = "525", NameKey = "N525", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 3, IP = 6, DescriptionKey = "D525" },
        new CardData { Key = "526", NameKey = "N526", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 5, SubTypeName = "Brass", CP = 3, IP = 6, DescriptionKey = "D526" },
        new CardData { Key = "527", NameKey = "N527", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 6, SubTypeName = "Percussion", CP = 4, IP = 8, DescriptionKey = "D527" },
        new CardData { Key = "528", NameKey = "N528", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 7, SubTypeName = "Choir", CP = 5, IP = 10, DescriptionKey = "D528" },
        new CardData { Key = "529", NameKey = "N529", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 8, SubTypeName = "Keyboard", CP = 1, IP = 2, DescriptionKey = "D529" },
        new CardData { Key = "530", NameKey = "N530", Period = 5, PeriodText = "Modernism", Type = 2, TypeText = "Instrument", SubType = 4, SubTypeName = "Woodwind", CP = 1, IP = 2, DescriptionKey = "D530" },
        new CardData { Key = "531", NameKey = "N531", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 5, DescriptionKey = "D531" },
        new CardData { Key = "532", NameKey = "N532", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D532" },
        new CardData { Key = "533", NameKey = "N533", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D533" },
        new CardData { Key = "534", NameKey = "N534", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D534" },
        new CardData { Key = "535", NameKey = "N535", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D535" },
        new CardData { Key = "536", NameKey = "N536", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D536" },
        new CardData { Key = "537", NameKey = "N537", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D537" },
        new CardData { Key = "538", NameKey = "N538", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D538" },
        new CardData { Key = "539", NameKey = "N539", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 2, DescriptionKey = "D539" },
        new CardData { Key = "540", NameKey = "N540", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 7, DescriptionKey = "D540" },
        new CardData { Key = "541", NameKey = "N541", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D541" },
        new CardData { Key = "542", NameKey = "N542", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 4, DescriptionKey = "D542" },
        new CardData { Key = "543", NameKey = "N543", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D543" },
        new CardData { Key = "544", NameKey = "N544", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 5, DescriptionKey = "D544" },
        new CardData { Key = "545", NameKey = "N545", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D545" },
        new CardData { Key = "546", NameKey = "N546", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 3, DescriptionKey = "D546" },
        new CardData { Key = "547", NameKey = "N547", Period = 5, PeriodText = "Modernism", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 3, DescriptionKey = "D547" },

        // Conductor
        new CardData { Key = "601", NameKey = "N601", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D601" },
        new CardData { Key = "602", NameKey = "N602", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D602" },
        new CardData { Key = "603", NameKey = "N603", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D603" },
        new CardData { Key = "604", NameKey = "N604", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D604" },
        new CardData { Key = "605", NameKey = "N605", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 6, DescriptionKey = "D605" },
        new CardData { Key = "606", NameKey = "N606", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D606" },
        new CardData { Key = "607", NameKey = "N607", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 5, DescriptionKey = "D607" },
        new CardData { Key = "608", NameKey = "N608", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D608" },
        new CardData { Key = "609", NameKey = "N609", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 4, DescriptionKey = "D609" },
        new CardData { Key = "610", NameKey = "N610", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 10, DescriptionKey = "D610" },
        new CardData { Key = "611", NameKey = "N611", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 2, SubTypeName = "Passive", CP = 0, IP = 10, DescriptionKey = "D611" },
        new CardData { Key = "612", NameKey = "N612", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 8, DescriptionKey = "D612" },
        new CardData { Key = "613", NameKey = "N613", Period = 6, PeriodText = "Conductor", Type = 3, TypeText = "Action", SubType = 1, SubTypeName = "Instant", CP = 0, IP = 5, DescriptionKey = "D613" },
    };

    /// <summary>
    /// Hands the build to a coroutine instead of building here. StartCoroutine runs the coroutine
    /// synchronously up to its first yield, so if N001 already translates, the cards are built,
    /// verified and flagged within this Awake call. Otherwise the work finishes on a later frame,
    /// and scripts that read cards in their own Awake or Start may find an empty or stale list.
    /// </summary>
    void Awake()
    {
        // Instead of directly populating the list, wait until the language is ready.
        StartCoroutine(InitializeCardsWhenReady());
    }

    // Coroutine to wait until the localization system is ready
    private System.Collections.IEnumerator InitializeCardsWhenReady()
    {
        // Wait until the first translation key is loaded (simplified condition)
        while (string.IsNullOrEmpty(LeanLocalization.GetTranslationText("N001")))
        {
            // Resumes on the next frame and checks again. There is no timeout or frame limit: if
            // N001 is missing from the localization data or never gets a non-empty translation,
            // the loop runs every frame for the life of the component, cards keeps whatever it
            // held, and IsInitialized never returns true. Only N001 is tested, so other keys may
            // still be untranslated when the build starts, and VerifyInitialization catches that
            // only for name keys.
            yield return null;  // Wait for the next frame
        }

        // Initialize the cards now that language is ready
        InitializeCardsManually();

        // Verify the initialization
        if (VerifyInitialization())
        {
            // Reached only when every record's name translated and was found among the built
            // cards. Other scripts learn of completion only by polling IsInitialized, since
            // nothing here raises an event or calls back.
            initialized = true;
        }
        else
        {
            // On failure the cards list keeps the Cards just built, including any with missing
            // translations, and initialized stays false. The coroutine then ends without retrying.
            // VerifyInitialization has already logged the first record that failed, so this
            // message marks only the overall result.
            Debug.LogError("CardDictionary failed to initialize correctly. Some cards are missing.");
        }
    }

    /// <summary>
    /// Rebuilds the cards list from cardDatas using the current LeanLocalization language, creating
    /// one new Card per record in table order. It is public and does no waiting of its own, so a
    /// caller may run it again to refresh the texts, for instance after the language changes. Such
    /// a call skips VerifyInitialization and leaves the initialized flag as it was. Each call
    /// creates new Card objects, so references obtained earlier through GetCardByNameKey keep
    /// pointing at the previous instances.
    /// </summary>
    public void InitializeCardsManually()
    {
        // Clearing before the loop keeps exactly one Card per record however many times the method
        // runs. Without it, a second call would double every card, and VerifyInitialization would
        // still pass because it only needs at least one match per name. Clear also drops any Cards
        // that other code added to the list.
        cards.Clear(); // Clear the list first, to prevent duplicates

        // Walks the records in table order, so the Card for "001" is added first and the Card for
        // "613" last. No record is skipped, even when one of its translations is missing.
        foreach (var cardData in cardDatas)
        {
            // Localize the card names, texts, and descriptions
            string localizedName = LeanLocalization.GetTranslationText(cardData.NameKey);
            // TypeText is itself the translation key, so record "006" looks up the key "Sheet
            // Music" and the result becomes the Card's type text. Records of the same type share
            // one key and therefore get the same translated text.
            string localizedTypeText = LeanLocalization.GetTranslationText(cardData.TypeText);
            // Works the same way for the subtype: record "006" looks up the key "AndanteT".
            // Composers look up "None", so that key also needs a translation entry, or those cards
            // receive whatever the lookup returns for a missing key.
            string localizedSubTypeName = LeanLocalization.GetTranslationText(cardData.SubTypeName);
            // The description lookup has no fallback and no check. A missing "D" key goes into the
            // Card as returned, and VerifyInitialization never looks at descriptions.
            string localizedDescription = LeanLocalization.GetTranslationText(cardData.DescriptionKey);
            // The period text is translated last but goes to Card as the fourth argument, right
            // after the period number. Traced for record "013", the call becomes Card("013",
            // translated N013, 0, translated Renaissance, 1, translated Sheet Music, 9, translated
            // AdagioT, 2, 6, translated D013). Key, Period, Type, SubType, CP and IP go through
            // without translation.
            string localizedPeriod = LeanLocalization.GetTranslationText(cardData.PeriodText);

            // Add the localized card to the list
            cards.Add(new Card(
                cardData.Key,
                localizedName,
                cardData.Period,
                localizedPeriod,
                cardData.Type,
                localizedTypeText,
                cardData.SubType,
                localizedSubTypeName,
                cardData.CP,
                cardData.IP,
                localizedDescription
            ));
        }
    }

    /// <summary>
    /// Checks the build against the table. For each record in order it translates the NameKey again
    /// and looks for a Card whose cardName equals that text. It returns false at the first failure
    /// and true when every record passes. Each record triggers a linear search of cards, so the
    /// worst case is about the square of the record count in name comparisons. Only names are
    /// compared; periods, types, descriptions and numbers are not checked.
    /// </summary>
    private bool VerifyInitialization()
    {
        // Verify that each card in cardDatas has a corresponding card in cards and that its name is localized
        foreach (var cardData in cardDatas)
        {
            // The name is fetched again instead of being read from a built Card. The coroutine
            // calls the build and this check back to back in the same frame, so both use the same
            // language, and the lookup returns the same text that InitializeCardsManually handed
            // to Card.
            string cardName = LeanLocalization.GetTranslationText(cardData.NameKey); // Get the localized card name

            // Check if the translation is missing
            if (string.IsNullOrEmpty(cardName))
            {
                // A name key that translates to null or an empty string fails here, for example a
                // new record whose N key has no entry in the localization data. The log gives the
                // NameKey, which is the key that needs a translation entry.
                Debug.LogError("Translation missing for NameKey: " + cardData.NameKey);
                // Returning at once means the records after the failing one are not checked. When
                // several names are missing, they are reported one per run.
                return false;
            }

            // Check if the localized card name exists in the initialized cards list
            // Use LINQ to search the cards list based on the localized name
            var existingCard = cards.FirstOrDefault(card => card.cardName == cardName);

            // FirstOrDefault returns null when no Card has that name. Matching uses ordinal string
            // equality on the translated text, so two records whose names translate to the same
            // text are both satisfied by the first such Card. A Card found here therefore need not
            // be the one built from this record.
            if (existingCard == null)
            {
                // The message includes both the Key and the translated name, because the Key
                // points to the exact table entry even when several records share a name.
                Debug.LogError("Card with key " + cardData.Key + " and name " + cardName + " is missing.");
                // As with a missing translation, the first absent Card ends the check with false
                // and leaves initialized unset.
                return false;
            }
        }

        // All cards are verified as initialized
        return true;
    }

    // Method to get a card by its name key (this is consistent across languages)
    public Card GetCardByNameKey(string nameKey)
    {
        // Returns the first Card, in list order, whose cardNameKey equals nameKey under ordinal,
        // case-sensitive comparison. It returns null when nothing matches or the list is empty,
        // and a null nameKey matches only a Card whose cardNameKey is null. It reads the list as
        // it stands, so before initialization any key can return null, and after a rebuild it
        // returns the new instances. Each call scans the list linearly.
        return cards.Find(card => card.cardNameKey == nameKey); // Find by name key, not localized name
    }

    /// <summary>
    /// Lets other scripts poll whether the coroutine's build passed verification. A true result
    /// means the list was built and verified at least once. It says nothing about later rebuilds or
    /// later changes to cards.
    /// </summary>
    public bool IsInitialized()
    {
        // Returns the field directly, and since nothing resets it, once it is true it stays true
        // for the life of the component.
        return initialized;
    }

}
