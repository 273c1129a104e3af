using UnityEngine;

public class SaveOp : MonoBehaviour {
	private bool initialized = false;
	
	void Initialize()
	{
		Globals.savedLevelName= Application.loadedLevelName;
		SaveGameManager.instance.Save(SaveGameMaster.GetActiveProfile(), 0);

		initialized = true;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!initialized)
		{
			Initialize();
		}

	}
    void OnApplicationQuit()
    { 
     }

}
