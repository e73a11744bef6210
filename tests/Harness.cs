/*
 * Gives each test a fresh start. The constructor resets Engine and deletes the prefs file. It
 * points UNITY_PLAYERPREFS at that file and GAME_SERVER_ROOT at a loopback port with nothing
 * listening, then calls Restart. StartServer swaps in a live GameServer on a free port, and
 * Dispose stops it. Because this state is static and process-wide, parallel test runs are turned
 * off for the assembly. Helpers wait on frames, tap by object name, read tk2d texts and sprites,
 * attach Probe listeners, call private methods and capture console output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing: no objects, empty PlayerPrefs, the services as after a restart,
/// and no server until StartServer.
/// </summary>
public class Harness : IDisposable
{
	/// <summary>
	/// Four folders up from the test output folder and ending in a slash, so stubs/ and example/
	/// paths are appended by plain concatenation.
	/// </summary>
	protected static readonly string ROOT = Path.Combine(AppContext.BaseDirectory, "../../../../");
	protected static readonly string PREFS = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
	/// <summary>
	/// Port 1 on loopback, where requests are expected to fail quickly rather than wait.
	/// </summary>
	protected const string NO_SERVER = "http://127.0.0.1:1/";
	protected GameServer server;
	private WebApplication _app;

	public Harness()
	{
		Engine.Reset();
		File.Delete(PREFS);
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PREFS);
		Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", NO_SERVER);
		Restart();
	}

	public void Dispose()
	{
		// _app is null unless StartServer ran; Wait blocks until the host has stopped.
		_app?.StopAsync().Wait();
	}

	/// <summary>
	/// Forgets what PlayerPrefs and PlayerService hold in memory, as quitting the program does.
	/// </summary>
	protected static void Restart()
	{
		// GetField returns null for a renamed field, which makes these lines throw
		// NullReferenceException.
		Static(typeof(PlayerPrefs), "_prefs").SetValue(null, null);
		Static(typeof(PlayerService), "players").SetValue(null, null);
		((IDictionary)Static(typeof(PlayerService), "CachedPlayers").GetValue(null)).Clear();
	}

	private static FieldInfo Static(Type type, string name)
	{
		return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
	}

	protected void StartServer()
	{
		server = new GameServer(ROOT + "stubs/GameServer/sample.json");
		// Port 0 lets the OS pick a free port, which is read back from Urls once StartAsync has
		// bound it; the slash is appended because that address has none.
		_app = server.Build(WebApplication.CreateBuilder(new[] {"--urls", "http://127.0.0.1:0"}));
		_app.StartAsync().Wait();
		Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", _app.Urls.First() + "/");
	}

	/// <summary>
	/// The example's start on its sample saved game, with the sample server or with none.
	/// </summary>
	protected LeaderboardController Board(bool online, params string[] args)
	{
		if(online) StartServer();
		// The sample save overwrites the prefs file, and Restart then drops any prefs already held
		// in memory so the copy is the one read.
		File.Copy(ROOT + "example/savegame.json", PREFS, true);
		Restart();
		return Scene.Start(args);
	}

	protected static void Until(Func<bool> done)
	{
		// Runs at most 250 frames and stops early once done is true; done is checked once more so
		// a timeout fails the test.
		for(int i = 0; i < 250 && !done(); i++) Scene.Frame();
		Assert.True(done());
	}

	protected static void Tap(string name)
	{
		// A press that hits nothing returns false, so a wrong name fails here instead of tapping
		// empty space.
		Assert.True(Scene.Press(name));
		Scene.Release();
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
	}

	protected static string Sprite(string name)
	{
		return GameObject.Find(name).GetComponent<tk2dSprite>().spriteName;
	}

	/// <summary>
	/// "Rank. Name" of each row, top to bottom.
	/// </summary>
	protected static List<string> Rows()
	{
		var rows = new List<string>();
		// Stops at the first missing index, so rows must be numbered from 0 without gaps.
		for(int i = 0; GameObject.Find("Leaderboard Item " + i) != null; i++)
		{
			rows.Add(Text("Leaderboard Item " + i + "/Position") + " " + Text("Leaderboard Item " + i + "/Name"));
		}
		return rows;
	}

	protected static int RidersShown(string under)
	{
		// The path is matched by substring, so any object whose path contains under counts,
		// provided its renderer is enabled.
		return UnityEngine.Object.FindObjectsOfType<SkeletonAnimation>().Count(s => s.gameObject.path.Contains(under) && s.GetComponent<Renderer>().enabled);
	}

	protected static Probe Listen(params Signal[] signals)
	{
		var probe = new GameObject("Probe").AddComponent<Probe>();
		foreach(var s in signals) s.Add(probe.gameObject, "Got");
		return probe;
	}

	protected static object Call(object target, string method, params object[] args)
	{
		// Only non-public instance methods are found; any other gives null and a
		// NullReferenceException, and exceptions from the method arrive wrapped in
		// TargetInvocationException.
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	protected static string Output(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			// The console is restored even when the action throws, in which case the captured text
			// is lost.
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
