/*
 * Loads localized text from an XML resource and answers lookups by scene, item type and item name.
 * Awake parses the resource into a flat list of LocalizationInfo entries, so the data is ready
 * before other objects' Start methods query it. Start can optionally push that list to every
 * LocalizableElement in the scene. The getters search the list linearly, and the item getters
 * filter by the loaded level's name.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

[AddComponentMenu("H2/Localizator")]
public class Localizator : MonoBehaviour {
    public bool localizeOnStart = false;

	public enum LocalizedItemType {
		 Dialog,
		 MultiDialog,
		 Hint,
		 Counter,
		 Item,
		 ItemWithCounter
	}

	/// <summary>
	/// One parsed entry. Count is set from the data only for ItemWithCounter entries and stays 0
	/// otherwise.
	/// </summary>
	public class LocalizationInfo {
		private string sceneName;
		private LocalizedItemType itemType;
		private string itemName;
		private string text;
        private int count;

		public LocalizationInfo(string sceneName, LocalizedItemType itemType, string itemName, string text) {
			this.sceneName = sceneName;
			this.itemType = itemType;
			this.itemName = itemName;
			// Line breaks are removed rather than replaced, then the ends are trimmed: a text of "
			// Red", a newline, then "vase " becomes "Redvase".
			text = text.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();
			this.text = text;
		}

        public int Count { get {return count; } set { count = value; } }
		public string SceneName { get { return sceneName; } }
		public LocalizedItemType ItemType { get { return itemType; } }
		public string Text { get { return text; } }
		public string ItemName { get { return itemName; } }
		
		public override string ToString ()
		{
			string line = string.Format("Scene: {0, -20}Item Type:{1,-10} Text: {2}",this.sceneName, this.itemType, this.text);
			return line;			
		}
	}

	public static Localizator Instance {
		get {
			return FindObjectOfType(typeof(Localizator)) as Localizator;
		}
	}

    private List<LocalizationInfo> localizationInfos = new List<LocalizationInfo>();
	
	public Localizator() {}

	public void Awake(){
        if(localizationInfos == null){
            localizationInfos = new List<LocalizationInfo>();
        }
		ReadLocalizationInfos(Globals.LocalizationResourceName);
		PrintLocalizationInfos();
	}

    public void Start()
    {
        if(localizeOnStart){
            LocalizableElement[] elements = FindObjectsOfType(typeof(LocalizableElement)) as LocalizableElement[];
            for (int i = 0; i < elements.Length; i++) {
                elements[i].Localize(localizationInfos);
            }
        }
    }

    /// <summary>
    /// Returns the text of the first entry matching the trimmed scene name, the type and the
    /// trimmed item name, or an empty string when none matches.
    /// </summary>
    public string GetText(string sceneName, Localizator.LocalizedItemType itemType, string itemName){
		foreach (LocalizationInfo li in localizationInfos) {
			if(li.SceneName.Trim() == sceneName.Trim() && li.ItemType == itemType && li.ItemName.Trim() == itemName.Trim()){
				return li.Text;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Ignores item names: the first Hint entry for the scene is returned.
	/// </summary>
	public string GetHintText(string sceneName){
		foreach (LocalizationInfo li in localizationInfos) {
			if(li.SceneName.Trim() == sceneName.Trim() && li.ItemType == Localizator.LocalizedItemType.Hint){
				return li.Text;	
			}
		}
		return string.Empty;
    }
	
	public List<LocalizationInfo> GetItems(){
		List<LocalizationInfo> items = new List<LocalizationInfo>();
		if(localizationInfos != null){
			foreach (LocalizationInfo li in localizationInfos) {
	            // Only the stored scene name is trimmed before comparing it with
	            // Application.loadedLevelName. Each call builds a new list, which is empty if
	            // nothing matches.
	            if(li.SceneName.Trim() == Application.loadedLevelName && li.ItemType == Localizator.LocalizedItemType.Item){
	                items.Add(li);
	            }
	        }
		}
		return items;
	}

    public List<LocalizationInfo> GetItemsWithCounters(){
        List<LocalizationInfo> items = new List<LocalizationInfo>();
        if(localizationInfos != null){
            foreach (LocalizationInfo li in localizationInfos) {
                if(li.SceneName.Trim() == Application.loadedLevelName && li.ItemType == Localizator.LocalizedItemType.ItemWithCounter){
                    items.Add(li);
                }
            }
        }

        return items;
    }
    /// <summary>
    /// If the resource is missing, nothing is loaded, so the getters return empty strings or empty
    /// lists.
    /// </summary>
    private void ReadLocalizationInfos(string fileName){
		TextAsset text = Resources.Load(fileName) as TextAsset;
		if(text == null){
			return;
		}
		
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(text.text);
		// Children of the document's first node are treated as scene elements.
		XmlNodeList scenes = doc.ChildNodes[0].ChildNodes;

        foreach (XmlNode sceneNode in scenes) {
			localizationInfos.AddRange(ParseSceneNode(sceneNode));
		}
	}

	private List<LocalizationInfo> ParseSceneNode(XmlNode sceneNode){
		List<LocalizationInfo> localizationInfos = new List<LocalizationInfo>();

		// Comments and nodes without attributes, such as text nodes, yield no entries.
		if(sceneNode == null || sceneNode.NodeType == XmlNodeType.Comment || sceneNode.ChildNodes == null || sceneNode.Attributes == null){
			return localizationInfos;
		}
		
		foreach (XmlNode node in sceneNode.ChildNodes) {
			if(node.NodeType != XmlNodeType.Comment){
				// The element name becomes the scene name. Type must exactly name a
				// LocalizedItemType or Enum.Parse throws, and a missing Type or ItemName attribute
				// throws as well.
				LocalizationInfo info = new LocalizationInfo(sceneNode.Name, (LocalizedItemType) System.Enum.Parse(typeof(LocalizedItemType), node.Attributes["Type"].Value), node.Attributes["ItemName"].Value, node.InnerText);
                if(info.ItemType == LocalizedItemType.ItemWithCounter) {
                    // Count is read only for ItemWithCounter entries and must be an integer,
                    // otherwise int.Parse throws.
                    info.Count = int.Parse(node.Attributes["Count"].Value);
                }
                localizationInfos.Add(info);
			}
		}

		return localizationInfos;
	}
	
	private void PrintLocalizationInfos(){
		if(localizationInfos != null){
			foreach (LocalizationInfo li in localizationInfos) {
			}
		}
	}
}
