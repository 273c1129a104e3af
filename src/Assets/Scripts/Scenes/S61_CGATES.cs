/*
 * Runs the gate puzzle, where three inventory items must be dragged onto receivers in a fixed
 * order. The stage field tracks progress from 0 to 3. The first two correct drops fade their
 * receiver with a generated color animation, hide it and then advance the stage. The third drop
 * plays a camera zoom with a small vertical wobble, hides the inventory and loads Scene61_Crypt.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/Scene 61 Cemetery Gates")]
public class S61_CGATES : scn_controller {
	// MonoBehaviout methods
	private int stage = 0;
	private void Start() {
		H2Inventory.Instance.SetGUILayer();
		if(!H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.ShowInv();
		}
		
		// Every draggable receiver in the scene shares the one handler, and the handler tells them
		// apart by inventoryResourceId.
		H2DraggableActionReceiver[] receivers = FindObjectsOfType(typeof(H2DraggableActionReceiver))
			as H2DraggableActionReceiver[];
		for (int i = 0; i < receivers.Length; i++) {
			receivers[i].paramAction = drag_handler;
		}
	}
	// Handlers
	private IEnumerator AnimateColor(GameObject g, float time, int st) {
		
		// The object needs an Animation component before clips can be added, so one is created if
		// missing.
		if(!g.animation) {
			g.AddComponent<Animation>();
		}
		
		// Any previous "color_anim" clip is removed, so the AddClip below replaces it rather than
		// leaving stale curves under the same name.
		AnimationClip old_clip = g.animation.GetClip("color_anim");
		if(old_clip) { 
            g.animation.RemoveClip(old_clip); 
        }
		
		// keyframes 
		Keyframe rframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").r);
		// Each channel rises by 0.5, capped at 1, at the halfway point and then falls to 0 at the
		// end. For example, red 0.7 with time 2 goes to 1.0 at 1 s and to 0 at 2 s.
		Keyframe rframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").r + 0.5f));
		Keyframe rframe2 = new Keyframe(time, 0.0f);
		Keyframe[] rframes = new Keyframe[] {rframe0, rframe1, rframe2};
		
		Keyframe gframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").g);
		Keyframe gframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").g + 0.5f));
		Keyframe gframe2 = new Keyframe(time, 0.0f);
		Keyframe[] gframes = new Keyframe[] {gframe0, gframe1, gframe2};
		
		Keyframe bframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").b);
		Keyframe bframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").b + 0.5f));
		Keyframe bframe2 = new Keyframe(time, 0.0f);
		Keyframe[] bframes = new Keyframe[] {bframe0, bframe1, bframe2};
		
		Keyframe aframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").a);
		Keyframe aframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").a + 0.5f));
		Keyframe aframe2 = new Keyframe(time, 0.0f);
		Keyframe[] aframes = new Keyframe[] {aframe0, aframe1, aframe2};
 
 		
		AnimationCurve rcurve = new AnimationCurve(rframes);
		AnimationCurve gcurve = new AnimationCurve(gframes);
		AnimationCurve bcurve = new AnimationCurve(bframes);
		AnimationCurve acurve = new AnimationCurve(aframes);
        
        // add clip
        AnimationClip clip = new AnimationClip();
		// The empty path targets this object's own renderer, and "_Color.r" animates the red
		// channel of its material color; the other three lines do the same for g, b and a.
		clip.SetCurve(string.Empty, typeof(Material), "_Color.r", rcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.g", gcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.b", bcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.a", acurve);
		g.animation.AddClip(clip, "color_anim");
        
        // play clip
        g.animation.Play("color_anim");
        
        // The stage advances only after the full clip has played and the object is deactivated.
        // Until then, a drop of the next item still fails its stage check and does nothing.
        yield return new WaitForSeconds(g.animation.GetClip("color_anim").length);        
		g.SetActiveRecursively(false);
		stage = st;
	}
	
	private IEnumerator AnimateColor2(GameObject g, float time) {
		
		if(!g.animation) {
			g.AddComponent<Animation>();
		}
		
		AnimationClip old_clip = g.animation.GetClip("color_anim");
		if(old_clip) { 
            g.animation.RemoveClip(old_clip); 
        }
		
		// keyframes 
		Keyframe rframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").r);
		Keyframe rframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").r + 0.5f));
		Keyframe[] rframes = new Keyframe[] {rframe0, rframe1};
		
		Keyframe gframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").g);
		Keyframe gframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").g + 0.5f));
		Keyframe[] gframes = new Keyframe[] {gframe0, gframe1};
		
		Keyframe bframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").b);
		Keyframe bframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").b + 0.5f));
		Keyframe[] bframes = new Keyframe[] {bframe0, bframe1};
		
		Keyframe aframe0 = new Keyframe(0, g.renderer.material.GetColor("_Color").a);
		Keyframe aframe1 = new Keyframe(time/2, Mathf.Min(1,g.renderer.material.GetColor("_Color").a + 0.5f));
		Keyframe aframe2 = new Keyframe(time, 0.0f);
		Keyframe[] aframes = new Keyframe[] {aframe0, aframe1, aframe2};
 
 		
		AnimationCurve rcurve = new AnimationCurve(rframes);
		AnimationCurve gcurve = new AnimationCurve(gframes);
		AnimationCurve bcurve = new AnimationCurve(bframes);
		AnimationCurve acurve = new AnimationCurve(aframes);
        
        // add clip
        AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Material), "_Color.r", rcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.g", gcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.b", bcurve);
		clip.SetCurve(string.Empty, typeof(Material), "_Color.a", acurve);
		g.animation.AddClip(clip, "color_anim");
        
        // play clip
        g.animation.Play("color_anim");
        
        yield return new WaitForSeconds(g.animation.GetClip("color_anim").length);        
	}
	
	/// <summary>
	/// The required order is s21 at stage 0, then s20 at stage 1, then s22 at stage 2. Any other
	/// item, or a right item at the wrong stage, is ignored.
	/// </summary>
	private void drag_handler(H2DraggableActionReceiver receiver) {
		print("called");
		print(receiver.inventoryResourceId + "   " + stage);
		
		if(receiver.inventoryResourceId == "s21" && stage == 0) {
			// Each accepted drop deselects the held item and removes it from the inventory before
			// the receiver reacts.
			H2Inventory.Instance.SelectedElement.Deselect();
			H2Inventory.Instance.RemoveInventoryElement(receiver.inventoryResourceId);
			StartCoroutine(AnimateColor(receiver.gameObject, 2f, 1));
			return;
		}
		
		if(receiver.inventoryResourceId == "s20" && stage == 1) {
			H2Inventory.Instance.SelectedElement.Deselect();
			H2Inventory.Instance.RemoveInventoryElement(receiver.inventoryResourceId);
			StartCoroutine(AnimateColor(receiver.gameObject, 2f, 2));
			return;
		}
		
		if(receiver.inventoryResourceId == "s22" && stage == 2) {
			H2Inventory.Instance.SelectedElement.Deselect();
			H2Inventory.Instance.RemoveInventoryElement(receiver.inventoryResourceId);
			// The stage is set to 3 at once, so no later drop matches any branch while the camera
			// animation runs.
			stage=3;
			StartCoroutine(go_lvl(receiver.gameObject));
			return;
		}
	}
	private IEnumerator go_lvl(GameObject g) {
		float timer = 0;
		Camera cam = Camera.main;
		while (timer < 2) {
			// The orthographic size shrinks linearly over two seconds, from 383 at timer 0 to
			// about 327.7 at timer 2, which zooms the camera in.
			float orthoSize = -27.666666f * timer + 383;
			// Each frame the camera moves by a sine of one cycle per second, at most 0.01 units.
			// These small steps add up into a gentle vertical drift.
			float dy = Mathf.Sin(2 * Mathf.PI * timer) * 0.01f;
			timer += Time.deltaTime;
			cam.orthographicSize = orthoSize;
			Vector3 pos = new Vector3(cam.transform.position.x, cam.transform.position.y + dy, cam.transform.position.z);
			cam.transform.position = pos;
			yield return new WaitForEndOfFrame();
		}
		// The layer is restored before hiding the inventory, undoing the SetGUILayer call made in
		// Start.
		H2Inventory.Instance.SetDefaultLayer();
		H2Inventory.Instance.Hide(hided);
	}
	
	private void hided() {
		GoToLvl("Scene61_Crypt");
	}
}
