/// <summary>The game's on-screen keyboard; the start asks it to take the UI's screen size, which nothing here reads.</summary>
public class QKeyboard
{
    public static void SetUIScreenSize()
    {
    }
}
