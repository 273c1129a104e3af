using UnityEngine;

[AddComponentMenu("CGQuestGame/Item")]
public class Item : MonoBehaviour {
	
	public string itemName = string.Empty;
	/// <summary>
	/// Do not forget set item id if you want the localization manager localize 
	/// any text in your item, when the level will be loaded (in Start() method);
	/// </summary>
	public string itemId = string.Empty;
	

	void Start() {
		LocalizeThisItem();
	}

	protected void LocalizeThisItem() {
		LocalizationManager  locMan = (LocalizationManager) FindObjectOfType(typeof(LocalizationManager));
		if(!string.IsNullOrEmpty(itemId) && locMan != null) {
			string itemName = locMan.GetItemNameById(Application.loadedLevelName, itemId);
			this.itemName = itemName;
		}
	}
}
