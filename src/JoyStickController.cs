/*
 * Relays touch-joystick events from EasyJoystick's static events to Lua functions that scripts
 * register through the Bind methods. The component lives on the GameMain object: Init attaches it,
 * and GetInstance then finds and caches it, so Init has to run first. Unity's OnEnable subscribes
 * the handlers, and OnDisable and OnDestroy unsubscribe them. Each handler calls its bound Lua
 * function only when one is set, so an unbound event is simply ignored.
 */
using UnityEngine;
using LuaInterface;

public class JoyStickController : MonoBehaviour {

	private LuaFunction JoystickMoveStart;
	private LuaFunction JoystickMove;
	private LuaFunction JoystickMoveEnd;
	private LuaFunction JoystickTouchUp;
	private LuaFunction JoystickTouchStart;

	private static JoyStickController instance;

	public static JoyStickController GetInstance()
	{
		// If GameMain has no JoyStickController yet, GetComponent yields null and instance stays
		// null, so the lookup is tried again on the next call.
		if (instance == null) {
			GameObject obj = GameObject.Find ("GameMain");
			instance = obj.GetComponent<JoyStickController> ();
		}
		return instance;
	}

	public static void Init()
	{
		GameObject obj = GameObject.Find ("GameMain");
		if (obj != null) {
			obj.AddComponent (typeof(JoyStickController));
		}
	}

	void OnEnable (){
		EasyJoystick.On_JoystickTouchStart += On_JoystickTouchStart ;
		EasyJoystick.On_JoystickMoveStart += On_JoystickMoveStart;
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
		EasyJoystick.On_JoystickTouchUp += On_JoystickTouchUp;	
		EasyJoystick.On_JoystickTap += On_JoystickTap;
		EasyJoystick.On_JoystickDoubleTap += On_JoystickDoubleTap ;
	}
	/// <summary>
	/// Removing a handler that is not subscribed is a no-op for C# events, so running both
	/// OnDisable and OnDestroy does no harm.
	/// </summary>
	void OnDisable (){
		EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
		EasyJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;	
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;	
		EasyJoystick.On_JoystickTap -= On_JoystickTap ;
		EasyJoystick.On_JoystickDoubleTap -= On_JoystickDoubleTap ;
	}
	void OnDestroy(){
		EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
		EasyJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;	
		EasyJoystick.On_JoystickTap -= On_JoystickTap ;
		EasyJoystick.On_JoystickDoubleTap -= On_JoystickDoubleTap ;	
	}
	void On_JoystickDoubleTap(MovingJoystick move){
		
	}
	void On_JoystickTap(MovingJoystick move){
		
	}
	void On_JoystickTouchUp (MovingJoystick move){
		if (JoystickTouchUp != null) {
			JoystickTouchUp.Call ();
		}
	}
	void On_JoystickMoveEnd (MovingJoystick move){
		if (JoystickMoveEnd != null) {
			JoystickMoveEnd.Call ();
		}
	}

	void On_JoystickMove (MovingJoystick move){
		if (JoystickMove != null) {
			// Sends only the unit direction and drops how far the stick is pushed: an axis of (3,
			// 4) arrives in Lua as 0.6, 0.8, and a zero axis arrives as 0, 0.
			JoystickMove.Call (move.joystickAxis.normalized.x,move.joystickAxis.normalized.y);
		}
	}
	void On_JoystickMoveStart (MovingJoystick move){
	}

	void On_JoystickTouchStart (MovingJoystick move){
		if (JoystickTouchStart != null) {
			JoystickTouchStart.Call ();
		}
	}
		

	public void BindMoveStartEvent (LuaFunction moveStart){
		JoystickMoveStart = moveStart;
	}

	/// <summary>
	/// Each Bind call replaces the previous function, and binding null silences the matching event.
	/// </summary>
	public void BindMoveEvent (LuaFunction move){
		JoystickMove = move;
	}

	public void BindMoveEndEvent (LuaFunction moveEnd){
		JoystickMoveEnd = moveEnd;
	}

	public void BindMoveTouchUp (LuaFunction touchUp){
		JoystickTouchUp = touchUp;
	}

	public void BindMoveTouchStart (LuaFunction touchStart){
		JoystickTouchStart = touchStart;
	}
}
