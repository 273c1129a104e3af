/*
 * Implements a draggable tile in the web minigame. Each tile occupies a WebPosition slot held by
 * the WebManager singleton. Dropping a tile snaps it to the slot under it and swaps it with any
 * tile already there. A link is lit when the neighbouring tile in that direction has a link facing
 * back with the same color. Initialize must run first, because it fills the links array that all
 * link methods read.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/MG/Web Object")]
public class WebObject : MonoBehaviour {
	
	// current position index
	public int currentPositionIndex = 0;
	
	// win position index
	public int winPositionIndex = 0;

	/// <summary>
	/// Set only by Initialize from the child WebLink components; it stays null until then.
	/// </summary>
	private WebLink[] links;

	// animation variables
	private bool animated = false;
	
	// mouse and drag variables
	private Vector3 startMousePos;
	private Vector3 curMousePos;
	/// <summary>
	/// Set on mouse down and cleared on mouse up, so drag and release are handled only for a press
	/// that started a drag.
	/// </summary>
	private bool dragged = false;
	
	// MonoBehaviour methods -------------------------------------------
	
	// initialize start position
	public void Initialize() {
		links = GetComponentsInChildren<WebLink>();
		// Snaps the tile into its own starting slot. Because the slot is vacated first inside
		// AnimateInIndex, no swap happens and the tile ends marked as its occupant.
		StartCoroutine(AnimateInIndex(currentPositionIndex, 0.2f));	
	}
	
	// check object near index
	public void UpdateLinks() {
		// fetching all links
		for(int i=0; i<links.Length; ++i) {

			// searching object near current position
			WebObject nearObj = manager.GetObjectInIndex(manager.GetWebPositionIndexForDirection(
				currentPositionIndex, 
				links[i].direction
			));
			
			// if founded
			if(nearObj) {

				// fetching opposited direction
				WebLink.LinkDirection oppDirection = GetOppositeDirection(links[i].direction);
				
				// if finded links to it
				if(nearObj.HasLinkForDirection(oppDirection)) {
  					// This lookup is never null here, because HasLinkForDirection just found a
  					// link for the same direction.
  					WebLink nearLink = nearObj.GetLinkForDirection(oppDirection);
				
					// if colors equal
					if(nearLink.color == links[i].color) {
						// Matching colors light both halves of the pair; a mismatch restores both.
						nearLink.LightColor();
						links[i].LightColor();
					} else {
						nearLink.RestoreColor();
						links[i].RestoreColor();	
					}
				} else {
					// else restore current link color
					links[i].RestoreColor();	
				}
			} else {
				// restore color
				links[i].RestoreColor();
			}	
		}
		
	}
	
	// WebObject methods -----------------------------------------------
	private WebManager manager {
	// Always returns the shared WebManager.Instance.
	get {
		return WebManager.Instance;
	}
	}
	
	// check the link for some direction
	public bool HasLinkForDirection(WebLink.LinkDirection direction) {
		for(int i=0; i<links.Length; ++i) {
			if(links[i].direction == direction) {
				return true;
			}
		}
		
		return false;
	}
	
	// return founded link
	public WebLink GetLinkForDirection(WebLink.LinkDirection direction) {
		for(int i=0; i<links.Length; ++i) {
			if(links[i].direction == direction) {
				return links[i];	
			}
		}
		
		// Returns null when the tile has no link facing that way.
		return null;
	}
	
	// return opposite link direction
	public WebLink.LinkDirection GetOppositeDirection(WebLink.LinkDirection direction) {
		// Each direction maps to its opposite across the hexagonal set; any other value falls back
		// to Up.
		switch(direction) {
		case WebLink.LinkDirection.LeftUp: return WebLink.LinkDirection.RightDown;
		case WebLink.LinkDirection.Up: return WebLink.LinkDirection.Down;
		case WebLink.LinkDirection.RightUp: return WebLink.LinkDirection.LeftDown;
		case WebLink.LinkDirection.RightDown: return WebLink.LinkDirection.LeftUp;
		case WebLink.LinkDirection.Down: return WebLink.LinkDirection.Up;
		case WebLink.LinkDirection.LeftDown: return WebLink.LinkDirection.RightUp;
		default: return WebLink.LinkDirection.Up;
		}
	}
	
	// animate object in the index
	public IEnumerator AnimateInIndex(int index, float time) {
		// While a move is running, further calls return at once without moving anything.
		if(!animated) {
			animated = true;
			
			// searching current position
			WebPosition curPos = manager.GetPositionInIndex(currentPositionIndex);
			// The current slot is vacated before the target is looked up. So when the target is
			// the current slot, it is seen as empty and no swap partner is picked.
			curPos.isEmpty = true;
			curPos.currentObject = null;
			
			// searching end position
			WebPosition wpos = manager.GetPositionInIndex(index);
			
			// if not finded
			if(!wpos) {
				// If no slot exists at the requested index, the tile returns to its current slot.
				wpos = manager.GetPositionInIndex(currentPositionIndex);	
			}
			
			// check object in the position
			WebObject secondsObj = null;
			// Whatever tile already holds the target slot becomes the swap partner and moves into
			// the slot this tile left.
			if(!wpos.isEmpty) {
				secondsObj = wpos.currentObject;
			}
			
			// move object
			string clipName = "animateinpos" + name;
			AnimationClip oldClip = animation.GetClip(clipName);
			if(oldClip) {
				animation.RemoveClip(oldClip);
			}
			
			// keyframes
			AnimationCurve xcurve = AnimationCurve.Linear(0, transform.localPosition.x, time, wpos.transform.localPosition.x);
			AnimationCurve ycurve = AnimationCurve.Linear(0, transform.localPosition.y, time, wpos.transform.localPosition.y);
			// Depth stays fixed; only x and y move toward the slot.
			AnimationCurve zcurve = AnimationCurve.Linear(0, transform.localPosition.z, time, transform.localPosition.z);
			
			// add clip
			AnimationClip clip = new AnimationClip();
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
			animation.AddClip(clip, clipName);
			
			// move seconds clip if exists
			string sclipName = string.Empty;
			if(secondsObj) {
				sclipName = "animateinpos" + secondsObj.name;
				oldClip = secondsObj.animation.GetClip(sclipName);
				if(oldClip) {
					secondsObj.animation.RemoveClip(oldClip);
				}
				
				// keyframes
				xcurve = AnimationCurve.Linear(0, secondsObj.transform.localPosition.x, time, curPos.transform.localPosition.x);
				ycurve = AnimationCurve.Linear(0, secondsObj.transform.localPosition.y, time, curPos.transform.localPosition.y);
				zcurve = AnimationCurve.Linear(0, secondsObj.transform.localPosition.z, time, secondsObj.transform.localPosition.z);
				
				// add clip
				clip = new AnimationClip();
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
				secondsObj.animation.AddClip(clip, sclipName);
			}
			
			// play clips
			animation.Play(clipName);
			if(secondsObj) {
				secondsObj.animation.Play(sclipName);	
			}
			
			// Slot ownership and indices are updated right away, before the wait. As a result, the
			// UpdateLinks call made just after StartCoroutine already sees the new index.
			wpos.isEmpty = false;
			wpos.currentObject = this;
			currentPositionIndex = wpos.index;
			if(secondsObj) {
				curPos.isEmpty = false;
				curPos.currentObject = secondsObj;
				secondsObj.currentPositionIndex = curPos.index;
			}
			
			yield return new WaitForSeconds(time);
			
			// The partner's links are refreshed only after it has arrived. The moving tile's own
			// links are refreshed by the caller.
			if(secondsObj) {
				secondsObj.UpdateLinks();
				print ("so index: " + secondsObj.currentPositionIndex);
			}
			
			animated = false;
		}
	}
	
	// MonoBehaviour mouse methods ----------------------------
	public void OnMouseDown() {
		// Dragging starts only in MiniGame mode and when no drag is already active.
		if(Globals.gm() == GameMode.MiniGame && !dragged) {
		
			dragged = true;
			startMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			UpdateLinksOnStartDragged();
		}
	}
	public void OnMouseDrag() {
		if(Globals.gm() == GameMode.MiniGame && dragged) {
		
			curMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The position is moved by the change since the last frame, and the start point is
			// reset each time. A 3-unit drag split over two frames of 1 and 2 units still adds up
			// to 3.
			Vector3 delta = curMousePos - startMousePos;
			startMousePos = curMousePos;
			
			transform.localPosition += delta;
		}
	}
	public void OnMouseUp() {
		if(Globals.gm() == GameMode.MiniGame && dragged) {
		
			dragged = false;
			
			// The slot is chosen from the tile's world position at release, not from the mouse
			// position.
			WebPosition pos = manager.GetWebPositionInPoint(transform.position);
			
			// if position not found return to previous index
			if(!pos) {
				// Dropped outside every slot, the tile animates back to its current slot over 0.1
				// s.
				StartCoroutine(AnimateInIndex(currentPositionIndex, 0.1f));
				UpdateLinks();
			} else {
				StartCoroutine(AnimateInIndex(pos.index, 0.1f));
				UpdateLinks();
			}
			// Checked after every release, including one that only snaps back.
			manager.ValidateToWin();
		}
	}
	
	/// <summary>
	/// Restores colors of this tile's links and of the matching neighbour links, so no pair stays
	/// lit while the tile is being dragged.
	/// </summary>
	public void UpdateLinksOnStartDragged() {
		for(int i=0; i<links.Length; ++i) {
			
			// restore color
			links[i].RestoreColor();
			
			// searching object near current position
			WebObject nearObj = manager.GetObjectInIndex(manager.GetWebPositionIndexForDirection(
				currentPositionIndex, 
				links[i].direction
			));
			
			// if founded
			if(nearObj) {

				// fetching opposited direction
				WebLink.LinkDirection oppDirection = GetOppositeDirection(links[i].direction);
				
				// if finded links to it
				if(nearObj.HasLinkForDirection(oppDirection)) {
  					WebLink nearLink = nearObj.GetLinkForDirection(oppDirection);
				
					// if colors equal
					if(nearLink.color == links[i].color) {
						nearLink.RestoreColor();
						links[i].RestoreColor();
					} else {
						nearLink.RestoreColor();
						links[i].RestoreColor();	
					}
				}
			}
		}
	}
}
