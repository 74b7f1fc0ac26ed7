using UnityEngine;

/// <summary>The game's on-screen keyboard: it places itself in the UI's screen size.</summary>
public class QKeyboard
{
    public static Vector2 uiScreenSize;

    public static void SetUIScreenSize()
    {
        uiScreenSize = NGUITools.screenSize;
    }
}
