using UnityEngine;
using System;

[AddComponentMenu("HG/Hint count text")]
[RequireComponent(typeof(SpriteText))]
public class HintCountText : MonoBehaviour, IObserver<Vector2>
{
    /// <summary>
    /// Scene camera
    /// </summary>
    public Camera cam;

    /// <summary>
    /// If we need to detect hit over objects in the scene
    /// </summary>
    public Camera worldCamera;

    public ParticleEmitter hintParticleEmitter;

    public AudioSource soundSource;
    public AudioClip hintSoundClip;

    /// <summary>
    /// Define here type of the game
    /// </summary>
    public enum SceneGameType
    {
        FindItemsByName,
        FindItemsByCount,
        FindItemsBySilhouette,
        FindItemsByCountMouseTouch
    }

    public SceneGameType GameType = SceneGameType.FindItemsByName;

    /// <summary>
    /// Make an object to be enable/disable 
    /// </summary>
    public bool enableOnStart = false;

    /// <summary>
    /// Text to show the hint count
    /// </summary>
    private SpriteText thisText;

    /// <summary>
    /// Hint bar class controls the timer, bar size and attached to spritebase sprite
    /// </summary>
    [HideInInspector]
    public HintBar hintBar;

    /// <summary>
    /// In start function we marks bool variable to true value. It means for update that 
    /// we have already start function calling. But, HintCountText can be enabled by the 
    /// hintbar class. 
    /// </summary>
    private bool startCalled = false;

    void Start()
    {

    }

    /// <summary>
    /// This runs from the first Update, not from Start. startCalled makes it run only once, even
    /// when another component enables this object later.
    /// </summary>
    private void Initialize()
    {
        SetHintCount(Globals.GetHintCount());

        Globals.RegisterInput(this);

        if (cam == null)
        {
            cam = Camera.main;
        }

        if (worldCamera == null)
        {
            worldCamera = Camera.main;
        }

        // Only when enableOnStart is set, and a HintBar exists in the scene, does this component
        // drive the bar and subscribe to its events.
        if (enableOnStart)
        {
            hintBar = FindObjectOfType(typeof(HintBar)) as HintBar;

            // With hints left, the bar shows its destination colour. At zero hints it starts
            // filling, and a full bar adds one hint.
            if (Globals.GetHintCount() != 0 && hintBar != null)
            {
                hintBar.SetDestColor();
            }

            if (hintBar != null)
            {
                hintBar.HintBarCompleted += hintBar_HintBarCompleted;
                Globals.HintCountChanged += Globals_HintCountChanged;
            }

            if (Globals.GetHintCount() == 0 && hintBar != null)
            {
                hintBar.StartFill();
            }
        }

        startCalled = true;
    }


    /// <summary>
    /// This method called every frame
    /// </summary>
    void Update()
    {
        if (!startCalled)
        {
            Initialize();
        }
    }

    void OnDestroy()
    {
        Globals.HintCountChanged -= Globals_HintCountChanged;
    }

    /// <summary>
    /// This event fires when HintCount changes
    /// </summary>
    void Globals_HintCountChanged(object sender, Globals.HintCountEventArgs e)
    {
        // hintBar is never null here because this handler is subscribed only after a HintBar was
        // found.
        if (e.hintCount == 0)
        {
            hintBar.StartFill();
        }
        else
        {
            hintBar.Reset();
            hintBar.SetDestColor();
        }
    }

    /// <summary>
    /// This event fires when hintbar become full
    /// </summary>
    void hintBar_HintBarCompleted(object sender, System.EventArgs e)
    {
        Globals.IncrementHintCount(1);
    }

    /// <summary>
    /// Set hint count to text, attached to this object with value val
    /// </summary>
    /// <param name="val"></param>
    public void SetHintCount(int val)
    {
        // The SpriteText is looked up on every call. RequireComponent normally keeps it present,
        // but the null check still guards the assignment.
        thisText = gameObject.GetComponent<SpriteText>();

        if (thisText != null)
        {
            thisText.Text = val.ToString();
        }
    }

