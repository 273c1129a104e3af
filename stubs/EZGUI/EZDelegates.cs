// Stand-in for EZ GUI's delegate types: value changed (buttons, sliders, radio/toggle buttons, text
// fields), keyboard commit (text fields), panel transition end, and pointer input (scroll list).
public delegate void EZValueChangedDelegate(IUIObject obj);

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public delegate void EZTransitionDelegate(UIPanelBase panel, EZTransition transition);

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
