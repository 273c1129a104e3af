/*
 * Holds an item's game and inventory views, which one is current, an id and a name.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	public GameObject GameView;
	public GameObject InventoryView;
	public int Id;
	public string Name;

  /// <summary>
  /// Stays Default until Inventory switches it.
  /// </summary>
  public ViewMode currentViewMode = ViewMode.Default;

  public enum ViewMode
  {
		Game,
		Inventory,
		Default
  }

}
