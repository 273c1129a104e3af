/*
 * Ends the scene once every item in interactiveItems has been tapped. The first frame hides the
 * inventory, starts a new quest, registers for taps and enters Search mode. Each tap at stage 0 in
 * Search mode picks one sprite under the tap through searchHelper. If that sprite is still listed,
 * it is removed and its Action runs, and the last removal sets stage 10 and brings in the end
 * panel that loads nextLevel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("HG/Scene Controllers/Scene 51")]
public class scn51_controller : scn_controller, IObserver<Vector2>
{
	public HintBar hintBar;
	public UIPanel endScene;
	public string nextLevel;
	public List<InGameItemSprite> interactiveItems;
	
	private bool initialized;
	
	private void Initialize()
	{
		H2Inventory.Instance.HideInventIf();
		Quest.New();
		Globals.RegisterInput(this);
		Globals.SetGameMode(SearchHelper.SearchMode.Search);
		initialized = true;
	}

	private void Update()
	{
		if (!initialized)
			Initialize();
	}
	
	public void OnNext(Vector2 info)
	{
		if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible)
		if (Globals.GetGameMode() == SearchHelper.SearchMode.Search)
		if (Quest.Get() == 0)
		{
			InGameItemSprite curItem = searchHelper.GetInGameItemSpriteWithMinZ(searchHelper.GetInGameItemSpritesInPosition(info));
			if (curItem != null)
				if (interactiveItems.Contains(curItem))
				{
					// Removing the item before Action makes a second tap on it a no-op. After
					// stage 10, every tap fails the stage check.
					interactiveItems.Remove(curItem);
					curItem.Action();
					if (interactiveItems.Count == 0)
					{
						Quest.Set(10);
						endScene.gameObject.SetActiveRecursively(true);
						endScene.SetTempTransitionDelegate((UIPanelBase pb2, EZTransition ez2) =>
			  	 		{
							Application.LoadLevel(nextLevel);
						});
						endScene.StartTransition("Bring In Forward");
					}
				}
		}
	}

	public void OnCompleted ()
	{
		
	}
	
	public void OnError ()
	{
		
	}
}
