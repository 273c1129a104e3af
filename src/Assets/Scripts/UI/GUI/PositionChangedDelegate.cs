/// <summary>
/// Handler type that takes a sender and a PositionChangedEventArgs and returns nothing.
/// </summary>
public delegate void PositionChangedDelegate(object sender, PositionChangedEventArgs e);
