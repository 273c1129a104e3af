/*
 * Checks a four-roller combination against numbers and ends the scene on a match. Start sets
 * Roller mode, resets the quest to stage 0 and, only if exactly four rollers are assigned, hooks
 * each roller's change event to a handler carrying its index. Each event starts Validate, which
 * waits half a second, records the reported number and starts EndScene when every entry matches.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 50")]
public class scn50_controller : scn_controller
{
	public MouseRoller[] rollers;
	public int[] numbers;
	public UIPanel endScene;
	public AudioSource source;
	public AudioClip endSound;
	public AudioClip changeNumberSound;
	public string nextLevel;
	/// <summary>
	/// Holds one entry per roller, each starting at 0. numbers needs at least as many entries as
	/// rollers for the comparison.
	/// </summary>
	private int[] enteredNumbers = new int[4];
	
	private void Start()
	{
		Globals.SetGameMode(SearchHelper.SearchMode.Roller);
		if (rollers.Length == 4)
		{
			rollers[0].RollChnaged += new RollChangedDelegate(HandleRollChnaged0);
			rollers[1].RollChnaged += new RollChangedDelegate(HandleRollChnaged1);
			rollers[2].RollChnaged += new RollChangedDelegate(HandleRollChnaged2);
			rollers[3].RollChnaged += new RollChangedDelegate(HandleRollChnaged3);
		}
		Quest.Destroy();
		Quest.GetQuest().SetStage(0);
	}
	
	private IEnumerator Validate(RollChangedEventArgs e, int ind)
	{
		// Null args are ignored, and nothing is recorded for them.
		if (e != null)
		{
			yield return new WaitForSeconds(0.5f);
			enteredNumbers[ind] = e.currentRollNumber;
			if(ValidateRollersNumbers())
				StartCoroutine(EndScene());
		}
	}
	
	private void HandleRollChnaged3(Object sender, RollChangedEventArgs e)
	{
		StartCoroutine(Validate(e, 3));
    }
	
	private void HandleRollChnaged2(Object sender, RollChangedEventArgs e)
	{
		StartCoroutine(Validate(e, 2));
    }
	
	private void HandleRollChnaged1(Object sender, RollChangedEventArgs e)
	{
		StartCoroutine(Validate(e, 1));
    }
	
	private void HandleRollChnaged0(Object sender, RollChangedEventArgs e)
	{
		StartCoroutine(Validate(e, 0));
    }
	
	private bool ValidateRollersNumbers()
	{
		// For example, numbers {3,1,4,1} against entered {3,1,4,0} fails at index 3.
		for (int i = 0; i < rollers.Length; i++)
			if (numbers[i] != enteredNumbers[i])
				return false;
		return true;
	}
	
	private IEnumerator EndScene()
	{
		// Moving from stage 0 to 10 first lets only one of several overlapping Validate runs start
		// the ending.
		if (Quest.GetQuest().GetCurrentStage() == 0)
		{
			Quest.GetQuest().SetStage(10);
			yield return new WaitForSeconds(0.4f);
			Globals.SetGameMode(SearchHelper.SearchMode.None);
			endScene.gameObject.SetActiveRecursively(true);
			endScene.SetTempTransitionDelegate((UIPanelBase p1, EZTransition e1) =>
			{
				Application.LoadLevel(nextLevel);
			});
			if (source != null && endSound != null)
				source.PlayOneShot(endSound);
			// Waits half the end sound's length, or not at all without a sound, before starting
			// the transition that loads nextLevel.
			yield return new WaitForSeconds(endSound != null ? endSound.length / 2.0f : 0.0f);
			endScene.StartTransition("Bring In Forward");
		}
	}
}
