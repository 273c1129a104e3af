/*
 * Runs a memory card game. ReverseCard objects are laid out on a grid, shown face up briefly and
 * turned back, and pairs the player reveals are checked here. The fields oneRevealed, twoRevealed,
 * oneCard and twoCard hold the pair under test and are cleared after each check. A match removes
 * both cards and lowers numberCards by 2, while a mismatch flips both back. Initialize runs on the
 * first Update, lays out and counts the cards and starts the preview, after which gameStarted is
 * true. When numberCards reaches 0, the next level loads.
 */
using UnityEngine;
using System.Collections;

public class ReverseCardGame : MonoBehaviour {

    public int numberRows;
    public int numberColumns;

    public float gridWidth;
    public float gridHeight;

    public float centerX;
    public float centerY;

    public ParticleEmitter revealParticlesPrefab;

    public AudioClip collectClip;

    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    [HideInInspector]
    public int numberCards = 36;
    public float gameDuration = 200f;

    [HideInInspector]
    public bool oneRevealed = false;
    [HideInInspector]
    public bool twoRevealed = false;
    [HideInInspector]
    public ReverseCard oneCard;
    [HideInInspector]
    public ReverseCard twoCard;
    [HideInInspector]
    public bool gameStarted = false;

    private bool initialized = false;


    private float currentTimeInterval;
    private float startTime;
    private int currentTime;

	// Use this for initialization
	void Start () {
        H2Inventory.Instance.HideInventIf();
	}

    private void Initialize()
    {
        
        SetElements();
        SetNumberCards();
        gameStarted = false;
        StartCoroutine(ShowCardsOnStart());
        
        initialized = true;
    }

    /// <summary>
    /// Takes an IUIObject to fit a UI callback signature; the argument is ignored.
    /// </summary>
    void LoadLevel(IUIObject obj)
    {
        scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }
	
	// Update is called once per frame
	void Update () {
        if (!initialized) Initialize();
    }

    private void SetNumberCards()
    {
        Object [] arrCards = FindObjectsOfType(typeof(ReverseCard));
        numberCards = arrCards.Length;
    }

    /// <summary>
    /// Searches the scene on each access and creates a new "Reverse Card Game" object when none
    /// exists.
    /// </summary>
    public static ReverseCardGame Instance
    {
        get
        {
            ReverseCardGame gameController = (ReverseCardGame)FindObjectOfType(typeof(ReverseCardGame));
            if (gameController == null)
            {
                GameObject gameObject = new GameObject("Reverse Card Game");
                gameController = gameObject.AddComponent<ReverseCardGame>();
            }
            return gameController;
        }
    }

    public float CellWidth
    {
        // Example: a gridWidth of 6 over 3 columns gives cells 2 wide.
        get { return gridWidth / numberColumns; }
    }

    public float CellHeight
    {
        get { return gridHeight / numberRows; }
    }

    public float Left
    {
        get { return centerX - gridWidth / 2f; }
    }

    public float Right
    {
        get { return centerX + gridWidth / 2f; }
    }

    public float Top
    {
        get { return centerY + gridHeight / 2f; }
    }

    public float Bottom
    {
        get { return centerY - gridHeight / 2f; }
    }

    /// <summary>
    /// Columns count rightwards from Left and rows downwards from Top. Example: gridWidth 6,
    /// gridHeight 4, 3 columns, 2 rows and centre (0,0) give Left -3 and Top 2, so cell (1,1) sits
    /// at x = -3 + 2 + 1 = 0 and y = 2 - (2 + 1) = -1.
    /// </summary>
    public Vector2 GetCenterOfCell(int row, int col)
    {
        float x = Left + (col * CellWidth + CellWidth / 2f);
        float y = Top - (row * CellHeight + CellHeight / 2f);

        return new Vector2(x, y);
    }

