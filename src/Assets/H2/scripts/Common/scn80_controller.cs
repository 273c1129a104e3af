/*
 * On its first Update, starts a new quest and a coroutine that reveals the second background,
 * plays both backgrounds' animations, then hides the first and sets the quest value to 50; the
 * Vector2 observer methods do nothing.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("HG/Scene Controllers/Scene 80")]
public class scn80_controller : scn_controller, IObserver<Vector2>
{
	public GameObject background1; 
	public GameObject background2;
	
	private bool initialized = false;
	
	private void Initialize()
	{
		Quest.New();
		
		StartCoroutine(ChangeBackgrounds());
		
		initialized = true;
	}
	
	private void Update()
	{
		if (!initialized)
		{
			Initialize();
		}
	}

    public void OnNext(Vector2 info)
    {
		
	}

	public void OnCompleted() { }

	public void OnError() { }
	
	private IEnumerator ChangeBackgrounds()
	{
		yield return new WaitForSeconds(2f);
		
		background2.SetActiveRecursively(true);
			
		background1.animation.Play();
		background2.animation.Play();
		
		// Waiting for the longer of the two clips keeps either animation from being cut off when
		// background1 is hidden.
		float max_len = Mathf.Max(background1.animation.clip.length, background2.animation.clip.length);
		
		yield return new WaitForSeconds(max_len);
		
		background1.SetActiveRecursively(false);
		
		Quest.Set(50);
		
	}
}
