/*
 * Makes a scene object a one-time tap target that counts down a group of Counters. Start attaches
 * an H2MouseReceiver that calls OnNext on click. A click counts only in Search mode, at
 * questStage, when the tapped object is this one. FadeAndDelete plays the animation and sound,
 * waits for the clip's length, lowers each Counter sharing counterGroup by one, and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchMouseCounterItem : MonoBehaviour {
	
	public Camera wc;
	private bool startCalled = false, cliked = false;
	public string counterGroup = null;
	public AudioClip sound = null;
	private AudioSource soundSource = null;
	public int questStage = 10;
	
	void Start()
	{
		if(wc == null)
			wc = Camera.main;
		
		gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = 
	                    new H2MouseReceiver.ClickAction(OnNext);
		
		soundSource = GameObject.FindGameObjectWithTag("soundsSource").GetComponent<AudioSource>();
		
		startCalled = true;
	}
	
	void Update()
	{
		if(!startCalled)
			Start();
	}
	
	public void OnNext(Vector2 info)
	{
		if( (Globals.GetGameMode() == SearchHelper.SearchMode.Search) && (Quest.GetQuest().GetCurrentStage () == questStage) && (Globals.GetObjectNameFromScreenPoint(wc, info) == this.gameObject.name) && !cliked)
		{
			// Set before the coroutine starts, so clicks during the animation are ignored.
			cliked = true;
			
			StartCoroutine(FadeAndDelete());				
		}	
	}
	
	IEnumerator FadeAndDelete()
	{
		if(gameObject.animation != null)
		{
			gameObject.animation.Play();
			
			if( (soundSource != null) && (sound != null))
				soundSource.PlayOneShot(sound);
				
			yield return new WaitForSeconds(gameObject.animation.clip.length);
		}
	
		Counter[] counters = FindObjectsOfType(typeof(Counter)) as Counter[];
		for(int i = 0; i < counters.Length; i++)
		{
			// Example: a matching counter at 3 becomes 2.
			if(counters[i].counterGroup == counterGroup)
				counters[i].SetCounter(counters[i].GetCounter() - 1);
		}

		if(this.GetComponent<SpriteBase>() != null)
			GetComponent<SpriteBase>().Delete();
	
		Destroy(this.gameObject);
	}

	public void OnCompleted ()
	{
	}

	public void OnError ()
	{
	}
}
