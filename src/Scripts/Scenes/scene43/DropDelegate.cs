/// <summary>
/// Event handler type that takes a sender and a DropEventArgs.
/// </summary>
public delegate void DropDelegate(object sender, DropEventArgs e);
