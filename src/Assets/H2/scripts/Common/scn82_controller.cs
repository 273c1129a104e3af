/*
 * On its first Update, starts a coroutine that waits half a second, then for each torch stops its
 * child particle emission and plays its child light's animation, pausing torchesFadeDuration
 * seconds between torches.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HG/Scene Controllers/Scene 82")]
public class scn82_controller : MonoBehaviour {
	
	public GameObject[] torches;
	
	bool initialized = false;
	
	public float torchesFadeDuration = 1f;
	
	void Initialize()
	{
		StartCoroutine(FadeTorches());
		initialized = true;
	}

	void Update()
	{
		if (!initialized)
		{
			Initialize();
		}
	}
	
	IEnumerator FadeTorches()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < torches.Length; i++)
		{
			torches[i].GetComponentInChildren<ParticleEmitter>().emit = false;
			torches[i].GetComponentInChildren<Light>().gameObject.animation.Play();
			yield return new WaitForSeconds(torchesFadeDuration);
		}
	}
}
