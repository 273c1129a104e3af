/*
 * Makes a scene piece that, when clicked during Search mode, removes its silhouette's entry from
 * the scroll list, plays a sound and decrements Globals.TagVariable1. It then destroys itself once
 * its animation ends. At Start it subscribes to MouseInputController and compares the name of the
 * nearest object under each click with its own. Hint particles and a hint sound can also be played
 * at its position.
 */
using System;
using UnityEngine;
using System.Collections;

public class ElementForSilhouette : MonoBehaviour, IObserver<Vector2> {

    public SilhouetteObject silhouette;
    public UIScrollList silhouetteScrollList;
    public Camera worldCamera;

    public AudioSource soundSource;
    public AudioClip soundClip;

    public ParticleEmitter hintParticleEmitter;
    public AudioClip hintSoundClip;

    private IDisposable disposeObj;
    private IDisposable mouseDispose;

    // Use this for initialization
    void Start()
    {
        if (worldCamera == null)
        {
            worldCamera = Camera.main;
        }

        mouseDispose = MouseInputController.instance.Subscribe(this);

    }

    public void OnTouch(Vector2 pos)
    {

    }

    public void OnNext(Vector2 pos)
    {
        // Only the closest collider under the ray is checked, so another collider in front of this
        // object stops it from being picked.
        if (Globals.GetObjectNameFromScreenPoint(worldCamera, pos) == gameObject.name && Globals.GetGameMode() == SearchHelper.SearchMode.Search)
        {
            StartCoroutine(DeleteSelf());
        }
    }

    private IEnumerator DeleteSelf()
    {
        silhouetteScrollList.RemoveItem(silhouette.gameObject.GetComponent<UIListItem>(), true); 

        if (soundSource != null && soundClip != null)
	    {
	        soundSource.PlayOneShot(soundClip);
	    }
	
		// The setter raises Globals.TagVariableChanged, so listeners learn of each removed
		// element.
		Globals.TagVariable1--;

        // This runs before the first yield, so a second click cannot start DeleteSelf again while
        // the animation plays.
        MouseInputController.instance.Unsubscribe(this);

        if (gameObject.animation != null)
        {
            gameObject.animation.Play();

            yield return new WaitForSeconds(gameObject.animation.clip.length);
        }

	    if (gameObject.GetComponent<SpriteBase>() != null)
	    {
	        gameObject.GetComponent<SpriteBase>().Delete();
	    }

        Destroy(gameObject);
    }

    #region OBSERVER

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    #endregion

    internal void PlayHintParticles()
    {
        if (hintParticleEmitter != null)
        {
            Vector3 newPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -30.0f);
            var emitter = Instantiate(hintParticleEmitter, newPos, Quaternion.identity) as ParticleEmitter;
        	emitter.GetComponent<ParticleEmitter>().Emit();
        }

        if (soundSource != null && hintSoundClip != null)
        {
            soundSource.PlayOneShot(hintSoundClip);
        }
    }
}
