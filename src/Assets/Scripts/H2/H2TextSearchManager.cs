/*
 * Base search manager holding the target count; IncrementItems does nothing here, and
 * H2CommonTextSearchManager overrides it.
 */
using UnityEngine;

public class H2TextSearchManager : MonoBehaviour {
	public int finalItemsCount = 10;
	
	public static H2TextSearchManager Instance {
		get {
			return FindObjectOfType(typeof(H2TextSearchManager)) as H2TextSearchManager;
		}
	}

	public H2TextSearchManager() {}

    public virtual void IncrementItems()
    {

    }
}
