/*
 * Opens the pause menu when a touch hits a collider named like this object, or when Escape is
 * released while the menu is hidden. Before showing the menu it saves the scene controller's
 * search mode and pinch flag in static fields, then switches search to Menu mode and turns pinch
 * off. GameMenu reads these statics back when it closes. MenuIsVisible is the shared flag that
 * blocks reopening here and gates GameMenu.Hide.
 */
using UnityEngine;

public class GameMenuActivator : MonoBehaviour,IObserver<Vector2>
{
	public GameMenu gameMenu;
	public Camera cam;
	public Camera menuCamera;
    public static bool OldPinchEnabled;
	public static bool MenuIsVisible;
	private bool initialized;
	static public SearchHelper.SearchMode OldSearchMode = SearchHelper.SearchMode.None;
	public void OnTouch(Vector2 pos)
	{
		if(!MenuIsVisible)
		{
			// Globals.NameExistInColliders is given cam, the touch position and this object's name
			// to decide whether the touch counts.
			if(Globals.NameExistInColliders(cam,pos,gameObject.name))
			{	
				scn_controller game_controller = (scn_controller)FindObjectOfType (typeof(scn_controller));
				if(game_controller != null)
				{ 
					if (game_controller.SearchHelper == null) 
					{
						game_controller.SearchHelper = new SearchHelper (-1, -100);
						game_controller.SearchHelper.Mode = SearchHelper.SearchMode.Search;						
					}
					GameMenuActivator.OldSearchMode = game_controller.searchHelper.Mode;
					game_controller.searchHelper.Mode = SearchHelper.SearchMode.Menu;
					GameMenuActivator.OldPinchEnabled = game_controller.PinchEnabled;
					game_controller.PinchEnabled = false;
					TouchController touchController = (TouchController)FindObjectOfType (typeof(TouchController));
					if (touchController != null) 
					{
						touchController.UpdatePinchState ();
						MonoBehaviour.print("Pinch state set to: " + game_controller.PinchEnabled);
					}
					else 
					{
						TouchInputController inputController = TouchInputController.instance;
						if (inputController != null) 
							inputController.UpdatePinchState ();
					}
				}				
			
				// MenuIsVisible is set only when a menu is assigned; without one the search and
				// pinch changes above still take effect while the flag stays false.
				if(gameMenu!=null)	
				{
					MenuIsVisible=true;
					
					gameMenu.ShowMainPage();
					
					// A CameraPositioner on the menu camera resets it; without one, a fixed
					// orthographic size and local position are applied directly.
					var positioner = menuCamera.GetComponent<CameraPositioner>();
					if(positioner!=null)
					{
						positioner.SetToStart();
					}
					else
					{
						menuCamera.orthographicSize=383;
						menuCamera.gameObject.transform.localPosition = new Vector3(0,0,-50f);
					}
				}
			}
		}
	}
	
	public void OnNext(Vector2 info)
	{		
	}
	
	public void OnCompleted ()
	{
	}
	
	public void OnError ()
	{
	}
	
	/// <summary>
	/// Runs once from the first Update. OnTouch reads cam, so a touch handled before that Update
	/// sees only the inspector value.
	/// </summary>
	private void Initialize()
	{
		if(cam==null)
		{
			cam=Camera.main;	
		}
		if(menuCamera==null)
		{
			menuCamera=Camera.main;	
		}
		initialized=true;
	}
	
	private void Update()
	{
		if(!initialized)
		{
			Initialize();	
		}
		// Escape only opens the menu; pressing it while the menu is visible does nothing here.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!MenuIsVisible)
			{
				scn_controller game_controller = (scn_controller)FindObjectOfType (typeof(scn_controller));
				if(game_controller != null)
				{ 
					if (game_controller.SearchHelper == null) 
					{
						game_controller.SearchHelper = new SearchHelper (-1, -100);
						game_controller.SearchHelper.Mode = SearchHelper.SearchMode.Search;						
					}
					GameMenuActivator.OldSearchMode = game_controller.searchHelper.Mode;
					game_controller.searchHelper.Mode = SearchHelper.SearchMode.Menu;					
					GameMenuActivator.OldPinchEnabled = game_controller.PinchEnabled;
					game_controller.PinchEnabled = false;
					TouchController touchController = (TouchController)FindObjectOfType (typeof(TouchController));
					if (touchController != null) 
					{
						touchController.UpdatePinchState ();
						MonoBehaviour.print("Pinch state set to: " + game_controller.PinchEnabled);
					}
					else 
					{
						TouchInputController inputController = TouchInputController.instance;
						if (inputController != null) 
							inputController.UpdatePinchState ();
					}
				}								
				
				if(gameMenu!=null)	
				{
					MenuIsVisible=true;
					
					gameMenu.ShowMainPage();
					
					var positioner = menuCamera.GetComponent<CameraPositioner>();
					if(positioner!=null)
					{
						positioner.SetToStart();
					}
					else
					{
						menuCamera.orthographicSize=383;
						menuCamera.gameObject.transform.localPosition = new Vector3(0,0,-50f);
					}
				}			
			}	
		}
	}
}
