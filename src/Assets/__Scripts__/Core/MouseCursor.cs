/*
 * Drives a sprite-based mouse cursor. Each frame the object moves to the mouse's world position
 * and shows at most one of three child sprites (zoom, gear, normal), depending on which listed
 * collider lies under the pointer. Setup is deferred to the first Update and reads
 * Globals.useNativeCursor. In native mode the sprites are hidden and the system cursor is shown.
 * The None view hides all sprites and stays in place until UpdateMouseView or SetView changes it.
 * currentView is the state that Update, SetView and UpdateMouseView share.
 */
using UnityEngine;

[AddComponentMenu("SDK/Mouse Pointer")]
public class MouseCursor : MonoBehaviour {
	
	 public enum CursorView
    {
       Zoom,
       Gear,
		Normal,
		Native,
		None
    };
	
	public GameObject zoomSprite;
	public GameObject gearSprite;
	public GameObject normalSprite;	
	public Collider[] zoomColliders;	
	public Collider[] gearColliders;	
	public bool showCursor = false;
	
	[HideInInspector]
	public bool useNativeCursor = false;
	
	
	public Camera wc;
	
	private CursorView currentView = CursorView.Normal;
	
	
	private bool initialized = false;
	public float zValue = -70.0f;
    
	
	public void Start()
	{
		zValue = -70.0f;
		
	}
	/// <summary>
	/// pos is a screen position. Zoom colliders are checked first, so they win over gear colliders.
	/// A zoom hit gives Zoom only when neither game-mode check reports Menu, and Normal otherwise.
	/// </summary>
	public CursorView GetCurrentView(Vector2 pos)
	{
		if (zoomColliders != null)
		{
		   for(int i=0;i<zoomColliders.Length;i++)
		   {
			
			if (zoomColliders[i].gameObject.active && Globals.NameExistsInColliders(wc, pos, zoomColliders[i].gameObject.name)&& zoomColliders[i].gameObject.active)
			{	
			 if (Globals.GetGameMode()!=SearchHelper.SearchMode.Menu && Globals.gm()!= GameMode.Menu)
				return CursorView.Zoom;
			 else
				return CursorView.Normal;
			}
		   }
		}
		if (gearColliders != null)
		{
	         for(int i=0;i<gearColliders.Length;i++)
			 {	
				// The first active, non-null gear collider under the pointer gives Gear. Null
				// entries are skipped.
				if (gearColliders[i]!=null && gearColliders[i].gameObject!=null && gearColliders[i].gameObject.active && Globals.NameExistsInColliders(wc, pos, gearColliders[i].gameObject.name))
				 	if (gearColliders[i].gameObject.active)
						return CursorView.Gear;
				 	else
						return CursorView.Normal;
			 }
		}
		return CursorView.Normal;
	}
	
	 
	/// <summary>
	/// Moves this cursor object to the mouse's world point. Z is forced to zValue so the sprite
	/// keeps a fixed depth, and Camera.main is used when wc is unset.
	/// </summary>
	public void SetObjectToMousePosition(GameObject obj)
	{
		if (wc==null) wc=Camera.main;
		Vector3 v3=wc.ScreenToWorldPoint(Input.mousePosition);
		this.gameObject.transform.position=new Vector3(v3.x, v3.y,zValue);
		
	}
	
