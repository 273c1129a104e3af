/*
 * Loads the localization entries for the current language from an XML text resource into one flat
 * list of LocalizationInfo records, then pushes the matching text into components in the scene.
 * Awake picks the resource by Globals.UserLanguage, parses it, and localizes MultiDialog and
 * HintText objects. Start then localizes "Dialog" LocalizableItems and Counter components, and
 * sends "LocalizeCompleted" to the game object of each scn_controller. Entries are matched by
 * scene name, element type and id, compared after lower-casing. The public lookups read the same
 * list once Init has run.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;

[AddComponentMenu("HG/Localization Manager")]
public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Holds every entry from the loaded resource. It is null until Init runs, and also when the
    /// XML root query does not give exactly one node. In that case the localize steps are skipped
    /// and the public lookups return null.
    /// </summary>
    private List<LocalizationInfo> localizationInfoList;

    /// <summary>
    /// Searches the scene on every access. When no manager exists, it creates a new game object
    /// with one, and Unity runs that component's Awake (and so Init) during AddComponent.
    /// </summary>
    public static LocalizationManager instance
    {
        get
        {
            LocalizationManager manager = (LocalizationManager)FindObjectOfType(typeof(LocalizationManager));
            if (manager == null)
            {
                GameObject obj = new GameObject("localization manager");
                manager = obj.AddComponent<LocalizationManager>();
            }
            return manager;
        }
    }

    void Awake()
    {
       Init();
    }

    public void Init()
    {
        string resourcesFile = null;
        // Maps the language to a resource base name. A language not listed here leaves
        // resourcesFile null.
        switch (Globals.UserLanguage)
        {
            case LocalizarionLanguage.English:
                resourcesFile = "locen";
                break;

            case LocalizarionLanguage.Russian:
                resourcesFile = "locru";
                break;

            case LocalizarionLanguage.DenchMark:
                resourcesFile = "locde";
                break;
            case LocalizarionLanguage.Espanian:
                resourcesFile = "loces";
                break;
            case LocalizarionLanguage.Fran:
                resourcesFile = "locfr";
                break;
            case LocalizarionLanguage.Italian:
                resourcesFile = "locit";
                break;
        }
        localizationInfoList = GetInfoListFromResources(resourcesFile);
        if (localizationInfoList == null)
            return;

        // MultiDialog and HintText get every entry for the loaded scene here in Awake, before any
        // Start runs. They do their own matching on type and id.
        LocalizeMultiDialogs();
        LocalizeHintTexts();
    }

    void Start()
    {
        // Items and counters are only localized when Init produced a list, but the completion
        // message below is sent either way.
        if (localizationInfoList != null)
        {
            LocalizeElementsOfType(Application.loadedLevelName, "Dialog");
            LocalizeCounters();
        }

        // Notify all scenes about the  finish of localization
        object[] rootObjects = FindObjectsOfType(typeof(scn_controller));
        // DontRequireReceiver lets controllers that have no LocalizeCompleted method be skipped
        // without an error.
        for (int i = 0; i < rootObjects.Length; ++i)
        {
            ((scn_controller)rootObjects[i]).gameObject.SendMessage("LocalizeCompleted", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Localizes all localizable elements of the specified type, which are on the specific scene 
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="type"></param>
    private void LocalizeElementsOfType(string sceneName, String type)
    {
        // Items are picked by an exact, case-sensitive match on Type. The entry matching below
        // then uses each item's own Type ignoring case.
        List<LocalizableItem> localizableItems = GetLocalizableItemsOfType(type);
        print("Localizable items found: " + localizableItems.Count);
        foreach (LocalizableItem li in localizableItems)
        {
            List<LocalizationInfo> listOfSceneData = GetElementsBySceneName(localizationInfoList, sceneName);
            List<LocalizationInfo> listOfTypeData = GetElementsByType(listOfSceneData, li.Type);
            List<LocalizationInfo> listOfRequestedData = GetElementsById(listOfTypeData, li.Id);
            // Only the first matching entry is used. Items with no entry keep their current text
            // and log nothing.
            if (listOfRequestedData.Count > 0)
            {
                // A maxLinesInPage of -1 sends the whole cleaned text through SetFullText. Any
                // other value goes through SetText.
                if (li.maxLinesInPage == -1) // if there is no special restrictions for text size
                {
                    print("set full text encounter");
                    // Cleanup removes newlines, turns tabs and carriage returns into spaces, then
                    // trims. For example, "\n\tHello\r\n" becomes " Hello " and then "Hello".
                    li.SetFullText(listOfRequestedData[0].GetTextWithoutNewLineAndTabs().Trim());
                }
                else
                {
                    Debug.Log("set first page");
                    li.SetText(listOfRequestedData[0].GetTextWithoutNewLineAndTabs().Trim());
                }
            }
        }
    }

    private void LocalizeCounters()
    {
        string type = "Counter";  // "type" is a marker for the element that is to be counter
        string sceneName = Application.loadedLevelName;

        List<Counter> counters = GetCountersInScene();
        foreach (Counter c in counters)
        {
            List<LocalizationInfo> listOfSceneData = GetElementsBySceneName(localizationInfoList, sceneName);
            List<LocalizationInfo> listOfTypeData = GetElementsByType(GetElementsBySceneName(localizationInfoList, sceneName), c.Type);
            List<LocalizationInfo> listOfRequestedData = GetElementsById(listOfTypeData, c.Id);

            // Unlike LocalizableItems, a counter with no matching entry logs a warning naming its
            // Type and Id.
            if (listOfRequestedData.Count >= 1)
            {
                c.Localize(listOfRequestedData[0].GetTextWithoutNewLineAndTabs().Trim());
            }
            else
            {
                Debug.LogWarning(string.Format("Not found localization text for element type of: {0} and Id: {1}", c.Type, c.Id));
            }
        }
    }

    void LocalizeMultiDialogs()
    {
        System.Object[] rootObjects = FindObjectsOfType(typeof(MultiDialog));
        for (int j = 0; j < rootObjects.Length; j++)
        {
            ((MultiDialog)rootObjects[j]).Localize(GetElementsBySceneName(localizationInfoList, Application.loadedLevelName));
        }
    }

    void LocalizeHintTexts()
    {
        System.Object[] rootObjects = FindObjectsOfType(typeof(HintText));
        for (int j = 0; j < rootObjects.Length; j++)
        {
            ((HintText)rootObjects[j]).Localize(GetElementsBySceneName(localizationInfoList, Application.loadedLevelName));
        }
    }

    /// <summary>
    /// Expects one root element, with one child element per scene. The child's element name becomes
    /// Scene. Each grandchild carries Type and ItemName attributes, and its inner text becomes
    /// Text.
    /// </summary>
    List<LocalizationInfo> GetInfoListFromResources( string resourceName)
    {

        TextAsset locRec = (TextAsset)Resources.Load(resourceName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps LoadXml from fetching external DTDs or entities.
        xmlDoc.XmlResolver = null;
        StringReader reader = new StringReader(locRec.text);
        //skip the line with <xml... string because XmlDocument will not accept loading from string if <xml is present:
        while (reader.Peek() != (int)'<') reader.Read(); 
        //load the data array
        xmlDoc.LoadXml(reader.ReadToEnd());
        reader.Close();

        //get top node
        XmlNodeList localizationInfo = xmlDoc.SelectNodes("/*");
        if (localizationInfo.Count != 1)
            return null;

        XmlNode localizationInfoNode = localizationInfo[0];

        List<LocalizationInfo> infoList = new List<LocalizationInfo>();
        foreach (XmlNode node in localizationInfoNode.ChildNodes)
        {
            if (node == null)
                continue;
            foreach (XmlNode node1 in node.ChildNodes)
            {
                if (node1 == null)
                    continue;
                // A missing Type or ItemName attribute, or a child node with no attributes such as
                // a comment, throws inside this block. Only the scene name is printed, that entry
                // is dropped, and parsing goes on.
                try
                {
                    XmlAttribute type = node1.Attributes["Type"];
                    XmlAttribute id = node1.Attributes["ItemName"];

                    // Scene comes from the parent element's name, so scene elements must match
                    // Application.loadedLevelName ignoring case.
                    LocalizationInfo info = new LocalizationInfo(node.Name, type.Value, id.Value, node1.InnerText);
                    infoList.Add(info);
                }
                catch (Exception)
                {
                    print("Exception for node: " + node.Name);
                }
            }
        }

        return infoList;
    }

    private List<LocalizableItem> GetLocalizableItemsOfType(string type)
    {
        System.Object[] rootObjects = FindObjectsOfType(typeof(LocalizableItem));
        List<LocalizableItem> resultList = new List<LocalizableItem>();

        for (int j = 0; j < rootObjects.Length; j++)
        {
            if (((LocalizableItem)rootObjects[j]).Type == type)
            {
                resultList.Add((LocalizableItem)rootObjects[j]);
            }
        }
        return resultList;
    }

    /// <summary>
    /// Compares lower-cased values without trimming, unlike the public lookups below. It returns a
    /// new list, which is empty when nothing matches.
    /// </summary>
    private List<LocalizationInfo> GetElementsBySceneName(List<LocalizationInfo> infoList, string sceneName)
    {
        List<LocalizationInfo> resultList = new List<LocalizationInfo>();
        foreach (LocalizationInfo info in infoList)
        {
            if (info.Scene.ToLower() == sceneName.ToLower())
            {
                resultList.Add(info);
            }
        }
        return resultList;
    }
    private List<LocalizationInfo> GetElementsByType(List<LocalizationInfo> infoList, string type)
    {
        List<LocalizationInfo> resultList = new List<LocalizationInfo>();
        foreach (LocalizationInfo info in infoList)
        {
            if (info.Type.ToLower() == type.ToLower())
            {
                resultList.Add(info);
            }
        }
        return resultList;

    }
    private List<LocalizationInfo> GetElementsById(List<LocalizationInfo> infoList, string id)
    {
        List<LocalizationInfo> resultList = new List<LocalizationInfo>();
        foreach (LocalizationInfo info in infoList)
        {
            if (info.Id.ToLower() == id.ToLower())
            {
                resultList.Add(info);
            }
        }
        return resultList;
    }

    /// <summary>
    /// Returns the localized item name (text) with the given id on the given scene, else returns null
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetItemNameById(string scene, string id)
    {
        if (localizationInfoList == null)
            return null;
        foreach (LocalizationInfo li in localizationInfoList)
        {
            // Scene and id are trimmed and lower-cased, but Type must equal "Item" exactly after
            // trimming.
            if (li.Scene.Trim().ToLower() == scene.Trim().ToLower() && id.Trim().ToLower() == li.Id.Trim().ToLower() && li.Type.Trim() == "Item")
            {
                // Returns the first match's raw text, only trimmed. It skips the newline and tab
                // cleanup used elsewhere.
                return li.GetText().Trim();
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the list with LocalizationInfo with the specific type and scene
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<LocalizationInfo> GetInfosByTypeAndScene(string scene, string type)
    {
        // Null here means nothing was loaded. An empty list below means nothing matched.
        if (localizationInfoList == null)
        {
            return null;
        }

        List<LocalizationInfo> resultList = new List<LocalizationInfo>();
        foreach (LocalizationInfo li in localizationInfoList)
        {
            if (scene.Trim().ToLower() == li.Scene.Trim().ToLower() && type.Trim().ToLower() == li.Type.Trim().ToLower())
            {
                resultList.Add(li);
            }
        }
        return resultList;
    }

    private List<Counter> GetCountersInScene()
    {
        List<Counter> resultList = new List<Counter>();
        Counter[] rootObjects = (Counter[])FindObjectsOfType(typeof(Counter));
        for (int j = 0; j < rootObjects.Length; j++)
        {
            resultList.Add(rootObjects[j]);
        }
        return resultList;
    }
}

/// <summary>
/// One parsed entry: scene, element type, id and raw text. Text is only readable through the two
/// getters.
/// </summary>
public class LocalizationInfo
{
    public string Scene;
    public string Type;
    public string Id;  // can have "null" value
    private string Text;

    public LocalizationInfo(string s, string t, string id, string text)
    {
        Scene = s;
        Type = t;
        Id = id;
        Text = text;
    }

    /// <summary>
    /// Returns a cleaned copy and leaves Text unchanged.
    /// </summary>
    public string GetTextWithoutNewLineAndTabs()
    {
        StringBuilder sb = new StringBuilder(Text);
        sb = sb.Replace("\n", String.Empty);
        sb = sb.Replace("\t", " ");
        sb = sb.Replace('\r', ' ');

        return sb.ToString();
    }

    public override string ToString()
    {
        // Each field is left-aligned and padded to 10 characters. Text is not included.
        return string.Format("Scene: {0, -10} Type: {1, -10} Id: {2, -10}",
            this.Scene, this.Type, this.Id);
    }
    public string GetText()
    {
        return Text;
    }
}
