/*
 * Turns touches on a full-screen NGUI widget into Lua callbacks and offers screen-to-terrain
 * picking helpers. GetInstance lazily builds one hidden widget under the UI root, gives it a
 * collider and, through Init, wires its NGUI events to the public LuaFunction fields; each field
 * is invoked only when it is set. GetHitTerrianPos and GetNearnestAvailablePos ray-cast from the
 * main camera onto the terrain layer and share m_isCanReach, which IsCanReach reads back. OnUpdate
 * must be called from outside each frame to forward the Escape key to the Android activity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
public class InputEventManager : Singleton<InputEventManager>
{
	/// <summary>
	/// Static, so every caller shares it; while it is non-null, GetInstance skips creating the
	/// widget and running Init.
	/// </summary>
	static private UIWidget SceneEventDispatcher;
	public LuaFunction onClick;
	public LuaFunction onPress;
	public LuaFunction onRelease;
	public LuaFunction onDrag;
	public LuaFunction onDragStart;
	public LuaFunction onDragEnd;
	public LuaFunction onSlide;
	private bool m_isCanReach = false;
	private bool showLuaTestPanel = false;

	public static InputEventManager GetInstance()
	{
		// Only the call that builds the widget runs Init, so the Lua delegates are attached once
		// per widget.
		if(SceneEventDispatcher==null){

			SceneEventDispatcher = NGUITools.AddChildComp("UIWidget",GameUIManager.instance.uiRoot) as UIWidget ;
			SceneEventDispatcher.name="SceneEventDispatcher";

			// A depth of -1000 keeps the widget below ordinary widgets, and twice the screen size
			// keeps the screen covered wherever it is anchored, so it receives only the touches
			// nothing else catches.
			SceneEventDispatcher.depth = -1000;
			SceneEventDispatcher.width = (int)NGUITools.screenSize.x*2;
			SceneEventDispatcher.height = (int)NGUITools.screenSize.y*2;

			NGUITools.AddWidgetCollider(SceneEventDispatcher.gameObject);
			Singleton<InputEventManager>.GetInstance().Init();
		}
		return Singleton<InputEventManager>.GetInstance ();
	}

	private void Init(){
		UIEventListener.Get(SceneEventDispatcher.gameObject).onClick=delegate(GameObject o){
			if(onClick!=null){
				onClick.Call(new object[]{UICamera.currentTouch.pos});
			}
		};

		UIEventListener.Get(SceneEventDispatcher.gameObject).onPress=delegate(GameObject o,bool b){
			// NGUI reports press and release through one callback: true goes to onPress and false
			// to onRelease, both with the touch position.
			if(b){
				if(onPress!=null){
					onPress.Call(new object[]{UICamera.currentTouch.pos});
				}
			}else{
				if(onRelease!=null){
					onRelease.Call(new object[]{UICamera.currentTouch.pos});
				}
			}
		};

		UIEventListener.Get(SceneEventDispatcher.gameObject).onDragStart=delegate(GameObject o){
			if(onDragStart!=null){
				onDragStart.Call();
			}
		};

		UIEventListener.Get(SceneEventDispatcher.gameObject).onDragEnd=delegate(GameObject o){
			if(onDragEnd!=null){
				onDragEnd.Call();
			}
		};


		UIEventListener.Get(SceneEventDispatcher.gameObject).onDrag=delegate(GameObject o,Vector2 v){
			if(onDrag!=null){
				// Lua receives the current touch position plus v, the drag delta passed in by
				// NGUI.
				onDrag.Call(new object[]{UICamera.currentTouch.pos,v});
			}
		};

	}

	public Vector3 getTouchPos(){
		return (Vector3)UICamera.currentTouch.pos;
	}

	public void OnUpdate(float deltaTime){
        // On Android the back button arrives as KeyCode.Escape; on key-up the current Unity
        // activity is asked to run its exitDialog Java method.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
		    AndroidJavaClass	jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		    jo.Call("exitDialog");
        }
	}

	public Vector3 GetHitTerrianPos(Vector3 pos){
		if(Camera.main==null){
			return Vector3.zero;
		}

		Ray screenRay = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;

		// The mask 1 << TerrainLayer limits hits to terrain within 500 units; the outcome also
		// updates the reach flag.
		if (Physics.Raycast(screenRay,out hit, 500, 1 << CommonConst.TerrainLayer)){
			m_isCanReach =true;
			return hit.point;
		}else{
			m_isCanReach=false;
			return Vector3.zero;
		}
	
	}
	
	[DoNotToLua]
	public void PrintObjectLog()
	{
		Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("PrintLuaGloabTable");
		var objects = LuaScriptMgr._translator.objects;
		
		Dictionary<string,int> objTypeCount = new Dictionary<string, int>();
		for (int count = objects.Count, i = 0; i <= count; i++) 
		{
			var obj = objects[i];
			if (obj == null)
			{
				continue;
			}

			string type = obj.GetType().ToString();
			if (objTypeCount.ContainsKey(type))
			{
				objTypeCount[type] = objTypeCount[type] + 1;
			}
			else
			{
				objTypeCount[type] = 1;
			}
		}
		
		int num = LuaScriptMgr._translator.GetNullObjCnt();
		QLog.Log("Null object cnt  {0}",num);
		QLog.Log("PrintountObjectsTypeCount_begin");		
		QLog.Log("obj count :  {0}", objects.Count);
		foreach (var kv in objTypeCount)
		{
			QLog.Log("objectsTypeCount {0} : {1}", kv.Key, kv.Value);
		}
		QLog.Log("PrintountObjectsTypeCount_end");
	}

	public Vector3 GetNearnestAvailablePos(Vector3 srcPos, Vector3 targetPos){

		try{
			// The flag is cleared here and this method never sets it, so IsCanReach returns false
			// after this call whatever position comes back.
			m_isCanReach=false;
			// A step of 0.05 gives 20 probes. With targetPos (200,100) and screen srcPos
			// (100,100), step2 is (5,0,0), so the probes run (195,100), (190,100) and on toward
			// srcPos; step2 is computed once, so the walk is linear.
			float step=0.05f;

			int loop=0;
			srcPos=Camera.main.WorldToScreenPoint(srcPos);
			Vector3 step2=new Vector3(
				(targetPos.x-srcPos.x)*step,
				(targetPos.y-srcPos.y)*step,
				0
				);


			bool found=false;
			while(!found){
				// Gives up and returns zero once the walk has reached srcPos without a free terrain
				// hit.
				if(loop>=Mathf.RoundToInt(1f/step)){
					break;
				}
				Vector3 newpos=targetPos-step2;

				Ray screenRay = Camera.main.ScreenPointToRay(newpos);
				RaycastHit hit;
				
				if (Physics.Raycast(screenRay,out hit, 500, 1 << CommonConst.TerrainLayer)){
					// The hit is accepted only if the map cell at the hit's z and x, each doubled
					// and truncated to int, is not blocked.
					if(!MapInstance.Instance.IsBlock((int)(hit.point.z*2),(int)(hit.point.x*2), false) ){
						return hit.point;
					}
				}
				targetPos=newpos;

				loop++;
			}
		}catch(Exception ex){
			QLog.Log("GetHitTerrianPos outside error : {0}",ex.Message);
		}

		return Vector3.zero;
	}

	public bool IsCanReach(){
		return m_isCanReach;
	}

	public Vector3 GetAcceleration(){
		return Input.acceleration;
	}
	
}
