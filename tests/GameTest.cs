/*
 * Shared by the tests: each starts from no saved progress, with the printed output captured, and
 * drives the game through the host's commands.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		File.Delete(PlayerPrefs.File);
		if (Directory.Exists("device")) Directory.Delete("device", true);
		Engine.Reset();
		define.Instance.read_option();
		define.Instance.read_information();
	}

	public void Dispose() { Console.SetOut(console); }

	/// <summary>What the stand-ins printed since the last call.</summary>
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Game.Run(line);
	}

	protected static bool Shown(string name) { return Game.Find(name) != null; }

	protected static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }
}
