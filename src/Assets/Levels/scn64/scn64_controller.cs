/*
 * Ends the level once every silhouette has been found, using Globals.TagVariable1 as the remaining
 * count. Initialize, run from the first Update, sets it to the number of SilhouetteObjects and
 * listens for its change event. When the count reaches 0, the quest is set to int.MaxValue and the
 * level moves on.
 */
using UnityEngine;
[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 64")]
public class scn64_controller : scn_controller
{
    public string nextLevel;
    
    public UIPanel endScenePanelPrefab;

    private bool initialized = false;

    private HintBar hintBar;

    private void Initialize()
    { 
        Quest.New();
        H2Inventory.Instance.HideInventIf();
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = this.OnNext;
        Quest.GetQuest().StageChanged += scn64_controller_StageChanged;
        Globals.SetGameMode(SearchHelper.SearchMode.Search);

        Globals.TagVariable1 = FindObjectsOfType(typeof(SilhouetteObject)).Length;
        Globals.TagVariableChanged += Globals_TagVariableChanged;
        initialized = true;        
    }
    
    void Update()
    {
        if (!initialized) Initialize();
    }

    private void Globals_TagVariableChanged(object sender, System.EventArgs e)
    {
        if (Globals.TagVariable1 == 0)
        {
            Quest.Set(int.MaxValue);
            // Unsubscribing before the load keeps a later change at 0 from starting a second level
            // load.
            Globals.TagVariableChanged -= Globals_TagVariableChanged;
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    private void scn64_controller_StageChanged(object sender, QuestStageChangedEventArgs e)
    {
        
    }

    public void OnNext(Vector2 info)
    {
        
    }
    
    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}
