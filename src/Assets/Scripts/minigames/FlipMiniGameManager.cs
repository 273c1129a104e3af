using UnityEngine;

/// <summary>
/// Flip game of Scene7_Arbor/Scene7_Benches. Its pieces and rules are not in the project: only the manager's
/// contract is here (Instance, actionWhenWin, Initialize() starting the child H2ButtonTimer whose skip wins).
/// </summary>
public class FlipMiniGameManager : MonoBehaviour {

	#region fields

	public H2Action actionWhenWin;

	bool initialized;

	#endregion

	#region properties

	public static FlipMiniGameManager Instance {
		get {
			if (!_instance)
				_instance = FindObjectOfType(typeof(FlipMiniGameManager)) as FlipMiniGameManager;
			return _instance;
		}
	}

	#endregion

	#region methods

	/// <summary>The Scene7 controllers only show the game, so it starts itself when first enabled.</summary>
	public void Start () {
		Initialize();
	}

	public void Initialize () {
		_instance = this;
		if (initialized) return;
		initialized = true;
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

	static FlipMiniGameManager _instance;

	#endregion
}
