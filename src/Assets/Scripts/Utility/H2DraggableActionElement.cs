/*
 * Lets an inventory item be picked up by clicking. Selecting it saves the current game mode on
 * H2Inventory and switches to InventoryAction. It also spawns a cursor sprite that Update keeps
 * under the mouse, brightens the item's material and pulses its scale in a coroutine. Deselect
 * restores the saved mode and the color, then fades the cursor out and destroys it.
 * DeselectWithoutDestroyingMouse instead hands the cursor to the caller. Select first calls
 * H2Inventory.DeselectAll, so only this element ends up selected. Clicking the selected item in
 * InventoryAction mode, or loading a level, undoes the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("H2/Draggable Action Element")]
public class H2DraggableActionElement : MonoBehaviour
{
	public enum State
	{
		Selected, Deselected
	}
	
	/// <summary>
	/// Select acts only from Deselected and the deselect methods only from Selected, so a repeated
	/// call does nothing.
	/// </summary>
	public State currentState = State.Deselected;
    
    public GameObject mouseSpritePrefab;
    public GameObject mouseSprite;

    private Color oldColor;
    /// <summary>
    /// These hold the scale captured when ChangeScale starts; the pulse swings between that scale
    /// and 1.5 times it, then snaps back to it.
    /// </summary>
    private float oscaleX, oscaleY;
    GameMode oldGameMode;
	
	public H2InventoryElement InventoryElement { get {return GetComponent<H2InventoryElement>();} }
	
	public void OnMouseDown()
	{
	}
	
	public void OnMouseUp()
	{
        // Journal elements flagged allowed ignore clicks here, so this handler never selects them.
        if (GetComponent<H2JournalInventoryElement>() && GetComponent<H2JournalInventoryElement>().allowed)
            return;

        // A click outside Menu mode selects the item; a click on the selected item while in
        // InventoryAction mode deselects it.
        if (Globals.gm() != GameMode.Menu && currentState == State.Deselected)
		    Select();
        else if (currentState == State.Selected && Globals.gm()==GameMode.InventoryAction)
            Deselect();
	}

    public void OnLevelWasLoaded(int lvl)
    {
        if (currentState == State.Selected)
            Deselect();
    }
	public void Select()
	{
		if(currentState == State.Deselected)
		{
            H2Inventory.Instance.DeselectAll();
            
            if (Globals.Instance)
            {
                // The previous mode is stored on the shared H2Inventory rather than on this
                // element, and every deselect path restores it from there.
                H2Inventory.Instance.oldGameMode = Globals.Instance.GetH2GameMode();
                Globals.Instance.SetH2GameMode(GameMode.InventoryAction);
            }
			currentState = State.Selected;

            Vector3 vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The cursor's z is the item's z minus 10; Update keeps that z and follows only x and
            // y.
            vec = new Vector3(vec.x,vec.y, transform.position.z - 10);
            mouseSprite = (GameObject)Instantiate(mouseSpritePrefab, vec, Quaternion.identity);

            MeshRenderer mr = GetComponent<MeshRenderer>();
            oldColor = mr.material.GetColor("_Color");
            // Each channel below 0.9 gains 0.1, so 0.5 becomes 0.6 while 0.95 stays 0.95 and no
            // channel passes 1; alpha is kept.
            float r = oldColor.r<0.9f?oldColor.r+0.1f:oldColor.r;
            float g = oldColor.g<0.9f?oldColor.g+0.1f:oldColor.g;
            float b = oldColor.b<0.9f?oldColor.b+0.1f:oldColor.b;
            float a = oldColor.a;
            mr.material.SetColor("_Color", new Color(r, g, b, a));
            
            StartCoroutine(ChangeScale());
		}
	}
	
	public void Deselect()
	{
		// The InventoryAction check means the item stays selected if the game mode was changed
		// elsewhere in the meantime.
		if(currentState == State.Selected && Globals.gm() == GameMode.InventoryAction)
		{
            currentState = State.Deselected;
            if (Globals.Instance)
            {
                Globals.Instance.SetH2GameMode(H2Inventory.Instance.oldGameMode);
            }

            if (mouseSprite)
            {
                mouseSprite.GetComponent<SpriteBase>().Delete();
                // The cursor reference is cleared at once, while the fade coroutine running on
                // this element still holds the object until it destroys it.
                StartCoroutine(AnimateAndDestroy(mouseSprite.gameObject));
                mouseSprite = null;
            }

            MeshRenderer mr = GetComponent<MeshRenderer>();
            mr.material.SetColor("_Color", oldColor);
		}
	}

    /// <summary>
    /// Устанавливает данный объект в состояние невыделенного, при этом возвращает курсорный объект, чтобы произвести свои манипуляции,
    /// с последним и деактивировать этот H2DraggableActionElement
    /// </summary>
    public GameObject DeselectWithoutDestroyingMouse()
    {
        // This stays null when nothing was selected or there was no cursor; otherwise the returned
        // cursor is no longer tracked or destroyed by this element.
        GameObject retVal = null;

        if (currentState == State.Selected && Globals.gm() == GameMode.InventoryAction)
        {
            currentState = State.Deselected;
            if (Globals.Instance)
            {
                Globals.Instance.SetH2GameMode(H2Inventory.Instance.oldGameMode);
            }

            if (mouseSprite)
            {
                retVal = mouseSprite;
                mouseSprite = null;
            }

            MeshRenderer mr = GetComponent<MeshRenderer>();
            mr.material.SetColor("_Color", oldColor);
        }

        return retVal;
    }

    /// <summary>
    /// Builds a one-second clip that keeps r, g and b and fades alpha from its current value to 0.
    /// It replaces any earlier "destroy" clip, plays the clip and destroys the object once the
    /// clip's length has passed.
    /// </summary>
    private IEnumerator AnimateAndDestroy(GameObject go)
    {
        if(!go.animation)
        {
            go.AddComponent<Animation>();
        }

        var oldClip = go.animation.GetClip("destroy");
        if (oldClip)
        {
            go.animation.RemoveClip(oldClip);
        }
        

        var rc = AnimationCurve.Linear(0, go.renderer.material.color.r, 1, go.renderer.material.color.r);
        var gc = AnimationCurve.Linear(0, go.renderer.material.color.g, 1, go.renderer.material.color.g);
        var bc = AnimationCurve.Linear(0, go.renderer.material.color.b, 1, go.renderer.material.color.b);
        var ac = AnimationCurve.Linear(0, go.renderer.material.color.a, 1,           0.0f);

        AnimationClip clip = new AnimationClip();

        clip.SetCurve("", typeof(Material), "_Color.r", rc);
        clip.SetCurve("", typeof(Material), "_Color.g", gc);
        clip.SetCurve("", typeof(Material), "_Color.b", bc);
        clip.SetCurve("", typeof(Material), "_Color.a", ac);
    
        go.animation.AddClip(clip, "destroy");
        go.animation.Play("destroy");
        
        yield return new WaitForSeconds(go.animation.GetClip("destroy").length);

        Destroy(go);

    }
	
	// Update is called once per frame
	public void Update()
	{
        if (currentState == State.Selected && mouseSprite)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mp = new Vector3(mp.x, mp.y, mouseSprite.gameObject.transform.position.z);
            mouseSprite.transform.position = mp;
        }
    }
	
    private IEnumerator ChangeScale()
    {
        float sx;
        float sy;

        sx = oscaleX = transform.localScale.x;
        sy = oscaleY = transform.localScale.y;

        bool isup = true;

        // Scale steps by 0.05 every 0.05 seconds: from 1 it rises to about 1.5 in roughly ten
        // steps, then falls until just below 1 and rises again.
        while (currentState == State.Selected)
        {
            if (isup)
            {
                sx += 0.05f;
                sy += 0.05f;

                transform.localScale = new Vector3(sx, sy, transform.localScale.z);

            }
            else
            {
                sx -= 0.05f;
                sy -= 0.05f;

                transform.localScale = new Vector3(sx, sy, transform.localScale.z);
            }


            if (sx >= oscaleX * 1.5f && sy >= oscaleY * 1.5f)
                isup = false;

            if (sx < oscaleX && sy < oscaleY)
                isup = true;

            yield return new WaitForSeconds(0.05f);
        }

        // Once deselected, the scale returns to the value captured at the start, so no pulse size
        // remains.
        transform.localScale = new Vector3(oscaleX, oscaleY, transform.localScale.z);
    }

}
