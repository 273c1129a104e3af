using UnityEngine;

/// <summary>
/// Main class to control hint activation in the scene
/// </summary>
public class HintStarter : MonoBehaviour
{
    /// <summary>
    /// Every access searches the scene. If no HintStarter exists, one is created on a new "Hint
    /// Starter" object.
    /// </summary>
    public static HintStarter Instance
    {
        get
        {
            HintStarter starter = FindObjectOfType(typeof(HintStarter)) as HintStarter;

            if (starter == null)
            {
                GameObject temp = new GameObject("Hint Starter");
                starter = temp.AddComponent<HintStarter>();
            }

            return starter;
        }
    }

    private HintBar hintBar;

    /// <summary>
    /// Call this method from the scene to start all processin happend there
    /// </summary>
    public void StartHintProcess()
    {
        hintBar = FindObjectOfType(typeof(HintBar)) as HintBar;

        if (Globals.GetHintCount() != 0 && hintBar != null)
        {
            hintBar.SetDestColor();
        }

        if (hintBar != null)
        {
            // Removing each handler before adding it lets StartHintProcess be called repeatedly
            // without doubling subscriptions. Removing a handler that is absent does nothing.
            hintBar.HintBarCompleted -= hintBar_HintBarCompleted;
            hintBar.HintBarCompleted += hintBar_HintBarCompleted;
            Globals.HintCountChanged -= Globals_HintCountChanged;
            Globals.HintCountChanged += Globals_HintCountChanged;
        }

        if (Globals.GetHintCount() == 0 && hintBar != null)
        {
            hintBar.StartFill();
        }      
    }

    /// <summary>
    /// This event fires when HintCount changes
    /// </summary>
    private void Globals_HintCountChanged(object sender, Globals.HintCountEventArgs e)
    {
        // hintBar is non-null here because the handlers are attached only when a HintBar was
        // found.
        if (e.hintCount == 0)
        {
            hintBar.StartFill();
        }
        else
        {
            hintBar.Reset();
            hintBar.SetDestColor();
        }
    }

    /// <summary>
    /// This event fires when hintbar become full
    /// </summary>
    private void hintBar_HintBarCompleted(object sender, System.EventArgs e)
    {
        // A full bar grants one hint.
        Globals.IncrementHintCount(1);
    }

    private void OnDestroy()
    {
        Globals.HintCountChanged -= Globals_HintCountChanged;
    }
}
