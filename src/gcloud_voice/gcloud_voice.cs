/*
 * Declares three integer-backed enums in the gcloud_voice namespace: result codes, voice modes and
 * participant roles, with no code here acting on them.
 */
using UnityEngine;
namespace gcloud_voice
{
    /// <summary>
    /// Codes are grouped by the hex digit above the low three: 0x1xxx covers general calls, 0x2xxx
    /// realtime room calls, 0x3xxx the HTTP and permission cases described inline, 0x5xxx internal
    /// cases, and 0x6xxx and 0x7xxx hold one code each.
    /// </summary>
    public enum GCloudVoiceErr
    {

        /// <summary>
        /// Only success is zero, so comparing with zero separates it from every named failure; it
        /// is also the value of an unassigned GCloudVoiceErr.
        /// </summary>
        GCLOUD_VOICE_SUCC = 0,
        GCLOUD_VOICE_PARAM_NULL = 0x00001001,
        GCLOUD_VOICE_NEED_SETAPPINFO = 0x00001002,
        GCLOUD_VOICE_INIT_ERR = 0x00001003,
        GCLOUD_VOICE_RECORDING_ERR = 0x00001004,
        GCLOUD_VOICE_POLL_BUFF_ERR = 0x00001005,
        GCLOUD_VOICE_MODE_STATE_ERR = 0x00001006,
        GCLOUD_VOICE_PARAM_INVALID = 0x00001007,
        GCLOUD_VOICE_OPENFILE_ERR = 0x00001008,
        GCLOUD_VOICE_NEED_INIT = 0x00001009,
        GCLOUD_VOICE_ENGINE_ERR = 0x0000100a,
        GCLOUD_VOICE_POLL_MSG_PARSE_ERR = 0x0000100b,
        GCLOUD_VOICE_POLL_MSG_NO = 0x0000100c,
        GCLOUD_VOICE_REALTIME_STATE_ERR = 0x00002001, // real time state err 	实时语音 无效调用
        GCLOUD_VOICE_JOIN_ERR = 0x00002002,   // onroom err 加入房间失败 	
        GCLOUD_VOICE_QUIT_ROOMNAME_ERR = 0x00002003,   // onroom err 离开房间失败 	
        GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR = 0x00002004,	// notanchor err 没 上麦，无权限调用 
        GCLOUD_VOICE_AUTHKEY_ERR = 0x00003001,   //http基础错误码 非法情况下请求错误码， FATAL ERROR, 不进行重试 	
        GCLOUD_VOICE_PATH_ACCESS_ERR = 0x00003002,  // 无可用文件写入路径 	
        GCLOUD_VOICE_PERMISSION_MIC_ERR = 0x00003003,  // 无可用权限，没打开app权限 	
        GCLOUD_VOICE_NEED_AUTHKEY = 0x00003004,   // 没有调用setauthkey 	
        GCLOUD_VOICE_UPLOAD_ERR = 0x00003005,   //	上传失败,参考recordFileAuthKeyErrorMaxTime 	
        GCLOUD_VOICE_HTTP_BUSY = 0x00003006,   //	子线程忙
        GCLOUD_VOICE_DOWNLOAD_ERR = 0x00003007,   //	下载失败,参考recordFileAuthKeyErrorMaxTime 
        GCLOUD_VOICE_SPEAKER_ERR = 0x00003008,   //	切换扬声器失败 
        GCLOUD_VOICE_TVE_PLAYSOUND_ERR = 0x00003009,	//	播放声音失败 
        GCLOUD_VOICE_AUTHING = 0x0000300A,	//	正在验证 


        GCLOUD_VOICE_INTERNAL_TVE_ERR = 0x00005001,   //tve内部错误 	
        GCLOUD_VOICE_INTERNAL_VISIT_ERR = 0x00005002,   // tvservice忙 	
        GCLOUD_VOICE_INTERNAL_USED = 0x00005003,



        GCLOUD_VOICE_BADSERVER = 0x00006001,	// http异常，语音server发生变化。
        GCLOUD_VOICE_STTING = 0x00007001,	// 正在转换文本

    };

    /// <summary>
    /// RealTime is zero and therefore the default, while the other three values are distinct single
    /// bits, though the enum carries no Flags attribute.
    /// </summary>
    public enum GCloudVoiceMode
    {
        RealTime = 0x0,					// 实时模式
        Messages = 0x1,					// 留言模式
        Translation = 0x2,					// 转文字模式
        HIGHQUALITY = 0x4,					// 高音质模式
    };

    /// <summary>
    /// Numbering starts at 1, so default(GCloudVoiceRole), which is zero, matches neither named
    /// role.
    /// </summary>
    public enum GCloudVoiceRole
    {
        ANCHOR = 1,						// 主持人
        AUDIENCE = 2,					// 听众
    };
}
