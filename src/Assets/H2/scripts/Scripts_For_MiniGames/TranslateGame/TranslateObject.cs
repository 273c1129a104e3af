/*
 * A clickable piece in a sliding mini game that moves along a row of slots owned by the shared
 * manager, always in the direction set by moveType. A quick click (checked in OnMouseUp, timed in
 * Update) calls SetInIndex. SetInIndex asks GetAvailableIndex for an empty slot one or two steps
 * ahead, then starts a coroutine that plays a half-second position clip. When the clip ends, the
 * coroutine frees the old slot, takes the new one and asks the manager to check for a win. The
 * manager's animationStarted flag blocks new moves while a move is running.
 */
using UnityEngine;
using System.Collections;

public class TranslateObject : MonoBehaviour
{
	/// <summary>
	/// The slot this piece occupies. Initialize sets it, and each finished move coroutine replaces
	/// it.
	/// </summary>
	[HideInInspector] public TranslatePosition currentPosition;
	
	public MoveType moveType;
	public int defaultIndex;
	
	/// <summary>
	/// GetAvailableIndex sets this as a side effect, and SetInIndex reads it right after that call.
	/// It defaults to toNear until the first move.
	/// </summary>
	private AnimationType animationType;

	private Vector2 mouseStartClickPosition;
	private Vector2 mouseEndClickPostion;

	private bool clickStarted;
	private float mouseClickTimer;
	/// <summary>
	/// Movement limit in screen pixels, since it is compared against Input.mousePosition values.
	/// </summary>
	private float mouseDelta = 10;
	/// <summary>
	/// Longest press, in seconds, that still counts as a click.
	/// </summary>
	private float mouseClickInterval = 0.3f;

	public Vector3 startPosition;

	public void Start()
	{
	}

	/// <summary>
	/// Looks up the slot for defaultIndex and records the current local position. It does not
	/// change that slot's isEmpty flag.
	/// </summary>
	public void Initialize()
	{
		currentPosition = manager.GetTranslatePositionForIndex(defaultIndex);
		startPosition = transform.localPosition;
	}

	public void OnMouseEnter()
	{
		// Grows the piece by 10% in x and y only.
		transform.localScale = new Vector3(1.1f,1.1f,1.0f);
	}
	
	public void OnMouseExit()
	{
		transform.localScale = Vector3.one;
	}

	public void OnMouseDown()
	{
		if(Globals.gm()!=GameMode.MiniGame) return;

		mouseStartClickPosition = Input.mousePosition;
		// Resets the timer so that Update measures only this press.
		mouseClickTimer = 0.0f;
		clickStarted = true;
	}

	public void OnMouseUp()
	{
		if(Globals.gm()!=GameMode.MiniGame) return;

		bool shouldSetInIndex = false;
		
		mouseEndClickPostion = Input.mousePosition;

		// Example: a press at (100,100) and a release at (106,108) moved exactly 10 pixels, which
		// is not under 10, so no move happens.
		if((mouseEndClickPostion - mouseStartClickPosition).magnitude < mouseDelta)
		{
			// A press longer than 0.3 seconds does nothing, and clickStarted stays true until the
			// next OnMouseDown.
			if(mouseClickTimer < mouseClickInterval)
			{
				mouseClickTimer = 0.0f;
				clickStarted = false;
				shouldSetInIndex = true;
			}
		}
		
		if(shouldSetInIndex)	SetInIndex();
	}

	public void Update()
	{
		if(clickStarted)
		{
			mouseClickTimer+=Time.deltaTime;
		}
	}
	
	public void SetInIndex()
	{	
		if(manager.animationStarted) return;

		int avIndex = GetAvailableIndex();

		// Stops here when GetAvailableIndex found no free slot, so no sound plays.
		if(currentPosition.positionIndex == avIndex) return;

		TranslatePosition pos = manager.GetTranslatePositionForIndex(avIndex);

		// Takes x and y from the slot but keeps the piece's own z.
		Vector3 nextVec = new Vector3(pos.transform.localPosition.x,
		                              pos.transform.localPosition.y,
		                              transform.localPosition.z);
		
		// InSelf has no case because it returns the current index, and the method has already
		// returned at the check above.
		switch(animationType)
		{
			case AnimationType.toNear:
					StartCoroutine(SetupAnimationTranslate1(pos,nextVec)); 
					if(SoundController.Instance)SoundController.Instance.PlaySound(manager.slideCardClip);
				break;

			case AnimationType.toFar:
					StartCoroutine(SetupAnimationTranslate2(pos,nextVec)); 
					if(SoundController.Instance)SoundController.Instance.PlaySound(manager.slideCardClip);
				break;
		}
	}

