// Stand-in for EZ GUI's UIActionBtn: a UIButton (the game only sets its control state).
public class UIActionBtn : UIButton
{
}
