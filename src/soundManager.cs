/*
 * Plays audio for the game through one looping background AudioSource, a fixed pool of UI
 * AudioSources under a "Sound" object kept across scene loads, and AudioSources on any GameObject.
 * Clips that are not cached are loaded asynchronously: GetClip builds a "sound/<name>.unity3d"
 * bundle path, stores the request in a BatchManager batch, and SoundCompleted plays the loaded
 * clip and caches it for UI and non-looping object sounds. SoundUsedCount tracks use of each
 * cached name, and OnUpdate must be called regularly so that each cacheTime seconds stale entries
 * are dropped and the rest count down. Pause state for the pool and the background is recorded so
 * ResumeAllSound restarts only what was paused.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class soundManager : Singleton<soundManager> {
    /// <summary>
    /// Static, so it is shared by every instance; assigned in Init.
    /// </summary>
    static AudioSource BackGroundSource; 
    /// <summary>
    /// Pool size; UISourceList holds keys 0 to UISourceNum-1, and every loop below indexes the pool
    /// by this value, so each of those keys must exist.
    /// </summary>
    static int UISourceNum = 10;           // UI声源数量

    public enum SoundType {
        SOUND_DEFAULT = 0,
        SOUND_BG,
        SOUND_OBJECT,
    }

    private float mLastClearAudioClipTime = 0.0f;
    /// <summary>
    /// Seconds of real time between cache sweeps in TryClearOutDataClip.
    /// </summary>
    private float cacheTime = 60.0f;

    /// <summary>
    /// Cached clips keyed by the full requested name, which may include a path. Entries are only
    /// added in SoundCompleted.
    /// </summary>
    private Dictionary<string, AudioClip> SoundCacheList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Starts at 1 when a clip is cached, gains 1 on each cached UI play, and loses 1 per sweep;
    /// entries at 0 or below are removed on the next sweep. Example: cached, then played twice more
    /// from cache gives 3; three sweeps take it to 0 and the fourth removes it. Object sounds
    /// served from the cache do not change it.
    /// </summary>
    private Dictionary<string, int> SoundUsedCount = new Dictionary<string, int>();

    private Dictionary<int, AudioSource> UISourceList = new Dictionary<int, AudioSource>();
    /// <summary>
    /// Pool indices paused by PauseAllSound or PauseUISound; ResumeAllSound reads and then clears
    /// them.
    /// </summary>
    private HashSet<int> PausedUISources = new HashSet<int>();
    private bool BackGroundPaused;
    
    private float BGvolume = 1.0f;
    private float BGpitch = 1.0f;
    private float volume = 1.0f;
    private float pitch = 1.0f;

    public soundManager()
    {
        Init();
    }

    public static soundManager GetInstance() {
        return Singleton<soundManager>.GetInstance();
    }

    /// <summary>
    /// Builds the audio object tree once from the constructor: an AudioListener on "Sound", the
    /// background source on a child object, and the pool on "UISound".
    /// </summary>
    private void Init()
    {
        
        GameObject obj_sound = new GameObject("Sound");
        obj_sound.AddComponent<AudioListener>();
        UnityEngine.Object.DontDestroyOnLoad(obj_sound);

        GameObject obj_bg = new GameObject("BackGroundMusic");
        BackGroundSource = obj_bg.AddComponent<AudioSource>();

        BackGroundSource.volume = BGvolume;
        BackGroundSource.pitch = BGpitch;
        BackGroundSource.loop = true;
        obj_bg.transform.parent = obj_sound.transform;

        GameObject obj_ui = new GameObject("UISound");
        for (int i = 0; i < UISourceNum; i++)
        {
            // All pool sources are components on the single "UISound" object; assigning the parent
            // on each pass reparents that same object under "Sound".
            AudioSource tmp = obj_ui.AddComponent<AudioSource>();
            tmp.volume = volume;
            tmp.pitch = pitch;
            tmp.loop = false;
            tmp.transform.parent = obj_sound.transform;
            UISourceList.Add(i, tmp);
        }

        // Starts the sweep timer at construction so the first sweep comes cacheTime seconds later.
        mLastClearAudioClipTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Changes only the live background source; BGvolume keeps its old value.
    /// </summary>
    public void SetBGMusicVolume(float value)
    {
        BackGroundSource.volume = value;
    }

    /// <summary>
    /// The stored volume is also applied to object sounds played later.
    /// </summary>
    public void SetSoundVolume(float value)
    {
        volume = value;
        for (int i = 0; i < UISourceNum; i++)
        {
            UISourceList[i].volume = value;
        }
    }

    public void StopBgSound()
    {
        BackGroundSource.Stop();
    }

    public void StopAllSound()
    {
        for (int i = 0; i < UISourceNum; ++i)
        {
            UISourceList[i].Stop();
            UISourceList[i].clip = null;
        }

        BackGroundSource.Stop();
        BackGroundSource.clip = null;
    }

    /// <summary>
    /// Only sources that are actually playing are paused and recorded, so ResumeAllSound will not
    /// start ones that were idle.
    /// </summary>
    public void PauseAllSound()
    {
        for (int i = 0; i < UISourceNum; ++i)
        {
            if (UISourceList[i].isPlaying)
            {
                UISourceList[i].Pause();
                PausedUISources.Add(i);
            }
        }
        if (BackGroundSource.isPlaying)
        {
            BackGroundSource.Pause();
            BackGroundPaused = true;
        }
    }

    public void ResumeAllSound()
    {
        for (int i = 0; i < UISourceNum; ++i)
        {
            // Only paused sources that still hold a clip are restarted; stopped or finished
            // sources stay silent.
            if (UISourceList[i].clip != null && PausedUISources.Contains(i))
            {
                UISourceList[i].Play();
            }
        }
        PausedUISources.Clear();

        if (BackGroundSource.clip != null && BackGroundPaused)
        {
            BackGroundSource.Play();
        }
        BackGroundPaused = false;
    }

    public void CleanupCache() {
        SoundCacheList.Clear();           
        SoundUsedCount.Clear();
    }

    /// <summary>
    /// Clips are cleared, so enabling the pool again does not bring back earlier sounds.
    /// </summary>
    public void SwitchSound(bool isActive)
    {
        for (int i = 0; i < UISourceNum; ++i)
        {
            UISourceList[i].enabled = isActive;
            UISourceList[i].clip = null;
        }
    }

    public void SwitchMusic(bool isActive)
    {
        BackGroundSource.enabled = isActive;
    }

    /// <summary>
    /// A sourceIndex outside 0 to UISourceNum-1 (the default -1) takes the first idle enabled pool
    /// source; if none is free the request is dropped. A cache hit plays at once and raises the use
    /// count; a miss plays only once the bundle has loaded.
    /// </summary>
    public void PlayUISound(string audioname, bool isloop, int sourceIndex = -1)
    {
        if (string.IsNullOrEmpty(audioname))
        {
            return;
        }

        AudioSource source = null;

        if (sourceIndex >= 0 && sourceIndex < UISourceNum)
        {
            source = UISourceList[sourceIndex];
        }
        else
        {
            source = getSource();
        }

        if (null == source)
        {
            return;
        }

        if (SoundCacheList.ContainsKey(audioname))
        {
            AudioClip ac = SoundCacheList[audioname];
            ++SoundUsedCount[audioname];
            source.clip = ac;
            source.loop = isloop;
            source.Play();
        }
        else
        {
            GetClip(audioname, SoundType.SOUND_DEFAULT, source, isloop);
        }
    }

    public void PauseUISound(int sourceIndex)
    {
        if (sourceIndex >= 0 && sourceIndex < UISourceNum)
        {
            AudioSource source = UISourceList[sourceIndex];
            if (source.isPlaying)
            {
                source.Pause();
                PausedUISources.Add(sourceIndex);
            }
        }
    }

    /// <summary>
    /// Acts only on a playing source; a paused source reports not playing, so it keeps its clip and
    /// stays paused.
    /// </summary>
    public void StopUISound(int sourceIndex)
    {
        if (sourceIndex >= 0 && sourceIndex < UISourceNum)
        {
            AudioSource source = UISourceList[sourceIndex];
            if (source.isPlaying)
            {
                source.Stop();
                source.clip = null;
            }
        }
    }

    /// <summary>
    /// Returns the lowest-index pool source that is active, enabled and not playing, or null. A
    /// paused source counts as not playing and can be picked here.
    /// </summary>
    AudioSource getSource() {
        for (int i = 0; i < UISourceNum; ++i)
        {
            AudioSource source = UISourceList[i];
            if (source.isActiveAndEnabled && !source.isPlaying)
            {
                return source;
            }
        }
        return null;
    }


    /// <summary>
    /// Background clips always go through a fresh batch load and are never cached.
    /// </summary>
    public void PlayBGMusic(string audioname, bool isloop) {
        GetClip(audioname, SoundType.SOUND_BG, BackGroundSource, isloop);
    }

    public void PauseBGMusic() {
        if (BackGroundSource.isPlaying) {
            BackGroundSource.Pause();
            BackGroundPaused = true;
        }
    }

    public void StopBGMusic() {
        // Uses Unity's object truth test, which is false once the source has been destroyed.
        if (BackGroundSource)
        {
            BackGroundSource.Stop();
            BackGroundSource.clip = null;
        }
    }

    /// <summary>
    /// Plays whenever a clip is set, whether or not PauseBGMusic paused it, and leaves
    /// BackGroundPaused as it is.
    /// </summary>
    public void ResumeBGMusic() {
        if (BackGroundSource.clip != null) {
            BackGroundSource.Play();
        }
    }

    void Play(AudioClip clip, bool isloop, AudioSource source) {

        if (clip == null || source == null)
        {
            return;
        }

        source.clip = clip;
        source.loop = isloop;
        source.Play();
    }

    /// <summary>
    /// Reuses the object's AudioSource or adds one, and applies the stored UI volume to it.
    /// </summary>
    public void PlayObjectSound(GameObject obj, string audioname, bool isloop) {
        if (obj == null || audioname == null)
        {
            return;
        }

        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            source = obj.AddComponent<AudioSource>();
        }

        if (SoundCacheList.ContainsKey(audioname))
        {
            AudioClip ac = SoundCacheList[audioname];
            source.clip = ac;
            source.loop = isloop;
            source.volume = volume;
            source.Play();
        }
        else
        {
            GetClip(audioname, SoundType.SOUND_OBJECT, source, isloop);
        }
    }

    public void StopObjectSound(GameObject obj)
    {
        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }

        if (source.isPlaying)
        {
            source.Stop();
            source.clip = null;
        }
    }

    public void PauseObjectSound(GameObject obj)
    {
        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }

        if (source.isPlaying)
        {
            source.Pause();
        }
    }

    public void ResumeObjectSound(GameObject obj)
    {
        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }

        if (source.clip != null)
        {
            source.Play();
        }
    }

    void PlayObjectSound(AudioClip clip, bool isloop, AudioSource source)
    {
        source.clip = clip;
        source.loop = isloop;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Unlike CleanupCache, this destroys the cached clip objects before emptying both maps.
    /// </summary>
    public void UnLoadSoundCache() {
        if (SoundCacheList.Count == 0)
        {
            return;
        }

        foreach (KeyValuePair<string, AudioClip> kvp in SoundCacheList)
        {
            UnityEngine.Object.Destroy(kvp.Value);
        }

        SoundCacheList.Clear();
        SoundUsedCount.Clear();
    }

    // 支持完整文件名
    void GetClip(string audioname, SoundType type, AudioSource source, bool isloop = false) {
        if( string.IsNullOrEmpty(audioname) )
        {
            return;
        }

        // CommonConst.StringBuffer is shared, so it is reset before use. Example: "ui/click"
        // becomes "sound/ui/click.unity3d" before CommonProxy.GetAssetPath resolves it.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("sound/{0}.unity3d", audioname);
        string fileName = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());

        // use batchmanager
        WWWLoaderBatch.BatchComplete delBatchComplete = SoundCompleted;
        WWWLoaderBatch newBatch =
            (WWWLoaderBatch)BatchManager.instance.CreateBatchLoader(delBatchComplete, fileName, null, null);
        DependentWWWAssetLoader dependentLoader = BatchManager.instance.AddDependentLoaderToBatch(newBatch,
            fileName, null, null, AssetPRI.DownloadPRI_Common, false);
        // Parameter order is fixed: name, type, loop flag, target source; SoundCompleted reads
        // them back by these indices. They go on the batch: the loader is shared by every request
        // for the same bundle.
        newBatch.batchParams.Add(audioname);
        newBatch.batchParams.Add(type);
        newBatch.batchParams.Add(isloop);
        newBatch.batchParams.Add(source);
        newBatch.CmpInsertElementToBatch();
    }

    /// <summary>
    /// Unpacks the four parameters GetClip stored and expects exactly one dependent loader on the
    /// batch.
    /// </summary>
    private void SoundCompleted(WWWLoaderBatch batch)
    {
        if (!WWWLoaderBatch.CheckBatchValid(batch))
            return;

        if (batch.dependentLoaderQueue.Count > 1)
            return;

        DependentWWWAssetLoader dependentLoader = batch.dependentLoaderQueue[0];
        SoundType type = (SoundType) (int)batch.batchParams[1];
        string audioname = batch.batchParams[0].ToString();
        var realName = string.Empty;
        // The asset inside the bundle is named without its folder: "ui/click" loads "click", while
        // the cache key stays "ui/click".
        if (audioname.Contains("/"))
        {
            realName = audioname.Substring(audioname.LastIndexOf('/') + 1);
        } 
        else
        {
            realName = audioname;
        }

        AudioClip clip = dependentLoader.MainLoader.assetBundle.Load(realName) as AudioClip;
        bool isloop = (bool)batch.batchParams[2];
        AudioSource source = batch.batchParams[3] as AudioSource;

        if (!source)
        {
            QLog.LogWarning("Audio Source param is null");
            return;
        }

        switch (type)
        {
            case SoundType.SOUND_DEFAULT:
            {
                // Two requests for the same uncached name can both finish here; only the first one
                // adds the clip and its count of 1.
                if (!SoundCacheList.ContainsKey(audioname))
                {
                    SoundCacheList.Add(audioname, clip);
                    SoundUsedCount.Add(audioname, 1);
                }

                Play(clip, isloop, source);
            }
            break;
            case SoundType.SOUND_BG:
            {
                Play(clip, isloop, source);
            }
            break;
            case SoundType.SOUND_OBJECT:
            {
                // Looping object sounds are played but never cached.
                if (!isloop && !SoundCacheList.ContainsKey(audioname))
                {
                    SoundCacheList.Add(audioname, clip);
                    SoundUsedCount.Add(audioname, 1);
                }
                PlayObjectSound(clip, isloop, source);
            }
            break;
            default:
            {
                QLog.LogWarning("Sound Type is error");
            }
            break;
        }

        // Releases the batch once its result has been used.
        --batch.BatchRefCount;
    }

    [DoNotToLua]
    public void OnUpdate()
    {
        TryClearOutDataClip();
    }

    #region Implementation
    /// <summary>
    /// Runs at most once per cacheTime seconds of real time, for example at 60, 120 and so on
    /// seconds after construction; the timer resets even when the cache is empty. Clips dropped
    /// here are removed from the cache without being destroyed.
    /// </summary>
    private void TryClearOutDataClip()
    {
        float now = Time.realtimeSinceStartup;
        if ( now - mLastClearAudioClipTime > cacheTime)
        {
            mLastClearAudioClipTime = now;
            
            if ( SoundCacheList.Count <= 0)
            {
                return;
            }

            // Keys are collected first because SoundUsedCount cannot be changed while it is being
            // enumerated; removing from SoundCacheList inside the loop is allowed since it is a
            // different dictionary.
            List<string> emptyClipKeyList = new List<string>();
            List<string> decrementKeyList = new List<string>();

            Dictionary<string, int>.Enumerator i = SoundUsedCount.GetEnumerator();
            while ( i.MoveNext())
            {
                string key = i.Current.Key;
                int val = i.Current.Value;
                if ( val <= 0)
                {
                    emptyClipKeyList.Add(key);
                    SoundCacheList.Remove(key);
                }
                else
                {
                    decrementKeyList.Add(key);
                }
            }
            // Disposes the struct enumerator obtained by hand above.
            i.Dispose();

            for ( int j = 0; j <emptyClipKeyList.Count; ++j)
            {
                SoundUsedCount.Remove(emptyClipKeyList[j]);
            }

            for ( int j=0; j<decrementKeyList.Count; ++j)
            {
                --SoundUsedCount[decrementKeyList[j]];
            }
        }
    }
    #endregion
}
