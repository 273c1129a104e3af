/*
 * Fills the UIScrollList on the same object with copies of template items from listItems. Each
 * copy is named, and its name is stored in data. The name comes from the template's Item
 * component, or is the literal "item" in AddListItemWithIndex1. Start caches the scroll list and
 * registers InputDelegate, which calls Globals.RemoveDraggableSprite when a drag ends. Each new
 * first touch adds a copy of the first template.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollList))]
[AddComponentMenu("CGQuestGame/Engine/Scroll List Manager")]
public class ScrollListManager : MonoBehaviour {

	public List<UIListItem> listItems = new List<UIListItem>();
	public List<PackedSprite>  draggableSprites = new List<PackedSprite>();

	
	// private members
    private UIScrollList currentScrollListComponent;

	// Use this for initialization
	void Start () {
		this.currentScrollListComponent =
             this.gameObject.GetComponent<UIScrollList>();
		// Update may call AddListItemWithIndex1 only after this runs, since that method uses the
		// cached scroll list.
		this.currentScrollListComponent.SetInputDelegate(this.InputDelegate);
	}
	
	// Update is called once per frame
	void Update () {
	if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) 
	    AddListItemWithIndex1(0);
	}
	
	// custom methods
	public void AddListItemWithIndex(int index)
	{
		// Indices at or beyond Count are ignored without a message.
		if (index >= this.listItems.Count) 
			return;
		
	    UIListItem item = this.listItems[index];
		if (item==null)
		{
			Debug.Log("list item is null");
			return;
		}
		
		string itemName=(item).gameObject.GetComponent<Item>().itemName;
		
		// CreateItem is given the template's game object and the name, and the result is cast back
		// to UIListItem.
		UIListItem newItem = ((UIListItem)this.currentScrollListComponent.
            CreateItem(item.gameObject,itemName));
        newItem.data = itemName;
	}
	
	public void AddListItemWithIndex1(int index)
	{
		if (index >= this.listItems.Count) 
			return;
		
	    UIListItem item = this.listItems[index];
		if (item==null)
		{
			Debug.Log("list item is null");
			return;
		}
		
		UIListItem newItem = ((UIListItem)this.currentScrollListComponent.
            CreateItem(item.gameObject,"item"));
        newItem.data = "item";
	}
	
	public void AddListItemWithName(string itemName)
	{
		UIListItem item = GetItemWithName(itemName);
		if (item == null) 
			return;
		
	    
		string name=(item).gameObject.GetComponent<Item>().itemName;
		
		UIListItem newItem = ((UIListItem)this.currentScrollListComponent.
            CreateItem(item.gameObject,name));
        newItem.data = name;	
	}
	
	
	/// <summary>
	/// Returns the first template whose Item.itemName equals the argument exactly, or null. Each
	/// template needs an Item component.
	/// </summary>
	private UIListItem GetItemWithName(string itemName)
	{
	     foreach(UIListItem li in this.listItems)
	     {  
		    Item s=li.gameObject.GetComponent<Item>();
		    if (s.itemName==itemName) return li;
	     }
		 return null;
	}
	
	/// <summary>
	/// Pairs a list item with a draggable sprite through equal Item.itemName values, returning the
	/// first such sprite or null.
	/// </summary>
	public PackedSprite GetSpriteForListItem(UIListItem li)
	{
		foreach(PackedSprite s in this.draggableSprites)
		{   
		  
			string s1=s.gameObject.GetComponent<Item>().itemName;
			string s2=li.gameObject.GetComponent<Item>().itemName;
			if (s1==s2) 
				return s;
		}
		
		return null;
	}
	
	public void InputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG_END)
		{
			Globals.RemoveDraggableSprite();
		}
	}
	
	
	private void AddRandomItem()
	{
		if (this.listItems.Count == 0) 
			return;
		// The integer overload's maximum is exclusive. With 5 items the index is 0 to 3, and with
		// 1 item it is 0.
		int index = UnityEngine.Random.RandomRange(0, this.listItems.Count-1);
		this.AddListItemWithIndex(index);
	}
	
	
	
}
