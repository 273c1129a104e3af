/*
 * Moves to the next level on the first tap anywhere once initialization has run. Initialize hides
 * the inventory, resets the quest and registers for input, and OnNext checks only the game mode
 * and stage 0.
 */
using System;
using static SearchHelper;
using UnityEngine;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 55")]
public class scn55_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;

    private Boolean initialized = false;

    private void Initialize()
    {
        H2Inventory.Instance.HideInventIf();
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchMode.None);
        initialized = true;
    }

    private void Update()
    {
        // дожидаемcя инициализации
        if (!initialized)
        {
            Initialize();
        }
    }

    // слежу за сообщениями от входного потока. и переключаю сцены
    public void OnNext(Vector2 info)
    {
        if ((Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 0))
        {
            // Setting stage 10 first makes every later tap fail the stage check, so GoToLevel is
            // called once.
            Quest.Set(10);
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

} 
