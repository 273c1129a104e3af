/*
 * Counts taps that land on this object and, after numberBloomerHits of them, shows bloomSprite for
 * waitBloomTime seconds with an optional sound. It subscribes to input on its first Update and
 * then receives screen positions through OnNext. Taps are counted only while the game mode is
 * Search. A tap in any other mode resets the count, and so does a tap whose ray also passes
 * through a collider in hitColliders. While the sprite shows, the game mode is switched to Blum
 * and restored afterwards.
 */
using UnityEngine;
using System;
using System.Collections;

public class BlumerHitObject : MonoBehaviour, IObserver<Vector2> {

    public Camera worldCamera;
    public int numberBloomerHits = 5;
    public SpriteBase bloomSprite;
    public float waitBloomTime = 3.0f;

    private int counter;
    private bool initialized;
    public Collider[] hitColliders;
        
    public AudioSource soundSource;
    public AudioClip audioClip;

    private void Initialize()
    {
        Globals.RegisterInput(this);
        initialized = true;
    }

    void Update()
    {
        if (!initialized) Initialize();
    }

    private void HandleBloom(Vector2 pos)
    {
        Ray ray = worldCamera.ScreenPointToRay(pos);
        RaycastHit[] hits  = Physics.RaycastAll(ray);
        
        bool hitCollidersMissed = true;
        
        if (hits.Length > 0)
        {
            foreach (var collider in hitColliders)
            {
                foreach (var hit in hits)
                {
                    // Objects are matched by GameObject name, so any collider that shares a name
                    // with an entry of hitColliders also counts as blocking and resets the count.
                    if (collider != null && collider.gameObject.name == hit.collider.gameObject.name)
                    {
                        hitCollidersMissed = false;
                        counter = 0;
                    }
                }               
            }
        }
        
        if (hitCollidersMissed) 
        {
            bool isHit = false;

            foreach  (var hit in hits)
            {
                if (hit.collider.gameObject.name == gameObject.name)
                {
                    isHit = true;
                 }   
            }
            
            if(isHit)
            {
                counter++;    
             // With numberBloomerHits = 3, the third qualifying tap starts the bloom and resets
             // the count to 0; a value of 0 or below is never reached, since the count is raised
             // before this check.
             if (counter == numberBloomerHits)
                {
                    counter = 0;
                    StartCoroutine(ShowBloomSprite());
                }
            }
        }
    }

    IEnumerator ShowBloomSprite()
    {
        var tmpMode = Globals.GetGameMode();
        Globals.SetGameMode(SearchHelper.SearchMode.Blum);

        if (!bloomSprite.gameObject.active)
        {
            bloomSprite.gameObject.SetActiveRecursively(true);
        }

	    if (soundSource != null && audioClip != null)
	    {
	        soundSource.PlayOneShot(audioClip);
	    }

        yield return new WaitForSeconds(waitBloomTime);

        bloomSprite.gameObject.SetActiveRecursively(false);
       
        Globals.SetGameMode(tmpMode);
    }

    #region IObserver implementation

    public void OnNext(Vector2 info)
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Search)
        {
            HandleBloom(info);
        }   
        else 
        {
            counter = 0;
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
