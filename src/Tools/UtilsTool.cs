using UnityEngine;

namespace Tools
{
	public class UtilsTool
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
		public static void ResetTransform(Transform trans)
		{
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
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
	}
}
