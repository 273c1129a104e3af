/*
 * A card in a two-card reveal game. On its first Update it subscribes to screen-point input and
 * links to the shared ReverseCardGame. When a tap hits its collider and the game allows it, the
 * card plays its flip animation and sound. The first card flipped becomes the game's oneCard. A
 * second, unrevealed card becomes twoCard and, after its flip and a short pause, calls the game's
 * RevealProcess.
 */
using UnityEngine;
using System.Collections;

public class ReverseCard : MonoBehaviour, IObserver<Vector2> {

    public Camera worldCamera;

    public int row;
    public int column;
    public string cardName;

    public AudioClip clipFlipDown;
    public AudioClip clipFlipUp;

    private ReverseCardGame rcg;

    private AudioSource soundSource;

    [HideInInspector]
    public bool revealed = false;

    private bool initialized = false;

    private bool testB;
    
    private void Initialize()
    {
        Globals.RegisterInput(this);
        if (worldCamera == null) worldCamera = Camera.main;
        rcg = ReverseCardGame.Instance;
        // Null if no object is tagged soundsSource, in which case PlayIfNotNull stays silent.
        soundSource = GetSoundSource();
        initialized = true;
    }

    // Use this for initialization
	void Start () {
	    
	}

    private AudioSource GetSoundSource()
    {
        GameObject soundSourceObj = GameObject.FindGameObjectWithTag("soundsSource");
        if (soundSourceObj != null)
        {
            return soundSourceObj.GetComponent<AudioSource>();
        }
        return null;
    }

    public void PlayIfNotNull(AudioClip sclip)
    {
        PlayIfNotNull(soundSource, sclip);
    }

    private void PlayIfNotNull(AudioSource source, AudioClip sclip)
    {
        if (source != null && sclip != null)
        {            
            source.PlayOneShot(sclip);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Setup runs here rather than in Start, so it happens on the first frame, and initialized
        // stops it from repeating.
        if (!initialized) Initialize();
	}

    public void OnNext(Vector2 info)
    {
        // A tap counts only if the object named at that screen point is this card's collider
        // child, and only while no second card is being revealed.
        if (rcg.gameStarted && !rcg.twoRevealed && GetComponentInChildren<BoxCollider>().gameObject.name == Globals.GetObjectNameFromScreenPoint(worldCamera, info))
            if (!rcg.oneRevealed)
            {
                StartCoroutine(RevealOne());
            }
            else if (!revealed)
            {
                StartCoroutine(RevealTwo());
            }      
    }
    
    IEnumerator RevealTwo()
    {
        // Set before waiting, so further taps are ignored during the flip.
        rcg.twoRevealed = true;
        rcg.twoCard = this;
        revealed = true;
        // Waits for whichever is longer, the animation or the sound.
        float maxDuration = Mathf.Max(gameObject.animation.GetClip("ReverseRotation").length, clipFlipDown.length);
        PlayIfNotNull(soundSource, clipFlipDown);
        gameObject.animation.Play("ReverseRotation");
        yield return new WaitForSeconds(maxDuration);
        rcg.twoRevealed = true;
        yield return new WaitForSeconds(0.2f);
        rcg.RevealProcess();
    }

    IEnumerator RevealOne()
    {
        rcg.oneCard = this;
        rcg.oneRevealed = true;
        revealed = true;
        float maxDuration = Mathf.Max(gameObject.animation.GetClip("ReverseRotation").length, clipFlipDown.length);
        PlayIfNotNull(soundSource, clipFlipDown);
        gameObject.animation.Play("ReverseRotation");
        yield return new WaitForSeconds(maxDuration);        
    } 

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}
