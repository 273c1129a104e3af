using UnityEngine;

/// <summary>
/// The sliding blocks game as the scenes wire it (S8LLR): the same game, started with Initialize().
/// </summary>
public class BlockMiniGameManager_new : BlockMiniGameManager {

	public void Initialize () {
		Init();
	}
}
