// Stand-in for the GCloudVoice (GVoice) SDK: the engine is a voice service that can't be had, so every call answers an error code and no event is raised.
namespace gcloud_voice
{
    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode { GV_ON_UPLOAD_RECORD_DONE, GV_ON_DOWNLOAD_RECORD_DONE, GV_ON_STT_SUCC }
        public delegate void ApplyMessageKeyCompleteHandler(GCloudVoiceCompleteCode code);
        public delegate void UploadReccordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void DownloadRecordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void PlayRecordFilCompleteHandler(GCloudVoiceCompleteCode code, string filepath);
        public delegate void SpeechToTextHandler(GCloudVoiceCompleteCode code, string fileID, string result);

#pragma warning disable CS0067
        public event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;
        public event SpeechToTextHandler OnSpeechToText;
#pragma warning restore CS0067

        const int NoEngine = (int)GCloudVoiceErr.GCLOUD_VOICE_ENGINE_ERR;

        public int SetServerInfo(string url) => NoEngine;
        public int SetAppInfo(string appID, string appKey, string openID) => NoEngine;
        public int Init() => NoEngine;
        public int SetMode(GCloudVoiceMode mode) => NoEngine;
        public int ApplyMessageKey(int msTimeout) => NoEngine;
        /// <summary>No microphone here: the SDK's answer for a missing device or permission.</summary>
        public int StartRecording(string filePath) => (int)GCloudVoiceErr.GCLOUD_VOICE_PERMISSION_MIC_ERR;
        public int StopRecording() => NoEngine;
        public int UploadRecordedFile(string filePath, int msTimeout) => NoEngine;
        public int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout) => NoEngine;
        public int PlayRecordedFile(string downloadFilePath) => NoEngine;
        public int SpeechToText(string fileID, int language, int msTimeout) => NoEngine;
        /// <summary>
        /// Poll returns the error code without dispatching anything, so none of the completion
        /// events above ever fires; in the real SDK, Poll is what delivers those callbacks.
        /// </summary>
        public int Poll() => NoEngine;
    }

    public static class GCloudVoice
    {
        sealed class Engine : IGCloudVoice { }
        static IGCloudVoice s_Engine;

        public static IGCloudVoice GetEngine() => s_Engine ?? (s_Engine = new Engine());
    }
}
