// Stand-in for EZ GUI's UIPanel: the panel the game places (all behaviour is in UIPanelBase).
public class UIPanel : UIPanelBase
{
}
