/*
 * Keeps the scene's music playing. Start takes the AudioSource from the object tagged musicSource,
 * and a coroutine checks it every three seconds and restarts it at the Globals music volume if it
 * has stopped.
 */
using UnityEngine;
using System.Collections;

public class RestoreSounds : MonoBehaviour {

    AudioSource source = null;

	// Use this for initialization
	void Start () {
        GameObject musicSourceStorage = GameObject.FindGameObjectWithTag("musicSource");
        source = musicSourceStorage.GetComponent<AudioSource>();

        StartCoroutine(TrySounds());
	
	}

    IEnumerator TrySounds()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            if (!source.isPlaying)
            {
                source.volume = Globals.GetMusic();
                source.Play();
            }
        }
    }
}
