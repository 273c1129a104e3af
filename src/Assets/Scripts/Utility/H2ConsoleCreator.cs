using UnityEngine;

public class H2ConsoleCreator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void OnLevelWasLoaded(int lvl)
    {
        var coon = Globals.FindObjectOfType<H2Console>();
        if (!coon)
        {
            GameObject go = new GameObject("H2Console");
            go.AddComponent<H2Console>();
        }

        var coonwnd = Globals.FindObjectOfType<ConsoleWindow>();
        if (coonwnd)
        {
            Destroy(coonwnd.gameObject);
        }

        var coonwnd2 = Globals.FindObjectOfType<ConsoleWindow2>();
        if (coonwnd2)
        {
            Destroy(coonwnd2.gameObject);
        }

        var inputer = Globals.FindObjectOfType<MouseInputController>();
        if(!inputer)
        {
            GameObject go = new GameObject("Mouse Input Controller");
            go.AddComponent<MouseInputController>();
        }

        var glob = Globals.FindObjectOfType<Globals>();
        if (!glob)
        {
            GameObject go = new GameObject("Globals");
            go.AddComponent<Globals>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
