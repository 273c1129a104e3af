public class mm_controller : scn_controller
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
