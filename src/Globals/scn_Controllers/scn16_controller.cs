/*
 * Runs a tap-to-count scene. On its first Update it hides the inventory, resets the quest,
 * switches to search mode, subscribes to each Counter's zero event and registers itself for touch
 * input. Each touch arrives through OnNext and goes to OnTouches, which taps every CounterItem
 * whose object name matches the object under the touch. When a counter reports zero and every
 * counter reads zero, an end-scene panel is spawned, and its transition loads the next level.
 */
using UnityEngine;

public class scn16_controller : scn_controller, IObserver<Vector2> {

  public Counter[] counters;
  
  public UIPanel endSceneAnimationPanel;
  
  public string nextLevelName;
  
  private bool initialized;
  
  public void OnTouches (Vector2 pos) {
    // The item list is rebuilt with FindObjectsOfType on every touch, so items created or
    // destroyed mid-scene are included. Matching is by name, so items that share a name all
    // receive the tap.
    var items = GetCounterItemsInScene();
    string n = Globals.GetObjectNameFromScreenPoint (Camera.main, pos);
    for (int i = 0; i < items.Count; i++) {
      if (items[i].gameObject.name == n) {
        items[i].ActionOnTap ();
      }
    }
  }
  
  System.Collections.Generic.List<CounterItem> GetCounterItemsInScene () {
    var list = new System.Collections.Generic.List<CounterItem>();
    CounterItem[] items = (CounterItem[])FindObjectsOfType (typeof(CounterItem));
    for (int i = 0; i < items.Length; i++) {
      list.Add (items[i]);
    }
    return list;
  }
  
	// Update is called once per frame
	void Update ()
	{
		// Setup waits for the first frame instead of Start, and the flag keeps it to a single run.
		if (!initialized)
			Initialize ();
	}
	
	void Initialize () {
		H2Inventory.Instance.HideInventIf ();
		Quest.Destroy ();
		SearchHelper = new SearchHelper(-1, -100);
		SearchHelper.Mode = global::SearchHelper.SearchMode.Search;
		for (int i = 0; i < counters.Length; i++) {
			counters[i].CounterIsZero += HandleCounterIsZero;
		}
		(FindObjectOfType(typeof(CameraPositioner)) as CameraPositioner).SetToStart ();
		Globals.RegisterInput (this);
		initialized = true;
	}
	
	void HandleCounterIsZero (object sender, System.EventArgs e)
	{
		// Every counter is checked again, because one counter reaching zero says nothing about the
		// others. With no panel assigned, nothing happens.
		if (AllCountersIsZero (counters) && endSceneAnimationPanel != null) {
			UIPanel p = (UIPanel)Instantiate (endSceneAnimationPanel, new Vector3 (0, 0, -40), Quaternion.identity);
			// The delegate runs only when the panel's transition invokes it, so the level loads
			// after the animation, not at once.
			p.SetTempTransitionDelegate ((ppp, transition) => {
				Quest.Destroy ();
				Application.LoadLevel (nextLevelName);
			});
			p.StartTransition ("Bring In Forward");
		}
	}
	
	bool AllCountersIsZero (Counter[] cs) {
		for (int i = 0; i < cs.Length; i++) {
			// Any nonzero value, negative ones included, means the scene is unfinished. An empty
			// array counts as all zero.
			if (cs[i].GetCounter () != 0) 
				return false;
		}
		return true;
	}
    
	// use this for initialization
	void Start () {
	
	}
    #region IObserver Implementation 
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
    #endregion
}
