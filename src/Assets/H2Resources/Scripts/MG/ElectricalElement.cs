/*
 * Controls one rotatable tile of the electrical-panel mini-game. A short, nearly still click plays
 * a quarter-turn animation. When the clip ends, the manager is asked whether all tiles are in
 * place; if so, every tile is lit and, four seconds later, the win action runs. Hovering brightens
 * the material, and leaving restores the saved colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/Electrical element")]
public class ElectricalElement : MonoBehaviour{
	
	public enum ElementType{
		Lamp,Line,Angle,Tangle,Transformator
	}
	
	float maxClickDuration = 0.3f;
	float maxClickOffset = 10f;
	public Texture2D normalTexture;
	public Texture2D lightTexture;
	
	public ElementType elementType;
	
	public int finalAngle;
	//angulo actual del elemento; funciona de 0 a -270;
	public int currentAngle;
	public bool isTransformator;
	
	public int row;
	public int column;
	
	public enum ViewMode{
		Normal,
		Light
	}
	
	public ViewMode currentViewMode;
	
	public ElectricalPanelMiniGameManager manager{
		get{
			return ElectricalPanelMiniGameManager.Instance;
		}
	}
	
	public void SetRotation(){
		// Forcing the sign negative maps either stored sign to the same rotation; 90 or -90 both
		// give z = -90.
		int posAngle = -Mathf.Abs(currentAngle);
		transform.localRotation = Quaternion.Euler(0,0,posAngle);
	}
	bool inRotated = false;
	public void Rotate(){
		if(!inRotated)
			StartCoroutine(RotateCor());
	}
	
	public List<ElectricalElement> GetNeighboors(){
		List<ElectricalElement> listeles = new List<ElectricalElement>();
		
		// Scans the 3×3 block around the tile, itself and diagonals included, clipped to a 7×7
		// board, and keeps only tiles still in Normal view.
		for(int i=row-1;i<=row+1;i++){
			for(int j=column-1;j<=column+1;j++){
				if(i>=0 && i< 7 && j>= 0 && j<7){
					ElectricalElement ele = manager.GetElement(i,j);
					if(ele != null && ele .currentViewMode == ViewMode.Normal){
						listeles.Add(ele);
					}
				}
			}
		}
		
		return listeles;
	}
	
	public void SetLightTexture(){
		currentViewMode = ViewMode.Light;
		renderer.material.SetTexture("_MainTex",lightTexture);
	}
	
	public void SetNormalTexture(){
		currentViewMode = ViewMode.Normal;
		renderer.material.SetTexture("_MainTex",normalTexture);
	}
	
	public bool InValidPosition(){
		// A Line looks the same after a half turn, so 0 matches -180 and -90 matches -270. Every
		// other type must equal finalAngle exactly.
		if(elementType == ElementType.Line){
			if(finalAngle == 0 || finalAngle == -180){
				if(currentAngle == 0 || currentAngle == -180)
					return true;
			}else if(finalAngle == -90 || finalAngle == -270){
				if(currentAngle == -90 || currentAngle == -270)
					return true;
			}
		}
		
		else{
			if(currentAngle == finalAngle)
				return true;
		}
		
		return false;
		
	}
	
	IEnumerator RotateCor(){
		inRotated = true;
		// Angles step 0, -90, -180, -270, then back to 0. Any other value matches no case and
		// leaves the angle unchanged.
		switch(Mathf.Abs(currentAngle)){
		case 0:
			currentAngle = -90;
			animation.Play("R0_90");
			break;
		case 90:
			currentAngle = -180;
			animation.Play("R90_180");
			break;
		case 180:
			currentAngle = -270;
			animation.Play("R180_270");
			break;
		case 270:
			currentAngle = 0;
			animation.Play("R270_360");
			break;
		}
		// Every step waits the R0_90 clip's length, and inRotated refuses new turns until then.
		yield return new WaitForSeconds(animation.GetClip("R0_90").length);
		inRotated = false;
		if(manager.AllInPositions()){
			manager.SetLightTextures();
			yield return new WaitForSeconds(4f);
			if(manager.actionWhenWin != null)
				manager.actionWhenWin();
		}
	}
	
	Color sourceMaterialColor;
	public void OnMouseEnter(){
		sourceMaterialColor = renderer.material.color;
		// Channels below 0.9 are raised by 1; the rest keep their value.
		float R =sourceMaterialColor.r < 0.9f ?  sourceMaterialColor.r + 1f : sourceMaterialColor.r ;
		float G =sourceMaterialColor.g < 0.9f ?  sourceMaterialColor.g + 1f : sourceMaterialColor.g ;
		float B =sourceMaterialColor.b < 0.9f ?  sourceMaterialColor.b + 1f : sourceMaterialColor.b ;
		float A =sourceMaterialColor.a < 0.9f ?  sourceMaterialColor.a + 1f : sourceMaterialColor.a ;
		
		Color c = new Color(R,G,B,A);
		
		renderer.material.SetColor("_Color",c);
	}
	
	public void OnMouseExit(){
		
		renderer.material.SetColor("_Color",sourceMaterialColor);
	}
	
	bool clickStarted = false;
	float clickTimer;
	Vector2 mouseDownPosition;
	Vector2 mouseUpPosition;
	
	public void OnMouseDown(){
		
		if(!clickStarted){
			clickStarted = true;
			clickTimer = 0;
			mouseDownPosition = Input.mousePosition;
		}
		
	}
	
	public void OnMouseUp(){
		
		if(clickStarted){
			clickStarted = false;
			
			mouseUpPosition = Input.mousePosition;
			
			// For example, a press at (100,100) and release at (105,103) is about 5.8 px apart, so
			// it rotates if the press took under 0.3 s, as timed in Update.
			if((mouseDownPosition - mouseUpPosition).magnitude < maxClickOffset 
				&& clickTimer < maxClickDuration){
				Rotate();
			}
		}
		
	}
	
	public void Update(){
		if(clickStarted){
			clickTimer += Time.deltaTime;
		}
	}
}
