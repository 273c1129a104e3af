/*
 * Makes a pickup that acts when the nearest object under a click carries its name: it plays its
 * sound and animation, adds one hint through Globals.IncrementHintCount and deactivates itself. It
 * registers for input at Start. It takes its sound source from the object tagged soundsSource when
 * such an object exists.
 */
using System;
using UnityEngine;
using System.Collections;

public class Hint : MonoBehaviour, IObserver<Vector2> {

	private AudioSource soundSource;
	public AudioClip hintSound;
	private bool taken;

	public void ActionOnTap(Vector2 pos)
	{
	}

	// Use this for initialization
	void Start () {
		
		var soundSourceObject = GameObject.FindGameObjectWithTag(Globals.soundSourceTag);
		if (soundSourceObject != null)
		{
			soundSource = soundSourceObject.GetComponent<AudioSource>();
		}

		Globals.RegisterInput(this);
	}

	private IEnumerator IncrementHintsPlayAnimAndDiactivate()
	{
		// Only the first qualifying click runs the sequence, and the hint is added only after the
		// animation ends, so the count rises once.
		if (taken) yield break;
		taken = true;
		if (soundSource != null && hintSound != null)
		{
			soundSource.PlayOneShot(hintSound);
		}
		
		if (gameObject.animation != null)
		{
			gameObject.animation.Play();
			
			yield return new WaitForSeconds(gameObject.animation.clip.length);
		}
		
		Globals.IncrementHintCount(1);
		gameObject.SetActiveRecursively(false);
	}

    #region IObserver

    public void OnTouch(Vector2 pos)
    {
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == gameObject.name)
        {
            StartCoroutine(IncrementHintsPlayAnimAndDiactivate());
        }
    }

    public void OnNext(Vector2 pos)
    {
        if (Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == gameObject.name)
        {
            StartCoroutine(IncrementHintsPlayAnimAndDiactivate());
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

	#endregion

}
