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
        var console = Globals.FindObjectOfType<H2Console>();
        if (!console)
        {
            GameObject go = new GameObject("H2Console");
            go.AddComponent<H2Console>();
        }

        var consoleWindow = Globals.FindObjectOfType<ConsoleWindow>();
        if (consoleWindow)
        {
            Destroy(consoleWindow.gameObject);
        }

        var consoleWindow2 = Globals.FindObjectOfType<ConsoleWindow2>();
        if (consoleWindow2)
        {
            Destroy(consoleWindow2.gameObject);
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
