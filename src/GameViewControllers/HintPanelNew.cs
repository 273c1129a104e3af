/*
 * A clickable hint panel that slides in and out. Update lazily adds an H2MouseReceiver that routes
 * every click to OnNext. OnNext shows the panel only when the click lands on showHideCollider
 * while the panel is hidden and the game mode is not Search, Menu or Blum. Any click while the
 * panel is shown hides it again. Instance returns the panel in the scene, or builds a stand-alone
 * stub when there is none.
 */
using UnityEngine;

// Singleton class.  Represents the panel with the hint text.
public class HintPanelNew : MonoBehaviour 
{
	public Collider showHideCollider;
	public Camera renderCamera;
	
	/// <summary>
	/// Flipped together with each StartTransition call, so the next click starts the opposite
	/// transition.
	/// </summary>
	private bool isVisible = false;
	private bool initialized = false;
	
	private void Initialize()
	{
		H2MouseReceiver mouseReceiver = this.gameObject.AddComponent<H2MouseReceiver>();
		mouseReceiver.actionWhenClick = OnNext;
		
		// If no camera was assigned in the inspector, screen-point picking falls back to the main
		// camera.
		if(renderCamera == null) renderCamera = Camera.main;
		
		initialized = true;
	}
	
	private void Update()
	{
		if(!initialized)
			Initialize();
	}
	
	public void OnEnable()
	{
	}
	
	public void OnNext(Vector2 info)
	{
		if(!renderCamera)
		{
			renderCamera = Camera.main;
		}
		
		// While hidden, a click on any other object does nothing, because the else branch needs
		// isVisible to be true.
		if(Globals.GetObjectNameFromScreenPoint(renderCamera, info) == showHideCollider.gameObject.name
			&& isVisible == false)
		{
			if(Globals.GetGameMode() != SearchHelper.SearchMode.Search 
				&& Globals.GetGameMode() != SearchHelper.SearchMode.Menu
				&& Globals.GetGameMode() != SearchHelper.SearchMode.Blum)
			{
				GetComponent<UIPanel>().SetTempTransitionDelegate(
					delegate(UIPanelBase pb, EZTransition ez)
					{
					});
				GetComponent<UIPanel>().StartTransition("Bring In Forward");
				isVisible = true;
			}
		}
		else if(isVisible == true)
		{
			// A click on any object, not only the collider, hides a visible panel.
			isVisible = false;
			
			GetComponent<UIPanel>().SetTempTransitionDelegate(
				delegate(UIPanelBase pb, EZTransition ez)
				{
				});
			GetComponent<UIPanel>().StartTransition("Bring In Back");
		}
	}
	
	public static HintPanelNew Instance
	{
		get
		{
			// Searches the scene on every access rather than caching the result.
			var hintPanel = (HintPanelNew) FindObjectOfType(typeof(HintPanelNew));
			if(hintPanel == null)
			{
				GameObject HintPanelNewGameObject = new GameObject("Hint Pane New Stub");
				GameObject showHideColliderStub = new GameObject("Hint Panel New Activator Stub", 
					typeof(BoxCollider));
				
				showHideColliderStub.transform.parent = HintPanelNewGameObject.transform;
				
				// int.MinValue converted to float is about -2.1e9, which puts the stub far outside
				// any camera view.
				HintPanelNewGameObject.transform.position = new Vector3(int.MinValue, 
					int.MinValue, 
					int.MinValue);
				
				hintPanel = HintPanelNewGameObject.AddComponent<HintPanelNew>();
				hintPanel.showHideCollider = showHideColliderStub.GetComponent<Collider>();
			}
			
			return hintPanel;
		}
	}
}
