/*
 * Sets up the stored version data before the update check, then always moves on to the config
 * request. On the first launch it seeds the origin, global, local and temp values from the version
 * and level files bundled in StreamingAssets, and exports the Lua pak. Later launches compare
 * those bundled files with the stored origin values and reseed when either differs.
 */
using System;
using UnityEngine;
using StateMachine;

public class FirstTimeGameState : GameStatePredependency.IGameStateListner
{
    private bool m_is_first_enter_game = false;

    public string StateName
    {
        get
        {
            return "FirstTimeGame";
        }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);

        if (ResService.Instance.CheckFirstEnterGame())
        {
            // Convert.ToInt32 throws on text that is not a whole number, so both bundled files
            // must hold plain integers.
            int origin_version = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/version.txt"));
            int origin_level = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/level.txt"));
            PlatformMsgHandler.WebLog();
            QLog.Log("[keypath] First Time Enter Game. origin_version[{0}] origin_level[{1}]", origin_version, origin_level);
            string info = "如果您是第一次打开游戏,请耐心等待加载";
            ClientInfo.ReadLoadingModuleString("first_enter_game", ref info);
            UILoadPanel.Instance.ShowTips(info);
            ResService.Instance.SetOriginLevel(origin_level);
            ResService.Instance.SetOriginVersion(origin_version);
            ResService.Instance.SetGlobalVersion(origin_version);
            ResService.Instance.SetLocalLevel(origin_level);
            ResService.Instance.SetTempVersion(origin_version);

            LuaLoader.GetInstance().ExportLuaPak(string.Empty);

            // The first-launch flag is cleared only after the pak export has been called.
            ResService.Instance.SetFirstEnterGameFlag(false);
        }
        else
        {
            int current_level = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/level.txt"));
            int last_level = ResService.Instance.GetOriginLevel();
            int current_version = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/version.txt"));
            int last_version = ResService.Instance.GetOriginVersion();

            // E.g. a stored origin version of 100 and a bundled 105 resets origin, global, local
            // and level values to the bundled ones, sets the temp version to -1 (not 105) and
            // exports the Lua pak again. Equal values skip all of this.
            if (current_level != last_level || current_version != last_version)
            {
                QLog.Log("Re Install detected, change request version from {0} to {1} and level from {2} to {3}", last_level, current_level, last_version, current_version);
                int ver = current_version;
                int level = current_level;
                ResService.Instance.SetOriginVersion(ver);
                ResService.Instance.SetOriginLevel(level);
                ResService.Instance.SetGlobalVersion(ver);
                ResService.Instance.SetLocalLevel(level);
                ResService.Instance.SetTempVersion(-1);

                LuaLoader.GetInstance().ExportLuaPak(string.Empty);
            }
        }

        // Reached on every path, including when nothing changed.
        UpdateControllerEx.Instance.ToConfigRequest();
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {

    }

    public override void Free()
    {

    }
}
