using UnityEngine;

public class H2ShowInvAtStart : MonoBehaviour {

	public bool hintsAllowed = true;

	public H2ShowInvAtStart() {}

	// Use this for initialization
	void Start () {
		H2Inventory.Instance.ShowInventIfNot(0.01f, null, hintsAllowed);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
