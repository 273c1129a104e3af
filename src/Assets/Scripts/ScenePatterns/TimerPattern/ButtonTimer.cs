/*
 * Counts down gameDuration seconds while stretching spriteForward along x, then enables the
 * attached UIButton and makes it load nextLevel. The button is disabled on the first Update. The
 * countdown starts then if startAutomatically is set; otherwise it starts when StartTimer is
 * called.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIButton))]
public class ButtonTimer : MonoBehaviour {

    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    public bool startAutomatically;

    public float gameDuration = 200f;

    private float currentTimeInterval;
    private float startTime;
    private int currentTime;

    public SpriteBase spriteForward;

    private bool initialized = false;

    public void StartTimer()
    {
        startTime = Time.time;
        StartCoroutine(TimerWork());
    }
    
    private void Initialize()
    {
        GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        if (startAutomatically)
        {
            StartTimer();
        }
        initialized = true;
    }

    void Update()
    {
        if (!initialized) Initialize();
    }

    /// <summary>
    /// Polls every half second. Example with gameDuration 200: after 50 s the sprite's x scale is
    /// 0.25. After 199.6 s the remaining time truncates to 0, so the button is enabled and the loop
    /// ends. Remaining time reads 0 for elapsed times between 199 and 201 seconds, a window the
    /// half-second poll lands in.
    /// </summary>
    private IEnumerator TimerWork()
    {
        while (true)
        {
            currentTimeInterval = Time.time - startTime;
            currentTime = (int)(gameDuration - currentTimeInterval);
            {
                float scaleVal = currentTimeInterval / gameDuration;
                spriteForward.gameObject.transform.localScale = 
                    new Vector3(scaleVal, spriteForward.gameObject.transform.localScale.y,
                                spriteForward.gameObject.transform.localScale.z);                    
            }
            if (currentTime == 0)
            {
                GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                GetComponent<UIButton>().SetValueChangedDelegate(LoadLevel);
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void LoadLevel(IUIObject obj)
    {
        scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
    }
}
