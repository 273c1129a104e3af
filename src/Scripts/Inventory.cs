/*
 * Keeps items in a fixed grid of rows and columns and fills the first free cell in row-major
 * order. Each placed item's inventory view is made a child of this object at a position set by
 * cell size plus padding. Add plays the item's game-view animation in a coroutine before switching
 * views, while AddWithoutAnimation switches at once and is what Start uses for preset items. The
 * overloads without a cell raise ItemAdded right after the cell is claimed. Remove clears the
 * cell, then fades, reparents and deactivates the item in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public class Inventory : MonoBehaviour
{
	public event ItemAddedDelegate ItemAdded;

	/// <summary>
	/// Indexed [row, col]; a null entry marks a free cell.
	/// </summary>
	public InventoryItem[,] gridItems;
	public InventoryItem[] addOnStart;

	/// <summary>
	/// With the default sizes, each column or row further along moves the view by 64 + 5 = 69
	/// units.
	/// </summary>
	public float CellWidth = 64;
	public float CellHeight = 64;
	public float HorizontalCellPadding = 5;
	public float VerticalCellPadding = 5;
    public int NumberRows = 2;
	public int NumberCols = 4;
	public float zOffset = -0.1f;

	void Awake()
	{
		// Sized once, and the loops below use NumberRows and NumberCols as bounds, so those counts
		// must not grow after this.
		gridItems = new InventoryItem[NumberRows,NumberCols];
	}

	void Start()
	{
	  // Awake has already built the grid here; preset items beyond the free cells are skipped
	  // without error.
	  if(addOnStart != null)
	  {
	    for(int i = 0; i < addOnStart.Length; i++)
	    {
	    	AddWithoutAnimation(addOnStart[i]);
	    }
	  }
	}

	public void Add(InventoryItem item)
	{
		// When the grid is full the item is neither stored nor announced.
		if(ExistEmptyCell())
		{
			int row = 0;
			int col = 0;
			GetEmptyCellRowCol(out row, out col);
		  	Add(item, row, col);
		  	// May fire while the coroutine is still playing the game-view animation.
		  	if(ItemAdded != null)
		  	{
				ItemAdded(this, new ItemAddedEventArgs(item));
		  	}
		}
	}

	public void AddWithoutAnimation(InventoryItem item) {
		if(ExistEmptyCell())
		{
			int row = 0;
			int col = 0;
			GetEmptyCellRowCol(out row, out col);
		  	AddWithoutAnimation(item, row, col);
		  	
		  	if(ItemAdded != null)
		  	{
				ItemAdded(this, new ItemAddedEventArgs(item));
		  	}
		}
	}

 /// <summary>
 /// Stores the item at once so the cell counts as taken during the animation; the cell must be in
 /// range, and no ItemAdded is raised here.
 /// </summary>
 public void Add(InventoryItem item, int row, int col) {
		gridItems[row, col] = item;
		StartCoroutine(FromGameToViewMode(item, row, col));
 }

	public void AddWithoutAnimation(InventoryItem item, int row, int col) {
		gridItems[row, col] = item;

		item.GameView.SetActiveRecursively(false);
		item.currentViewMode = InventoryItem.ViewMode.Inventory;
		item.InventoryView.SetActiveRecursively(true);

	  if(item.InventoryView.GetComponent<SpriteBase>() != null)
	  {
	  	SetSpriteSizeToCell(item.InventoryView.GetComponent<SpriteBase>());
	  }
	  
		// Parenting first makes localPosition relative to the grid's origin.
		item.InventoryView.transform.parent = gameObject.transform;
		// Row 1, column 2 gives x = 2 * 69 = 138 and y = 69 with the defaults.
		float x = col * (CellWidth + HorizontalCellPadding);
		float y = row * (CellHeight + VerticalCellPadding);
		item.InventoryView.transform.localPosition = new Vector3(x, y, zOffset);
	}

	private IEnumerator FromGameToViewMode(InventoryItem item, int row, int col)
	{
	  if(item.GameView.animation != null)
	  {
		item.GameView.animation.Play();
	  }
			// Without an Animation component there is no yield, so the view swap completes during
			// StartCoroutine itself.
			if(item.GameView.animation != null)
			{
				yield return new WaitForSeconds(item.GameView.animation.clip.length);
			}
			item.GameView.SetActiveRecursively(false);
			item.currentViewMode = InventoryItem.ViewMode.Inventory;
			item.InventoryView.SetActiveRecursively(true);
		  if(item.InventoryView.GetComponent<SpriteBase>() != null)
		  {

		  	  SetSpriteSizeToCell(item.InventoryView.GetComponent<SpriteBase>());
		  }
			item.InventoryView.transform.parent = gameObject.transform;
			float x = col * (CellWidth + HorizontalCellPadding);
			float y = row * (CellHeight + VerticalCellPadding);
			item.InventoryView.transform.localPosition = new Vector3(x, y, zOffset);
	}

    /// <summary>
    /// Returns Vector3.zero when the item is absent, which differs from cell (0,0), since that cell
    /// is at (0, 0, zOffset).
    /// </summary>
    public Vector3 GetDefaultPositionInInventary(InventoryItem item)
    {
      for(int row = 0; row < NumberRows; row++)
	  {
		for(int col = 0; col < NumberCols; col++)
		{
          if(gridItems != null && gridItems[row, col] == item)
          {
		    float x = col * (CellWidth + HorizontalCellPadding);
	        float y = row * (CellHeight + VerticalCellPadding);
	        return new Vector3(x, y, zOffset);
          }
		}
	  }
      return Vector3.zero;
    }

	/// <summary>
	/// Fits the sprite inside the cell keeping its aspect ratio: a 128x64 sprite has ratio 2 and
	/// becomes 64 by 32, and a 32x64 sprite has ratio 0.5 and becomes 32 by 64.
	/// </summary>
	private void SetSpriteSizeToCell(SpriteBase sBase)
	{
	  float iW = sBase.width;
	  float iH = sBase.height;
	  float ratio = iW / iH;

	  if(ratio >= 1)
	  {
	  	sBase.SetSize(CellWidth, CellHeight/ratio);
	  }
	  else
	  {
	  	sBase.SetSize(CellWidth * ratio, CellHeight);
	  }
	  
	  BoxCollider collider = sBase.gameObject.GetComponent<BoxCollider>();
	  if(collider != null)
	  {
	  	// Uses the sprite's width and height as read after SetSize, scaled by 1.5, with zero
	  	// depth.
	  	collider.size = new Vector3(sBase.width * 1.5f, sBase.height * 1.5f, 0);
	  }
	}

  private bool ExistEmptyCell()
  {
	for(int row = 0; row < NumberRows; row++)
	{
		for(int col = 0; col < NumberCols; col++)
		{
          if(gridItems != null && gridItems[row, col] == null)
          {
            return true;
          }
		}
	}
	return false;
  }
  private void GetEmptyCellRowCol(out int row, out int col)
  {
  	// Left at int.MinValue when no cell is free; Add checks ExistEmptyCell first so that case is
  	// not reached there.
  	row = col = int.MinValue;
  	for(int nr = 0; nr < NumberRows; nr++)
	{
		for(int nc = 0; nc < NumberCols; nc++)
		{
          if(gridItems[nr, nc] == null)
          {
          	row = nr;
          	col = nc;
          	return;
          }
		}
	}
  }
		
	public void Remove(InventoryItem item) {
	  StartCoroutine(RemoveItemWithFading(item));
	}

	/// <summary>
	/// The cell is cleared before the fade wait, so a new item can take it while this one is still
	/// fading.
	/// </summary>
	private IEnumerator RemoveItemWithFading(InventoryItem item)
	{
	  for(int row = 0; row < NumberRows; row++) {
			for(int col = 0; col < NumberCols; col++) {
				if(gridItems[row,col] == item) {
					gridItems[row,col] = null;
					
						if(item.InventoryView.animation != null)
						{
						  print("Try playing animation");
						  item.InventoryView.animation.Play();
						  yield return new WaitForSeconds(item.InventoryView.animation.clip.length);
						}
						
						item.currentViewMode = InventoryItem.ViewMode.Game;
						// With the view back under the item's own object, deactivating that object
						// hides the view as well.
						item.InventoryView.transform.parent = item.gameObject.transform;
						item.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}

}
public delegate void ItemAddedDelegate(object source, ItemAddedEventArgs args);
public class ItemAddedEventArgs : EventArgs
{
	public InventoryItem inventoryItem;
	public ItemAddedEventArgs(InventoryItem item)
	{
		inventoryItem = item;
	}
}
