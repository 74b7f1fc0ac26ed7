/*
 * Mutable holder pairing an integer height and width.
 */
using UnityEngine;

public class ScreenSize
{
    public int Height;
    public int Width;
    public ScreenSize()
    {

    }
}
