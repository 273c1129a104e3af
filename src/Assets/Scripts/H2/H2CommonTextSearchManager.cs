/*
 * Counts collected items and calls actionWhenItemsCollected once, on the call where the count
 * reaches finalItemsCount; later calls only increment the count.
 */
using UnityEngine;

public class H2CommonTextSearchManager : H2TextSearchManager {
	private int itemsCount = 0;
	public H2Action actionWhenItemsCollected;

	public H2CommonTextSearchManager() {}

    public override void IncrementItems()
    {
        itemsCount++;
        if(itemsCount == finalItemsCount){
            if(actionWhenItemsCollected != null){
                actionWhenItemsCollected();
            }
        }       
    }
}
