/// <summary>
/// Handler type whose sender must be a UnityEngine.Object rather than a plain object.
/// </summary>
public delegate void RollChangedDelegate(UnityEngine.Object sender, RollChangedEventArgs e);
