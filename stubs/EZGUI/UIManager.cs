// Stand-in for EZ GUI's UIManager: the one manager (UIManager.instance, the scene's own or made on
// first use on a DontDestroyOnLoad object) holding which control has the keyboard focus.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	// looked up in the live scene each time (a level load or StandIn.Reset can take it away)
	static UIManager Current { get { return (UIManager)FindObjectOfType(typeof(UIManager)); } }

	public static UIManager instance
	{
		get
		{
			UIManager m = Current;
			if (m == null)
			{
				GameObject go = new GameObject("UIManager");
				DontDestroyOnLoad(go);
				m = go.AddComponent<UIManager>();
			}
			return m;
		}
	}

	public IKeyFocusable FocusObject { get; set; }

	internal static bool HasFocus(IKeyFocusable control)
	{
		UIManager m = Current;
		return m != null && m.FocusObject == control;
	}
}
