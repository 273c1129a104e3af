/*
 * Lets an item shown in the inventory be dragged with one finger and dropped on a door object to
 * end the level. Update finds or creates the scene controller and its search helper, keeps them,
 * and then runs the drag handler. The handler runs only when the helper is not in menu mode,
 * dragging is enabled and the item is in inventory view mode. A drag belongs to the finger that
 * started it on this object. Releasing over the door plays the sounds and starts LoadLevel, while
 * any other release or cancel snaps the inventory view back to its default slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class InInventoryInventoryObject : MonoBehaviour
{
	public bool dragEnabled;
    public Inventory inventory;
	public InventoryItem inventoryItem;
	public GameObject doorObject;
	public AudioSource takeSound;
	public AudioSource dropDoorSound;
	public UIPanel endSceneAnimationPanel;
	public DropAction actionWhenDrop;
	public string nextLevelName;

	/// <summary>
	/// True while a finger that began on this object is dragging it; fingerId records that finger
	/// so other touches cannot move or drop the item.
	/// </summary>
	private bool dragStarted;
	private scn_controller scn;
	private int fingerId;


	private void OnEnable()
	{
	  // Deactivates the object and its children as soon as it is enabled in game or default view
	  // mode, so it stays visible only in other modes such as inventory.
	  if((inventoryItem.currentViewMode == InventoryItem.ViewMode.Game || 
          inventoryItem.currentViewMode == InventoryItem.ViewMode.Default))
 	  {
 	  	gameObject.SetActiveRecursively(false);
 	  }
 	  
	}


	private void Update () 
	{
	  // The lookup and creation run only until a controller is cached, and a missing search helper
	  // is created just once with these values.
	  if(scn == null)
	  {
	  	 scn = (scn_controller) FindObjectOfType(typeof(scn_controller));
		  if(scn == null)
		  {
		  	GameObject scnObj = new GameObject("Scene controller");
		  	scn = scnObj.AddComponent<scn_controller>();
		  }

		 if(scn.searchHelper == null)
		 {
		   scn.searchHelper = new SearchHelper(-100, -50);
		 }
	  }

	  if(scn.searchHelper.Mode != SearchHelper.SearchMode.Menu &&
	     dragEnabled &&
         inventoryItem.currentViewMode == InventoryItem.ViewMode.Inventory)
	  {
		   ProcessDragInventoryObject();
      }
	}

    public Action dropAction;

	private void ProcessDragInventoryObject()
	{
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				if((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) && !dragStarted)
		        {
		            string name = Globals.GetObjectNameFromScreenPoint(Camera.main, touch.position);
			        if(name == gameObject.name)
			        {
			    	  dragStarted = true;
					  fingerId = touch.fingerId;
			          if(takeSound != null)
		              {
		                takeSound.Play();
			          }
			        }
		        }
		        else if((touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) && dragStarted)
		        {
                  	 if(fingerId == touch.fingerId)
                  	 {
                  	 	 Vector3 newPosition = Camera.main.ScreenToWorldPoint(touch.position);
		                 // Keeps the object's own z, so the drag moves it only across the screen
		                 // plane.
		                 newPosition = new Vector3(newPosition.x, newPosition.y, gameObject.transform.position.z);
		                 gameObject.transform.position = newPosition;
                  	 }
		        }
		        else if(touch.phase == TouchPhase.Ended && dragStarted && fingerId == touch.fingerId)
                {
                  dragStarted = false;
			        if(inventory != null)
			        {
                       if(fingerId == touch.fingerId)
                       {
                       	 // The drop counts as on the door when any collider under the release
                       	 // point has the door object's name.
                       	 if(Globals.NameExistInColliders(Camera.main, touch.position, doorObject.name))
				         {
				           if(takeSound != null && takeSound.isPlaying)
				           {
				  	         takeSound.Stop();
				           }
				           if(dropDoorSound != null) dropDoorSound.Play();
				           StartCoroutine(LoadLevel());
				         }
				         else
				         {
					       dragStarted = false;
					       // A release anywhere else puts the inventory view back at the slot the
					       // inventory computes for this item.
					       inventoryItem.InventoryView.transform.localPosition = inventory.GetDefaultPositionInInventary(inventoryItem);
				         }
                       }
			        }
                }
		        else if(touch.phase == TouchPhase.Canceled && dragStarted)
		        {
		         if(fingerId == touch.fingerId)
		         {
                   dragStarted = false;
				   inventoryItem.InventoryView.transform.localPosition = inventory.GetDefaultPositionInInventary(inventoryItem);
                 }
		        }
				else if(!(Input.touchCount >= 2 && dragStarted) && !(touch.phase == TouchPhase.Ended && fingerId != touch.fingerId))
				{
					dragStarted = false;
					inventoryItem.InventoryView.transform.localPosition = inventory.GetDefaultPositionInInventary(inventoryItem);
				}
			}
		}
	}

	IEnumerator LoadLevel()
	{
	  // Waits one second after the drop before showing the end-scene panel and removing the item.
	  yield return new WaitForSeconds(1);
	  if(endSceneAnimationPanel != null)
      {
        UIPanel panel = (UIPanel)Instantiate(endSceneAnimationPanel, new Vector3(0, 0, -40), Quaternion.identity);
        // The next level loads only when the panel's transition callback fires, after
        // Quest.Destroy; with no panel assigned, no level is loaded here.
        panel.SetTempTransitionDelegate((ppp, transition) => {
          Quest.Destroy();
		  Application.LoadLevel(nextLevelName);
        });
        panel.StartTransition("Bring In Forward");
      }
      // The item is removed right after the transition starts, not after the level loads, and it
      // is removed even when no panel is assigned.
      inventory.Remove(inventoryItem);
	}

	public enum DropAction
	{
	  Scene12Action,
	  None
    }
}
