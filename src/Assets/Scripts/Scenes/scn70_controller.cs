/*
 * Controls a counting scene. Each tap from the input stream goes to every CounterItem whose
 * GameObject name matches the object under the tap. Each Counter raises CounterIsZero. The
 * controller then checks all counters, and once every one reads zero it plays the end panel and
 * loads nextLevelName. Setup runs on the first Update: it resets the quest, switches to Search
 * mode, subscribes to the counters and resets the camera.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("HG/Scene Controllers/Scene 70")]
public class scn70_controller : scn_controller, IObserver<Vector2>
{
    public Counter[] counters;

    public UIPanel endSceneAnimationPanel;
    public string nextLevelName;

    bool initialized = false;

    /// <summary>
    /// Items are looked up again on every tap, so items added or removed at runtime are covered.
    /// Matching is by name, so every item sharing the tapped name acts.
    /// </summary>
    public void OnTouches(Vector2 pos)
    {
        List<CounterItem> items = GetCounterItemsInScene();

        string name = Globals.GetObjectNameFromScreenPoint(Camera.main, pos);
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].gameObject.name == name)
                items[i].ActionOnTap();
        }
    }

    private List<CounterItem> GetCounterItemsInScene()
    {
        List<CounterItem> items = new List<CounterItem>();
        CounterItem[] sceneItems = (CounterItem[])FindObjectsOfType(typeof(CounterItem));
        for (int i = 0; i < sceneItems.Length; i++)
            items.Add(sceneItems[i]);
        return items;
    }

    void Update()
    {
        if (!initialized)
            Initialize();
    }

    void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Quest.Destroy();
        // Assigns the inherited SearchHelper before its mode is set to Search.
        this.SearchHelper = new SearchHelper(-1, -100);
        SearchHelper.Mode = SearchHelper.SearchMode.Search;

        for (int i = 0; i < counters.Length; i++)
        {
            counters[i].CounterIsZero += new EventHandler(HandleCounterIsZero);
        }

        ((CameraPositioner)FindObjectOfType(typeof(CameraPositioner))).SetToStart();

        Globals.RegisterInput(this);

        initialized = true;
    }

    /// <summary>
    /// Fires once per counter that reaches zero, but acts only when all counters are at zero. If
    /// endSceneAnimationPanel is unset, nothing happens. The panel is placed at z -40, and the
    /// callback clears the quest before loading.
    /// </summary>
    void HandleCounterIsZero(object sender, EventArgs e)
    {
        if (AllCountersIsZero(counters))
        {
            if (endSceneAnimationPanel != null)
            {
                UIPanel endPanel = (UIPanel)Instantiate(endSceneAnimationPanel, new Vector3(0f, 0f, -40f), Quaternion.identity);
                endPanel.SetTempTransitionDelegate(
                    delegate(UIPanelBase ppp, EZTransition transition)
                    {
                        Quest.Destroy();
                        Application.LoadLevel(nextLevelName);
                    }
                );
                endPanel.StartTransition("Bring In Forward");
            }
        }
    }

    /// <summary>
    /// An empty array counts as all zero.
    /// </summary>
    bool AllCountersIsZero(Counter[] cs)
    {
        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i].GetCounter() != 0)
                return false;
        }
        return true;
    }

    void Start()
    {

    }

    public void OnNext (Vector2 info)
    {
        OnTouches (info);
    }

    public void OnCompleted ()
    {
    }

    public void OnError ()
    {
    }
}
