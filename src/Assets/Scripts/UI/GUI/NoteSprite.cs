using UnityEngine;

public class NoteSprite : MonoBehaviour
{
    #region Unity's Methods

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    #endregion
}
