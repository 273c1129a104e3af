/*
 * Turns a dial by touch and maps its angle to one of ten numbers. In Roller mode, Update follows
 * touches. A touch that begins on this object starts a roll, and each move rotates the object
 * about Z by the turn between successive touch directions. Any touch that ends or is cancelled
 * raises RollChnaged. After each turn UpdateNumbers reads the Z angle, shows the matching entry of
 * numbers and prepares the args that the next release sends.
 */
using UnityEngine;

[AddComponentMenu("HG/Input/Touch Roller")]
public class TouchRoller : MonoBehaviour
{
	public Camera worldCamera;
	public GameObject[] numbers;
	private bool rollStarted;
	private Vector2 previousDirection;
	private Vector2 currentDirection;
	private Vector2 centerPosition;
	private float totalRotation;
	private int activeNumber;
	public event RollChangedDelegate RollChnaged;
	public AudioClip changeNumberSound;
	public AudioSource source;
	
	/// <summary>
	/// These are the last args built by UpdateNumbers. They stay null until the number first
	/// changes while RollChnaged has a subscriber, and they are sent unchanged on every release.
	/// </summary>
	private RollChangedEventArgs rcea;
	
	private void Start()
	{
		centerPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
		// activeNumber starts at 0, so at a start angle inside band 0 no entry of numbers is
		// switched and they keep their scene state.
		UpdateNumbers();
	}
	
	private void Update()
	{
		if (Globals.GetGameMode() == SearchHelper.SearchMode.Roller)
		{
			if (Input.touchCount > 0)
			{
				foreach (Touch t in Input.touches)
				{
					if (t.phase == TouchPhase.Began)
					{
						if (Globals.GetObjectNameFromScreenPoint(worldCamera, t.position) == gameObject.name)
						{
							rollStarted = true;
							previousDirection = ConvertTouchPosToDirection(worldCamera, t.position);
						}
					}
					if (t.phase == TouchPhase.Moved)
					{
						if (rollStarted)
						{
							currentDirection = ConvertTouchPosToDirection(worldCamera, t.position);
							// The rotation takes the previous direction onto the current one, and
							// its z component carries the sign and size of the turn about Z.
							Quaternion rot = Quaternion.FromToRotation(previousDirection, currentDirection);
							float axisZ = rot.z;
							if (Mathf.Abs(axisZ) > 15.0f)
								axisZ = 15.0f * Mathf.Sign(axisZ);
							// That z component times 60 is applied as degrees about Z, and the new
							// direction is then stored so the next move is measured from here.
							gameObject.transform.Rotate(new Vector3(0, 0, 1), axisZ * 60);
							totalRotation += axisZ;
							previousDirection = currentDirection;
							UpdateNumbers();
						}
					}
					// This fires for any ending touch in Roller mode, including one that never
					// started a roll, and it carries the args from the last number change.
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{
						if (RollChnaged != null)
						{
							RollChnaged(this, rcea);
						}
						rollStarted = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// ind must be a valid index of numbers. Every entry is hidden first, so only that one stays
	/// active.
	/// </summary>
	private void ActivateNumber(int ind)
	{
		if (numbers != null)
		{
			for(int i = 0; i < numbers.Length; i++)
				numbers[i].SetActiveRecursively(false);
			numbers[ind].SetActiveRecursively(true);
		}
	}
	
	private void UpdateNumbers()
	{
		// Each number owns a 36-degree band of the local Z angle, with 0 centred on 0 degrees. For
		// example, 100 falls in (90, 126] and selects 3, and 350 lies past 342 and selects 0.
		float ang = gameObject.transform.localRotation.eulerAngles.z;
		if ((ang <= 18.0f) || (ang > 342.0f))
		{
			// A band is acted on only when it differs from activeNumber. The new args and the
			// click sound are produced only when RollChnaged has a subscriber, because both sit
			// inside that check.
			if (activeNumber != 0)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(0);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 0;
				ActivateNumber(0);
			}
		}
		if ((ang > 18.0f) && (ang <= 54.0f))
			if (activeNumber != 1)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(1);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 1;
				ActivateNumber(1);
			}
		if ((ang > 54.0f) && (ang <= 90.0f))
			if (activeNumber != 2)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(2);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 2;
				ActivateNumber(2);
			}
		if ((ang > 90.0f) && (ang <= 126.0f))
			if (activeNumber != 3)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(3);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 3;
				ActivateNumber(3);
			}
		if ((ang > 126.0f) && (ang <= 162.0f))
			if (activeNumber != 4)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(4);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 4;
				ActivateNumber(4);
			}
		if ((ang > 162.0f) && (ang <= 198.0f))
			if (activeNumber != 5)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(5);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 5;
				ActivateNumber(5);
			}
		if ((ang > 198.0f) && (ang <= 234.0f))
			if (activeNumber != 6)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(6);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 6;
				ActivateNumber(6);
			}
		if ((ang > 234.0f) && (ang <= 270.0f))
			if (activeNumber != 7)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(7);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 7;
				ActivateNumber(7);
			}
		if ((ang > 270.0f) && (ang <= 306.0f))
			if (activeNumber != 8)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(8);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 8;
				ActivateNumber(8);
			}
		if ((ang > 306.0f) && (ang <= 342.0f))
			if (activeNumber != 9)
			{
				if (RollChnaged != null)
				{
					rcea = new RollChangedEventArgs(9);
					
					if (source != null && changeNumberSound != null)
						source.PlayOneShot(changeNumberSound);
				}
				activeNumber = 9;
				ActivateNumber(9);
			}
	}
	
	private Vector2 ConvertTouchPosToDirection(Camera cam, Vector2 pos)
	{
		// Returns the direction from the touch's world point to the object's position with Z
		// dropped, used only to measure the turn between two moves.
		Vector3 touchVector = cam.ScreenToWorldPoint(pos);
		Vector3 dir = gameObject.transform.position - touchVector;
		return new Vector2(dir.x, dir.y);
	}
}

public class RollChangedEventArgs:System.EventArgs
{
	public int currentRollNumber;
	
	public RollChangedEventArgs(int curRoll)
	{
		currentRollNumber = curRoll;
	}
}