	/// <summary>
	/// Each case activates at most one sprite and records the view in currentView. Only Native and
	/// None change Screen.showCursor.
	/// </summary>
	public void SetView(CursorView view)
	{
		switch(view)
		{
	        case CursorView.Normal:
				zoomSprite.SetActiveRecursively(false);
				gearSprite.SetActiveRecursively(false);
				normalSprite.SetActiveRecursively(true);
				currentView = CursorView.Normal;
                break;
			   	case CursorView.Native:
				zoomSprite.SetActiveRecursively(false);
				gearSprite.SetActiveRecursively(false);
				normalSprite.SetActiveRecursively(false);
					
				Screen.showCursor = true;
				 print("native called");
				currentView = CursorView.Native;
                break;
			case CursorView.Zoom:
				gearSprite.SetActiveRecursively(false);
				normalSprite.SetActiveRecursively(false);
				zoomSprite.SetActiveRecursively(true);
				currentView = CursorView.Zoom;
                break;
			case CursorView.Gear:
				zoomSprite.SetActiveRecursively(false);
				normalSprite.SetActiveRecursively(false);
				gearSprite.SetActiveRecursively(true);
				currentView = CursorView.Gear;
                break;
			case CursorView.None:
				zoomSprite.SetActiveRecursively(false);
				gearSprite.SetActiveRecursively(false);
				normalSprite.SetActiveRecursively(false);
				print("none called");
				Screen.showCursor = showCursor;
				currentView = CursorView.None;
                break;
			default:
				// Any value not listed above is handled as Normal.
				goto case CursorView.Normal;
		}
	}
	
	/// <summary>
	/// Called from the first Update, so wc and the view are set only once the scene is running.
	/// </summary>
	void Initialize()
	{
		 useNativeCursor = Globals.useNativeCursor;
		if (!useNativeCursor)
		{
			if (wc==null) wc=Camera.main;
			currentView = GetCurrentView(Input.mousePosition);
			SetView(currentView);
			Screen.showCursor=showCursor;
		}
		else
		{
			if (wc==null) wc=Camera.main;
			currentView= CursorView.Native;
			SetView(currentView);
		}
		initialized = true;
	}
	
	
	// Update is called once per frame
	void Update () {
		if(!initialized)
		{
			Initialize();
		}
		
		// In sprite mode the view is recomputed each frame. SetView is called only when the view
		// changes, which avoids repeated SetActiveRecursively calls. GetCurrentView never returns
		// None, so None is never left from here.
		if (!useNativeCursor && currentView!=CursorView.None)
		{
			CursorView newView=GetCurrentView(Input.mousePosition);
			
			switch(newView)
			{
				case CursorView.Gear:
					if (currentView != CursorView.Gear)
					    SetView(CursorView.Gear);
					break;
				case CursorView.Zoom:
					if (currentView != CursorView.Zoom)
					    SetView(CursorView.Zoom);
					break;
				case CursorView.Normal:
					if (currentView != CursorView.Normal)
					    SetView(CursorView.Normal);
					break;
			}
		}
		else if (currentView == CursorView.None)
		{
			// While the view is None, it is reapplied whenever the system cursor becomes visible,
			// which resets the cursor to showCursor.
			if (Screen.showCursor)
				SetView(CursorView.None);
		}
		else if (useNativeCursor && currentView!=CursorView.None && !Screen.showCursor)
		{
			// In native mode, the system cursor is shown again if something hid it.
			SetView(CursorView.Native);
		}
		SetObjectToMousePosition(null);
	}
	
	/// <summary>
	/// Searches the scene on every access and returns null when there is no cursor.
	/// </summary>
	public static MouseCursor Instance
	{
		get
		{
			return (MouseCursor)FindObjectOfType(typeof(MouseCursor));
		}
	}
	
	/// <summary>
	/// Repeats Initialize's logic on demand to pick up a changed Globals.useNativeCursor. It also
	/// leaves the None view, because GetCurrentView never returns None.
	/// </summary>
	public void UpdateMouseView()
	{
		useNativeCursor = Globals.useNativeCursor;
		if (!useNativeCursor)
		{
			if (wc==null) wc=Camera.main;
			Screen.showCursor=showCursor;
			currentView = GetCurrentView(Input.mousePosition);
			SetView(currentView);
		}
		else
		{
			if (wc==null) wc=Camera.main;
			currentView= CursorView.Native;
			SetView(currentView);
		}
		
	}
	
	
}
