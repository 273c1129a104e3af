/*
 * Creates a fresh Quest on Awake. Start routes clicks to OnNext, shows the inventory if it is
 * hidden, and starts the pointer coroutine. In common mode, while Quest1 is 0, clicking the
 * pointer object sets Quest1 to 10 and loads nextLevelName.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("CGQuestGame/Scene Controllers/Scene 8")]
public class scn_8_controller : scn_controller 
{
	public string nextLevelName;
	public Collider pointer;
	public GameObject _background;
	
	void Awake()
	{
		Quest.New();
	}
	void Start()
	{
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		if (!H2Inventory.Instance.inventoryVisible)
		{
			H2Inventory.Instance.ShowInvent(0.01f, null, true);
		}
		StartCoroutine(ShowPointer());

		
	}
	
	
	
	IEnumerator  ShowPointer()
	{
		pointer.gameObject.SetActiveRecursively(true);
		if (pointer.gameObject.animation != null)
		{
			pointer.gameObject.animation.Play();
			// Nothing follows this wait, so it only delays the end of the coroutine and holds back
			// no other code.
			yield return new WaitForSeconds(pointer.gameObject.animation.clip.length);
		}
	}
	
	
	public void OnNext(Vector2 pos)
	{
		if ((H2Quest.Get("Quest1") == 0) && (Globals.gm() == GameMode.Common))
		{
			if (Globals.ObjName(pos) == pointer.name)
			{
				H2Quest.Set("Quest1", 10);
				scn_controller.GoToLvl(nextLevelName);
			}
		}
	}
	
}
