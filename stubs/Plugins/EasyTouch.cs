// Stand-in for the EasyTouch plug-in (Hedgehog Team): EasyTouch, EasyJoystick and its static events, MovingJoystick.
using System;
using UnityEngine;

public class EasyTouch : MonoBehaviour { }

public class MovingJoystick
{
    public EasyJoystick joystick;
    public Vector2 joystickAxis;
}

/// <summary>The stick is a device: Touch feeds it the finger state, and it raises the events in EasyJoystick's order
/// (touch start, move start, move each feed while off centre, move end, touch up).</summary>
public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickHandler(MovingJoystick move);
    public static event JoystickHandler On_JoystickTouchStart, On_JoystickMoveStart, On_JoystickMove, On_JoystickMoveEnd,
        On_JoystickTouchUp, On_JoystickTap, On_JoystickDoubleTap;
    /// <summary>The game's hook that loads the stick's textures by name.</summary>
    public static Func<string, Texture2D> joystickLoadTexture;
    bool mTouching, mMoving;

    static void Raise(JoystickHandler h, EasyJoystick j, Vector2 axis) { if (h != null) h(new MovingJoystick { joystick = j, joystickAxis = axis }); }

    public void Touch(bool down, Vector2 axis)
    {
        if (!down) axis = Vector2.zero;
        if (down && !mTouching) Raise(On_JoystickTouchStart, this, axis);
        if (axis != Vector2.zero)
        {
            if (!mMoving) Raise(On_JoystickMoveStart, this, axis);
            mMoving = true;
            Raise(On_JoystickMove, this, axis);
        }
        else if (mMoving) { mMoving = false; Raise(On_JoystickMoveEnd, this, axis); }
        if (!down && mTouching) Raise(On_JoystickTouchUp, this, axis);
        mTouching = down;
    }
}
