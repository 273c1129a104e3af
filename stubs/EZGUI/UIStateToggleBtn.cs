// Stand-in for EZ GUI's UIStateToggleBtn: a button that steps through named states (by default
// "Released" then "Pressed", as the game names them). A click moves to the next state and calls the
// value-changed delegate; SetToggleState(name) sets the state without calling it.
public class UIStateToggleBtn : ControlBase
{
	public string[] stateNames = { "Released", "Pressed" };

	internal int curState;

	public string StateName
	{
		get { return stateNames.Length == 0 ? "" : stateNames[curState]; }
	}

	public void SetToggleState(string stateName)
	{
		int i = System.Array.IndexOf(stateNames, stateName);
		if (i >= 0) curState = i;
	}

	protected override void OnTap()
	{
		if (stateNames.Length == 0) return;
		curState = (curState + 1) % stateNames.Length;
		FireValueChanged();
	}
}
