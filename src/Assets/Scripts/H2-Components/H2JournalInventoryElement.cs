/*
 * On mouse release in Common game mode, while allowed, loads and caches the zoom-view prefab named
 * by zoomViewResourceId, then spawns and initialises a copy.
 */
using UnityEngine;

[AddComponentMenu("H2/Journal Inventory Element")]
public class H2JournalInventoryElement : MonoBehaviour {
	public string zoomViewResourceId;
	private H2JournalEntryZoomView zoomViewPrefab;
	public bool allowed = true;

	public H2JournalInventoryElement() {}

	public void OnMouseUp () {
		if(allowed && Globals.gm() == GameMode.Common){
			if(!zoomViewPrefab) zoomViewPrefab = (H2JournalEntryZoomView)Resources.Load(zoomViewResourceId, typeof(H2JournalEntryZoomView));
			if (zoomViewPrefab) {
				// The copy is placed two units toward negative z from this object.
				H2JournalEntryZoomView entry = (H2JournalEntryZoomView)Instantiate(zoomViewPrefab, transform.position + Vector3.forward*-2, Quaternion.identity);
				entry.Init();
			}
		}
	}
}
