// Stand-in for EZ GUI's IUIObject and IKeyFocusable: what a control hands to its delegates (callers
// cast it back to the concrete control) and what can hold keyboard focus (UITextField).
public interface IUIObject
{
}

public interface IKeyFocusable
{
}
