/*
 * Loads nextLevel with the end-scene panel once timeToLoad seconds have passed since the first
 * Update, and keeps the music source alive across that load.
 */
using UnityEngine;

[AddComponentMenu("HG/Utils/Timer Loader")]
public class TimerLoader : MonoBehaviour 
{
	public float timeToLoad = 5;
	public UIPanel endScenePanelPrefab;
	public string nextLevel;

	private float timer = 0;
	private bool timerStarted = false;
	private bool initialized = false;
	
	private void Initialize()
	{
		timerStarted = true;
        GameObject musicSource = GameObject.FindGameObjectWithTag("musicSource");
        DontDestroyOnLoad(musicSource);
		initialized = true;
	}
	
	private void Update()
	{
		if(!initialized)
		{
			Initialize();
		}
		
		if(timerStarted)
		{
			timer += Time.deltaTime;
		}
		
		// At the default 5 seconds and 60 frames per second this fires after about 300 frames; the
		// timer then stops, so for a positive timeToLoad the load runs once.
		if(timer >= timeToLoad)
		{
			timerStarted = false;
			timer = 0;
			scn_controller.ControllerInstance.GoToLevel(nextLevel, endScenePanelPrefab);
		}
	}
}
