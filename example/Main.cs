using System;
using UnityEngine;

/// <summary>
/// The host: registers the scene list, points the settings at this machine, loads the first scene,
/// then runs the player loop in real time, one typed command a line from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Application.persistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData");
		if (Player.Scenes.ContainsKey("Transitional")) UnityEngine.SceneManagement.SceneManager.LoadScene("Transitional");
		Player.Run(Console.In);
	}
}
