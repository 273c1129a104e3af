using UnityEngine;

// Builds, in code, what a scene would hold, and plays it through the engine stand-in's host (StandIn).
static class TestScene
{
	// A fresh engine with a main orthographic camera that maps one world unit to one screen pixel,
	// the screen centre at the world origin.
	public static Camera Reset()
	{
		StandIn.Reset();
		Quest.Destroy();
		// Static state outlives a test, so it is put back here.
		Globals.SearchMode = SearchHelper.SearchMode.None;
		return NewCamera("Main Camera", "MainCamera");
	}

	// A fresh engine in the named level (the scripts that serve several levels read its name), with the camera.
	public static void ResetIn(string level)
	{
		Reset();
		Application.LoadLevel(level);
		// Loading the level starts a new scene, so the camera is made again after it.
		NewCamera("Main Camera", "MainCamera");
	}

	public static Camera NewCamera(string name, string tag)
	{
		var camera = new GameObject(name).AddComponent<Camera>();
		camera.gameObject.tag = tag;
		// Half the screen height in world units makes one unit one pixel; a 600-pixel-high screen
		// gives a size of 300.
		camera.orthographicSize = Screen.height / 2f;
		// Stands back from objects placed at z 0.
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}

	// An object with a box collider of the given side, centred at (x, y) in the world.
	public static GameObject Box(string name, float x, float y, float size = 20, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
		return go;
	}

	public static T Box<T>(string name, float x, float y, float size = 20, Transform parent = null) where T : Component
	{
		return Box(name, x, y, size, parent).AddComponent<T>();
	}

	public static void ClickOn(GameObject go)
	{
		StandIn.Click(StandIn.ScreenPointOf(go));
	}

	public static void ClickOn(Component c)
	{
		ClickOn(c.gameObject);
	}
}
