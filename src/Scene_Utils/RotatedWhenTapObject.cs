/*
 * Lets the player unscrew this object by pressing and holding on it. A press over the object,
 * matched by name through Globals.GetObjectNameFromScreenPoint, starts it rotating and plays the
 * open sound. Releasing, or sliding off the object, stops the sound and resets the timer. Once the
 * hold lasts timeToDrop seconds, the object plays the drop sound and its animation, advances the
 * quest stage by one after 1.4 s, and destroys itself. Update polls the mouse handler each frame
 * and then advances the rotation.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HG/Scene11/Rotated bolt")]
[RequireComponent(typeof(Collider))]
public class RotatedWhenTapObject : MonoBehaviour 
{
	// when this option enabled object must rotated and fell down to complete action
	public float timeToDrop = 3.0f;
	public float rotationDelta = 5.0f;
	
	public ParticleEmitter particlesWhenDrop;
			
	public AudioSource openBoltSound;
	public AudioSource dropBoltSound;
	
	/// <summary>
	/// The state moves back and forth between NotStarted and Started during presses, and Completed
	/// is never left.
	/// </summary>
	public enum DropState {NotStarted, Started, Canceled, Completed}
	
	private DropState curState;
	
	/// <summary>
	/// Seconds held in the current press. It is zeroed on every start and abort, so progress never
	/// carries over from one press to the next.
	/// </summary>
	float timer;
	bool dropSoundStarted;
	float angle;
	// process user input for object, drop object after timeToDrop
	
	void DropProcessController ()
	{
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch (i);
				// A touch that begins over this object starts unscrewing.
				if (t.phase == TouchPhase.Began && curState == DropState.NotStarted) {
					string o = Globals.GetObjectNameFromScreenPoint (Camera.main, t.position);
					if (o == gameObject.name) {
						curState = DropState.Started;
						openBoltSound.Play ();
						timer = 0.0f;
					}
				} else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && curState == DropState.Started) {										
					curState = DropState.NotStarted;	
					if (openBoltSound.isPlaying) {
						openBoltSound.Stop ();
					}
					timer = 0.0f;
				} else if (t.phase == TouchPhase.Moved && curState == DropState.Started) {
					string o = Globals.GetObjectNameFromScreenPoint (Camera.main, t.position);
					if (o != gameObject.name) {
						curState = DropState.NotStarted;	
						if (openBoltSound.isPlaying) {
							openBoltSound.Stop ();
						}
						timer = 0.0f;
					}
				} else if (t.phase == TouchPhase.Stationary && curState == DropState.NotStarted) {
					string o = Globals.GetObjectNameFromScreenPoint (Camera.main, t.position);
					if (o == gameObject.name) {
						curState = DropState.Started;
						openBoltSound.Play ();
						timer = 0.0f;
					}
				}
			}
		}
	}
	void DropProcessControllerMouse ()
	{
		// The same rules as for touch. In the press frame both GetButtonDown and GetButton are
		// true, but the else-if order lets only the first branch run.
		if (Input.GetButtonDown ("Fire1") && curState == DropState.NotStarted) {
			string o = Globals.GetObjectNameFromScreenPoint (Camera.main, Input.mousePosition);
			if (o == gameObject.name) {
				curState = DropState.Started;
				openBoltSound.Play ();
				timer = 0.0f;
			}
		} else if (Input.GetButtonUp ("Fire1") && curState == DropState.Started) {											
			curState = DropState.NotStarted;	
			if (openBoltSound.isPlaying) {
				openBoltSound.Stop ();
			}
			timer = 0.0f;
		} else if (Input.GetButton ("Fire1") && curState == DropState.Started) {
			string o = Globals.GetObjectNameFromScreenPoint (Camera.main, Input.mousePosition);
			if (o != gameObject.name) {
				curState = DropState.NotStarted;	
				if (openBoltSound.isPlaying) {
					openBoltSound.Stop ();
				}
				timer = 0.0f;
			}
		} else if (Input.GetButton ("Fire1") && curState == DropState.NotStarted) {
			string o = Globals.GetObjectNameFromScreenPoint (Camera.main, Input.mousePosition);
			if (o == gameObject.name) {
				curState = DropState.Started;
				openBoltSound.Play ();
				timer = 0.0f;
			}
		}	
	}
	
	void Update ()
	{
		DropProcessControllerMouse ();
		if (curState == DropState.Started) {
			timer += Time.deltaTime;
			angle += rotationDelta * Time.deltaTime;
			// The object turns about z by rotationDelta·10 degrees per second; the default of 5
			// gives 50°/s, or about 150° over the default 3 s hold.
			gameObject.transform.RotateAround (new Vector3 (0.0f, 0.0f, 1.0f), (rotationDelta * Time.deltaTime) * 10.0f);
			if (timer >= timeToDrop) {
				curState = DropState.Completed;
			}
		} 
		// Completed is final, so this flag makes sure the destroy coroutine starts only once.
		if (curState == DropState.Completed && !dropSoundStarted) {
			dropSoundStarted = true;
			StartCoroutine (DestroyBolt ());
		}
	}
	
	private IEnumerator DestroyBolt ()
	{
		dropBoltSound.Play ();
		gameObject.animation.Play ();
		yield return new WaitForSeconds (1.4f);
		// The 1.4 s wait lets the drop animation and sound play before the quest stage advances.
		Quest.GetQuest ().SetStage (Quest.GetQuest ().GetCurrentStage () + 1);
		DestroyImmediate (gameObject);
	}
}
