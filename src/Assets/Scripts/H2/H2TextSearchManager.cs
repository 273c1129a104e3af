using UnityEngine;

public class H2TextSearchManager : MonoBehaviour {
	public int finalItemsCount = 10;
	
	public static H2TextSearchManager Instance {
		get {
			H2TextSearchManager instance = FindObjectOfType(typeof(H2TextSearchManager)) as H2TextSearchManager;
			return instance;
		}
	}

	public H2TextSearchManager() {}

    public virtual void IncrementItems()
    {

    }
}
