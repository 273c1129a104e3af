using UnityEngine;
using System;

/// <summary>
/// Manages the stages of the current quest for the game
/// </summary>
public class Quest {


    #region attributes
    private int questStage;
    #endregion

    #region events
    public event QuestStageChanged StageChanged;
    #endregion

    #region (singleton) instantiation methods
    private static Quest singletonQuest;

    private Quest()
    {
    }

    public static Quest GetQuest()
    {
        if (singletonQuest != null)
            return singletonQuest;

        singletonQuest = new Quest();
        return singletonQuest;
    }
    #endregion

    #region methods
    /// <summary>
    /// Gets the current stage. Stage 0 means that the game starts.
    /// </summary>
    /// <returns></returns>
    public int GetCurrentStage()
    {
        return this.questStage;
    }

    /// <summary>
    /// Sets the stage.
    /// </summary>
    /// <param name="stage"></param>
    public void SetStage(int stage)
    {
        int prevStage = this.questStage;
        this.questStage = stage;

        if (StageChanged != null)
        {
            StageChanged(this, new QuestStageChangedEventArgs(prevStage, this.questStage));
        }
    }

    /// <summary>
    /// Destroys the previous instance of the game
    /// </summary>
    public static void Destroy()
    {
        singletonQuest = null;
    }

    #endregion

    #region static methods
    public static int Get()
    {
        return GetQuest().GetCurrentStage();
    }

    public static void Set(int stage)
    {
        GetQuest().SetStage(stage);
    }

    /// <summary>
    /// Create new game
    /// </summary>
    public static void New()
    {
        Destroy();
        Set(0);
    }

    #endregion
}

public class QuestStageChangedEventArgs : EventArgs
{
    
    #region construction

    public QuestStageChangedEventArgs(){}

    public QuestStageChangedEventArgs(int os, int ns)
    {
        this.oldStage = os;
        this.newStage = ns;
    }
    #endregion

    #region attributes
    private int oldStage;
    private int newStage;

    #endregion
    #region properties

    public int OldStage
    {
        get { return this.oldStage; }
    }
    public int NewStage
    {
        get { return this.newStage; }
    }
    #endregion
}
