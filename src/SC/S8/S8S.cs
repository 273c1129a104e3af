/*
 * Sets up the hall from H2Inventory.Instance.tag, a progress value shared with other scenes. Tag 0
 * shows only s8DoorPointer and tag 1 only s9Pointer. Tag 2 hides every pointer and the inventory
 * and runs a text search. Tag 3 disables the search objects and shows the two wing pointers.
 * Finishing the search moves tag to 3.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/S8S")]
public class S8S : MonoBehaviour {
	
	public GameObject s8DoorPointer;
	public GameObject s9Pointer;
	public GameObject s8LeftwingPointer;
	public GameObject s8RightwingPointer;
	
	private bool needshow;
	
	public void Start() {
		H2Inventory.Instance.hintsAllowed=false;
		// A tag outside 0 to 3 matches no branch, so the pointers stay as placed in the scene.
		if (H2Inventory.Instance.tag==0) {
			s8DoorPointer.gameObject.SetActiveRecursively(true);
			s9Pointer.gameObject.SetActiveRecursively(false);
			s8LeftwingPointer.gameObject.SetActiveRecursively(false);
			s8RightwingPointer.gameObject.SetActiveRecursively(false);
			H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
		}
		
		if (H2Inventory.Instance.tag==1) {
			s8DoorPointer.gameObject.SetActiveRecursively(false);
			s9Pointer.gameObject.SetActiveRecursively(true);
			s8LeftwingPointer.gameObject.SetActiveRecursively(false);
			s8RightwingPointer.gameObject.SetActiveRecursively(false);
			H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
		}
		
		if (H2Inventory.Instance.tag==2) {
			s8DoorPointer.gameObject.SetActiveRecursively(false);
			s9Pointer.gameObject.SetActiveRecursively(false);
			s8LeftwingPointer.gameObject.SetActiveRecursively(false);
			s8RightwingPointer.gameObject.SetActiveRecursively(false);
			if (H2Inventory.Instance.inventoryVisible) {
				H2Inventory.Instance.Hide(null);
			}
			// On the first Update, needshow makes the search panel get a second Show call after
			// the one in Start.
			needshow=true;
			H2CommonTextSearchManager stm=GetComponent<H2CommonTextSearchManager>();
			stm.actionWhenItemsCollected=collected;
			H2SearchPanel.Instance.Show(null);
			Globals.setgm(GameMode.Search);
		}
		
		if (H2Inventory.Instance.tag==3) {
			// Every search object in the scene is disabled because the search was already
			// completed on an earlier visit.
			H2SearchTextWithCounterObject[] objs=(H2SearchTextWithCounterObject[])FindObjectsOfType(typeof(H2SearchTextWithCounterObject));
			for (int i=0; i<objs.Length; i++) {
				objs[i].gameObject.SetActiveRecursively(false);
			}
			H2SearchPanel.Instance.Hide(null);
			s8DoorPointer.gameObject.SetActiveRecursively(false);
			s9Pointer.gameObject.SetActiveRecursively(false);
			s8LeftwingPointer.gameObject.SetActiveRecursively(true);
			s8RightwingPointer.gameObject.SetActiveRecursively(true);
			H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
		}
	}
	
	
	void collected() {
		Globals.setgm(GameMode.Common);
		// Storing 3 makes a later visit take the tag-3 branch instead of repeating the search.
		H2Inventory.Instance.tag=3;
		s8LeftwingPointer.gameObject.SetActiveRecursively(true);
		s8RightwingPointer.gameObject.SetActiveRecursively(true);
	}
	
	
	public void Update() {
		if (needshow) {
			needshow=false;
			H2SearchPanel.Instance.Show(null);
		}	
	}
}
