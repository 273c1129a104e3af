using UnityEngine;

/// <summary>
/// Устанавливает последний уровень сразу при начале.
/// </summary>
[AddComponentMenu("Fixes/Last Level Setter")]
public class LastLevelSetter : MonoBehaviour 
{
	private bool initialized = false;
	
	void Initialize()
	{
		Globals.SetLastLevelName(Application.loadedLevelName);
		
		initialized = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (!initialized)
		{
			Initialize();
		}
	}
}
