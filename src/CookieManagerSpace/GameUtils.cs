/*
 * Stores dictionaries of records in a binary cookie file under the app's persistent data folder.
 * Writing serializes the body into memory first so its size is known. It then writes a 12-byte
 * header of three ints (fourcc, version, total size), followed by the body. Reading checks all
 * three header values before decoding. Both directions take the record's fields from StringFields,
 * so reader and writer must see the same type with the same public string fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace CookieManagerSpace
{
	/// <summary>
	/// Cookie files: a CookieHeader, the record count, then each record's public string fields
	/// in declaration order (length-prefixed UTF-8, null as an absent flag).
	/// </summary>
	public static class GameUtils
	{
		public static string GetCookieDir()
		{
			// Trimming the trailing slash leaves a plain directory path; CreateDirectory does
			// nothing when the folder already exists.
			string dir = (Application.persistentDataPath + Define.COOKIE_FILE).TrimEnd('/');
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Null when the file is missing or isn't a cookie file.
		/// </summary>
		public static Dictionary<string, T> BinnaryReadDictionary<T>(string path) where T : new()
		{
			if (!File.Exists(path))
				return null;
			try
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
				{
					CookieHeader header;
					header.fourcc = reader.ReadInt32();
					header.version = reader.ReadInt32();
					header.raw_file_size = reader.ReadInt32();
					// A size that differs from the stream length rejects a truncated or extended
					// file before any record is read.
					if (header.fourcc != Define.WINCLIENT_COOKIE_FILE || header.version != Define.COOKIE_FILE_VERSION
						|| header.raw_file_size != reader.BaseStream.Length)
						return null;
					FieldInfo[] fields = StringFields(typeof(T));
					Dictionary<string, T> result = new Dictionary<string, T>();
					int count = reader.ReadInt32();
					for (int i = 0; i < count; i++)
					{
						string key = reader.ReadString();
						T item = new T();
						foreach (FieldInfo field in fields)
							field.SetValue(item, reader.ReadBoolean() ? reader.ReadString() : null);
						// A repeated key overwrites the earlier record. A read past the end throws
						// and lands in the catch, which returns null.
						result[key] = item;
					}
					return result;
				}
			}
			catch (Exception e)
			{
				QLog.LogWarning("BinnaryReadDictionary {0}: {1}", path, e.Message);
				return null;
			}
		}

		public static bool BinnaryWriteDictionaryFile<T>(string path, Func<T, string> keyOf, IEnumerable<T> items)
		{
			try
			{
				FieldInfo[] fields = StringFields(typeof(T));
				MemoryStream body = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(body);
				List<T> list = new List<T>(items);
				writer.Write(list.Count);
				foreach (T item in list)
				{
					writer.Write(keyOf(item));
					foreach (FieldInfo field in fields)
					{
						string text = (string)field.GetValue(item);
						writer.Write(text != null);
						if (text != null)
							writer.Write(text);
					}
				}
				writer.Flush();
				using (BinaryWriter file = new BinaryWriter(File.Create(path)))
				{
					file.Write(Define.WINCLIENT_COOKIE_FILE);
					file.Write(Define.COOKIE_FILE_VERSION);
					// The stored size counts the 12 header bytes: a 100-byte body is recorded as
					// 112, matching the reader's BaseStream.Length.
					file.Write((int)body.Length + 12);
					file.Write(body.ToArray());
				}
				return true;
			}
			catch (Exception e)
			{
				QLog.LogWarning("BinnaryWriteDictionaryFile {0}: {1}", path, e.Message);
				return false;
			}
		}

		static FieldInfo[] StringFields(Type type)
		{
			return Array.FindAll(type.GetFields(BindingFlags.Public | BindingFlags.Instance), f => f.FieldType == typeof(string));
		}
	}
}
