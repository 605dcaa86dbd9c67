using System;
using UnityEngine;

/// <summary>
/// Starts the game on the court: dotnet run --project example -- [SEED], then one command a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Host host = new Host(new Court());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			if (host.Run(line)) Console.WriteLine(host.Status());
			else Console.WriteLine(Host.Usage);
		}
	}
}
