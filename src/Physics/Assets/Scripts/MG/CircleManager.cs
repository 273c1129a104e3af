/*
 * Runs a two-circle rotation puzzle. btn180 turns parts with x < 60 by 180 degrees about
 * rightPoint; btn90 turns parts with x > -60 by 90 degrees about leftPoint. Both turn by a
 * negative angle about the z axis, spread over frames at speed degrees per second. A shared flag
 * refuses a new turn while one runs, and each finished turn checks the parts' x positions for a
 * win. Initialize must run to wire the buttons and start the child timer, whose expiry also fires
 * the win action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/Circle Manager")]
public class CircleManager : MonoBehaviour{
	
	public Vector3 leftPoint = new Vector3(125f,0,0);
	public Vector3 centerPoint = new Vector3(0,0,0);
	public Vector3 rightPoint = new Vector3(-125f,0,0);
	
	public H2Action actionWhenWin;
	
	public UIButton btn180;
	public UIButton btn90;
	
	bool _rotation;
	public CirclePart[] circleParts;
	
	enum RType{
		R90,R180,None
	}

	public float speed = 30f;
	
	public void Awake(){
	}
	
	public void Initialize(){
		
		btn180.SetValueChangedDelegate((obj1)=>{
			if(Globals.Instance.GetH2GameMode() != GameMode.MiniGame)
				return;
			if(_rotation) //on process
				return;
			_rotation = true;
			List<CirclePart> lbtn180 = GetPartsForLeftButton();
			if(SoundController.Instance)
				SoundController.Instance.PlaySound(SoundController.Instance.sliding_picture);
			StartCoroutine(Rotate180(lbtn180));
		});
		
		btn90.SetValueChangedDelegate((obj2)=>{
			if(Globals.Instance.GetH2GameMode() != GameMode.MiniGame)
				return;
			if(_rotation) //on process
				return;
			_rotation = true;
			List<CirclePart> lbtn90 = GetPartsForRightButton();
			if(SoundController.Instance)
				SoundController.Instance.PlaySound(SoundController.Instance.sliding_picture);
			StartCoroutine(Rotate90(lbtn90));
		});
		
		H2ButtonTimer btnTimer = GetComponentInChildren<H2ButtonTimer>();
		if(btnTimer){
			btnTimer.actionWhenTimePassed = new H2Action(()=>{
				if(actionWhenWin != null)
					actionWhenWin();
			});
			btnTimer.StartTimer();
		}	
	}
	
	List<CirclePart> GetPartsForLeftButton(){
		List<CirclePart> list = new List<CirclePart>();
		foreach(CirclePart cp in circleParts){
			// Parts between -60 and 60 land in both button lists, so they turn with whichever
			// circle is used.
			if(cp.transform.localPosition.x < 60f)
				list.Add(cp);
		}
		
		return list;
	}
	
	List<CirclePart> GetPartsForRightButton(){
		List<CirclePart> list = new List<CirclePart>();
		foreach(CirclePart cp in circleParts){
			if(cp.transform.localPosition.x > -60f)
				list.Add(cp);
		}
		
		return list;
	}
	
	//comprueba si todas las partes de "cpart" son mayores que cierto X "val"
	public bool ObjsXGreaterThan(List<CirclePart> cparts,float val){
		// An empty list passes, so a colour with no parts never blocks a win.
		for(int i=0;i<cparts.Count;i++){			
			if(cparts[i].transform.localPosition.x < val)
				return false;
		}
		return true;
	}
	
	public bool ObjsXLessThan(List<CirclePart> cparts,float val){
		for(int i=0;i<cparts.Count;i++){
			if(cparts[i].transform.localPosition.x > val)
				return false;
		}
		return true;
	}
	
	IEnumerator Rotate180(List<CirclePart> parts){
		float deltaAngle = 0f;
		while(deltaAngle < 180f){
			// Clipping the last step to what remains makes the total exactly 180. For example, at
			// speed 30 and a 0.02 s frame, each step is 0.6 degrees.
			float step = Mathf.Min(speed * Time.deltaTime, 180f - deltaAngle);
			deltaAngle += step;
			for(int i=0;i<parts.Count;i++){
				parts[i].transform.RotateAround(transform.TransformPoint(rightPoint),Vector3.forward,-step);
			}
			yield return new WaitForEndOfFrame();
		}
		
		VerifyToWin();
		
		_rotation = false;
		
	}
	
	public void Update(){
		if(_rotation)
		{
			
		}
	}
	
	IEnumerator Rotate90(List<CirclePart> parts){
		
		float deltaAngle = 0f;
		while(deltaAngle < 90f){
			float step = Mathf.Min(speed * Time.deltaTime, 90f - deltaAngle);
			deltaAngle += step;
			for(int i=0;i<parts.Count;i++){
				parts[i].transform.RotateAround(transform.TransformPoint(leftPoint),Vector3.forward,-step);
			}
			yield return new WaitForEndOfFrame();
		}
		
		VerifyToWin();
		
		_rotation = false;
		
	}
	
	public List<CirclePart> GetPartsOfType(CirclePart.CircleType ct){
		List<CirclePart> list = new List<CirclePart>();
		for(int i=0;i<circleParts.Length;i++){
			if(circleParts[i].type == ct)
				list.Add(circleParts[i]);
		}
		
		return list;
	}
	
	public void VerifyToWin(){
		// A win needs every Red part at x >= 60 and every Green at x <= -60, or the mirror of
		// that.
		if(ObjsXGreaterThan(GetPartsOfType(CirclePart.CircleType.Red),60)
			&& ObjsXLessThan(GetPartsOfType(CirclePart.CircleType.Green),-60)){
			print("WINN");
			if(actionWhenWin != null){
				actionWhenWin();
				return;
			}				
		}
		
		if(ObjsXGreaterThan(GetPartsOfType(CirclePart.CircleType.Green),60)
			&& ObjsXLessThan(GetPartsOfType(CirclePart.CircleType.Red),-60)){
			print("WINN");
			if(actionWhenWin != null){
				actionWhenWin();
				return;
			}	
		}
	}
	
	/// <summary>
	/// Draws the three pivots in the editor, converted to world space.
	/// </summary>
	public void OnDrawGizmos(){
		Vector3 wleft = transform.TransformPoint(leftPoint);
		Vector3 wcenter = transform.TransformPoint(centerPoint);
		Vector3 wright = transform.TransformPoint(rightPoint);
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(wleft,5);
		Gizmos.DrawSphere(wcenter,5);
		Gizmos.DrawSphere(wright,5);
	}
}
