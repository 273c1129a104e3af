/*
 * Start builds a grid of red labels from spriteTextPrefab under this object, one for each
 * localization entry of type Item for the loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextItemContainer : MonoBehaviour {
	
	public SpriteText spriteTextPrefab;
	public float columnWidth;
	public float spaceBetweenColumns = 20;
	public float spaceBetwwenRows = 10;
	public int numberColumns = 3; //number of columns in the container

	// Use this for initialization
	void Start () {
		
		  
		float top = 0;
		int j=0;
		int itemsNumber=0;
		
		// generated items
		
		 List<LocalizationInfo> itemsInfo=((LocalizationManager)FindObjectOfType(typeof(LocalizationManager))).GetInfosByTypeAndScene(Application.loadedLevelName,"Item");
		
		 // Without entries, no labels are made.
		 if (itemsInfo==null) 
			 return; 
		
		 foreach(LocalizationInfo li in itemsInfo)
		 { 
			SpriteText instance =
                (SpriteText)Instantiate(this.spriteTextPrefab,
                                        Vector3.zero, Quaternion.identity);
			
			instance.gameObject.layer = 8;
			
			instance.gameObject.transform.parent=this.gameObject.transform;
			// The column j sets x and the row sets y: with columnWidth 100 and spacing 20, three
			// columns sit at x 0, 120 and 240.
			instance.gameObject.transform.localPosition=new Vector3(j*(columnWidth+spaceBetweenColumns), top, -1f);
		    instance.gameObject.GetComponent<Item>().itemName=li.GetText().Trim();
			
			itemsNumber++;
			instance.Text=li.GetText().Trim();
			instance.SetColor(Color.red);
			
			// After the last column, wrap back to column 0 and step down by one text line plus the
			// row spacing.
			if      (j==numberColumns-1) { j=0; top -= instance.characterSize + spaceBetwwenRows;}
			else    j++;				
				
		 }		
		
		
	}
}
