/*
 * Implements one toggle tile of a grid puzzle: a short click flips this tile between its Open and
 * Close textures, flips each listed neighbour too, then asks S61MGManager to check for a win.
 * Neighbours are one-way links set in the inspector or through AddNeighboor, so a two-way pairing
 * needs each tile to add the other. A click counts only if the press lasts under 0.5 seconds and
 * the pointer moves less than 10 pixels.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("H2/MG/S61 Object")]
public class S61MGObject : MonoBehaviour {

	#region field

	public int index;

	public Texture2D openTexture;
	public Texture2D closeTexture;

	public State currentState;
	public State stateWhenInit = State.Close;
	public List<S61MGObject> neighboors = new List<S61MGObject>();

	Vector2 startMousePos;
	Vector2 endMousePos;
	bool clickStarted;
	float maxClickTime = .5f;
	float maxClickDist = 10;
	float clickTimer;

	#endregion

	#region metods

	public enum State {
		Open,
		Close
	}

	/// <summary>
	/// Applies the texture unconditionally, unlike SetState, so the first display is right even
	/// when currentState already equals stateWhenInit.
	/// </summary>
	public void SetStateOnInit () {
		currentState = stateWhenInit;
		switch (currentState) {
		case State.Open: {
			renderer.material.SetTexture("_MainTex", openTexture);
			break;
		}
		case State.Close: {
			renderer.material.SetTexture("_MainTex", closeTexture);
			break;
		}
		}
	}

	public void SetState (State s) {
		if (s == currentState) return;
		currentState = s;
		switch (currentState) {
		case State.Open: {
			renderer.material.SetTexture("_MainTex", openTexture);
			break;
		}
		case State.Close: {
			renderer.material.SetTexture("_MainTex", closeTexture);
			break;
		}
		}
	}

	public void ChangeState () {
		if (currentState == State.Open)
			SetState ( State.Close );
		else
		if (currentState == State.Close)
			SetState ( State.Open );
	}

	public void OnMouseDown () {
		if (Globals.gm() != GameMode.MiniGame) return;
		// A second press before release is ignored, keeping the first start time and position.
		if (clickStarted) return;
		clickStarted = true;
		startMousePos = Input.mousePosition;
		clickTimer = 0;
	}

	public void OnMouseUp () {
		if (Globals.gm() != GameMode.MiniGame) return;
		if (!clickStarted) return;
		clickStarted = false;
		endMousePos = Input.mousePosition;
		if ((endMousePos - startMousePos).magnitude < maxClickDist && clickTimer < maxClickTime) {
			ChangeNeighboors ();
		}
	}

	/// <summary>
	/// A tile listed twice as a neighbour flips twice and ends unchanged.
	/// </summary>
	void ChangeNeighboors () {
		ChangeState ();
		for (int i = 0; i < neighboors.Count; i++) 
			neighboors[i].ChangeState();
		S61MGManager.Instance.ValidateToWin ();
	}

	public void Update () {
		if (clickStarted) clickTimer += Time.deltaTime;
	}

	public void AddNeighboor (S61MGObject obj) {
		if (neighboors == null) neighboors = new List<S61MGObject>();
		neighboors.Add(obj);
	}

	/// <summary>
	/// Resolves the index through S61MGManager, which must already hold its objects.
	/// </summary>
	public void AddNeighboor(int index) {
		S61MGObject obj = S61MGManager.Instance.GetObject(index);
		AddNeighboor(obj);
	}

	#endregion

}
