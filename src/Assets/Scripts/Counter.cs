/*
 * Shows a localized label, then " x ", then a number on the SpriteText of the same object, and
 * raises CounterIsZero when the number is set to 0. Localize supplies the label and redraws using
 * startNumber, which also serves as the stored count.
 */
using System;
using UnityEngine;

public class Counter : MonoBehaviour, ILocalizable
{
    public int startNumber = 0;
    public string Id;
    public string Type;
    public string counterGroup;
    private string sourceText;
    private SpriteText textObject;
    public event EventHandler CounterIsZero;

    void Awake()
    {
        textObject = gameObject.GetComponent<SpriteText>();

        if (textObject == null)
        {
            Debug.LogError("Counter object not have SpriteText element");
        }
    }

    #region ILocalizable implementation

    public void Localize(string txt)
    {
        sourceText = txt;
        SetCounter(startNumber);
    }

    #endregion

    public void SetCounter(int num)
    {
        textObject.Text = sourceText + " x " + num;
        startNumber = num;

        // Fires with a null sender and null args on every set to 0, including a Localize call
        // while the count is already 0.
        if (startNumber == 0 && CounterIsZero != null)
        {
            CounterIsZero(null, null);    
        }
    }

    public int GetCounter()
    {
        return startNumber;
    }

    public void SetTextColor(Color color)
    {
        textObject.SetColor(color);
    }

}
