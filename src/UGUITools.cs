/*
 * Static UI helpers: a coroutine that loads a user avatar from a local file cache or downloads and
 * caches it, a text-width measurement used to size tip boxes, transform resets, object creation, a
 * parent-chain component search, an image alpha setter and bilinear texture resizing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UGUITools
{
	/// <summary>
	/// 加载用户头像
	/// </summary>
	/// <param name="UserId">用户ID</param>
	/// <param name="LogoId">头像索引</param>
		public static IEnumerator LoadUserIcon(int UserId, int LogoId,Tools.CallBackArg<Sprite> callback)
		{
				// Must be run with StartCoroutine because it may wait on a download; the callback
				// receives null when neither the cache nor the server yields a texture.
				Sprite sprite = null;
				Texture2D tex = null;
				// For example, user 12 with logo 3 reads and writes 12_3.png under
				// persistentDataPath.
				string imageName = UserId + "_" + LogoId + ".png";
				string localPath = Application.persistentDataPath + "/" + imageName;

				byte[] bytes = Tools.HNFileTools.ReadFile(localPath);
				if (bytes != null)
				{
						// The 4x4 size is a placeholder; LoadImage resizes the texture to the
						// decoded image.
						tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
						tex.LoadImage(bytes);
				}
				else
				{
					// The configured download URL is a format string whose placeholder receives
					// the image name.
					string path = string.Format(Tools.HNSingleton<ClientPlat.WebConfig>.Instance.GetDownLoadImageURL(), imageName);
						HNLogger.LogError("path = " + path);
						WWW www = new WWW(path);
						yield return www;
						if ((www.error == null) && (www.texture != null))
						{
								Debug.LogError("从web服务器下载头像");
								tex = www.texture;
						}

						if (tex != null)
						{
								// Saving the download lets the next call take the file branch
								// instead of the network.
								byte[] data = tex.EncodeToPNG();
								Tools.HNFileTools.WriteFile(localPath, data);
						}
				}

				if (tex != null)
				{
						// Pivot (0,0) puts the sprite's origin at its bottom-left corner.
						sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
				}
				if (callback != null)
				{
						callback(sprite);
				}
		}
		/// <summary>
		/// 获取文本的宽度
		/// </summary>
		/// <returns>The font size.</returns>
		/// <param name="text">Text.</param>
		public static float GetFontSize (Text text)
		{
			float totalLength = 0.0f;
			string str=text.text;
		
			Font font = text.font;
			float letterSpacing = 1f;
			LetterSpacing spacing = text.gameObject.GetComponent<LetterSpacing>();
			if(spacing != null)
				{//计算字间距
					letterSpacing = spacing.spacing/100;
					
				}
		// Characters are measured at the font size times the LetterSpacing factor, rounded up;
		// without that component the factor is 1, so size 30 stays 30.
		int fontSize = Mathf.CeilToInt (text.fontSize*letterSpacing);
		// Glyphs must be in the font texture at this size and style before GetCharacterInfo can
		// report their advance widths, which the loop sums.
		font.RequestCharactersInTexture (str, fontSize, text.fontStyle);
		for (int i = 0; i <str.Length; i++) {
			CharacterInfo characterInfo;
			font.GetCharacterInfo(str[i], out characterInfo, fontSize);
			//将获取到的字段宽度进行累加
			totalLength += characterInfo.advance;
		}
		return totalLength;
	}

	public static void ResetRectTransform (RectTransform bg)
	{
		// Stretches bg over its whole parent with zero margins.
		bg.anchorMin = Vector2.zero;
		bg.anchorMax = Vector2.one;
		bg.pivot = new Vector2 (0.5f, 0.5f);
		bg.offsetMax = Vector2.zero;
		bg.offsetMin = Vector2.zero;
	}

	public static void ResetTransform (Transform trans)
	{
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		trans.localEulerAngles = Vector3.zero;
	}

	public static T CreateObject<T> (Transform parent, string name)where T:Component
	{
		GameObject go = new GameObject (name);
		// Parenting happens first, so the reset that follows sets values local to the parent.
		go.transform.SetParent (parent);
		ResetTransform (go.transform);
		// A new GameObject carries only a Transform, so T is added unless T is Transform.
		T t = go.GetComponent<T> ();
		if (t == null) {
			t = go.AddComponent<T> ();
		}
		return t;

	}

	public static T GetComponentInParent<T> (Transform _Parent)where T:Component
	{
		if (_Parent == null) {
						return null;
				}
		T t = _Parent.gameObject.GetComponent<T> ();
		if (t != null) {
			return t;
		}
		// Checks the given transform first, then walks up one parent per call, and returns null
		// past the root.
		return GetComponentInParent<T> (_Parent.parent);
		
	}

	public static void SetAlpha(Image img,float alpha)
	{
		Color c = img.color;
		c.a = alpha;
		img.color = c;
	}
	public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight) {
		Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
		float incX = (1.0f / (float)targetWidth);
		float incY = (1.0f / (float)targetHeight);
		for (int i = 0; i < result.height; ++i) {
			for (int j = 0; j < result.width; ++j) {
				// Samples the source at normalized coordinates; for example, a target width of 4
				// reads u = 0, 0.25, 0.5 and 0.75.
				Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
				result.SetPixel(j, i, newColor);
			}
		}
		// Apply uploads the SetPixel changes so the texture can be drawn.
		result.Apply();
		return result;
	} 

}
