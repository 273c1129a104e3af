/*
 * Shows the hint count as text and spends a hint when this object is clicked in Search mode,
 * highlighting the current search text with particles and a sound. It receives screen clicks as an
 * input observer registered with Globals. When the hint bar is enabled, Update waits until the bar
 * is initialized and then links it once to the global hint count. From then on a full bar adds a
 * hint, and count changes refill or reset the bar and refresh the text.
 */
using UnityEngine;

public class H2HintCountText : MonoBehaviour, IObserver<Vector2> {

    public Camera guiCamera;
    public Camera worldCamera;
    public bool hintBarEnabled;
    /// <summary>
    /// Chooses which search-text component OnNext looks for.
    /// </summary>
    public HintObjectType hintObjects;
    public ParticleEmitter hintParticles;

    H2HintBar hintBar;
    /// <summary>
    /// Cleared after the one-time setup in Update, so the handlers are assigned only once.
    /// </summary>
    bool needInitHintBar = true;

    public enum HintObjectType {
        TextObject,
        TextObjectWithCounter
    }

    public void Start() {
        Globals.RegisterInput(this);

        if (!guiCamera) {
            guiCamera = Camera.main;
        }
        if (!worldCamera) {
            worldCamera = Camera.main;
        }

        hintBar = GetComponentInChildren<H2HintBar>();
    }

    public void Update() {
        if (needInitHintBar) {
            // With the bar disabled, setup ends at once and no count-change handler is attached
            // here.
            if (!hintBarEnabled || hintBar.initialized) {
                if (hintBarEnabled) {
                    if (Globals.GetHintCount() > 0) {
                        hintBar.SetDestColor();
                    }
                    hintBar.HintBarCompleted = (sender, e) => {
                        if (hintBar.initialized) {
                            Globals.IncrementHintCount(1);
                        }
                    };
                    if (Globals.Instance) {
                        Globals.Instance.H2HintCountChnaged = (sender, e) => {
                            if (hintBar.initialized) {
                                // A count of zero starts filling the bar; any other count resets
                                // it and sets its destination color.
                                if (e.hintCount == 0) {
                                    hintBar.StartFill();
                                }
                                else {
                                    hintBar.Reset();
                                    hintBar.SetDestColor();
                                }
                            }
                            SetHintCount(Globals.GetHintCount());
                        };
                    }
                    Globals.IncrementHintCount(0);
                }

                needInitHintBar = false;
            }
        }
    }

	public void OnNext(Vector2 info) {
        if (Globals.Instance && Globals.Instance.GetH2GameMode() == GameMode.Search) {
            if (Globals.GetHintCount() > 0) {
                // The hit test uses guiCamera and this object's name. One hint is spent before the
                // target is looked up, even if no target is found.
                if (Globals.GetObjectNameFromScreenPoint(guiCamera, info) == gameObject.name) {
                    Globals.DecrementHintCount(1);
                    switch (hintObjects) {
                        case HintObjectType.TextObject:
                            H2SearchTextObject textObj = FindObjectOfType(typeof(H2SearchTextObject)) as H2SearchTextObject;
                            if (textObj) {
                                PlayHintParticles(textObj.gameObject);
                            }
                            break;
                        case HintObjectType.TextObjectWithCounter:
                            H2SearchTextWithCounterObject txtObj = FindObjectOfType(typeof(H2SearchTextWithCounterObject)) as H2SearchTextWithCounterObject;
                            if (txtObj) {
                                print(txtObj.name + "hinted");
                                PlayHintParticles(txtObj.gameObject);
                            }
                            break;
                    }
                }
            }
        }
    }

    public void OnCompleted() {

    }
    
    public void OnError() {

    }

    void PlayHintParticles(GameObject obj) {
        if (hintParticles != null) {
            // Particles spawn at the target's x and y, with z fixed at -30.
            Vector3 pos = new Vector3(obj.transform.position.x, obj.transform.position.y, -30f);
            ParticleEmitter particles = Instantiate(hintParticles, pos, Quaternion.identity) as ParticleEmitter;
            particles.Emit();
        }
        if (SoundController.Instance) {
            SoundController.Instance.PlaySound(SoundController.Instance.items);
        }
    }

    public void SetHintCount(int val) {
        SpriteText txt = gameObject.GetComponent<SpriteText>();
        if (txt != null) {
            txt.Text = val.ToString();
        }
    }
}
