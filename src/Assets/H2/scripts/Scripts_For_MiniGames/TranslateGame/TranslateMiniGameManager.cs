/*
 * Moves TranslateObject pieces between TranslatePosition slots with generated animation clips, and
 * decides when their arrangement wins. Init makes the first child UIButton restart the pieces,
 * starts StartTranslation, and starts an optional child timer. StartTranslation moves every piece
 * to the slot matching its defaultIndex and records that slot as the piece's currentPosition.
 * SetEmptyPositions then flags each slot no piece holds. EmptyPosition and ValidateToWin read
 * those flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TranslateMiniGameManager : MonoBehaviour
{

	public TranslateObject[] translateObjects;
	public TranslatePosition[] translatePositions;
	
	[HideInInspector] public bool animationStarted;
	public delegate void Action();
	/// <summary>
	/// Invoked by ValidateToWin on a win and by the child timer when its time passes; when null,
	/// neither does anything.
	/// </summary>
	public Action actionWhenWin;

	public AudioClip slideCardClip;

	private static TranslateMiniGameManager _instance;
	
	/// <summary>
	/// Looks the manager up in the scene the first time it is read and caches it; returns null when
	/// the scene has none.
	/// </summary>
	public static TranslateMiniGameManager Instance
	{
		get
		{
			if(!_instance)
			{
			    // check if an GameManager is already available in the scene graph
			   _instance = FindObjectOfType(typeof(TranslateMiniGameManager)) as TranslateMiniGameManager;
			}
			return _instance;
		}
	}
	
	public void Awake()
	{

	}
	
	public void Init()
	{
		print("Init called");

		_instance = FindObjectOfType(typeof(TranslateMiniGameManager)) as TranslateMiniGameManager;

		// The first child UIButton restarts the puzzle: every piece goes back to its startPosition
		// and is animated to its default slot again, the same steps Reset performs.
		GetComponentInChildren<UIButton>().SetValueChangedDelegate((obj) => {

			print("button pressed");

			for(int i = 0;i<translateObjects.Length;++i)
			{
				translateObjects[i].transform.localPosition = translateObjects[i].startPosition;
				StartCoroutine(StartTranslation());
			}


			SetEmptyPositions();
		});


		// StartCoroutine runs StartTranslation up to its first yield at once, so the clips are
		// built from the pieces' positions before the Initialize loop below runs.
		StartCoroutine(StartTranslation());
		
		for(int i=0;i<translateObjects.Length;++i)
		{
			translateObjects[i].Initialize();
		}
		
		// When a child H2ButtonTimer exists, its expiry invokes actionWhenWin, the same callback a
		// solved puzzle triggers; with no timer, none is started.
		H2ButtonTimer bt = GetComponentInChildren<H2ButtonTimer>();
		
		if(bt)
		{
			bt.actionWhenTimePassed = delegate {

				if(actionWhenWin!=null)
					actionWhenWin();

			};
			
			bt.StartTimer();
		}
	}

	/// <summary>
	/// The same restart as the button handler in Init, callable directly.
	/// </summary>
	public void Reset()
	{
		print("button pressed");
		
		for(int i = 0;i<translateObjects.Length;++i)
		{
			translateObjects[i].transform.localPosition = translateObjects[i].startPosition;
			StartCoroutine(StartTranslation());
		}
		
		
		SetEmptyPositions();
	}

	/// <summary>
	/// Builds a one-second clip per piece from its current local position to its target slot. It
	/// waits 0.5 s, plays all clips together, then waits 1.2 s so they have finished before it
	/// records the occupied slots.
	/// </summary>
	IEnumerator StartTranslation()
	{
		for(int i =0;i< translateObjects.Length;++i)
		{
			// Removes any clip left under this name by an earlier run before a new one is added
			// under the same name.
			AnimationClip clip = translateObjects[i].animation.GetClip(translateObjects[i].name+"_clip");
			if(clip!=null)
			{
				translateObjects[i].animation.RemoveClip(clip);
			}


			// Each defaultIndex has to match some slot's positionIndex; otherwise targetPosition
			// is null and the keyframes below throw.
			TranslatePosition targetPosition = GetTranslatePositionForIndex(translateObjects[i].defaultIndex);
						

			// Example: a piece at local x -2 whose slot sits at local x 1 gets an x curve from -2
			// at time 0 to 1 at time 1.
			Keyframe[] xframes = new Keyframe[2];
			xframes[0] = new Keyframe(0,translateObjects[i].transform.localPosition.x);
			xframes[1] = new Keyframe(1,targetPosition.transform.localPosition.x);
			
			Keyframe[] yframes = new Keyframe[2];
			yframes[0] = new Keyframe(0,translateObjects[i].transform.localPosition.y);
			yframes[1] = new Keyframe(1,targetPosition.transform.localPosition.y);
			
			// Both z keys hold the piece's current z, so the piece moves only in x and y.
			Keyframe[] zframes = new Keyframe[2];
			zframes[0] = new Keyframe(0,translateObjects[i].transform.localPosition.z);
			zframes[1] = new Keyframe(1,translateObjects[i].transform.localPosition.z);
			
			AnimationCurve xcurve = new AnimationCurve(xframes);
			AnimationCurve ycurve = new AnimationCurve(yframes);
			AnimationCurve zcurve = new AnimationCurve(zframes);
			
			AnimationClip nclip = new AnimationClip();
			// An empty path binds the curves to the piece's own Transform.
			nclip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",xcurve);
			nclip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",ycurve);
			nclip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",zcurve);
			
			translateObjects[i].animation.AddClip(nclip,translateObjects[i].name+"_clip");
		}

		yield return new WaitForSeconds(0.5f);

		for(int i =0;i< translateObjects.Length;++i)
			translateObjects[i].animation.Play(translateObjects[i].name+"_clip");

		yield return new WaitForSeconds(1.2f);

		// Runs after the clips have played and marks each target slot as occupied.
		for(int i = 0;i<translateObjects.Length;++i)
		{	
			// set new position
			TranslatePosition pos = GetTranslatePositionForIndex(translateObjects[i].defaultIndex);
			translateObjects[i].currentPosition = pos;
			translateObjects[i].currentPosition.isEmpty = false;

		}

		SetEmptyPositions();

	}
	

	List<int> GetAllIndices()
	{
		List<int> indexList = new List<int>();
		
		foreach(TranslatePosition position in translatePositions)
		{
			indexList.Add(position.positionIndex);
		}
		
		return indexList;
	}
	
	List<int> GetIndicesOnObjects()
	{
		List<int> indexList = new List<int>();
		
		foreach(TranslateObject obj in translateObjects)
		{
			indexList.Add(obj.currentPosition.positionIndex);
		}
		
		return indexList;
	}
	
	/// <summary>
	/// Flags as empty each slot whose positionIndex matches no piece's currentPosition. Example:
	/// slots 0 to 3 with pieces on 0, 2 and 3 leave index 1, so slot 1 gets isEmpty = true. This
	/// only sets flags to true; StartTranslation sets occupied slots back to false. Each piece
	/// needs a non-null currentPosition here.
	/// </summary>
	void SetEmptyPositions()
	{
		List<int> allIndices = GetAllIndices();
		List<int> indicesOnObjects = GetIndicesOnObjects();
		
		// Except yields the distinct indices of allIndices that are missing from indicesOnObjects.
		List<int> emptyIndices = allIndices.Except(indicesOnObjects).ToList();
		
		foreach(int index in emptyIndices)
		{			
			GetTranslatePositionForIndex(index).isEmpty = true;
			print("index "+index+" set to empty");
		}
	}

	/// <summary>
	/// Gets the empty position.
	/// </summary>
	/// <value>The empty position.</value>
	public TranslatePosition EmptyPosition
	{
		// Returns the first slot in array order that is flagged empty, or null when none is.
		get
		{
			TranslatePosition result = null;
			
			for(int i=0;i<translatePositions.Length;++i)
			{
				if(translatePositions[i].isEmpty)
				{
					result = translatePositions[i];
					break;
				}
			}
			
			return result;
		}
	}

	public int EmptyPositionIndex
	{
		get
		{
			// Returns the array index in translatePositions of the first empty slot, not its
			// positionIndex, or -1 when none is empty.
			int ind = -1;
			
			for(int i=0;i<translatePositions.Length;++i)
			{
				if(translatePositions[i].isEmpty)
				{
					ind = i;
					break;
				}
			}
			
			return ind;
		}
	}

	public int PositionsCount
	{
		get
		{
			return translatePositions.Length;
		}
	}
	
	/// <returns>The position for world point.</returns>
	/// <param name="point">Point.</param>
	public TranslatePosition GetPositionForWorldPoint(Vector3 point)
	{
		// Only x and y are tested against each slot's PositionRect. The first slot in array order
		// that contains the point is returned, or null if none does.
		for(int i=0;i<translatePositions.Length;++i)
		{
			if(translatePositions[i].PositionRect.Contains(new Vector2(point.x,point.y))) 
			{
				return translatePositions[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the translate position for index.
	/// </summary>
	/// <returns>The translate position for index.</returns>
	/// <param name="translatePositionIndex">Index.</param>
	public TranslatePosition GetTranslatePositionForIndex(int translatePositionIndex)
	{
		TranslatePosition result = null;

		for(int i=0;i<translatePositions.Length;++i)
		{
			// Matches on positionIndex, not array order; the first match wins, and null is
			// returned when none matches.
			if(translatePositions[i].positionIndex == translatePositionIndex)
			{
				result = translatePositions[i];
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Gets the objects, which MoveType is ToRight.
	/// </summary>
	/// <returns>The right objects.</returns>
	public List<TranslateObject> ToRightObjects
	{
		get
		{
			List<TranslateObject> list = new List<TranslateObject>();

			// A new list is built on each read, keeping the array order of translateObjects.
			foreach(TranslateObject obj in translateObjects)
			{
				if(obj.moveType == TranslateObject.MoveType.ToRight)
				{
					list.Add(obj);
				}
			}

			return list;
		}
	}

	/// <summary>
	/// Gets the objects, which MoveType is ToLeft.
	/// </summary>
	/// <returns>The left objects.</returns>
	public List<TranslateObject> ToLeftObjects
	{
		get
		{
			List<TranslateObject> list = new List<TranslateObject>();
			
			foreach(TranslateObject obj in translateObjects)
			{
				if(obj.moveType == TranslateObject.MoveType.ToLeft)
				{
					list.Add(obj);
				}
			}
			
			return list;
		}
	}

	/// <summary>
	/// Wins when each ToRight piece lies right of every ToLeft piece and right of the empty slot,
	/// and each ToLeft piece lies left of that slot, all by world x. Example: ToLeft at x -3 and
	/// -2, the empty slot at 0 and ToRight at 2 and 3 pass. The first failed check returns without
	/// calling actionWhenWin.
	/// </summary>
	public void ValidateToWin()
	{

		bool value = true;

		List<TranslateObject> right = ToRightObjects;
		List<TranslateObject> left = ToLeftObjects;

		// An empty slot must exist whenever either list has pieces, since the comparisons below
		// read its transform.
		TranslatePosition empty = EmptyPosition;

		for(int i=0;i<right.Count;++i)
		{
			for(int j=0;j<left.Count;++j)
			{
				// The comparisons are strict, so pieces at equal x do not fail the check.
				if(right[i].transform.position.x < left[j].transform.position.x)
				{
					value = false;
					return;
				}
			}
		}

		if(value)
		{
			for(int i=0;i<right.Count;++i)
			{
				if(right[i].transform.position.x < empty.transform.position.x)
				{
					value = false;
					return;
				}
			}

			for(int i=0;i<left.Count;++i)
			{
				if(left[i].transform.position.x > empty.transform.position.x)
				{
					value = false;
					return;
				}
			}
		}

		if(value && actionWhenWin!=null)
		{

			actionWhenWin();
		}
	}
}
