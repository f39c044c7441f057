/*
 * Builds the shop catalogue once at startup: six categories of items, each with localized name and
 * description text, a price, a prefab reference and, in some categories, an unlock requirement.
 * Awake starts a coroutine that checks the localization system every frame until one known key
 * resolves, and only then runs InitializeItems, because every text field is read from
 * LeanLocalization as the items are constructed. InitializeItems appends the categories to the
 * public categories list and then computes maxItemCollection from them. Code that reads categories
 * or maxItemCollection before the coroutine finishes sees neither the new entries nor the computed
 * total.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using UnityEngine;

/// <summary>
/// Holds the inspector-assigned prefabs and the built catalogue. It must sit on an active scene
/// GameObject for Awake and StartCoroutine to run.
/// </summary>
public class UI_ItemList : MonoBehaviour
{
    /// <summary>
    /// InitializeItems fills this list with Add rather than replacing it, so entries already
    /// serialized on the component stay at the front and the built categories follow them. Category
    /// ids run from 0 to 5 and match list positions only when the list starts empty. Running
    /// InitializeItems a second time would append a second copy of every category.
    /// </summary>
    public List<Category> categories = new List<Category>();
    /// <summary>
    /// Each of the 31 prefab fields below becomes the model of exactly one item, in the same order
    /// as the items within their categories. An unassigned field leaves that item's model null, and
    /// nothing here checks for it.
    /// </summary>
    public GameObject packPrefab;
    public GameObject starterDeckRenaissancePrefab;
    public GameObject starterDeckBaroquePrefab;
    public GameObject starterDeckClassicalPrefab;
    public GameObject theEarlofSalisbury;
    public GameObject airOntheGString;
    public GameObject eineKleineNachtmusik;
    public GameObject nocturnoEnMiB2;
    public GameObject gimnopedía1;
    public GameObject mars;
    public GameObject lutePrefab;
    public GameObject violinPrefab;
    public GameObject violaPrefab;
    public GameObject piccoloPrefab;
    public GameObject flutePrefab;
    public GameObject clarinetPrefab;
    public GameObject trumpetPrefab;
    public GameObject hornPrefab;
    public GameObject glockenspielPrefab;
    public GameObject trianglePrefab;
    public GameObject motetPrefab;
    public GameObject fuguePrefab;
    public GameObject sonataPrefab;
    public GameObject liedPrefab;
    public GameObject branchPrefab;
    public GameObject leitmotivPrefab;
    public GameObject boardRenaissancePrefab;
    public GameObject boardBaroquePrefab;
    public GameObject boardClassicalPrefab;
    public GameObject boardRomanticPrefab;
    public GameObject boardImpresionismPrefab;

    /// <summary>
    /// Set once at the end of InitializeItems. Until then it keeps its serialized value, which is
    /// zero unless set in the inspector.
    /// </summary>
    public int maxItemCollection;

    /// <summary>
    /// Building the catalogue is deferred to a coroutine so it can wait for translation text. The
    /// coroutine belongs to this component and stops if the GameObject is deactivated or destroyed
    /// before it finishes.
    /// </summary>
    void Awake()
    {
        // If the probe key already resolves, the coroutine never yields, so InitializeItems runs
        // synchronously inside this StartCoroutine call, during Awake.
        StartCoroutine(InitializeItemsWhenReady());
    }

    /// <summary>
    /// The pack name key I_N000 serves as a readiness probe. Once it returns non-empty text, every
    /// other key is read without a check of its own. If it never resolves, the loop keeps yielding
    /// and the catalogue is never built.
    /// </summary>
    private IEnumerator InitializeItemsWhenReady()
    {
        while (string.IsNullOrEmpty(LeanLocalization.GetTranslationText("I_N000")))
        {
            // Yielding null resumes on the next frame, so the check runs once per frame with no
            // timeout.
            yield return null;
        }

        // Reached at most once per coroutine, right after the first check in which the probe key
        // returned text.
        InitializeItems();
    }

    /// <summary>
    /// Each item id is its category id times 100 plus its position in that category. Its text keys
    /// are I_N and I_D followed by that three-digit id; for example, the fourth instrument is
    /// 3*100+3 = 303, with keys I_N303 and I_D303. Every string is looked up once here, so the
    /// stored text stays in whichever language was active at this moment.
    /// </summary>
    private void InitializeItems()
    {
        // Category 0 holds the single pack item and is the only category left out of
        // maxItemCollection.
        categories.Add(new Category
        {
            categoryId = 0,
            categoryName = LeanLocalization.GetTranslationText("Packs"),
            items = new List<Item>
            {
                new Item
                {
                    // No requirement fields are set on the pack, so they keep whatever defaults
                    // Item gives them. Its quantity is 1, like every item in the catalogue.
                    itemId = 0,
                    itemName = LeanLocalization.GetTranslationText("I_N000"),
                    description = LeanLocalization.GetTranslationText("I_D000"),
                    price = 100,
                    model = packPrefab,
                    quantity = 1
                }
            }
        });

        // The three starter decks share a price of 1000 and, like the pack, set no requirement
        // fields.
        categories.Add(new Category
        {
            categoryId = 1,
            categoryName = LeanLocalization.GetTranslationText("Decks"),
            items = new List<Item>
            {
                new Item
                {
                    // Deck ids 100 to 102 follow the category-times-100 rule; their models come
                    // from the three starterDeck prefab fields in the same order.
                    itemId = 100,
                    itemName = LeanLocalization.GetTranslationText("I_N100"),
                    description = LeanLocalization.GetTranslationText("I_D100"),
                    price = 1000,
                    model = starterDeckRenaissancePrefab,
                    quantity = 1,
                },
                new Item
                {
                    itemId = 101,
                    itemName = LeanLocalization.GetTranslationText("I_N101"),
                    description = LeanLocalization.GetTranslationText("I_D101"),
                    price = 1000,
                    model = starterDeckBaroquePrefab,
                    quantity = 1,
                },
                new Item
                {
                    itemId = 102,
                    itemName = LeanLocalization.GetTranslationText("I_N102"),
                    description = LeanLocalization.GetTranslationText("I_D102"),
                    price = 1000,
                    model = starterDeckClassicalPrefab,
                    quantity = 1,
                },
            }
        });

        // Sheet music and instrument items unlock by owning one specific card. requirementId holds
        // that card's id as a string, which keeps leading zeros such as "013". The same digits
        // prefixed with N form the translation key of the card's name.
        categories.Add(new Category
        {
            categoryId = 2,
            categoryName = LeanLocalization.GetTranslationText("Sheet Music"),
            items = new List<Item>
            {
                new Item
                {
                    // requirement is display text built by string.Format, with the
                    // RequireshavingtheCard template as format and the card's translated name as
                    // argument {0}. If that template referenced {1} or higher, Format would throw
                    // here and the remaining categories would not be added.
                    itemId = 200,
                    itemName = LeanLocalization.GetTranslationText("I_N200"),
                    description = LeanLocalization.GetTranslationText("I_D200"),
                    price = 1500,
                    model = theEarlofSalisbury,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N013")),
                    requirementId = "013"
                },
                new Item
                {
                    itemId = 201,
                    itemName = LeanLocalization.GetTranslationText("I_N201"),
                    description = LeanLocalization.GetTranslationText("I_D201"),
                    price = 1500,
                    model = airOntheGString,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N106")),
                    requirementId = "106"

                },
                new Item
                {
                    itemId = 202,
                    itemName = LeanLocalization.GetTranslationText("I_N202"),
                    description = LeanLocalization.GetTranslationText("I_D202"),
                    price = 1500,
                    model = eineKleineNachtmusik,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N207")),
                    requirementId = "207"
                },
                new Item
                {
                    itemId = 203,
                    itemName = LeanLocalization.GetTranslationText("I_N203"),
                    description = LeanLocalization.GetTranslationText("I_D203"),
                    price = 1500,
                    model = nocturnoEnMiB2,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N308")),
                    requirementId = "308"
                },
                new Item
                {
                    itemId = 204,
                    itemName = LeanLocalization.GetTranslationText("I_N204"),
                    description = LeanLocalization.GetTranslationText("I_D204"),
                    price = 1500,
                    model = gimnopedía1,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N410")),
                    requirementId = "410"
                },
                new Item
                {
                    itemId = 205,
                    itemName = LeanLocalization.GetTranslationText("I_N205"),
                    description = LeanLocalization.GetTranslationText("I_D205"),
                    price = 1500,
                    model = mars,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N511")),
                    requirementId = "511"
                }
            }
        });

        // Instrument prices differ per item, from 2500 to 5000, unlike the flat per-category
        // prices elsewhere.
        categories.Add(new Category
        {
            categoryId = 3,
            categoryName = LeanLocalization.GetTranslationText("Instrument"),
            items = new List<Item>
            {
                new Item
                {
                    // This uses the same card-ownership pattern as sheet music. requirementId and
                    // the N key passed to Format are written separately for each item, so both
                    // must name the same card when an entry is edited.
                    itemId = 300,
                    itemName = LeanLocalization.GetTranslationText("I_N300"),
                    description = LeanLocalization.GetTranslationText("I_D300"),
                    price = 4500,
                    model = lutePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N022")),
                    requirementId = "022"
                },
                new Item
                {
                    itemId = 301,
                    itemName = LeanLocalization.GetTranslationText("I_N301"),
                    description = LeanLocalization.GetTranslationText("I_D301"),
                    price = 3000,
                    model = violinPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N118")),
                    requirementId = "118"
                },
                new Item
                {
                    itemId = 302,
                    itemName = LeanLocalization.GetTranslationText("I_N302"),
                    description = LeanLocalization.GetTranslationText("I_D302"),
                    price = 2500,
                    model = violaPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N119")),
                    requirementId = "119"
                },
                new Item
                {
                    itemId = 303,
                    itemName = LeanLocalization.GetTranslationText("I_N303"),
                    description = LeanLocalization.GetTranslationText("I_D303"),
                    price = 4000,
                    model = piccoloPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N418")),
                    requirementId = "418"
                },
                new Item
                {
                    itemId = 304,
                    itemName = LeanLocalization.GetTranslationText("I_N304"),
                    description = LeanLocalization.GetTranslationText("I_D304"),
                    price = 3000,
                    model = flutePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N216")),
                    requirementId = "216"
                },
                new Item
                {
                    itemId = 305,
                    itemName = LeanLocalization.GetTranslationText("I_N305"),
                    description = LeanLocalization.GetTranslationText("I_D305"),
                    price = 2500,
                    model = clarinetPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N218")),
                    requirementId = "218"
                },
                new Item
                {
                    itemId = 306,
                    itemName = LeanLocalization.GetTranslationText("I_N306"),
                    description = LeanLocalization.GetTranslationText("I_D306"),
                    price = 4000,
                    model = trumpetPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N317")),
                    requirementId = "317"
                },
                new Item
                {
                    itemId = 307,
                    itemName = LeanLocalization.GetTranslationText("I_N307"),
                    description = LeanLocalization.GetTranslationText("I_D307"),
                    price = 3500,
                    model = hornPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N319")),
                    requirementId = "319"
                },
                new Item
                {
                    itemId = 308,
                    itemName = LeanLocalization.GetTranslationText("I_N308"),
                    description = LeanLocalization.GetTranslationText("I_D308"),
                    price = 3000,
                    model = glockenspielPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N416")),
                    requirementId = "416"
                },
                new Item
                {
                    itemId = 309,
                    itemName = LeanLocalization.GetTranslationText("I_N309"),
                    description = LeanLocalization.GetTranslationText("I_D309"),
                    price = 5000,
                    model = trianglePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("RequireshavingtheCard"), LeanLocalization.GetTranslationText("N519")),
                    requirementId = "519"
                }
            }
        });

        // Baton and board items unlock by the number of cards from one period rather than by a
        // specific card. requirementPeriod stores a CardManager.CardPeriod member cast to int, and
        // requirementCardAmount stores the count.
        categories.Add(new Category
        {
            categoryId = 4,
            categoryName = LeanLocalization.GetTranslationText("Baton"),
            items = new List<Item>
            {
                new Item
                {
                    // The requirement message is filled only with the translated period name;
                    // requirementCardAmount is not passed to Format. Any number in the displayed
                    // text therefore comes from the template itself, while the stored amount is
                    // 100 for every baton.
                    itemId = 400,
                    itemName = LeanLocalization.GetTranslationText("I_N400"),
                    description = LeanLocalization.GetTranslationText("I_D400"),
                    price = 850,
                    model = motetPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Renaissance")),
                    requirementPeriod = (int)CardManager.CardPeriod.Renaissance,
                    requirementCardAmount = 100
                        
                },
                new Item
                {
                    itemId = 401,
                    itemName = LeanLocalization.GetTranslationText("I_N401"),
                    description = LeanLocalization.GetTranslationText("I_D401"),
                    price = 850,
                    model = fuguePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Baroque")),
                    requirementPeriod = (int)CardManager.CardPeriod.Baroque,
                    requirementCardAmount = 100
                },
                new Item
                {
                    itemId = 402,
                    itemName = LeanLocalization.GetTranslationText("I_N402"),
                    description = LeanLocalization.GetTranslationText("I_D402"),
                    price = 850,
                    model = sonataPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Classical")),
                    requirementPeriod = (int)CardManager.CardPeriod.Classical,
                    requirementCardAmount = 100
                },
                new Item
                {
                    itemId = 403,
                    itemName = LeanLocalization.GetTranslationText("I_N403"),
                    description = LeanLocalization.GetTranslationText("I_D403"),
                    price = 850,
                    model = liedPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Romantic")),
                    requirementPeriod = (int)CardManager.CardPeriod.Romantic,
                    requirementCardAmount = 100
                },
                new Item
                {
                    itemId = 404,
                    itemName = LeanLocalization.GetTranslationText("I_N404"),
                    description = LeanLocalization.GetTranslationText("I_D404"),
                    price = 850,
                    model = branchPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Impressionism")),
                    requirementPeriod = (int)CardManager.CardPeriod.Impressionism,
                    requirementCardAmount = 100
                },
                new Item
                {
                    itemId = 405,
                    itemName = LeanLocalization.GetTranslationText("I_N405"),
                    description = LeanLocalization.GetTranslationText("I_D405"),
                    price = 850,
                    model = leitmotivPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan40cards"), LeanLocalization.GetTranslationText("Modernism")),
                    requirementPeriod = (int)CardManager.CardPeriod.Modernism,
                    requirementCardAmount = 100
                }
            }
        });

        // Boards cover five periods, one fewer than batons, with no Modernism entry. Every board
        // costs 500, sets requirementCardAmount to 250, and uses a different template key from the
        // batons.
        categories.Add(new Category
        {
            categoryId = 5,
            categoryName = LeanLocalization.GetTranslationText("Board"),
            items = new List<Item>
            {
                new Item
                {
                    // The period enum member and the period name key passed to Format are paired
                    // by hand in each entry. Changing one without the other would make the
                    // displayed requirement disagree with the stored requirementPeriod.
                    itemId = 500,
                    itemName = LeanLocalization.GetTranslationText("I_N500"),
                    description = LeanLocalization.GetTranslationText("I_D500"),
                    price = 500,
                    model = boardRenaissancePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan50cards"), LeanLocalization.GetTranslationText("Renaissance")),
                    requirementPeriod = (int)CardManager.CardPeriod.Renaissance,
                    requirementCardAmount = 250
                },
                new Item
                {
                    itemId = 501,
                    itemName = LeanLocalization.GetTranslationText("I_N501"),
                    description = LeanLocalization.GetTranslationText("I_D501"),
                    price = 500,
                    model = boardBaroquePrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan50cards"), LeanLocalization.GetTranslationText("Baroque")),
                    requirementPeriod = (int)CardManager.CardPeriod.Baroque,
                    requirementCardAmount = 250
                },
                new Item
                {
                    itemId = 502,
                    itemName = LeanLocalization.GetTranslationText("I_N502"),
                    description = LeanLocalization.GetTranslationText("I_D502"),
                    price = 500,
                    model = boardClassicalPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan50cards"), LeanLocalization.GetTranslationText("Classical")),
                    requirementPeriod = (int)CardManager.CardPeriod.Classical,
                    requirementCardAmount = 250
                },
                new Item
                {
                    itemId = 503,
                    itemName = LeanLocalization.GetTranslationText("I_N503"),
                    description = LeanLocalization.GetTranslationText("I_D503"),
                    price = 500,
                    model = boardRomanticPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan50cards"), LeanLocalization.GetTranslationText("Romantic")),
                    requirementPeriod = (int)CardManager.CardPeriod.Romantic,
                    requirementCardAmount = 250
                },
                new Item
                {
                    itemId = 504,
                    itemName = LeanLocalization.GetTranslationText("I_N504"),
                    description = LeanLocalization.GetTranslationText("I_D504"),
                    price = 500,
                    model = boardImpresionismPrefab,
                    quantity = 1,
                    requirement = string.Format(LeanLocalization.GetTranslationText("Requireshavingmorethan50cards"), LeanLocalization.GetTranslationText("Impressionism")),
                    requirementPeriod = (int)CardManager.CardPeriod.Impressionism,
                    requirementCardAmount = 250
                },
            }
        });

        // Sums quantity over every item in every category whose id is not 0, by flattening the
        // category item lists. With all quantities at 1, this gives 3 + 6 + 10 + 6 + 5 = 30.
        // Serialized categories already in the list are counted too, unless their id is 0.
        maxItemCollection = categories
            .Where(category => category.categoryId != 0)
            .SelectMany(category => category.items)
            .Sum(item => item.quantity);
    }
}
