/*
 * Drives the update flow as a state machine with one sink holding seven states: show loading
 * panel, first-time game, config request, file download, file extract, finish and error. Init must
 * run first, because it builds the machine and binds each state object as the listener of its
 * state, and the To methods throw a NullReferenceException without it. The To methods force the
 * sink into a state, some of them after storing the data that state needs. Update ticks the
 * machine each frame until isUpdateFinish is set.
 */
using UnityEngine;
using System;

public class UpdateControllerEx : Singleton<UpdateControllerEx>
{
    public delegate void VoidDelegate();

    public bool m_is_inited = false;
	public bool isUpdateFinish = false;

    private bool mFirstLoad;

    //Sinks
    private StateMachine.GameStateMachine m_state_machine;

    //States
    private ShowLoadingPanelState m_show_loading_panel = null;
    private FirstTimeGameState m_first_time_game = null;
    private ConfigRequestState m_config_request = null;
    private FileDownloadState m_file_download = null;
    private FileExtractState m_file_extract = null;
    private UpdateFinishState m_update_finish = null;
    private UpdateErrorState m_update_error = null;

    private String m_main_sink_name;

    public bool bHasUpdate = false;

    public UpdateControllerEx()
    {

    }

    public void Init()
    {
        QLog.Log("Init Update StateMachine");

        m_state_machine = new StateMachine.GameStateMachine();
        m_main_sink_name = "update_main";
        m_state_machine.CreateSink(m_main_sink_name);

        m_show_loading_panel = new ShowLoadingPanelState();
        var state = m_state_machine.CreateNormalState(m_show_loading_panel.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_show_loading_panel);

        m_first_time_game = new FirstTimeGameState();
        state = m_state_machine.CreateNormalState(m_first_time_game.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_first_time_game);

        m_config_request = new ConfigRequestState();
        state = m_state_machine.CreateNormalState(m_config_request.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_config_request);

        m_file_download = new FileDownloadState();
        state = m_state_machine.CreateNormalState(m_file_download.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_file_download);

        m_file_extract = new FileExtractState();
        state = m_state_machine.CreateNormalState(m_file_extract.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_file_extract);

        m_update_finish = new UpdateFinishState();
        state = m_state_machine.CreateNormalState(m_update_finish.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_update_finish);

        m_update_error = new UpdateErrorState();
        state = m_state_machine.CreateNormalState(m_update_error.StateName, m_main_sink_name);
        state.SetCallbackAsCListner(m_update_error);
        // Only the error state is marked as able to be entered again.
        state.SetStateCanReEnter(true);

        m_is_inited = true;
    }

    public void ToShowPanel()
    {
		isUpdateFinish = false;
        m_state_machine.ChangeStateForce(m_show_loading_panel.StateName);
    }

    public void ToFirstTimeGame()
    {
        m_state_machine.ChangeStateForce(m_first_time_game.StateName);
    }

    public void ToConfigRequest()
    {
        m_state_machine.ChangeStateForce(m_config_request.StateName);
    }

    public void ToFileDownload(DiffFileList downloadList, FileType fileType)
    {
        // The list and file type are stored before the forced change, so they are already set when
        // the download state is entered.
        m_file_download.DownloadList = downloadList;
        m_file_download.fileType = fileType;
        m_state_machine.ChangeStateForce(m_file_download.StateName);
    }

    /// <summary>
    /// Only stores the list and does not change state. Call it before ToFileExtract so the extract
    /// state has the list when it is entered.
    /// </summary>
    public void SetZipFileList(String[] zip_file_list)
    {
        m_file_extract.extractList = zip_file_list;
    }

    public void ToFileExtract()
    {
        m_state_machine.ChangeStateForce(m_file_extract.StateName);
    }

    public void ToUpdateFinish()
    {
        m_state_machine.ChangeStateForce(m_update_finish.StateName);
		// Runs after the forced change, so the finish state is already current when the remote
		// resource download starts.
		Singleton<RemoteResDownload>.GetInstance().StartResDownLoad();

        //对语音路径进行设置
        GCloudVoiceHelper.GetInstance().VoiceSetPath();
        
    }

    public void ToUpdateError(LoadingError error)
    {
        m_update_error.UpdateError = error;
        m_state_machine.ChangeStateForce(m_update_error.StateName);
    }

    public bool IsUpdateError()
    {
        // The m_is_inited check returns false before Init has created the machine and states,
        // which avoids a null access.
        return m_is_inited && m_state_machine.GetSinkRunState(m_main_sink_name) == m_update_error.StateName;
    }

    public void Update(float deltaTime)
    {
		// This class only clears isUpdateFinish, in ToShowPanel. Once another caller sets it,
		// ticking stops until the panel is shown again.
		if (isUpdateFinish) {
			return;
		}
        // Before Init there is no machine, so Update does nothing.
        if (m_state_machine != null)
        {
            m_state_machine.Update(deltaTime);
        }
    }
}
