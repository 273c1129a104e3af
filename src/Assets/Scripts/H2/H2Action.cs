/// <summary>
/// Parameterless callback that managers fire, for example when a game is won.
/// </summary>
public delegate void H2Action();
