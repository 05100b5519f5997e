using UnityEngine;

/// <summary>
/// Only the quit flag that PlatFormSocket reads, until UIQuitGameControl.cs comes into the build
/// ([F6]); delete this file then.
/// </summary>
public class UIQuitGameControl : MonoBehaviour
{
	public static bool IsQuitGame = false;
}
