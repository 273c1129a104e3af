using UnityEngine;

/// <summary>
/// This class manages bar that tells player that he will get free hint when the bar is full
/// </summary>
[RequireComponent(typeof(SpriteBase))]
public class HintBar : MonoBehaviour
{
    /// <summary>
    /// Takes or fongs HintBarDelegate Object  
    /// </summary>
    public delegate void HintBarDelegate(object sender, System.EventArgs e);


    /// <summary>
    /// Object to fire that player has get free hint count
    /// </summary>
    public event HintBarDelegate HintBarCompleted;

    /// <summary>
    /// Whole time to do all action i.e set alpha from source to dest, set bar size 
    /// from source to dest size
    /// </summary>
    public float timeToFill = 10.0f;

    /// <summary>
    /// Counter to count time to call events and Tween actions
    /// Uses this var to determine last tween value 
    /// </summary>
    private float hintTimer = 0.0f;

    /// <summary>
    /// If starts fill, bool value change to true and update code should begin to process
    /// </summary>
    private bool hintFillStarted = false;

    /// <summary>
    /// Just for shorthand
    /// </summary>
    private SpriteBase sprite;

    /// <summary>
    /// To store source color
    /// </summary>
    private Color sourceColor;

    /// <summary>
    /// Becomes true after the first initialization
    /// </summary>
    public bool initialized;

    /// <summary>
    /// To store destangetion alpha when bar full
    /// </summary>
    [HideInInspector]
    public float destAlpha = 1.0f;

    /// <summary>
    /// To store aplpha color when bar is empty
    /// </summary>
    public float tempStopAlpha = 0.7f; 

    /// <summary>
    /// Alpha applied when the fill completes, through SetDestColor.
    /// </summary>
    public float endAlpha = 1.0f;

    /// <summary>
    /// Store scale of bar in the beginning
    /// </summary>
    public float hintBar_hSourceXScale = 0.1f;

    /// <summary>
    /// Store scale of bar when bar is full
    /// </summary>
    public float hintBar_hDestXScale = 1.0f;

    /// <summary>
    /// Store the target where fill is going to go. If this property is not assigned, bar indicator
    /// will not change
    /// </summary>
    [HideInInspector]
    public SpriteBase hintBar_h = null;

    /// <summary>
    /// Use this method to start fill bar
    /// </summary>
    public void StartFill()
    {
        hintFillStarted = true;
    }

    public void PauseFill()
    {
        hintFillStarted = false;
    }

    /// <summary>
    /// Init all nessesary objects
    /// </summary>
    private void Initialize()
    {
        sprite = gameObject.GetComponent<SpriteBase>();

        if (sprite == null)
        {
            print("sprite is null");
        }

        // destAlpha is overwritten here, so the tween rises toward tempStopAlpha while filling and
        // only jumps to endAlpha on completion.
        sourceColor = sprite.color;
        destAlpha = tempStopAlpha;
        GameObject h = GameObject.Find("hintbar_h");
        hintBar_h = h != null ? h.GetComponent<SpriteBase>() : null;
        initialized = true;
    }

    /// <summary>
    /// Call this method to make hintbar instance to default state
    /// </summary>
    public void Reset()
    {
        hintFillStarted = false;
        hintTimer = 0;

        if (sprite != null)
        {
            sprite.SetColor(sourceColor);
        }
    }

    /// <summary>
    /// Calls every frame
    /// </summary>
    private void Update()
    {
        if (!initialized)
        {
            Initialize();
        }

        if (hintFillStarted)
        {
            hintTimer += Time.deltaTime;

            if (sprite != null)
            {
                sprite.SetColor(IncrementColor(sprite));
            }

            if (hintBar_h != null)
            {
                hintBar_h.gameObject.transform.localScale = IncrementScale(hintBar_h);
            }

            // On completion the timer resets and filling stops, so StartFill must be called again
            // for the next cycle. HintBarCompleted is raised with null event args.
            if (hintTimer >= timeToFill)
            {
                hintTimer = 0.0f;
                hintFillStarted = false;
                SetDestColor();

                if (HintBarCompleted != null)
                {
                    HintBarCompleted(this, null);
                }
            }
        }
    }

    /// <summary>
    /// This method sets starting values(if you need)
    /// </summary>
    public void SetSourceColor()
    {
        if (sprite != null)
        {
            sprite.SetColor(sourceColor);
        }

        if (hintBar_h != null)
        {
            Vector3 source = hintBar_h.gameObject.transform.localScale;
            hintBar_h.gameObject.transform.localScale = new Vector3(hintBar_hSourceXScale, source.y, source.z);
        }
    }

    /// <summary>
    /// This method sets values of dest things that you're interested in it
    /// </summary>
    public void SetDestColor()
    {
        Color temp = new Color(sourceColor.r, sourceColor.g, sourceColor.b, endAlpha);

        if (sprite != null)
        {
            sprite.SetColor(temp);
        }

        if (hintBar_h != null)
        {
            Vector3 dest = hintBar_h.gameObject.transform.localScale;
            hintBar_h.gameObject.transform.localScale = new Vector3(hintBar_hDestXScale, dest.y, dest.z);
        }
    }

    /// <summary>
    /// This method is for three paramatr(r, g, b). Alpha you have to set(to know, when 
    /// alpha is very close to endAlpha)
    /// </summary>
    private Color IncrementColor(SpriteBase s)
    {
        Color temp = s.color;
        // Equals destAlpha * hintTimer / timeToFill. For example, 0.7 * 5 / 10 gives 0.35. Alpha
        // is written only while it does not exceed tempStopAlpha.
        float tempAlpha = destAlpha - destAlpha / timeToFill * (timeToFill - hintTimer); // formula for tween

        if (tempAlpha <= tempStopAlpha) // just for precision
        {
            temp.a = tempAlpha;
        }
        
        return temp;
    }

    /// <summary>
    /// If hintBar_h is present in the scene, then call this method to change bar size 
    /// based on hintTimer value
    /// </summary>
    private Vector3 IncrementScale(SpriteBase s)
    {
        Vector3 temp = s.gameObject.transform.localScale;
        // Linear in time. With source 0.1, dest 1.0, timeToFill 10 and hintTimer 5, the X scale is
        // 0.55. Y and Z are kept.
        float xScale = hintBar_hSourceXScale + (hintBar_hDestXScale - hintBar_hSourceXScale) / timeToFill * hintTimer;
        
        return new Vector3(xScale, temp.y, temp.z);
    }
}
