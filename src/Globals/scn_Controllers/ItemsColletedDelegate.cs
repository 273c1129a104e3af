/// <summary>
/// Event handler type that takes a sender and an ItemsCollectedEventArgs.
/// </summary>
public delegate void ItemsColletedDelegate(object sender, ItemsCollectedEventArgs e);
