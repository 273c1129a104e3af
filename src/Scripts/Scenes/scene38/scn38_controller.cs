/*
 * Ends a silhouette-assembly scene. The number of ElementForSilhouette objects is stored in
 * Globals.TagVariable1. Each TagVariableChanged notification checks whether that value has reached
 * zero; if it has, the quest is closed and nextLevel is loaded behind endScenePanelPrefab.
 */
using UnityEngine;

public class scn38_controller : scn_controller
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    
    private bool initialized;

    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Quest.Destroy();
        Quest.Set(0);
        Globals.TagVariable1 = FindObjectsOfType(typeof(ElementForSilhouette)).Length;
        Globals.TagVariableChanged += HandleGlobalsTagVariableChanged;
        Globals.SetGameMode(SearchHelper.SearchMode.Search);        
        initialized = true;
    }

    
    private void Update()
    {
        if (!initialized) Initialize();
    }

    private void OnDestroy()
    {
        // Matching unsubscribe for when the scene is left before the count reaches zero.
        Globals.TagVariableChanged -= HandleGlobalsTagVariableChanged;
    }

    private void HandleGlobalsTagVariableChanged(object sender, System.EventArgs e)
    {
        // если мы собрали все элементы силуэта
        if (Globals.TagVariable1 == 0)
        {
            Quest.Set(int.MaxValue);
            SearchHelper.Mode = SearchHelper.SearchMode.None;
            Quest.Destroy();
            // Unsubscribing here stops later change notifications from calling GoToLevel again.
            Globals.TagVariableChanged -= HandleGlobalsTagVariableChanged;
            GoToLevel(nextLevel, endScenePanelPrefab);

        }
    }
}
