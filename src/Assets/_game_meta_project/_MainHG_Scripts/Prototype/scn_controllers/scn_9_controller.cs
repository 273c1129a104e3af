/*
 * Runs scene 9 as a stage machine on "Quest1", driven by taps while the game mode is Common.
 * Tapping the door (0 to 10) shows a dialog, and tapping the background (20 to 30) hides it. The
 * stage-40 action registered in Initialize plays the pointer animations and sets stage 50. After
 * that, the back or forward pointer leads to the previous or next scene. Taps arrive through an
 * H2MouseReceiver added on the first Update.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CGQuestGame/Scene Controllers/Scene 9")]
public class scn_9_controller : scn_controller 
{
	public UIPanel abyDialogPanel;
	public Collider doorCollider;
	public Collider pointerBack;
	public Collider pointerForward;
	public string previousSceneName;
	public string nextSceneName;
	public Collider _background;
	public AudioSource closeDoorSound;
	public AudioClip doorClip;

	
	private bool initialized = false;
	
	private bool noTransitions = true;
	
	
	void dlg_hided ()
	{
		StartCoroutine(ShowPointers());
	}

	void Initialize()
	{
		
		if (!H2Inventory.Instance.inventoryVisible)
		{
			H2Inventory.Instance.ShowInvent(0.01f, null, true);
		}
		
		// Clicks on this object are routed through OnNext into OnTouches.
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		H2Quest.FindQuest(
			"Quest1").AddQuestStageActionPair(
						40, delegate (){
							dlg_hided();
						});
		initialized = true;
	}
	
	
	
	void Update()
	{
		if (!initialized)
		{
			Initialize();	
		}
	}
	
		
	public void OnTouches(Vector2 pos)
	{
		if ((H2Quest.Get("Quest1") == 0) && (Globals.gm() == GameMode.Common))
		{
			if (Globals.ObjName(pos) == doorCollider.name)
			{
				H2Quest.Set("Quest1", 10);
				if (SoundController.Instance)
				{
					SoundController.Instance.PlaySound(doorClip);	
				}
				doorCollider.gameObject.SetActiveRecursively(false);
				abyDialogPanel.GetComponent<H2Dialog>().Show("Quest1", 20);
				// Returning keeps a single tap from also being tested against the later stages.
				return;
			}
		}
		if ((H2Quest.Get("Quest1") == 20) && (Globals.gm() == GameMode.Common))
		{
			if (Globals.ObjName(pos) == _background.name)
			{			
				H2Quest.Set("Quest1", 30);
				abyDialogPanel.GetComponent<H2Dialog>().Hide("Quest1", 40);
				return;
			}
		}
		if ((H2Quest.Get("Quest1") == 50) && (Globals.gm() == GameMode.Common))
		{
			if (Globals.ObjName(pos) == pointerBack.name)
			{
				H2Quest.Set("Quest1", 60);
				scn_controller.GoToLvl(previousSceneName);
			}
		}
		// No return is needed: the back branch has already moved the stage to 60, so this test
		// fails for the same tap.
		if ((H2Quest.Get("Quest1") == 50) && (Globals.gm() == GameMode.Common))
		{
			if (Globals.ObjName(pos) == pointerForward.name)
			{
				H2Quest.Set("Quest1", 70);
				scn_controller.GoToLvl(nextSceneName);
			}
		}
	}
			
	/// <summary>
	/// If neither pointer has an Animation, nothing yields and stage 50 is set during the
	/// StartCoroutine call itself; otherwise stage 50 waits for the forward pointer's clip to
	/// finish.
	/// </summary>
	IEnumerator ShowPointers ()
	{
		if (pointerForward.gameObject.animation != null)
		{
			pointerForward.gameObject.SetActiveRecursively(true);
			pointerForward.gameObject.animation.Play();
		}
		
		if (pointerBack.gameObject.animation != null)
		{
			pointerBack.gameObject.SetActiveRecursively(true);
			pointerBack.gameObject.animation.Play();
		}
		
		if (pointerForward.gameObject.animation != null)
			yield return new WaitForSeconds(pointerForward.animation.clip.length);
		H2Quest.Set("Quest1", 50);
	}

	public void OnNext(Vector2 info)
	{
		OnTouches(info);
	}
}
