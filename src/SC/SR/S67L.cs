/*
 * Steps through a chain of lab views linked by their next field. A click on valid_collider zooms
 * the camera for two seconds, plays the endscene panel transition and swaps to the next view. A
 * click on either invalid collider plays the transition and resets to startObj. A valid click on
 * the last view sets Quest1 to 10 and loads Scene68. The inmoving and to_start_process flags
 * ignore clicks while a coroutine runs, and clicks count only while Quest1 is 0 and the mode is
 * Common.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/SC67L")]

public class S67L : scn_controller {

	public S67LabObject startObj;
	private S67LabObject currentObj;



	private UIPanel endscene_prefab;

	private bool inmoving;
	
	private bool to_start_process;
	
	private float timer;



	void Start () {
		H2Inventory.Instance.SetGUILayer();
		H2MouseReceiver mm=gameObject.AddComponent<H2MouseReceiver>();
		mm.actionWhenClick=Click;
        Initialize();
	}
	
	
	
	void Update () {
	}
	
	
	/// <summary>
	/// Deactivates every view by walking from startObj until a view with no next, then shows only
	/// the first. The chain must end, or this loop never exits.
	/// </summary>
	void Initialize() {
		currentObj=startObj;
		while(currentObj) {
			S67LabObject next=currentObj.next;
			currentObj.gameObject.SetActiveRecursively(false);
			currentObj=next;
		}
		startObj.gameObject.SetActiveRecursively(true);
		currentObj=startObj;
		
		endscene_prefab=(UIPanel)Resources.Load("endscene", typeof(UIPanel)); 
	}
	
	
	void Click(Vector2 pos) {
		if (!inmoving && !to_start_process && H2Quest.Get("Quest1")==0 && Globals.gm()==GameMode.Common) {
			
			if (currentObj.next) {
				if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="valid_collider") {
					S67LabObject next=currentObj.next;
					StartCoroutine(moving_cam(currentObj, next));
					// currentObj advances at once, before the camera move finishes, so moving_cam
					// gets the old and new views as arguments.
					currentObj=next;
				}
				if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="invalid_collider1" || Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="invalid_collider2") {
					if (!to_start_process) {
						StartCoroutine(to_start());	
					}
				}
			}
			
			else {
				if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="valid_collider") {
					H2Quest.Set("Quest1", 10);
					H2Inventory.Instance.SetDefaultLayer();
					GoToLvl("Scene68");	
				}
				if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="invalid_collider1" || Globals.GetObjectNameFromScreenPoint(Camera.main, pos)=="invalid_collider2") {
					if (!to_start_process) {
						StartCoroutine(to_start());	
					}
				}
			}
		}
	}
	
	
	IEnumerator to_start() {
		to_start_process=true;
		bool completed=false;
		
		var endscene_inst=(UIPanel)Instantiate(endscene_prefab);
		endscene_inst.gameObject.layer=8;
		endscene_inst.SetTempTransitionDelegate(
			delegate(UIPanelBase pb0, EZTransition eztr0) {
				completed=true;
			}
		);
		endscene_inst.StartTransition("Bring In Forward");		
		
		// Polls until the transition delegate sets completed, then removes the panel and rebuilds
		// the chain from the start.
		while(!completed) {yield return new WaitForSeconds(0.01f);}
		
		Destroy(endscene_inst.gameObject);
		to_start_process=false;
		Initialize();
	}




	IEnumerator moving_cam(S67LabObject cur, S67LabObject next) {
		inmoving=true;
		timer=0.0f;
		Camera cam=Camera.main;
		while (timer<2.0f) {
			// Ortho size falls linearly from 383 at timer 0 to about 327.7 at timer 2 (383 -
			// 27.67*2), while dy adds a tiny sine wobble. The size is reset to 383 after the swap.
			float orthoSize=-27.666666f*timer+383.0f;
			float dy=0.001f*Mathf.Sin(2*Mathf.PI*timer);
			timer+=Time.deltaTime;
			cam.orthographicSize=orthoSize;
			Vector3 pos=new Vector3(cam.transform.position.x, cam.transform.position.y+dy, cam.transform.position.z);
			cam.transform.position=pos;
			yield return new WaitForEndOfFrame();
		}
		
		bool completed=false;
		
		var endscene_inst=(UIPanel)Instantiate(endscene_prefab);
		endscene_inst.gameObject.layer=8;
		endscene_inst.SetTempTransitionDelegate(
			delegate(UIPanelBase pb0, EZTransition eztr0) {
				completed=true;
			}
		);
		endscene_inst.StartTransition("Bring In Forward");	
		
		while(!completed) {yield return new WaitForSeconds(0.1f);}

		
		print(cur.name);
		print(next.name);
		// The swap happens only once the transition has covered the screen, so the change of view
		// is hidden.
		cur.gameObject.SetActiveRecursively(false);
		next.gameObject.SetActiveRecursively(true);
		cur=next;
		Destroy(endscene_inst.gameObject);
		Camera.main.orthographicSize=383.0f;
		inmoving=false;
	}
}
