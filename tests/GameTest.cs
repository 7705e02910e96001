using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using dorveno;
using Xunit;

// the engine stand-in is one static world: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the host on a new save folder, as a first run of the game
public abstract class GameTest
{
	protected GameTest()
	{
		// A new temp folder for each test keeps any earlier test's files from being read.
		Environment.SetEnvironmentVariable("WARBOXES_DATA", Directory.CreateTempSubdirectory("warboxes").FullName);
		Host.Reset();
		ForgetSave();
		Commands.Start();
	}

	// what the next start reads back: the save as the game keeps it in PlayerPrefs
	protected static void ForgetSave()
	{
		// The in-memory save is dropped by clearing the private static field; renaming the field
		// makes GetField give null and this line throw.
		typeof(wboglobal).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	protected static wboglobal.GameData Save
	{
		get { return wboglobal.GData; }
	}

	// runs host commands; a command that fails fails the test
	protected static string Run(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
		{
			string printed = Commands.Run(line);
			// Any output containing "error:" fails the test, even when the command went on.
			Assert.DoesNotContain("error:", printed);
			output += printed;
		}
		return output;
	}

	protected static GameObject Active(string name)
	{
		// Objects of the same name that are not active are skipped; null when none is active.
		foreach (GameObject go in Host.SceneObjects)
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	protected static T Scene<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
