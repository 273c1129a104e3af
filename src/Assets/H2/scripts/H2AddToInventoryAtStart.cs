using UnityEngine;
[AddComponentMenu("H2/Add to inventory at start")]
public class H2AddToInventoryAtStart : MonoBehaviour {
	
	public string resourceId;
	
	// Use this for initialization
	void Start () {
		if (H2Inventory.Instance && !(H2Inventory.Instance.ContainsId(resourceId)))
		{
			H2Inventory.Instance.AddToInventory(resourceId);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
