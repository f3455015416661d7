// Stand-in for SVHUDManager (the native progress HUD plugin): only whether the HUD is showing; dismiss hides it.
public class SVHUDManager
{
    public static bool IsShowing;

    public static void dismiss()
    {
        IsShowing = false;
    }
}
