/*
 * Wraps a child UIPanel so callers can slide the search panel in or out and be called back when
 * the transition ends, and pushes hintTime into a child hint bar at start.
 */
using UnityEngine;

[AddComponentMenu("H2/Search Panel")]
public class H2SearchPanel : MonoBehaviour {
    public float hintTime = 60f; //seconds
    /// <summary>
    /// Searches the scene on every access and returns null when no panel exists.
    /// </summary>
    public static H2SearchPanel Instance {
		get {
			return FindObjectOfType(typeof(H2SearchPanel)) as H2SearchPanel;
		}
	}

    public H2SearchPanel() {}

	/// <summary>
	/// If no UIPanel is found among the children, no transition starts and actionWhenHided is never
	/// called.
	/// </summary>
	public void Hide(H2Action actionWhenHided){
		UIPanel panel = GetComponentInChildren<UIPanel>();

		if(panel){
			panel.SetTempTransitionDelegate((UIPanelBase pb, EZTransition ez) => { 
				if(actionWhenHided != null){
					actionWhenHided();
				}	
			});
			panel.StartTransition("Bring In Back");	
		}
	}

	public void Show(H2Action actionWhenShowed){
		print("SHOW CALLED");

		UIPanel panel = GetComponentInChildren<UIPanel>();
		if(panel){
			panel.SetTempTransitionDelegate((UIPanelBase pb, EZTransition ez) => { 
				if(actionWhenShowed != null){
					actionWhenShowed();
				}	
			});
			panel.StartTransition("Bring In Forward");
			print("PANEL SHOWED");
		} else{
            print("Panel is null");
        }

	}

	public void Start(){
		H2HintBar hb = this.GetComponentInChildren<H2HintBar>();
		if(hb){
			hb.timeToFill = this.hintTime;
		}
	}
}