	/// <summary>
	/// Moves straight to the given slot without checking whether it is empty or within reach, and
	/// plays no sound. It reuses the last animationType, which is InSelf, toNear or toFar.
	/// </summary>
	public void SetInDefaultIndex(int ind)
	{
		if(manager.animationStarted) return;
		
		int avIndex = ind;
		
		TranslatePosition pos = manager.GetTranslatePositionForIndex(avIndex);
		
		Vector3 nextVec = new Vector3(pos.transform.localPosition.x,
		                              pos.transform.localPosition.y,
		                              transform.localPosition.z);
		
		switch(animationType)
		{
		case AnimationType.toNear:
		case AnimationType.InSelf:
			StartCoroutine(SetupAnimationTranslate1(pos,nextVec)); 
			break;
			
		case AnimationType.toFar:
			StartCoroutine(SetupAnimationTranslate2(pos,nextVec)); 
			break;
		}
	}

	/// <summary>
	/// Example: 5 slots, moving right from index 2, with slot 3 occupied and slot 4 empty. The
	/// method returns 4 and sets toFar. From index 4 it returns 4 and sets InSelf.
	/// </summary>
	private int GetAvailableIndex()
	{
		switch(moveType)
		{
		case MoveType.ToRight:

			if(currentPosition.positionIndex == manager.translatePositions.Length-1)
			{
				animationType = AnimationType.InSelf;
				return currentPosition.positionIndex;
			}
			else if(currentPosition.positionIndex+1 < manager.translatePositions.Length && manager.GetTranslatePositionForIndex(currentPosition.positionIndex+1)!=null && manager.GetTranslatePositionForIndex(currentPosition.positionIndex+1).isEmpty)
			{
				animationType = AnimationType.toNear;
				return currentPosition.positionIndex+1;
			}
			else if(currentPosition.positionIndex+2 < manager.translatePositions.Length && manager.GetTranslatePositionForIndex(currentPosition.positionIndex+2)!=null && manager.GetTranslatePositionForIndex(currentPosition.positionIndex+2).isEmpty)
			{
				animationType = AnimationType.toFar;
				return currentPosition.positionIndex+2;
			}
			else
			{
				animationType = AnimationType.InSelf;
				return currentPosition.positionIndex;
			}

		case MoveType.ToLeft:

			if(currentPosition.positionIndex == 0)
			{
				animationType = AnimationType.InSelf;
				return currentPosition.positionIndex;
			}
			else if(currentPosition.positionIndex-1 > -1 && manager.GetTranslatePositionForIndex(currentPosition.positionIndex-1)!=null && manager.GetTranslatePositionForIndex(currentPosition.positionIndex-1).isEmpty)
			{
				animationType = AnimationType.toNear;
				return currentPosition.positionIndex-1;
			}
			else if(currentPosition.positionIndex-2 > -1 && manager.GetTranslatePositionForIndex(currentPosition.positionIndex-2)!=null && manager.GetTranslatePositionForIndex(currentPosition.positionIndex-2).isEmpty)
			{
				animationType = AnimationType.toFar;
				return currentPosition.positionIndex-2;
			}
			// When neither left slot is free, animationType keeps its previous value, but the
			// returned index equals the current one.
			break;
		}

		return currentPosition.positionIndex;
	}

	public TranslateMiniGameManager manager
	{
		get
		{
			// Resolves the singleton on every access.
			return TranslateMiniGameManager.Instance;
		}
	}

