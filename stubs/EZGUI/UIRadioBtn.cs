// Stand-in for EZ GUI's UIRadioBtn: an on/off button in a group (same `radioGroup` number and same
// parent); at most one of a group is on. A click turns the button on (the others of its group off)
// and calls its value-changed delegate; setting Value in code does not call it.
using UnityEngine;

public class UIRadioBtn : ControlBase
{
	public int radioGroup;

	[SerializeField]
	bool on;

	public bool Value
	{
		get { return on; }
		set
		{
			if (value)
			{
				foreach (UIRadioBtn other in (UIRadioBtn[])FindObjectsOfType(typeof(UIRadioBtn)))
					if (other != this && other.radioGroup == radioGroup && other.transform.parent == transform.parent)
						other.on = false;
			}
			on = value;
		}
	}

	protected override void OnTap()
	{
		if (on) return;
		Value = true;
		FireValueChanged();
	}
}
