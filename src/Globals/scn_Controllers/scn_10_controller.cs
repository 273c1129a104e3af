/*
 * Holds search state and the hidden-object scene built on it. SearchHelper keeps a search mode
 * mirrored into Globals, a collected-item counter that raises events, raycast helpers for picking
 * sprites under a touch, and a forwarder of taps to hint counters. ItemsCollectedEventArgs carries
 * the running count. scn_10_controller sets up on its first Update: it applies sound and music
 * volumes, resets the quest to stage 0 and reacts to stage changes, and counts the scene's
 * InGameItemSprite objects. Each touch runs the nearest sprite under it, or, if no sprite is hit,
 * moves the quest to stage 2 when the next-level collider was tapped. Stage 1 plays the picture
 * animation, and stage 2 spawns the end panel that loads the next level.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchHelper
{
	public enum SearchMode
	{
		Search,//=0
		None,//=1
		Menu,//=2
		Roller,//=3
		Drag,//=4
		Blum,//=5
        NoteVisible,//=6
        NotSet
	}
	
	/// <summary>
	/// Defaults to None until Mode is set. Assign through the property, because writing sMode
	/// directly would leave Globals.SearchMode out of sync.
	/// </summary>
	private SearchMode sMode = SearchMode.None;
	public SearchMode Mode
	{
		get{return sMode;}
		set
		{
			sMode = value;
			Globals.SearchMode = value;
		}
	}
	public int needCollectItems;
	private int collectedNumberItems;
	
	public event ItemsColletedDelegate ItemCollected;
	public event ItemsColletedDelegate AllItemsCollected;
	
	public SearchHelper (int need) : this(need, 0)
	{
	}
	
	/// <summary>
	/// current lets counting start partway. With need -1 and current -100, equality is reached only
	/// after 99 increments.
	/// </summary>
	public SearchHelper (int need, int current)
	{
		needCollectItems = need;
		collectedNumberItems = current;
	}
	
	public InGameItemSprite GetInGameItemSpriteWithMinZ (List<InGameItemSprite> sprites)
	{
		if (sprites == null)
			return null;
		if (sprites.Count == 0) 
			return null;
			
		// Seeding with the first sprite means that on equal z the earliest sprite in list order is
		// kept. The smallest z wins.
		InGameItemSprite item = sprites [0];
		
		foreach (InGameItemSprite sp in sprites) {
			if (sp.gameObject.transform.position.z < item.gameObject.transform.position.z)
				item = sp;
		}
		return item;
	}
	
	public List<InGameItemSprite> GetInGameItemSpritesInPosition (Vector2 pos)
	{
		// From the camera position to touch position
		Ray ray = Camera.main.ScreenPointToRay (pos);
		RaycastHit[] hits;
		List<InGameItemSprite> results = new List<InGameItemSprite> ();
		
		// Fire ray across the scene view and store results of collisions in "hits" variable
		hits = Physics.RaycastAll (ray);
		foreach (var hit in hits) {
			InGameItemSprite sprite = hit.collider.gameObject.GetComponent<InGameItemSprite> ();
			if (sprite != null) {
				results.Add (sprite);
			} else {
				// A collider on a direct child counts for its parent's sprite; only one level up
				// is checked. A sprite can be listed more than once if several of its colliders
				// are hit.
				if (hit.collider.gameObject.transform.parent != null) {
					GameObject g = hit.collider.transform.parent.gameObject;
					InGameItemSprite parentSprite = g.GetComponent<InGameItemSprite> ();
					if (parentSprite != null) {
						results.Add (parentSprite);
					}
				}
			}
		}
		return results;
	}
	public void IncrementCollectedItems ()
	{
		collectedNumberItems++;
		
		if (ItemCollected != null) {
			ItemCollected (this, new ItemsCollectedEventArgs (collectedNumberItems));
		}
		
		// The test is equality, so AllItemsCollected fires once, on the call that reaches need
		// exactly. With need 3 and current 0, it fires on the third call and never again. If the
		// count starts past need, it never fires.
		if (collectedNumberItems == needCollectItems) {
			if (AllItemsCollected != null) {
				AllItemsCollected (this, new ItemsCollectedEventArgs (collectedNumberItems));
			}
		}
	}
	
	public void SendTouchToHintItems (Vector2 pos)
	{
		// Every HintCountText receives the raw position and decides for itself whether it was
		// tapped.
		HintCountText[] items = (HintCountText[])Object.FindObjectsOfType (typeof(HintCountText));
		
		for (int i = 0; i < items.Length; i++) {
			items [i].ActionOnTap (pos);
		}
	}
}

public class ItemsCollectedEventArgs: System.EventArgs
{
	int itemsCollected;
	public int ItemsCollected { get { return itemsCollected; } }
	
	public ItemsCollectedEventArgs ()
	{
		itemsCollected = 0;
	}
	public ItemsCollectedEventArgs (int count)
	{
		itemsCollected = count;
	}
}

[AddComponentMenu("HG/Scene Controllers/Scene 10")]
public class scn_10_controller : scn_controller, IObserver<Vector2>
{
	public int needsItems;
	private int currentNumberItems;
	
	public GameObject movablePicture;
	public Collider nextLevelCollider;	
	
	public UIPanel endSceneAnimationPanel;
	public string nextLevelName;

	public AudioClip pictureClip;

	private bool initialized;	
	#region Initialization
	private void Initialize ()
	{
		Globals.RegisterInput (this);
		H2Inventory.Instance.HideInventIf ();
		GameObject soundSource = GameObject.FindGameObjectWithTag ("soundsSource");
		// The volumes are read from Globals each time the scene sets up. Objects with both tags
		// must exist, or the GetComponent calls fail.
		soundSource.gameObject.GetComponent<AudioSource> ().volume = Globals.GetSound ();
		GameObject musicSource = GameObject.FindGameObjectWithTag ("musicSource");
		musicSource.gameObject.GetComponent<AudioSource> ().volume = Globals.GetMusic ();
		
		// destroy standart quest
		Quest.Destroy ();
		// The stage is reset to 0 after Destroy so that the handler below sees the later
		// transitions.
		Quest.GetQuest ().SetStage (0);
		Quest.GetQuest ().StageChanged += (object sender, QuestStageChangedEventArgs e) => {
			// Only the exact steps 0→1 and 1→2 react. Setting stage 2 straight from stage 0, for
			// example by tapping the next-level collider early, is a 0→2 change and does nothing
			// here.
			if (e.NewStage == 1 && e.OldStage == 0) {
				if (movablePicture != null) {
					movablePicture.animation.Play ();
					if (soundSource != null && pictureClip != null) {
						Globals.SoundSource.PlayOneShot (pictureClip);	
					}
				}
			}
			
			if (e.NewStage == 2 && e.OldStage == 1) {
				Quest.Destroy ();
				// end level scene animation
				if (endSceneAnimationPanel != null) {
					UIPanel p = (UIPanel)Instantiate (endSceneAnimationPanel, new Vector3 (0, 0, -40), Quaternion.identity);
					p.SetTempTransitionDelegate ((ppp, transition) => {
						Quest.Destroy ();
						Application.LoadLevel (nextLevelName);
					});
					p.StartTransition ("Bring In Forward");
				}
			}
		};
		
		// find foundable objects on scene
		InGameItemSprite[] array = (InGameItemSprite[])FindObjectsOfType (typeof(InGameItemSprite));
		// Overwrites any needsItems value set in the inspector with the number of item sprites
		// actually present.
		needsItems = array.Length; 
		
		Globals.SetGameMode (global::SearchHelper.SearchMode.Search);
		
		initialized = true;
	}
	#endregion
	
	#region MonoBehaviour functions
	private void Awake ()
	{
	}
	// use this for initialization
	private void Start ()
	{
	}
	#endregion
	#region Input
	public void OnTouch1 (Vector2 pos)
	{
		// The nearest item under the touch takes the tap. The next-level name check runs only when
		// no item sprite was hit.
		InGameItemSprite toFound = GetObjectWithMinZ (GetIngameSpritesInPosition (pos));
		if (toFound != null) {
			toFound.Action ();
		} else {
			string objectName = Globals.GetObjectNameFromScreenPoint (Camera.main, pos);
			if (objectName == nextLevelCollider.gameObject.name) {
				Quest.GetQuest ().SetStage (2);
			}
		}
		
		// The inherited OnTouch runs for every touch, whether or not anything was hit.
		OnTouch (pos);
	}
	#endregion
	public void IncrementFoundedItems ()
	{
		currentNumberItems++;
		// When the found count reaches the scene total exactly, the exit collider is enabled and
		// the quest moves to stage 1, which starts the picture animation in the stage handler.
		if (currentNumberItems == needsItems) {
			// open next level access
			nextLevelCollider.gameObject.SetActiveRecursively (true);
			Quest.GetQuest ().SetStage (1);
		}
	}
	
	// for several items in one position
	List<InGameItemSprite> GetIngameSpritesInPosition (Vector2 pos)
	{
		// From the camera position to touch position
		Ray ray = Camera.main.ScreenPointToRay (pos);
		RaycastHit[] hits;
		List<InGameItemSprite> results = new List<InGameItemSprite> ();
		
		// Fire ray across the scene view and store results of collisions in "hits" variable
		hits = Physics.RaycastAll (ray);
		foreach (var hit in hits) {
			InGameItemSprite sprite = hit.collider.gameObject.GetComponent<InGameItemSprite> ();
			if (sprite != null) {
				results.Add (sprite);
			} else {
				if (hit.collider.gameObject.transform.parent != null) {
					GameObject g = hit.collider.transform.parent.gameObject;
					InGameItemSprite parentSprite = g.GetComponent<InGameItemSprite> ();
					if (parentSprite != null) {
						results.Add (parentSprite);
					}
				}
			}
		}
		return results;
	}
	
	InGameItemSprite GetObjectWithMinZ (List<InGameItemSprite> sprites)
	{
		if (sprites.Count == 0) {return null;}
		if (sprites.Count == 1) {return sprites [0];}

		InGameItemSprite result = sprites [0];
		foreach (InGameItemSprite sp in sprites) {
			if (sp.gameObject.transform.position.z < result.gameObject.transform.position.z)
				result = sp;
		}
		return result;
	}
	// Update is called once per frame
	private void Update ()
	{
		if (!initialized)
			Initialize ();
	}
	#region IObserver Implementation 
	public void OnNext (Vector2 info)
	{
		OnTouch1 (info);
	}

	public void OnCompleted ()
	{
	}
	
	public void OnError ()
	{
	}
	#endregion
}