    /// <summary>
    /// Keeps the card's own z, so only its grid x and y change.
    /// </summary>
    public void SetElement(ReverseCard element)
    {
        float z = element.gameObject.transform.position.z;
        Vector2 v = GetCenterOfCell(element.row, element.column);

        element.gameObject.transform.position = new Vector3(v.x, v.y, z);
    }

    public void SetElements()
    {
        ReverseCard[] elements = FindObjectsOfType(typeof(ReverseCard)) as ReverseCard[];

        for (int i = 0; i < elements.Length; i++)
        {
            SetElement(elements[i]);
        }
    }

    public void RevealProcess()
    {
        StartCoroutine(ValidateReveal());                        
    }
            
    /// <summary>
    /// Does nothing unless both cards are revealed. The revealed flags stay set through the
    /// one-second or animation wait and are cleared only after it.
    /// </summary>
    IEnumerator ValidateReveal()
    {
        if (oneRevealed && twoRevealed)
        {
            if (oneCard.cardName == twoCard.cardName)
            {
                // Each match removes two cards, so numberCards reaches exactly 0 only from an even
                // count.
                numberCards -= 2;
                oneCard.PlayIfNotNull(collectClip);
                oneCard.revealed = false;
                twoCard.revealed = false;
                
                foreach (SpriteBase s in oneCard.GetComponentsInChildren<SpriteBase>())
                {
                    s.Delete();
                }
                
                foreach (SpriteBase s in twoCard.GetComponentsInChildren<SpriteBase>())
                {
                    s.Delete();
                }                
                                
                MouseInputController.instance.Unsubscribe(oneCard);
                MouseInputController.instance.Unsubscribe(twoCard);

                // This destroys the ReverseCard components, not their GameObjects, whose positions
                // are read for the particles below.
                Destroy(oneCard);
                Destroy(twoCard);
                
                if (revealParticlesPrefab != null)
                {
                    // Particles spawn 10 units lower in z than each card.
                    ParticleEmitter e1 = (ParticleEmitter)Instantiate(revealParticlesPrefab, oneCard.gameObject.transform.position + new Vector3(0, 0, -10), Quaternion.identity);                    
                    ParticleEmitter e2 = (ParticleEmitter)Instantiate(revealParticlesPrefab, twoCard.gameObject.transform.position + new Vector3(0, 0, -10), Quaternion.identity);                    
                    e1.Emit();
                    e2.Emit();
                }

                yield return new WaitForSeconds(1);
                
                oneRevealed = false;
                twoRevealed = false;

                if (numberCards == 0)
                {
                    MonoBehaviour.print("You win!!!");
                    scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
                }
            }
            else
            {
                oneCard.PlayIfNotNull(oneCard.clipFlipUp);
                oneCard.animation.Play("ReverseRotationBack");
                twoCard.animation.Play("ReverseRotationBack");
                // Waits for the longer of the first card's flip-back animation and its flip sound.
                yield return new WaitForSeconds(Mathf.Max(oneCard.animation.GetClip("ReverseRotationBack").length, oneCard.clipFlipUp.length));
                oneCard.revealed = false;
                twoCard.revealed = false;
                oneRevealed = false;
                twoRevealed = false;
            }
        }
    }

    /// <summary>
    /// Needs at least one card, since the final wait reads the flip-back clip length from cards[0]
    /// and waits 1.2 times that length before play starts.
    /// </summary>
    private IEnumerator ShowCardsOnStart()
    {
        yield return new WaitForSeconds(0.5f);
        ReverseCard[] cards = FindObjectsOfType(typeof(ReverseCard)) as ReverseCard [];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].animation.Play("ReverseRotation");
        }
        yield return new WaitForSeconds(2);
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].animation.Play("ReverseRotationBack");
        }

        yield return new WaitForSeconds(cards[0].animation.GetClip("ReverseRotationBack").length * 1.2f);

        gameStarted = true;
        startTime = Time.time;
    }
}
