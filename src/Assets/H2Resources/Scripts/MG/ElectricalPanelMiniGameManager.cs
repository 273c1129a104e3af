using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Electrical panel: the child ElectricalElements turn 90 degrees a click; when every one
/// is at its final angle the light spreads from the transformator and the game is won.
/// </summary>
public class ElectricalPanelMiniGameManager : MonoBehaviour {

	#region fields

	public H2Action actionWhenWin;

	ElectricalElement[] elements;

	#endregion

	#region properties

	public static ElectricalPanelMiniGameManager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(ElectricalPanelMiniGameManager)) as ElectricalPanelMiniGameManager;
			return _instance;
		}
	}

	#endregion

	#region methods

	public void Init () {
		_instance = this;
		elements = GetComponentsInChildren<ElectricalElement>();
		for (int i = 0; i < elements.Length; i++) {
			elements[i].SetNormalTexture();
			elements[i].SetRotation();
		}

		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	public ElectricalElement GetElement (int row, int col) {
		for (int i = 0; i < elements.Length; i++) {
			if (elements[i].row == row && elements[i].column == col) return elements[i];
		}
		return null;
	}

	public bool AllInPositions () {
		for (int i = 0; i < elements.Length; i++) {
			if (!elements[i].InValidPosition()) return false;
		}
		return true;
	}

	/// <summary>Lights the transformators, then every element next to a lit one.</summary>
	public void SetLightTextures () {
		Queue<ElectricalElement> lit = new Queue<ElectricalElement>();
		for (int i = 0; i < elements.Length; i++) {
			if (elements[i].isTransformator || elements[i].elementType == ElectricalElement.ElementType.Transformator) {
				elements[i].SetLightTexture();
				lit.Enqueue(elements[i]);
			}
		}
		while (lit.Count > 0) {
			foreach (ElectricalElement next in lit.Dequeue().GetNeighboors()) {
				next.SetLightTexture();
				lit.Enqueue(next);
			}
		}
	}

	#endregion

	#region instance

	static ElectricalPanelMiniGameManager _instance;

	#endregion
}
