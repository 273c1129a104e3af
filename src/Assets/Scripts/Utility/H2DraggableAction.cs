/// <summary>
/// Callback type that takes one H2DraggableActionReceiver and returns nothing.
/// </summary>
public delegate void H2DraggableAction(H2DraggableActionReceiver receiver);
