// Stand-in for EZ GUI's UIButton: on a click (pointer released over its collider) a button that is not
// DISABLED calls its value-changed delegate and then sends `methodToInvoke` to
// `scriptWithMethodToInvoke` (both set as in the inspector), with itself as the argument when the
// method takes one.
using UnityEngine;

public class UIButton : ControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	internal CONTROL_STATE controlState = CONTROL_STATE.NORMAL;

	public void SetControlState(CONTROL_STATE state)
	{
		controlState = state;
	}

	protected override bool Accepts
	{
		get { return base.Accepts && controlState != CONTROL_STATE.DISABLED; }
	}

	protected override void OnTap()
	{
		FireValueChanged();
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke, this, SendMessageOptions.DontRequireReceiver);
	}
}
