using UnityEngine;

/// <summary>
/// A rotating disc of the two-circle game (CircleManagerNew): its Animation turns it
/// (clips a0180, a1800, a090, a90180, a180270, a2700) and currentState is the angle it rests at.
/// </summary>
[AddComponentMenu("H2/MG/Circle")]
public class Circle : MonoBehaviour {

	public enum State{
		S0,S90,S180,S270
	}

	public State currentState;
}