    /// <summary>
    /// Call this method to hint activation
    /// </summary>
    public void ActionOnTap(Vector2 pos)
    {
        // ActionOnTap repeats the hit test that OnNext makes, so it can also be called directly
        // with any screen position.
        if (Globals.GetObjectNameFromScreenPoint(cam, pos) == this.gameObject.name)
        {
            // At zero hints a tap does nothing and no hint is spent.
            if (Globals.GetHintCount() > 0)
            {
                // Здесь мы различаем виды игры. В зависимости от этого мы 
                // вырабатываем подсказку. И добиваемся того кеймера показывали
                // именно то, что нужно
                switch (GameType)
                {
                    case SceneGameType.FindItemsByName:
                        {
                            // A hint is spent only if at least one target exists. The camera is
                            // reset before the particles play, and only the instance that
                            // FindObjectsOfType returns first is highlighted.
                            InGameItemSprite[] temp = (InGameItemSprite[])FindObjectsOfType(typeof(InGameItemSprite));

                            if (temp.Length > 0)
                            {
                                Globals.DecrementHintCount(1);
                                worldCamera.gameObject.GetComponent<CameraPositioner>().SetToStart();
                                temp[0].PlayHintParticles();

                            }

                            break;
                        }

                    case SceneGameType.FindItemsByCount:
                        {
                            CounterItem[] temp = (CounterItem[])FindObjectsOfType(typeof(CounterItem));

                            print("I am in actionontap");

                            if (temp.Length > 0)
                            {
                                Globals.DecrementHintCount(1);
                                worldCamera.gameObject.GetComponent<CameraPositioner>().SetToStart();
                                temp[0].PlayHintParticles();
                            }

                            break;
                        }

                    case SceneGameType.FindItemsBySilhouette:
                        {
                            print("I'm here");

                            ElementForSilhouette[] temp = (ElementForSilhouette[])FindObjectsOfType(typeof(ElementForSilhouette));

                            if (temp.Length > 0)
                            {
                                Globals.DecrementHintCount(1);
                                worldCamera.gameObject.GetComponent<CameraPositioner>().SetToStart();
                                temp[0].PlayHintParticles();
                            }

                            break;
                        }

                    case SceneGameType.FindItemsByCountMouseTouch:
                        {
                            TouchMouseCounterItem[] temp = (TouchMouseCounterItem[])FindObjectsOfType(typeof(TouchMouseCounterItem));

                            if (temp.Length > 0)
                            {
                                Globals.DecrementHintCount(1);
                                worldCamera.gameObject.GetComponent<CameraPositioner>().SetToStart();

                                // This case uses the local helper because the particles are
                                // spawned here rather than by the item.
                                PlayHintParticles(temp[0].gameObject);
                            }

                            break;
                        }
                }
            }
        }
    }

    private void PlayHintParticles(GameObject obj)
    {
        if (hintParticleEmitter != null)
        {
            // The emitter gets a fixed z of -30, whatever the target's depth.
            Vector3 position = new Vector3(obj.transform.position.x, obj.transform.position.y, -30);
            ParticleEmitter temp = (ParticleEmitter)Instantiate(hintParticleEmitter, position, Quaternion.identity);

            temp.GetComponent<ParticleEmitter>().Emit();
        }

        if (soundSource != null && hintSoundClip != null)
        {
            soundSource.PlayOneShot(hintSoundClip);
        }
    }


    /// <summary>
    /// Implemetation of IObserver to take and fong the input from the mouse
    /// </summary>
    /// <param name="info"></param>
    public void OnNext(Vector2 info)
    {
        // Taps are handled only in Search mode.
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Search)
        {
            if (Globals.GetObjectNameFromScreenPoint(cam, info) == this.gameObject.name)
            {
                this.ActionOnTap(info);
            }
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}
