/*
 * Zooms a journal entry into view and back out when it is clicked, using legacy Animation clips
 * built in code. Init records the starting local position and builds two clips, "move" and
 * "moveback". It then plays "move", and only after that clip ends does it attach an
 * H2MouseReceiver. A click plays "moveback" and destroys the GameObject once that clip's length
 * has passed.
 */
using UnityEngine;
using System.Collections;

public class H2JournalEntryZoomView : MonoBehaviour {
	/// <summary>
	/// Local position captured by Init before any animation runs; the moveback clip uses it as its
	/// return target.
	/// </summary>
	private float sx, sy, sz;

	public H2JournalEntryZoomView() {}

	public void Init(){
		sx = transform.localPosition.x;
		sy = transform.localPosition.y;
		sz = transform.localPosition.z;
		// Both clips are built before "move" plays, so each reads the original scale and position.
		// CreateAnimationBack also depends on sx, sy and sz being set above.
		CreateAnimation(0.5f);
		CreateAnimationBack(0.5f);
		StartCoroutine(init_cor());
	}

	private IEnumerator init_cor(){
		animation.Play("move");
		yield return new WaitForSeconds(animation.GetClip("move").length);
		// The click receiver is attached only after the zoom-in finishes, so clicks during the
		// zoom do nothing.
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = click;
	}

	private void click(Vector2 pos){
		StartCoroutine("destroy");
	}

	private IEnumerator destroy(){
		animation.Play("moveback");
		yield return new WaitForSeconds(animation.GetClip("moveback").length);
		Destroy(gameObject);
	}

	private void CreateAnimation(float t){
		if(!animation){
			gameObject.AddComponent<Animation>();
		}
		
		// Any existing clip with this name is removed first, so calling Init again replaces the
		// clip rather than adding a second one.
		AnimationClip ac = animation.GetClip("move");
		if(ac){
			animation.RemoveClip(ac);
		}

		// Example with localScale (0.3, 0.3, 1) and t 0.5: x and y grow from 0.3 to 1 over half a
		// second, z stays at 1, and the position slides to (0, 0, -50).
		AnimationCurve xs = AnimationCurve.Linear(0.0f, transform.localScale.x,t,1);
		AnimationCurve ys = AnimationCurve.Linear(0.0f, transform.localScale.y,t,1);
		AnimationCurve zs = AnimationCurve.Linear(0.0f, transform.localScale.z,t,transform.localScale.z);

		AnimationCurve xc = AnimationCurve.Linear(0.0f,transform.localPosition.x, t, 0.0f);
		AnimationCurve yc = AnimationCurve.Linear(0.0f,transform.localPosition.y, t,0.0f);
		AnimationCurve zc = AnimationCurve.Linear(0.0f,transform.localPosition.z, t,-50.0f);
		
		AnimationCurve color = AnimationCurve.Linear(0.0f,0.0f,t,1.0f);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xs);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", ys);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zs);

		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);

		// Fades the material colour's alpha from 0 to 1 alongside the move.
		clip.SetCurve(string.Empty, typeof(Material), "_Color.a", color);
		
		animation.AddClip(clip,"move");
	}

	private void CreateAnimationBack(float t){
		if(!animation){
			gameObject.AddComponent<Animation>();
		}
		
		AnimationClip ac = animation.GetClip("moveback");
		if(ac){
			animation.RemoveClip(ac);
		}
		
		// Mirrors the move curves, running from scale 1 and position (0, 0, -50) back to the scale
		// and the sx, sy, sz values captured at Init.
		AnimationCurve xs = AnimationCurve.Linear(0.0f,1,t,transform.localScale.x);
		AnimationCurve ys = AnimationCurve.Linear(0.0f,1,t,transform.localScale.y);
		AnimationCurve zs = AnimationCurve.Linear(0.0f, transform.localScale.z,t,transform.localScale.z);	

		AnimationCurve xc = AnimationCurve.Linear(0.0f,0.0f,t,sx);
		AnimationCurve yc = AnimationCurve.Linear(0.0f,0.0f,t,sy);
		AnimationCurve zc = AnimationCurve.Linear(0.0f,-50.0f,t,sz);
		
		AnimationCurve color = AnimationCurve.Linear(0.0f,1.0f,t,0.0f);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xs);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", ys);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zs);
		
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
		
		clip.SetCurve(string.Empty, typeof(Material), "_Color.a", color);
		
		animation.AddClip(clip,"moveback");
	}
}
