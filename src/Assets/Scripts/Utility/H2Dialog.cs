/*
 * Plays the panel's forward or back transition and sets the given quest value when the panel
 * invokes the temporary transition delegate; without a UIPanel on this object, nothing happens.
 */
using UnityEngine;

public class H2Dialog : MonoBehaviour
{

    public void Show(string questName, int questValue)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel)
        {
            // The delegate is set before the transition starts, so the quest value is set from the
            // panel's callback rather than at once.
            panel.SetTempTransitionDelegate((pb, transition) =>
            {
                H2Quest.Set(questName, questValue);
            });
            panel.StartTransition("Bring In Forward");
        }
    }

    public void Hide(string questName, int questValue)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel)
        {
            panel.SetTempTransitionDelegate((pb, transition) =>
            {
                H2Quest.Set(questName, questValue);
            });
            panel.StartTransition("Bring In Back");
        }
    }
}
