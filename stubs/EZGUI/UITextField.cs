// Stand-in for EZ GUI's UITextField: an editable text. A click gives it the keyboard focus
// (UIManager.instance.FocusObject). While it has the focus, the text the host types
// (Input.inputString) is appended ('\b' erases the last character) and the value-changed delegate is
// called; Enter ('\n' or '\r' in the typed text, or the Return/KeypadEnter key) drops the focus and
// calls the commit delegate. Setting Text in code calls neither.
using UnityEngine;

public class UITextField : ControlBase, IKeyFocusable
{
	[SerializeField]
	string text = "";

	EZKeyboardCommitDelegate commitDelegate;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	protected override void OnTap()
	{
		UIManager.instance.FocusObject = this;
	}

	void Update()
	{
		if (!UIManager.HasFocus(this) || !Accepts) return;
		string typed = Input.inputString ?? "";
		bool commit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
		bool changed = false;
		foreach (char c in typed)
		{
			if (c == '\n' || c == '\r') { commit = true; break; }
			if (c == '\b')
			{
				if (text.Length > 0) { text = text.Substring(0, text.Length - 1); changed = true; }
			}
			else
			{
				text += c;
				changed = true;
			}
		}
		if (changed) FireValueChanged();
		if (commit)
		{
			UIManager.instance.FocusObject = null;
			if (commitDelegate != null) commitDelegate(this);
		}
	}
}
