/*
 * Bridges voice-recording work between Lua callbacks, a voice helper and files under the app's
 * persistent "record" folder. Playback and stopping go to the voice helper. Removing and moving
 * work directly on files below persistentDataPath/record. Native result strings are parsed and
 * forwarded to the static Lua handler fields, which must be assigned before a native callback
 * arrives.
 */
using LuaInterface;
using System;
using System.IO;
using UnityEngine;

public class SoundRecorder : Singleton<SoundRecorder>
{
	public SoundRecorder()
	{
	}

	public static SoundRecorder GetInstance()
	{
		return Singleton<SoundRecorder>.GetInstance();
	}

	private static LuaFunction GetRecordFinishHandler()
	{
		return SoundRecorder.m_record_finish_handler;
	}

	private static LuaFunction GetVolumeChangeHandler()
	{
		return SoundRecorder.m_volume_change_handler;
	}

	public bool StartRecord(LuaFunction record_finish_handler, LuaFunction volume_change_handler)
	{
		return true;
	}

	public bool StopRecord()
	{
		GCloudVoiceHelper.GetInstance().VoiceCancel();
		return false;
	}

	public void PlayRecord(string recordPath)
	{
		GCloudVoiceHelper.GetInstance().GetVoice(recordPath);
	}

	public void EndRecord()
	{
		GCloudVoiceHelper.GetInstance().VoiceStop();
	}

	public void RemoveRecord(string record)
	{
		string persistentDataPath = Application.persistentDataPath;
		string path = Path.Combine(persistentDataPath, "record");
		string path2 = Path.Combine(path, record);
		if (File.Exists(path2))
		{
			File.Delete(path2);
		}
	}

	public void MoveRecord(string src_record, string dst_record)
	{
		string persistentDataPath = Application.persistentDataPath;
		string path = Path.Combine(persistentDataPath, "record");
		string text = Path.Combine(path, src_record);
		string path2 = Path.Combine(path, dst_record);
		// Only the part of dst_record before its last '/' becomes a subfolder. For example,
		// "a/b.amr" gives slash 1 and the folder "a". A name with no slash, or one whose only
		// slash is at index 0, gives an empty string, so the root record folder is used.
		int slash = dst_record.LastIndexOf("/");
		string path3 = slash > 0 ? dst_record.Substring(0, slash) : string.Empty;
		DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(path, path3));
		if (!directoryInfo.Exists)
		{
			directoryInfo.Create();
		}
		// The copy overwrites any existing destination, and the source is deleted only after the
		// copy has succeeded.
		File.Copy(text, path2, true);
		File.Delete(text);
	}

	public void nativeOnRecordFinish(string s_result)
	{
		// The expected form is "value@number". For example, "error@5" calls the handler with
		// (false, "error", 5), and "clip@3" calls it with (true, "clip", 3). A string with no '@',
		// or a non-numeric second part, throws before the handler is called.
		string[] array = s_result.Split(new char[]{'@'});
		if (array[0].Equals("error"))
		{
			SoundRecorder.m_record_finish_handler.Call(new object[]{false, array[0], int.Parse(array[1])});
		}
		else
		{
			SoundRecorder.m_record_finish_handler.Call(new object[]{true, array[0], int.Parse(array[1])});
		}
	}

	public void nativeOnVolumeChanged(string s_volume)
	{
		// int.Parse throws on a non-numeric string, in which case the handler is not called.
		int i = int.Parse(s_volume);
		SoundRecorder.m_volume_change_handler.Call(new object[]{i});
	}

	public static LuaFunction m_record_finish_handler;

	public static LuaFunction m_volume_change_handler;
}
