/*
 * Reads, writes and deletes local files, and loads sprites on a lazily created object that
 * survives scene loads and runs the loading coroutine. A sprite comes from its local copy when one
 * exists; otherwise it is downloaded and then cached at that path.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// 本地文件读写
	/// </summary>
	public class HNFileTools : MonoBehaviour
	{
		private static HNFileTools _instance;

		/// <summary>
		/// 常驻对象，用来运行文件加载的协程
		/// </summary>
		public static HNFileTools instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("HNFileTools");
					// Kept across scene loads so a running load is not cut off when its scene
					// unloads.
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<HNFileTools>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// 删除文件（不存在时什么也不做）
		/// </summary>
		public static void DelFile(string path)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// 加载图片：本地有则读本地，否则从 url 下载并存到本地；失败时回调 null
		/// </summary>
		public void StartLoadSprite(string localPath, string url, CallBackArg<Sprite, object> callback, object extParam)
		{
			StartCoroutine(LoadSprite(localPath, url, callback, extParam));
		}

		private IEnumerator LoadSprite(string localPath, string url, CallBackArg<Sprite, object> callback, object extParam)
		{
			Texture2D tex = null;
			byte[] bytes = ReadFile(localPath);
			if (bytes != null)
			{
				// The 4x4 size is only a start; LoadImage resizes the texture to the image's own
				// size.
				tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
				tex.LoadImage(bytes);
			}
			else
			{
				WWW www = new WWW(url);
				yield return www;
				if (www.error == null && www.bytes != null)
				{
					tex = www.texture;
					// Only a download without error is cached, so the next call with the same path
					// reads the file locally.
					WriteFile(localPath, www.bytes);
				}
			}
			// Pivot (0, 0) is the bottom-left corner. The callback runs in every case, with null
			// when neither source gave a texture.
			Sprite sprite = tex == null ? null : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
			callback(sprite, extParam);
		}

		/// <summary>
		/// 读取文件，文件不存在时返回 null
		/// </summary>
		public static byte[] ReadFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			return File.ReadAllBytes(path);
		}

		/// <summary>
		/// 写入文件（覆盖）
		/// </summary>
		public static void WriteFile(string path, byte[] data)
		{
			// Missing parent folders are created first, so a first-time cache path can be written.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}
	}
}
