/*
 * Animates one sign between numbered SlideSignPosition anchors. SlideTo plays a 1-second slide,
 * then records the new anchor index, recomputes inPos against winIndex and asks the manager to
 * check for a win. isSliding is set before the coroutine's first yield, so the sign counts as busy
 * from the moment SlideTo is called.
 */
using UnityEngine;
using System.Collections;

public class SlideSign : MonoBehaviour {

	public SlideSignManager manager {get {return SlideSignManager.Instance;}}

	public int slidePositionIndex;
	public string signName;
	public int winIndex;

	public bool inPos = true;
	[HideInInspector]
	public bool isSliding;

	public void SlideTo (SlideSignPosition pos) {
		StartCoroutine (SlideToProcess (pos));
	}

	/// <summary>
	/// Must run after slidePositionIndex holds its start value; inPos is true only if the sign
	/// starts at its win index.
	/// </summary>
	public void Init () {
		if (slidePositionIndex == winIndex) 
			inPos = true;
		else
			inPos = false;
	}

	IEnumerator SlideToProcess (SlideSignPosition pos) {
		// A slide request made while one is already running is dropped.
		if (isSliding) yield break;
		isSliding = true;

		string aname = name + "_clip";
		AnimationClip clip = animation.GetClip(aname);
		if (clip) animation.RemoveClip (clip);
		
		AnimationCurve xcurve = AnimationCurve.Linear(0, transform.localPosition.x ,1f, pos.transform.localPosition.x);
		AnimationCurve ycurve = AnimationCurve.Linear(0, transform.localPosition.y ,1f, pos.transform.localPosition.y);
		AnimationCurve zcurve = AnimationCurve.Linear(0, transform.localPosition.z ,1f, pos.transform.localPosition.z);
		
		AnimationClip newclip = new AnimationClip();
		newclip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
		newclip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
		newclip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
		string clipName = name + "_clip";
		animation.AddClip(newclip, clipName);
		animation.Play(clipName);

		// slidePositionIndex only changes after this wait, so GetSign still finds the sign at its
		// old index while it moves.
		yield return new WaitForSeconds (animation.GetClip(clipName).length + 0.1f);

		print ("Info for: " + this.name + " slide pos: " + this.slidePositionIndex);
		print ("Info for: " + this.name + " pos.index: " + pos.index);

		slidePositionIndex = pos.index;
		if (pos.index == winIndex) inPos = true;
		else inPos = false;
		isSliding = false;
		manager.VerifyToWin ();
	}

	/// <summary>
	/// Needs the manager's spositions filled and an anchor with this index, since a missing anchor
	/// comes back null.
	/// </summary>
	public void SetOnStart () {
		SlideSignPosition pos = manager.GetSlidePosition (slidePositionIndex);
		transform.localPosition = pos.transform.localPosition;
	}
}
