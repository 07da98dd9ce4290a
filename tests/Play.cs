using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example program does, on a save file of its own and a fixed seed.</summary>
public abstract class Play
{
	static readonly string save = Path.Combine(Path.GetTempPath(), "survival-tests-playerprefs.txt");

	protected Play()
	{
		File.Delete(save);
		PlayerPrefs.FilePath = save;
		GameScene.Register();
		Start();
	}

	/// <summary>A start of the program: the scene loads and its first frame runs.</summary>
	protected static void Start()
	{
		Random.InitState(7);
		Host.LoadScene("game");
		Host.Frame();
	}

	/// <summary>What the first start shows once its intro and tutorial are closed as their buttons would.</summary>
	protected static void CloseIntro()
	{
		Run("GameController SwitchIntro false");
		Run("GameController OpenTutor");
		Run("GameController SetPause false");
		Run("Tutorial SetActive false");
	}

	protected static string Run(string command) { return Commands.Run(command); }

	/// <summary>Runs a command and returns the log it wrote.</summary>
	protected static string Logged(string command)
	{
		StringWriter log = new StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		Run(command);
		System.Console.SetOut(console);
		return log.ToString();
	}

	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	protected static GameController Game { get { return GameController.Instance; } }
	protected static PlayerData Stats { get { return Game.playerData; } }

	protected static int Held(ItemType type)
	{
		return InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out InventoryItem item) ? item.count : 0;
	}

	protected static bool Shows(string text) { return Host.ScreenText().Any(line => line.Contains(text)); }
}
