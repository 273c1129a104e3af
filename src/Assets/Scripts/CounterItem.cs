/*
 * Makes a collectible item that, when tapped outside Menu mode, plays its sound and animation,
 * decrements the Counter whose counterGroup matches its own, and then deactivates itself. It can
 * also spawn hint particles and play a hint sound at its position. Its sound source is taken from
 * Globals at Start, replacing any value set in the inspector.
 */
using UnityEngine;
using System.Collections;

public class CounterItem : MonoBehaviour {

    //имя объекта элемента списка, по которому однозначно определяется счетчик для вычитания
    public string counterGroup;
    public AudioClip sound;
    public AudioSource soundSource;
    private bool taken;

    public ParticleEmitter hintParticleEmitter;
    public AudioSource hintSoundSource;
    public AudioClip hintSoundClip;

    void Start()
    {
        soundSource = Globals.SoundSource;
    }

    //Performing on click event
    public void ActionOnTap()
    {
        if (Globals.GetGameMode() == SearchHelper.SearchMode.Menu)
            return;

        StartCoroutine(PlayAnimationAndDiactivate());
    }

    private IEnumerator PlayAnimationAndDiactivate()
    {
        // The taken flag lets only the first tap run the sequence; later taps end here.
        if (taken) yield break;
        taken = true;
        if (soundSource != null && sound != null)
        {
            soundSource.PlayOneShot(sound);
            // Waits half the clip before the animation starts, e.g. 1 second for a 2-second sound.
            yield return new WaitForSeconds(sound.length / 2);
        }

        if (gameObject.animation != null)
        {
            gameObject.animation.Play();

            yield return new WaitForSeconds(animation.clip.length);
        }

        // The first active Counter with an equal counterGroup is used; if none matches, nothing is
        // decremented but the item still deactivates.
        var counter = GetCounterObject(counterGroup);

        if (counter != null)
        {
            counter.SetCounter(counter.GetCounter() - 1);
        }

        gameObject.SetActiveRecursively(false);
    }

    private Counter GetCounterObject(string cGroup)
    {
        var CounterObjects = (Counter[])FindObjectsOfType(typeof( Counter));

        for (int i = 0; i < CounterObjects.Length; i++)
        {
            if (CounterObjects[i].counterGroup == cGroup)
            {
                return CounterObjects[i];    
            }
        }

        return null;
    }

    public void PlayHintParticles()
    {
        if(hintParticleEmitter != null)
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
