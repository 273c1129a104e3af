/*
 * Runs the same two-circle puzzle with keyframed clips. Before each turn, every part is reparented
 * to leftObj or rightObj by its x in this object's space, so it moves with the circle whose clip
 * plays. The left circle toggles between S0 and S180; the right steps through S0, S90, S180, S270
 * and back. Each step waits its clip's length, records the new state, clears the busy flag and
 * checks for a win. Initialize wires the buttons and the child timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CircleManagerNew : MonoBehaviour {
	
	public Circle leftObj,rightObj;
	
	public H2Action actionWhenWin;
	
	public UIButton btn180;
	public UIButton btn90;
	
	bool _rotation;
	public CirclePart[] circleParts;
	
	public void Initialize(){
		
		btn180.SetValueChangedDelegate((obj1)=>{
			if(Globals.gm() != GameMode.MiniGame)
				return;

			if(_rotation == false){
				_rotation = true;
				StartCoroutine(Rotate180());
			}	
		});
		
		btn90.SetValueChangedDelegate((obj2)=>{
			
			
			if(Globals.gm() != GameMode.MiniGame)
				return;
			
			if(_rotation == false){
				_rotation = true;
				StartCoroutine(Rotate90()); 
			}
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
	
	/// <summary>
	/// Parts with x &gt; -60 join the right circle and the rest the left. UpdateLeftCircle uses x
	/// &lt; 60 instead, so the middle band goes to whichever circle is about to turn.
	/// </summary>
	public void UpdateRightCircle(){
		//actualizando los objetos
		for(int j=0;j<circleParts.Length;j++){
			// A part's world position is converted into this object's space, because its
			// localPosition depends on which circle it was last parented to.
			if(transform.InverseTransformPoint(circleParts[j].transform.position).x > -60){
				circleParts[j].transform.parent = rightObj.transform;
			}
			else{
				circleParts[j].transform.parent = leftObj.transform;
			}
		}
		
	}
	
	public void UpdateLeftCircle(){
		//actualizando los objetos
		for(int j=0;j<circleParts.Length;j++){
			if(transform.InverseTransformPoint(circleParts[j].transform.position).x < 60){			
				circleParts[j].transform.parent = leftObj.transform;
			}
			else{
				circleParts[j].transform.parent = rightObj.transform;
			}
		}
	}
	
	IEnumerator Rotate180(){
		
		// Reparenting has to happen before the clip starts, or parts would stay on the circle that
		// turned last.
		UpdateLeftCircle();
		
		if(leftObj.currentState == Circle.State.S0){
			
			leftObj.animation.Play("a0180");
			yield return new WaitForSeconds(leftObj.animation.GetClip("a0180").length);
			leftObj.currentState = Circle.State.S180;
			// The flag is cleared only after the clip's length has passed, so clicks during the
			// animation are ignored.
			_rotation = false;
			
		}
		else if(leftObj.currentState == Circle.State.S180){
			
			leftObj.animation.Play("a1800");
			yield return new WaitForSeconds(leftObj.animation.GetClip("a1800").length);
			leftObj.currentState = Circle.State.S0;
			_rotation = false;
			
		}
		
		VerifyToWin();
		
	}
	
	IEnumerator Rotate90(){
		
		UpdateRightCircle();
		
		if(rightObj.currentState == Circle.State.S0){
			rightObj.animation.Play("a090");
			yield return new WaitForSeconds(rightObj.animation.GetClip("a090").length);
			rightObj.currentState = Circle.State.S90;
			_rotation = false;
			
		}
		else if(rightObj.currentState == Circle.State.S90){
			
			rightObj.animation.Play("a90180");
			
			yield return new WaitForSeconds(rightObj.animation.GetClip("a90180").length);
			rightObj.currentState = Circle.State.S180;
			_rotation = false;
			
		}
		else if(rightObj.currentState == Circle.State.S180){
			
			rightObj.animation.Play("a180270");
			yield return new WaitForSeconds(rightObj.animation.GetClip("a180270").length);
			rightObj.currentState = Circle.State.S270;
			
			_rotation = false;
			
		}
		else if(rightObj.currentState == Circle.State.S270){
			
			rightObj.animation.Play("a2700");
			yield return new WaitForSeconds(rightObj.animation.GetClip("a2700").length);			
			rightObj.currentState = Circle.State.S0;
			
			_rotation = false;
		}
		
		VerifyToWin();
	}
	
	//comprueba si todas las partes de "cpart" son mayores que cierto X "val"
	public bool ObjsXGreaterThan(List<CirclePart> cparts,float val){
		for(int i=0;i<cparts.Count;i++){			
			// An empty list passes here too, so a missing colour never blocks a win.
			if(transform.InverseTransformPoint(cparts[i].transform.position).x < val)
				return false;
		}
		return true;
	}
	
	public bool ObjsXLessThan(List<CirclePart> cparts,float val){
		for(int i=0;i<cparts.Count;i++){
			if(transform.InverseTransformPoint(cparts[i].transform.position).x > val)
				return false;
		}
		return true;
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
		// Checked in this object's space: for example, a Red part at x 70 passes the first test
		// and one at 50 fails it.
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
}
