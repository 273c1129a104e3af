/*
 * Runs a staged story sequence through the shared Quest object. Awake subscribes to stage changes:
 * stage 0 brings in the story panel, and moving from stage 0 to stage 1 plays the story panel,
 * then the dialog, then sets stage 2. Start sets stage 0 and registers for input. Background taps
 * move stage 0 to stage 1. At stage 2 they page through the dialog, and after its last page they
 * play the end animation, destroy the quest and load the next scene.
 */
using UnityEngine;
using System;

[AddComponentMenu("CGQuestGame/Scene Controllers/Scene 2")]
public class scn_2_controller : scn_controller, IObserver<Vector2>
{
	public UIPanel thomplsonDialog;
	public UIPanel storyPanel;
	public UIPanel endSceneAnimationPanel;
	
	
	public GameObject backgroundSprite;
	
	private bool allowTap = true;
	public string nextSceneName;
	
	void Awake()
	{
		
		// Transitions are chained through temporary delegates, so stage 2 is set only after both
		// the story panel and the dialog have finished bringing in.
		Quest.GetQuest().StageChanged += delegate(object sender, QuestStageChangedEventArgs e) 
		{
			if (e.NewStage == 0)
			{

				storyPanel.StartTransition("Bring In Back");
			}
			// Requiring OldStage 0 keeps the panel sequence from replaying when stage 1 is reached
			// from any other stage.
			if (e.NewStage == 1 
			    && e.OldStage == 0)
			{
				storyPanel.SetTempTransitionDelegate(delegate(UIPanelBase panel, EZTransition trans){
						
					thomplsonDialog.SetTempTransitionDelegate(delegate(UIPanelBase panel2, EZTransition trans2){
						
						Quest.GetQuest().SetStage(2);
						});
					thomplsonDialog.StartTransition("Bring In Forward");
				});
				
				storyPanel.StartTransition("Bring In Forward");
				
			}
		};
	}
	
	// Use this for initialization
	void Start () {
		// This fires the handler subscribed in Awake, which must already be attached for the story
		// panel to appear.
		Quest.GetQuest().SetStage(0);
		
		Globals.RegisterInput(this);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnNext(Vector2 pos)
	{
		if (allowTap)
		{
			string objName = Globals.GetObjectNameFromScreenPoint(Camera.main, pos);
			
			
			if (objName == backgroundSprite.name)
			{
				Debug.Log("Touch on background detected");
				// Taps at stage 1, while the panels are still animating, match neither branch and
				// are ignored.
				if (Quest.GetQuest().GetCurrentStage() == 0)
				{
					Quest.GetQuest().SetStage(1);
					
				}
				else if(Quest.GetQuest().GetCurrentStage() == 2)
				{
					LocalizableItem item = thomplsonDialog.gameObject.GetComponentInChildren<LocalizableItem>();
					
					if (!item.LastPageVisible())
					{
						item.SetNextPage();
					}
					else
					{
						// Cleared first so further taps cannot restart the end animation or
						// trigger a second level load.
						allowTap = false;
						endSceneAnimationPanel.SetTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
							Quest.Destroy();
							Application.LoadLevel(nextSceneName);	
						});
						endSceneAnimationPanel.StartTransition("Bring In Forward");
						
					}
				}
				
				
			}

		}
		
	}
#region Implementation of IObserver<Vector2>

	public void OnCompleted()
	{
	}

	public void OnError()
	{
	}

#endregion
}
