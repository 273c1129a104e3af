using System.Collections;
using UnityEngine;

public class scn43_controller : scn_controller
{
    public H2DraggableActionReceiver dr;
    public string nextLevel;

    private bool initialized;

    public void Start()
    {
        // Unlike the other scenes, setup runs in Start, not on the first Update.
        Initialize();
    }

    private void Initialize()
    {                    
        // здесь необходимо показать инвентарь, если он не показан, если наш ключ еще не был добавлен - добавить!
        H2Inventory.Instance.ShowInventIfNot(0.01f, null, true);
        // Added only when missing, so arriving with the key already held does not duplicate it.
        if (!H2Inventory.Instance.ContainsId("nkey1"))
            H2Inventory.Instance.AddToInventory("nkey1");
        if (dr)
            dr.paramAction2 = drop_action;
        initialized = true;
    }

    private void drop_action(H2DraggableActionReceiver r, H2DraggableActionElement e)
    {
        // если все верно - ключ перетащили в зону скрытия, следовательно непроницаемая дверь
        // исчезнет, необходимо загрузить следующую сцену
        if (H2Quest.Get("Quest1") == 0 && Globals.gm() == GameMode.InventoryAction)
        {
            H2Quest.Set("Quest1", 10);
            GameObject foundItem = e.DeselectWithoutDestroyingMouse();
            StartCoroutine(anim(foundItem));
        }
    }

    IEnumerator anim(GameObject g)
    {
        // если нет анимации - добавляем
        if (!g.animation)
            g.AddComponent<Animation>();
        AnimationClip clip = new AnimationClip();
        // Alpha fades linearly from its current value to 0 over one second, matching the
        // one-second wait before the level change.
        AnimationCurve c = AnimationCurve.Linear(0, g.renderer.material.GetColor("_Color").a, 1, 0);
        // The empty path targets the material on this same object.
        clip.SetCurve(string.Empty, typeof (Material), "_Color.a", c);
        g.animation.AddClip(clip, "anim");
        g.animation.Play("anim");

        // удаляем ключ
        H2Inventory.Instance.RemoveInventoryElement("nkey1");
        if (SoundController.Instance)
            SoundController.Instance.PlaySound(SoundController.Instance.open_lock_with_keys);
        // перед сменой сцены необходимо пройти забавную анимацию, когда дверь просто исчезает
        yield return new WaitForSeconds(1);
        scn_controller.GoToLvl(nextLevel);
    }
}
