using UnityEngine;

public class H2DoorBolt : MonoBehaviour {
    public Texture2D openTexture;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetOpenTexture()
    {
        renderer.material.SetTexture("_MainTex", openTexture);
    }
}
