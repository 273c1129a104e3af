/*
 * On its first Update, runs a coroutine that shows four backgrounds in turn, each replacing the
 * previous one after its inspector-set duration, then after endDuration loads nextLevel through
 * the shared controller instance with the end panel prefab.
 */
using UnityEngine; 
using System.Collections; 
[AddComponentMenu("HG/Scene Controllers/Scene 86")]
public class scn86_controller : scn_controller {
	
	public GameObject background1; 
	public GameObject background2; 
	public GameObject background3; 
	public GameObject background4; 

	public float durationBeforeStart;
	public float duration12;
	public float duration23;
	public float duration34;
	public float endDuration;
	public string nextLevel;
	public UIPanel endScenePanelPrefab;
	
	private bool initialized = false;
	
	private void Initialize()
	{
		StartCoroutine(ChangeBackgrounds());
		initialized = true;
	}

	void Update()
	{
		if (!initialized)
		{
			Initialize();
		}
	}
	
	/// <summary>
	/// Total time before the level change is durationBeforeStart + duration12 + duration23 +
	/// duration34 + endDuration; for example 1, 2, 2, 2 and 3 seconds give 10.
	/// </summary>
	private IEnumerator ChangeBackgrounds()
	{
		yield return new WaitForSeconds(durationBeforeStart);
		background1.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(duration12);
		background1.SetActiveRecursively(false);
		
		background2.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(duration23);
		background2.SetActiveRecursively(false);
		
		background3.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(duration34);
		background3.SetActiveRecursively(false);
		
		background4.SetActiveRecursively(true);

		yield return new WaitForSeconds(endDuration);
		
		scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
	}
}
