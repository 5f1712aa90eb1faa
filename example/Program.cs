using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		// A fixed seed, so that a sample of commands plays the same each time.
		UnityEngine.Random.InitState(1);
		EngineLoop.Trace = true;
		Host.Load();
		Host.Run(Console.In, Console.Out);
	}
}
