/*
 * A lock prong that moves between downY and upY in local y through generated clips and reports
 * where it is through currentState. Jump plays a sound and rises over 0.2 s, and Fall drops over
 * 0.3 s. currentState changes only after each clip's length has passed, so a caller that yields on
 * these coroutines sees the final state.
 */
using UnityEngine;
using System.Collections;

public class LockProng : MonoBehaviour
{
	public int index;
	private bool _inJumping;
	private bool _inFalling;
	public float downY;
	public float upY;

	#region Перечисления
	public enum State
	{
		Up,
		Down
	}
	#endregion

	public State currentState = State.Down;

	/// <summary>
	/// Returns at once if a jump is already running; y always starts from downY, not from the
	/// current height.
	/// </summary>
	public IEnumerator Jump()
	{
		if (_inJumping)
		{
			yield break;
		}
		_inJumping = true;
		if (SoundController.Instance)
		{
			SoundController.Instance.PlaySound(SoundController.Instance.mirror_on_stone);
		}
		// Per-object clip name, so the previous jump clip is removed before the new one is added.
		string clipName = "jump" + name;
		AnimationClip currentClip = animation.GetClip(clipName);
		if (currentClip)
		{
			animation.RemoveClip(currentClip);
		}
		float timeToMove = 0.2f;
		AnimationCurve curveX = AnimationCurve.Linear(0, transform.localPosition.x, timeToMove, transform.localPosition.x);
		AnimationCurve curveY = AnimationCurve.Linear(0, downY, timeToMove, upY);
		AnimationCurve curveZ = AnimationCurve.Linear(0, transform.localPosition.z, timeToMove, transform.localPosition.z);
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		animation.AddClip(clip, clipName);
		animation.Play(clipName);
		yield return new WaitForSeconds(animation.GetClip(clipName).length);
		_inJumping = false;
		currentState = State.Up;
	}

	/// <summary>
	/// Returns without moving while a jump is running; otherwise y goes from upY down to downY.
	/// </summary>
	public IEnumerator Fall()
	{
		if (_inJumping)
		{
			yield break;
		}
		_inFalling = true;
		string clipName = "fall" + name;
		AnimationClip oldClip = animation.GetClip(clipName);
		if (oldClip)
		{
			animation.RemoveClip(oldClip);
		}
		float timeToMove = 0.3f;
		AnimationCurve curveX = AnimationCurve.Linear(0, transform.localPosition.x, timeToMove, transform.localPosition.x);
		AnimationCurve curveY = AnimationCurve.Linear(0, upY, timeToMove, downY);
		AnimationCurve curveZ = AnimationCurve.Linear(0, transform.localPosition.z, timeToMove, transform.localPosition.z);
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		animation.AddClip(clip, clipName);
		animation.Play(clipName);
		yield return new WaitForSeconds(animation.GetClip(clipName).length);
		_inFalling = false;
		// The state flips to Down only after the clip's length, so GetProng can pick this prong
		// again only then.
		currentState = State.Down;
	}
}
