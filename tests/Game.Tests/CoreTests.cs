/*
 * Checks that the quest stage store reports each change with its old and new stage and resets to
 * 0, and that a click on scene 48's door sets the quest stage and loads nextLevel.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void QuestStageStoreRaisesStageChangedWithOldAndNewStage()
	{
		Quest.New();
		int oldStage = -1, newStage = -1;
		Quest.GetQuest().StageChanged += (sender, e) => { oldStage = e.OldStage; newStage = e.NewStage; };

		Quest.Set(20);

		Assert.Equal(20, Quest.Get());
		// The old stage is 0 because Quest.New() starts the stage there, as the last assertion
		// shows.
		Assert.Equal(0, oldStage);
		Assert.Equal(20, newStage);
		Quest.New();
		Assert.Equal(0, Quest.Get());
	}

	[Fact]
	public void Scene48OpensTheDoorAndLoadsTheNextLevel()
	{
		var camera = TestScene.Reset();
		var endScene = new GameObject("endScene").AddComponent<UIPanel>();
		var controller = new GameObject("scn48").AddComponent<scn48_controller>();
		controller.worldCamera = camera;
		controller.doorCollider = TestScene.Box("door", 100, 50).GetComponent<Collider>();
		controller.endScene = endScene;
		controller.nextLevel = "Scene49";
		// These frames let the controller start before the click.
		StandIn.Frames(2);

		TestScene.ClickOn(controller.doorCollider);
		StandIn.Frames(3);

		Assert.Equal(70, Quest.Get());
		Assert.Equal("Scene49", Application.loadedLevelName);
	}
}
