using UnityEngine;

/// <summary>
/// Gear game of Scene7_Fountain/Scene61_Cemetery_Zoom2. Its pieces and rules are not in the project: only the manager's
/// contract is here (Instance, actionWhenWin, Init() starting the child H2ButtonTimer whose skip wins).
/// </summary>
public class GearGameManager : MonoBehaviour {

	#region fields

	public H2Action actionWhenWin;


	#endregion

	#region properties

	public static GearGameManager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(GearGameManager)) as GearGameManager;
			return _instance;
		}
	}

	#endregion

	#region methods

	public void Init () {
		_instance = this;
		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	#endregion

	#region instance

	static GearGameManager _instance;

	#endregion
}
