/// <summary>
/// Event handler type that takes a sender and a QuestStageChangedEventArgs.
/// </summary>
public delegate void QuestStageChanged(object sender, QuestStageChangedEventArgs e);
