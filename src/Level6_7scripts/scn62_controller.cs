/*
 * Loads the next level when the door is tapped at quest stage 0, after Initialize has reset the
 * quest and registered for input. EndDemo is a separate coroutine that shows the end-of-demo image
 * for five seconds and then quits the application.
 */
using System;
using UnityEngine;
using System.Collections;
using static SearchHelper;

[AddComponentMenu("CALRIVAN/Scene Controllers/Scene 62")]
public class scn62_controller : scn_controller, IObserver<Vector2>
{
    public UIPanel endScenePanelPrefab;
    public string nextLevel;
    public Collider doorCollider;

    public SpriteBase endDemoTexture;

    public Camera wc;

    private Boolean initialized = false;

    private void Initialize()
    {
        Quest.New();
        Globals.RegisterInput(this);
        Globals.SetGameMode(SearchHelper.SearchMode.None);
        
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
        if ((Globals.GetGameMode() == SearchMode.None) && (Quest.Get() == 0) && (Globals.GetObjectNameFromScreenPoint(wc, info) == doorCollider.gameObject.name) && (Globals.GetGameMode() != SearchMode.NoteVisible))
        {
            // Stage 10 stops a second door tap from calling GoToLevel again.
            Quest.Set(10);
            scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
        }
    }

    public IEnumerator EndDemo()
    {
        endDemoTexture.gameObject.SetActiveRecursively(true);
        yield return new WaitForSeconds(5);
        // Application.Quit is ignored when running inside the Unity editor, so only a built player
        // closes here.
        Application.Quit();
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

} 
