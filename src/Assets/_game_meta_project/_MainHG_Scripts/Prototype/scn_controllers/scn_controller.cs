/*
 * Base scene controller and static scene-switching helpers. Instances hold a pinch flag and a
 * SearchHelper created on demand. ControllerInstance finds the scene's controller or makes one.
 * The GoToLevel variants set the quest stage to int.MinValue and then load a level, either at once
 * or when an end-scene panel finishes its "Bring In Forward" transition.
 */
using UnityEngine;
using System.Collections;

public class scn_controller : MonoBehaviour
{

	public bool PinchEnabled;
	
    public SearchHelper searchHelper = null;

	
	void  Awake()
	{
		// Awake and SetMode use (-1, -100), while the SearchHelper getter falls back to
		// (int.MinValue, int.MinValue) when the field is null.
		searchHelper = new SearchHelper(-1, -100);
	}
	
	/// <summary>
	/// The default tap handler does nothing; TouchController sends OnTouch to every scn_controller
	/// when allowOnAll is set.
	/// </summary>
	public virtual void OnTouch(Vector2 pos)
	{
    }

    public static object GetController()
    {
        return FindObjectOfType(typeof(scn_controller));
    }

    public SearchHelper SearchHelper
    {
        get
        {
            if (searchHelper == null)
            {
                // The getter never returns null, so callers can set Mode without checking.
                searchHelper = new SearchHelper(int.MinValue, int.MinValue);;
            }

            return searchHelper;
        }
        set { searchHelper = value; }
    }

    public virtual void LocalizeCompleted() {
        HintText item = (HintText)FindObjectOfType(typeof(HintText));
        if (item != null)
        {
            item.SetItemText("1");
        }
    }

    public virtual void SetMode(SearchHelper.SearchMode mode) {
        if (searchHelper == null) {
            searchHelper = new SearchHelper(-1, -100);
        }
        searchHelper.Mode = mode;
    }
	
	
	/// <summary>
	/// Destroys the current quest first, then sets stage 0 on the quest that GetQuest returns.
	/// </summary>
	public void Init()
	{
		Quest.Destroy();
		
		
  		Quest.GetQuest().SetStage(0);
	}

	public void Init(ref Camera cam)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
	}

	
	#region Static members
	public static scn_controller ControllerInstance
	{
		get 
        {
            scn_controller controller = FindObjectOfType(typeof(scn_controller)) as scn_controller;

			// Creating a controller here lets static callers such as GoToLvl work in scenes that
			// have none.
			if (controller == null)
			{
				GameObject obj = new GameObject("Scene controller");
				controller =   obj.AddComponent<scn_controller>();
			}
            if (controller.SearchHelper == null)
            {
                controller.SearchHelper = new SearchHelper(int.MinValue, int.MaxValue);
                controller.SearchHelper.Mode = global::SearchHelper.SearchMode.None;
            }
			
			return  controller;
		}
	}
	
   

	public void	 GoToLevel(string levelName,  UIPanel  endScenePanelPrefab)
	{
    
		// The scene controllers' Quest checks test for stages 0 and 1, never int.MinValue, so taps
		// during the transition match no stage.
		Quest.GetQuest().SetStage(int.MinValue);
	
        UIPanel animationPanel = Instantiate(endScenePanelPrefab,
			new Vector3(0, 0, -49), Quaternion.identity) as UIPanel;
	
		// If Instantiate yields no panel, the level loads at once instead of waiting for a
		// transition.
		if (animationPanel == null)
		{
			Application.LoadLevel(levelName);
			
			return;
		}
	
        // The delegate fires when the panel's transition ends, and only then is the level loaded.
        animationPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb, EZTransition ezTr) {
		
		
			Application.LoadLevel(levelName);
		});
	
        animationPanel.StartTransition("Bring In Forward");
    }

    public void GoToLevel(string levelName)
    {
        Quest.GetQuest().SetStage(int.MinValue);
		
		
		
        // Loads the "endscene" UIPanel from a Resources folder, so callers need not pass a prefab.
        UIPanel panel = (UIPanel)Resources.Load("endscene", typeof(UIPanel));
	
		UIPanel animationPanel = Instantiate(panel,
		                                     new Vector3(0, 0, -49), Quaternion.identity) as UIPanel;
		
		if (animationPanel == false)
		{
			Application.LoadLevel(levelName);
			
			return;
		}
		
		animationPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb1, EZTransition ezTr1) {
			
			
			Application.LoadLevel(levelName);
		});
		
		animationPanel.StartTransition("Bring In Forward");

    }
	/// <summary>
	/// Same sequence as GoToLevel with a prefab, delayed by waitTime seconds; it runs only when
	/// started with StartCoroutine.
	/// </summary>
	protected IEnumerator GoToLevelCorouitine(float waitTime, string levelName, UIPanel  endScenePanelPrefab)
	{
		
		yield return new WaitForSeconds(waitTime);
				
		Quest.GetQuest().SetStage(int.MinValue);

		UIPanel animationPanel = Instantiate(endScenePanelPrefab,
		                                     new Vector3(0, 0, -49), Quaternion.identity) as UIPanel;
		
		if (animationPanel == null)
		{
			Application.LoadLevel(levelName);
			
			yield break;;
		}		
		animationPanel.SetTempTransitionDelegate(delegate(UIPanelBase pb, EZTransition ezTr) {
			
			
			Application.LoadLevel(levelName);
		});
		
		animationPanel.StartTransition("Bring In Forward");

				
		
	}
	
	 
	 
    public static void GoToLvl(string level)
    {
		ControllerInstance.GoToLevel(level);
        
    }
    #endregion
} //..class scn_controller()
