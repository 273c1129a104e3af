/*
 * Makes an item collectible in Search mode: it registers itself for input with Globals, and each
 * reported screen position starts ClickAction. ClickAction checks that the point hits this object,
 * then marks the item, plays its animation and sound, and recolours the matching text entry. It
 * then waits for the animation, counts the item with the search manager and deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/Search Text Object")]
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(SpriteBase))]
public class H2SearchTextObject : MonoBehaviour, IObserver<Vector2> {
    public Camera renderCamera;

    private bool collected = false;
    public string itemName;

    public H2SearchTextObject() {}
	
	public void OnEnable(){
		H2BlumerExcludeObject ebo = GetComponent<H2BlumerExcludeObject>();
		if(!ebo) gameObject.AddComponent<H2BlumerExcludeObject>();
	}
	
	public void Start () {
        Globals.RegisterInput(this);
        if(!renderCamera) renderCamera = Camera.main;
	}
    
    public void OnNext(Vector2 info)
    {
        if(!collected){
            StartCoroutine(ClickAction(info));
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
	
	public IEnumerator ClickAction(Vector2 pos){
		if(Globals.Instance.GetH2GameMode() == GameMode.Search){ 
            if(Globals.GetObjectNameFromScreenPoint(renderCamera, pos) == this.gameObject.name){
				H2TextItemContainer textItemsContainer = H2TextItemContainer.Instance;
				H2TextSearchManager searchManager = H2TextSearchManager.Instance;
				
				if(textItemsContainer != null && searchManager != null && !collected){
					// Set before the wait so that clicks arriving during the animation cannot
					// count the item twice.
					collected = true;
                    if (animation) { animation.Play(); }
                    if(SoundController.Instance){ SoundController.Instance.PlaySound(SoundController.Instance.items); }
					textItemsContainer.ChangeColorForItem(itemName);
                    if (animation) { yield return new WaitForSeconds(animation.clip.length); }
					searchManager.IncrementItems();
					this.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}
