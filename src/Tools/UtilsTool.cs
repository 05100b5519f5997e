using UnityEngine;

namespace Tools
{
	public static class UtilsTool
	{
		public static bool isEditor
		{
			get { return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor; }
		}

		public static bool isWindow
		{
			get { return Application.platform == RuntimePlatform.WindowsPlayer; }
		}

		public static bool isMobile
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		/// <summary>
		/// Puts a new child back at its parent's origin, unrotated, at scale one.
		/// </summary>
		public static void ResetTransform(this Transform trans)
		{
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		/// <summary>
		/// Sizes the rect to its content: a text to its one-line width, an image to its sprite.
		/// </summary>
		public static void SetNativeSize(this RectTransform rect)
		{
			UnityEngine.UI.Text text = rect.GetComponent<UnityEngine.UI.Text>();
			if (text != null)
			{
				rect.sizeDelta = new Vector2(text.preferredWidth, rect.sizeDelta.y);
				return;
			}
			UnityEngine.UI.Graphic graphic = rect.GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null)
			{
				graphic.SetNativeSize();
			}
		}

		/// <summary>
		/// Shrinks the rect, keeping its aspect, when it is larger than the screen.
		/// </summary>
		public static void checkGB(RectTransform rect)
		{
			float scale = Mathf.Min(1f, Mathf.Min(Screen.width / rect.sizeDelta.x, Screen.height / rect.sizeDelta.y));
			rect.sizeDelta = rect.sizeDelta * scale;
		}

		/// <summary>
		/// Sets the layer of the object and all its children.
		/// </summary>
		public static void SetLayer(Transform trans, int layer)
		{
			trans.gameObject.layer = layer;
			foreach (Transform child in trans)
			{
				SetLayer(child, layer);
			}
		}

		/// <summary>
		/// Sets the layer of the object, and of all its children when recursive.
		/// </summary>
		public static void SetLayer(this GameObject go, int layer, bool recursive)
		{
			if (recursive)
			{
				SetLayer(go.transform, layer);
			}
			else
			{
				go.layer = layer;
			}
		}

		/// <summary>
		/// A whole number as text; from limit * 10000 up it is counted in 万 (whole 万, rounded down).
		/// </summary>
		public static string IntegerNumString(long num, int limit)
		{
			if (num >= (long)limit * 10000)
			{
				return (num / 10000) + "万";
			}
			return num.ToString();
		}

		/// <summary>
		/// A short money text: below 10000 as it is, then in 万 and from 1e8 in 亿, two decimals at most.
		/// </summary>
		public static string ShortNumString(long num)
		{
			if (System.Math.Abs(num) >= 100000000)
			{
				return (num / 100000000.0).ToString("0.##") + "亿";
			}
			if (System.Math.Abs(num) >= 10000)
			{
				return (num / 10000.0).ToString("0.##") + "万";
			}
			return num.ToString();
		}
	}
}
