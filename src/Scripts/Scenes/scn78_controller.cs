/*
 * Plays a scripted dialog between the richard and aby panels, driven by quest stages. Initialize,
 * run from the first Update, resets the quest, subscribes to stage changes and brings in richard's
 * first line. Each finished panel transition then sets a new stage, and the stage handler starts
 * the next exchange. Screen input received through OnNext either repeats the current line or
 * advances from a waiting stage, and stage 100 leads to nextLevel.
 */
using System;
using UnityEngine;

[AddComponentMenu("HG/Scene Controllers/Scene 78")]
public class scn78_controller : scn_controller, IObserver<Vector2>
{
    public Camera wc; 
    public UIPanel richard;
    public UIPanel aby;
    public string nextLevel;

    public UIPanel endScenePanelPrefab;

	private bool initialized = false;

    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Globals.RegisterInput(this);

        if(wc == null)
        {
            wc = Camera.main;
        }

		// The quest is destroyed and set to 0 before subscribing, so the stage handler is attached
		// to the quest returned after the reset.
		Quest.Destroy();
        Quest.Set(0);
		Quest.GetQuest().StageChanged += delegate(object sender, QuestStageChangedEventArgs qscea) 
		{
			switch(qscea.NewStage)
			{
				case 30:
				 	richard.SetTempTransitionDelegate(delegate(UIPanelBase pb2, EZTransition ezTr2) 
					   {
							aby.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
						    aby.SetTempTransitionDelegate(delegate(UIPanelBase pb3, EZTransition ezTr3) 
						    			{ 
											Quest.Set(40);
										  });
							aby.StartTransition("Bring In Forward");							
						   });
					richard.StartTransition("Bring In Back");
				    break;
				case 60:
				    aby.SetTempTransitionDelegate(delegate(UIPanelBase pb4, EZTransition ezTr4) 
						   {
							richard.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
						    richard.SetTempTransitionDelegate(delegate(UIPanelBase pb5, EZTransition ezTr5) 
						    			{ 
											Quest.Set(70);
										  });
							richard.StartTransition("Bring In Forward");							
						   });
					aby.StartTransition("Bring In Back");
					break;		
				case 80:
				    richard.SetTempTransitionDelegate(delegate(UIPanelBase pb2, EZTransition ezTr2) 
						   {
							aby.GetComponentInChildren<MultiDialog>().SetNextItemText("4");
						    aby.SetTempTransitionDelegate(delegate(UIPanelBase pb3, EZTransition ezTr3) 
						    			{ 
											Quest.Set(90);
										  });
							aby.StartTransition("Bring In Forward");							
						   });
					richard.StartTransition("Bring In Back");
				    break;
				case 100:
					// The stage moves to 110 at once, and aby's exit transition then loads
					// nextLevel with the end-scene panel.
					Quest.Set(110);
				    aby.SetTempTransitionDelegate(delegate(UIPanelBase pb4, EZTransition ezTr4) 
						   {
							scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
						   });
					aby.StartTransition("Bring In Back");
					break;
			}
		};
        richard.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
        richard.SetTempTransitionDelegate(delegate(UIPanelBase pb1, EZTransition ezTr1) 
                { 
                    Quest.Set(10);
                });
        richard.StartTransition("Bring In Forward");
        this.initialized = true;
    }

    /// <summary>
    /// Initialization runs on the first Update rather than in Start, and the flag keeps it to a
    /// single run.
    /// </summary>
    private void Update()
    {
        if(!initialized)
        {
            this.Initialize();
        }
    }
	
	public void OnNext(Vector2 info)
	{
		// Input is ignored while the game is in menu mode.
		if(Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		{
			// Clicks on the game menu activator or on the hint panel's toggle collider are
			// ignored, so those controls do not advance the dialog.
			if(Globals.GetObjectNameFromScreenPoint(wc, info) != GameMenuActivatorNew.Instance.gameObject.name &&
				Globals.GetObjectNameFromScreenPoint(wc, info) != HintPanelNew.Instance.showHideCollider.gameObject.name)
			{
				if((Quest.Get() >= 10) && (Quest.Get() < 20))
				{
					richard.GetComponentInChildren<MultiDialog>().SetNextItemText("1");
				}
				else if(Quest.Get() == 20)
				{
					Quest.Set(30);
				}
				else if((Quest.Get() >= 40) && (Quest.Get() < 50))
				{
					aby.GetComponentInChildren<MultiDialog>().SetNextItemText("2");
				}
				else if(Quest.Get() == 50)
				{
					Quest.Set(60);
				}
				else if((Quest.Get() >= 70) && (Quest.Get() < 80))
				{
					richard.GetComponentInChildren<MultiDialog>().SetNextItemText("3");
				}				
				else if((Quest.Get() >= 90) && (Quest.Get() < 100))
				{
					aby.GetComponentInChildren<MultiDialog>().SetNextItemText("4");
				}
			}
		}
	}
	
	public void OnCompleted()
	{}
	
	public void OnError()
	{}
}
