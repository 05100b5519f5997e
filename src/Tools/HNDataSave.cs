/*
 * Passes each typed read and write straight to PlayerPrefs. It adds only the bool and int-array
 * encodings on top of PlayerPrefs' int and string slots.
 */
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// Values kept between runs, over PlayerPrefs; bools as 0/1, int arrays as comma lists.
	/// </summary>
	public class HNDataSave : HNSingleton<HNDataSave>
	{
		public int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

		public void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

		public float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }

		public void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

		public string GetString(string key) { return PlayerPrefs.GetString(key); }

		public void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

		/// <summary>
		/// Only a stored 1 reads as true; a missing key reads as 0, so it gives false.
		/// </summary>
		public bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }

		public void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		public bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

		public int[] GetIntArray(string key)
		{
			string value = PlayerPrefs.GetString(key);
			// SetIntArray of an empty array stores a string with no characters, and this check
			// turns that back into an empty array.
			if (string.IsNullOrEmpty(value))
			{
				return new int[0];
			}
			// Each comma-separated piece goes through int.Parse, so "3,15" gives {3, 15}.
			return System.Array.ConvertAll(value.Split(','), int.Parse);
		}

		public void SetIntArray(string key, int[] values)
		{
			PlayerPrefs.SetString(key, string.Join(",", values));
		}
	}
}
