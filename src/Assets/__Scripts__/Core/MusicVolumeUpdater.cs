using UnityEngine;


[AddComponentMenu("H2/Utility/Old/Music Volume Updater")]
public class MusicVolumeUpdater : MonoBehaviour {
	
	
	private bool initialized = false;
	// Use this for initialization
	void Initialize()
	{
		// Writing back the stored values re-applies the music and sound settings once, on the
		// first Update.
		Globals.SetMusic(Globals.GetMusic());
		Globals.SetSound(Globals.GetSound());
		
		this.initialized = true;
		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!initialized)
		{
			Initialize();
		}
	}
}
