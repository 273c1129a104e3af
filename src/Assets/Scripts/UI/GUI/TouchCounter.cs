/*
 * Counts the points delivered by TouchInputController after subscribing on its first Update, and
 * writes the running total into this object's GUIText.
 */
using UnityEngine;

public class TouchCounter : MonoBehaviour, IObserver<Vector2>
{
    private bool initialized;
    private int counter;
    // Use this for initialization
    private void Start()
    {
    }
    // Update is called once per frame
    private void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        TouchInputController.instance.Subscribe(this);
        initialized = true;
    }


    public void OnNext(Vector2 info)
    {
        counter++;
        // After three points the text reads Counter: 3.
        GetComponent<GUIText>().text = "Counter: " + counter.ToString();
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }
}
