/*
 * Handles taps in a scene with stairs and three doors, mapping each screen point to a collider by
 * object name. Setup runs lazily on the first Update. Taps on the stairs and on the first and
 * second doors pop a dialog panel in and out through a flag-guarded coroutine, and the second door
 * also plays a sound. A tap on the third door while Quest.Get() is 0 sets stage 10, whose handler
 * shows an end panel that loads the next level.
 */
using UnityEngine;
using System.Collections;


public class scn18_controller : scn_controller, IObserver<Vector2>
{
	public Collider stairsCollider;
	public Collider door1Collider;
	public Collider door2Collider;
	public Collider door3Collider;
	public UIPanel abyDlg;
	public UIPanel end_scene;
	public Camera cam;
	public string nextLevel;
	public AudioSource soundSource;
	public AudioClip door2Clip;
	
	
	public float abyPanelTime = 1.0f;
	
	private bool initialized = false;
	private bool abyInProcess = false;
	
	/// <summary>
	/// Resets the quest to stage 0 before subscribing, so the stage handler reacts only to changes
	/// made from here on.
	/// </summary>
	private void Initialize()
	{
		H2Inventory.Instance.ShowInventIfNot(0.01f);
		Globals.RegisterInput(this);
		
		Quest.Destroy();
		Quest.GetQuest().SetStage(0);
		
		Quest.GetQuest().StageChanged += new QuestStageChanged(HandleStageChanged);
		
		if(cam == null)
			cam = Camera.main;
	
		initialized = true;
	}
	
	void Update()
	{
		if(!initialized)
			Initialize();
	}
	
	void HandleStageChanged(object sender, QuestStageChangedEventArgs e)
	{
		if(e.NewStage == 10)
		{
			Quest.Set(20);
			UIPanel ui = (UIPanel)Instantiate(end_scene);
			ui.SetTempTransitionDelegate( (pb, eztr) => {
				Application.LoadLevel(nextLevel);
			});
			
			ui.StartTransition("Bring In Forward");
		}		
	}
	
	IEnumerator ShowHideAby()
	{
		// A call made while the panel is still cycling returns at once. The flag clears after
		// abyPanelTime plus one second, which is 2 seconds with the default.
		if(abyInProcess)
			yield break;
		
		abyInProcess = true;
		abyDlg.StartTransition("Bring In Forward");
		yield return new WaitForSeconds(abyPanelTime);
		abyDlg.StartTransition("Bring In Back");
		
		yield return new WaitForSeconds(1.0f);
		abyInProcess = false;
	}
	
	public void OnNext (Vector2 info)
	{
		if(Globals.GetGameMode() == SearchHelper.SearchMode.None)
		{
			if( (Globals.GetObjectNameFromScreenPoint(cam, info) == stairsCollider.gameObject.name) && 
				(Globals.GetGameMode() != SearchHelper.SearchMode.Menu) &&
			    (!abyInProcess)
			  )
			{
				StartCoroutine(ShowHideAby());
			}
			
			if( (Globals.GetObjectNameFromScreenPoint(cam, info) == door1Collider.gameObject.name) && 
				(Globals.GetGameMode() != SearchHelper.SearchMode.Menu) &&
				(!abyInProcess)
			  )
			{
				StartCoroutine(ShowHideAby());
			}

			if((Globals.GetObjectNameFromScreenPoint(cam, info) == door3Collider.gameObject.name) && (Quest.Get() == 0))
			{
				Quest.GetQuest().SetStage(10);
			}

			// This branch skips the flag check, so the sound plays on every tap even when the
			// coroutine returns early.
			if( (Globals.GetObjectNameFromScreenPoint(cam, info) == door2Collider.gameObject.name) &&
			    (Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
			  )
			{
				if( (soundSource != null) && (door2Clip != null))
				{
					soundSource.PlayOneShot(door2Clip);
				}
				StartCoroutine(ShowHideAby());
			}
		}
	}
	
	#region IObserver implementation

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}

	#endregion
}
