/*
 * Search scene followed by a hint on the desk. Collecting the items returns to Common mode and
 * starts the hint's particles. Clicking the hint animates it toward the camera. The next click
 * hides the search panel and moves the hint into the inventory, which is shown first if needed,
 * and then loads Scene67_Labyrint.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/SC/S67S")]
public class S67S : scn_controller {
	
	public GameObject desk_hint;

	
	public void Start () {
		H2Inventory.Instance.HideInventIf();

		H2MouseReceiver mm=gameObject.AddComponent<H2MouseReceiver>();
		mm.actionWhenClick=Click;
		
		H2CommonTextSearchManager stm=GetComponent<H2CommonTextSearchManager>();
		stm.actionWhenItemsCollected=collected;
		Globals.setgm(GameMode.Search);
	}
	
	
	void Click(Vector2 pos) {
		// Quest1 goes 0, then 10 while the hint animates, 20 when the animation ends, and 30 after
		// the next click. Both branches reject 10, so clicks during the animation are ignored.
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==0) {
			if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos)==desk_hint.name) {
				H2Quest.Set("Quest1", 10);
				StartCoroutine(desk_hit_anim());
			}
		}
		
		
		// This runs after the first branch, but that branch leaves Quest1 at 10, so one click
		// never triggers both.
		if (Globals.gm()==GameMode.Common && H2Quest.Get("Quest1")==20) {
			H2Quest.Set("Quest1", 30);
			StartCoroutine(show_inv());	
		}
	}

	
	
	void collected() { 
		Globals.setgm(GameMode.Common);
		// Particles start only after the search is done, which marks the hint as the next thing to
		// click.
		ParticleEmitter pe=desk_hint.GetComponentInChildren<ParticleEmitter>();
		if (pe) {
			pe.Emit();
			pe.emit=true;
		}
	}
	
	
		
	
	
	IEnumerator desk_hit_anim() {
		ParticleEmitter pe=desk_hint.GetComponentInChildren<ParticleEmitter>();
		if (pe) {
			pe.emit=false;
		}
		
		// Any earlier clip is removed so the clip can be rebuilt from the hint's current
		// transform.
		AnimationClip clip=desk_hint.animation.GetClip("desk_hint_anim");
		if (clip) {
			desk_hint.animation.RemoveClip(clip);
		}
		// Each curve runs from the current value at time 0 to a fixed value at time 1. For
		// example, position z goes from its current value to -30, and scale ends at 1 on every
		// axis.
		AnimationCurve xcurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localPosition.x, 1.0f, 0.0f);
		AnimationCurve ycurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localPosition.y, 1.0f, 0.0f);
		AnimationCurve zcurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localPosition.z, 1.0f, -30.0f);
		
		AnimationCurve sxcurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localScale.x, 1.0f, 1.0f);
		AnimationCurve sycurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localScale.y, 1.0f, 1.0f);
		AnimationCurve szcurve=AnimationCurve.Linear(0.0f, desk_hint.transform.localScale.z, 1.0f, 1.0f);
		
		clip=new AnimationClip();
		clip.SetCurve("", typeof(Transform), "localPosition.x", xcurve);
		clip.SetCurve("", typeof(Transform), "localPosition.y", ycurve);
		clip.SetCurve("", typeof(Transform), "localPosition.z", zcurve);
		clip.SetCurve("", typeof(Transform), "localScale.x",    sxcurve);
		clip.SetCurve("", typeof(Transform), "localScale.y",    sycurve);
		clip.SetCurve("", typeof(Transform), "localScale.z",    szcurve);
		
		desk_hint.animation.AddClip(clip, "desk_hint_anim");
		desk_hint.animation.Play("desk_hint_anim");
		// The curves make the clip 1 second long, so this waits 2 seconds before Quest1 becomes
		// 20.
		yield return new WaitForSeconds(desk_hint.animation.GetClip("desk_hint_anim").length*2.0f);
		H2Quest.Set("Quest1", 20);
	}
	
	
	
	IEnumerator show_inv() {
		yield return new WaitForSeconds(0.1f);
		H2SearchPanel.Instance.Hide(sp_hided);
	}
	
	
	void sp_hided() {
		// Both paths end in MoveInHitns and the same scene load; the first path only shows the
		// inventory beforehand.
		if (!H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.ShowInv(0.2f, delegate() {
				H2Inventory.Instance.MoveInHitns(desk_hint.gameObject, delegate() {
					GoToLvl("Scene67_Labyrint");
				});
			});
		}
		else {
			H2Inventory.Instance.MoveInHitns(desk_hint.gameObject, delegate() {
				GoToLvl("Scene67_Labyrint");
			});
		}

	}
}