	/// <summary>
	/// Builds a new clip for each move because the start point changes every time. It matches
	/// SetupAnimationTranslate1 except for the clip name.
	/// </summary>
	IEnumerator SetupAnimationTranslate2(TranslatePosition nextPos,Vector3 nextVec)
	{
		manager.animationStarted = true;

		AnimationClip translate_clip = animation.GetClip("translate_clip_2");

		// Removes the previous clip so that AddClip can reuse the name.
		if(translate_clip!=null)
			animation.RemoveClip(translate_clip);

		Keyframe[] translate_frames_x = new Keyframe[2];
		translate_frames_x[0] = new Keyframe(0,transform.localPosition.x);
		// The end key at 0.5 seconds sets the clip length, and so the wait below.
		translate_frames_x[1] = new Keyframe(0.5f,nextVec.x);

		Keyframe[] translate_frames_y = new Keyframe[2];
		translate_frames_y[0] = new Keyframe(0,transform.localPosition.y);
		translate_frames_y[1] = new Keyframe(0.5f,nextVec.y);

		Keyframe[] translate_frames_z = new Keyframe[2];
		translate_frames_z[0] = new Keyframe(0,transform.localPosition.z);
		translate_frames_z[1] = new Keyframe(0.5f,transform.localPosition.z);

		AnimationCurve translate_curve_x = new AnimationCurve(translate_frames_x);
		AnimationCurve translate_curve_y = new AnimationCurve(translate_frames_y);
		AnimationCurve translate_curve_z = new AnimationCurve(translate_frames_z);

		AnimationClip translateClip1 = new AnimationClip();
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.x",translate_curve_x);
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.y",translate_curve_y);
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.z",translate_curve_z);

		animation.AddClip(translateClip1,"translate_clip_2");


		animation.Play("translate_clip_2");

		yield return new WaitForSeconds(animation.GetClip("translate_clip_2").length);

		// Frees the old slot before occupying the new one. Reversing these steps would leave the
		// new slot marked empty when a move goes nowhere.
		currentPosition.isEmpty = true;
		currentPosition = nextPos;
		currentPosition.isEmpty = false;

		// Runs after the occupancy update so the win check sees the new layout.
		manager.ValidateToWin();

		// Cleared last so that no other move can start during the check above.
		manager.animationStarted = false;

	}

	IEnumerator SetupAnimationTranslate1(TranslatePosition nextPos,Vector3 nextVec)
	{

		// Sets the flag before building the clip, so clicks on other pieces are ignored until the
		// slots are updated.
		manager.animationStarted = true;

		AnimationClip translate_clip = animation.GetClip("translate_clip_1");

		if(translate_clip!=null)
			animation.RemoveClip(translate_clip);

		Keyframe[] translate_frames_x = new Keyframe[2];
		translate_frames_x[0] = new Keyframe(0,transform.localPosition.x);
		translate_frames_x[1] = new Keyframe(0.5f,nextVec.x);
		
		Keyframe[] translate_frames_y = new Keyframe[2];
		translate_frames_y[0] = new Keyframe(0,transform.localPosition.y);
		translate_frames_y[1] = new Keyframe(0.5f,nextVec.y);
		
		Keyframe[] translate_frames_z = new Keyframe[2];
		translate_frames_z[0] = new Keyframe(0,transform.localPosition.z);
		translate_frames_z[1] = new Keyframe(0.5f,transform.localPosition.z);
		
		AnimationCurve translate_curve_x = new AnimationCurve(translate_frames_x);
		AnimationCurve translate_curve_y = new AnimationCurve(translate_frames_y);
		AnimationCurve translate_curve_z = new AnimationCurve(translate_frames_z);
		
		AnimationClip translateClip1 = new AnimationClip();
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.x",translate_curve_x);
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.y",translate_curve_y);
		translateClip1.SetCurve(string.Empty,typeof(Transform),"localPosition.z",translate_curve_z);
		
		animation.AddClip(translateClip1,"translate_clip_1");
		animation.Play("translate_clip_1");

		yield return new WaitForSeconds(animation.GetClip("translate_clip_1").length);

		currentPosition.isEmpty = true;
		currentPosition = nextPos;
		currentPosition.isEmpty = false;

		manager.ValidateToWin();

		manager.animationStarted = false;
		
	}

	/// <summary>
	/// toNear moves one slot, toFar moves two, and InSelf means the piece stays in place.
	/// </summary>
	public enum AnimationType
	{
		toNear,
		toFar,
		InSelf
	}

	public enum MoveType
	{
		ToRight,
		ToLeft
	}
}
