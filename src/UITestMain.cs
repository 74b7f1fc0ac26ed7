/*
 * Runs a Lua-driven UI test scene. On Start it gets the Lua script manager and the UI resource
 * manager, creates the game UI manager and records the application data path. It then runs the
 * platform script read from streaming assets, starts and binds the Lua manager, sets the UI camera
 * to clear with a solid colour, and executes an inline Lua chunk. That chunk defines a test panel
 * and opens it. The panel's button runs its label's text as Lua.
 */
using UnityEngine;
using LuaInterface;

public class UITestMain : MonoBehaviour
{
	void Start ()
	{
        LuaScriptMgr lua_script_manager_ = Singleton<LuaScriptMgr>.GetInstance();
        UIResourceManager res = UIResourceManager.instance;
        // CreateInstance is called before instance is read on the next line and before the camera
        // is used further down.
        GameUIManager.CreateInstance();
        GameUIManager game_ui_manager_ = GameUIManager.instance;
        LuaScriptMgr.m_data_path = Application.dataPath;
	    //加载游戏UI平台的脚本
        Singleton<LuaScriptMgr>.GetInstance().DoString(FileHelperEx.Instance.ReadAllTextInStreamingAsset("platform/platform.txt"));
        // The order is kept: the platform script first, then Start, then Bind, and only after
        // these the inline chunk with its require calls.
        LuaScriptMgr.Instance.Start();
        Singleton<LuaScriptMgr>.GetInstance().Bind();
	    GameUIManager.instance.camera.clearFlags = CameraClearFlags.SolidColor;
        // The chunk loads helper modules and defines LuaTestView on BaseUIPanel with layout
        // LuaTestPanel. The "LuaTestView or" form keeps an existing class if the chunk runs again.
        // Its layout callback binds DoLuaBtn to pass the lb_lua UILabel text to
        // LuaHelper.DoLuaString.
        LuaScriptMgr.Instance.DoString(
              "require (\"common.base_ui_panel\")\n"
               + "require(\"utils.utils\")                            \n"
               + "require(\"gameui.uibase.uirendermanager\")          \n"
               + "require(\"common.compat2d\")                        \n"
               + "require(\"common.uitool\")                          \n"
               + "require(\"common.luaunity\")                        \n"
               + "require(\"common.uitool.richlabel\")                \n"
               + "require(\"common.uitool.uilabel\")                  \n"
               + "require(\"common.uitool.scrollview\")               \n"
               + "require(\"common.uitool.uiicon\")                   \n"
               + "require(\"common.uitool.uislider\")                 \n"
               + "require(\"common.uitool.uisprite\")                 \n"
               + "LuaTestView = LuaTestView or BaseClass(BaseUIPanel) \n"
               + "function LuaTestView:__init()                       \n"
               + "\tself.layout_name=\"LuaTestPanel\"                 \n"
               + "end                                                 \n"
               + "                                                    \n"
               + "function LuaTestView:loadLayoutCallback()           \n"
               + "\tself.btn_do_lua = self:getControl(\"DoLuaBtn\")   \n"
               + "\tself.lb_txt = self:getControl(\"lb_lua\")         \n"
               + "  self.lb = self.lb_txt:GetComponent(\"UILabel\")   \n"
               + "\tself:bindEvent(self.btn_do_lua, function()        \n"
               + "\t\tLuaHelper.DoLuaString(self.lb.text)  \n"
               + "\tend)                                              \n"
               + "                                                    \n"
               + "end                                                 \n"
               + "local luatestview = LuaTestView.New()               \n"
               + "luatestview:OpenView()                              "
            );  
	}
	
	void Update ()
	{
	}
}
