/*
 * Scene controller that shows the inventory and plays a pointer's intro animation on start, then
 * moves to nextLevelName the first time the player clicks that pointer in common game mode.
 */
using UnityEngine;
using System.Collections;

public class scn8a_controller : scn_controller
{
    public Collider pointer;
    public string nextLevelName;

    void Start()
    {
        StartCoroutine(StartPointer());
        gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
    }

    IEnumerator StartPointer()
    {
        if(pointer != null)
        {
            pointer.gameObject.SetActiveRecursively(true);

            if(pointer.gameObject.animation != null)
            {
                pointer.gameObject.animation.Play();
                yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
            }

        }
    }

    public void OnNext(Vector2 pos)
    {
        if(Globals.gm() == GameMode.Common)
        {
            // Setting Quest1 to 10 makes this check fail on later clicks, so the level change runs
            // once.
            if(H2Quest.Get("Quest1") == 0 && Globals.ObjName(pos) == pointer.name)
            {
                H2Quest.Set("Quest1", 10);
                scn_controller.GoToLvl(nextLevelName);
            }
        }
    }
}
