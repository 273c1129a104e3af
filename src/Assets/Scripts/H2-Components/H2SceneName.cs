/*
 * Shows the loaded scene name in this object's GUIText and survives scene loads; a copy whose
 * Start finds another one destroys itself.
 */
using UnityEngine;

[AddComponentMenu("H2/Utility/Scene name")]
public class H2SceneName : MonoBehaviour {
	GUIText gt;
	
	public H2SceneName() {}

	public void Start () 
	{
		if (FindObjectsOfType(typeof(H2SceneName)).Length>1) 
		{
			Destroy(this.gameObject);
		} 
		else 
		{
			DontDestroyOnLoad(this.gameObject);
		}
		
		GetComponent<GUIText>().text = Application.loadedLevelName;
	}

	public void OnLevelWasLoaded(int lvl)
	{
		GetComponent<GUIText>().text = Application.loadedLevelName;
	}
}
