// Stand-in for EZ GUI's EZTransition: the panel transition handed to a panel's transition delegate
// when it ends (callers only receive it).
public class EZTransition
{
}
