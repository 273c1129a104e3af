/*
 * Shows the given user's player name on this object's SpriteText, or clears the text when the user
 * is null.
 */
using UnityEngine;

public class CurrentUserChangedListener : MonoBehaviour {

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void UserChangedAction(User user)
    {
        SpriteText text = gameObject.GetComponent<SpriteText>();
        // Objects without a SpriteText are left untouched.
        if (text != null)
        {
            if (user == null)
            {
                text.Text = string.Empty;
            }
            else
            {
                text.Text = user.PlayerName;
            }
        }
    }
}
