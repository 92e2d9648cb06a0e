// Test harness: each test starts the game afresh from its boot scene, as `dotnet run --project example` does,
// and drives it with the example's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	// The game keeps its state in GameConstants' statics: taken once, before any test changes them.
	static readonly Dictionary<FieldInfo, object> sFreshState = typeof(GameConstants).GetFields(BindingFlags.Static | BindingFlags.Public)
		.Where(f => !f.IsLiteral).ToDictionary(f => f, f => Copy(f.GetValue(null)));
	readonly TextWriter mConsole = Console.Out;
	protected readonly StringWriter mOutput = new StringWriter();

	protected GameTest() {
		Console.SetOut(mOutput);
		Restart();
	}

	public void Dispose() {
		Console.SetOut(mConsole);
	}

	/// <summary>A fresh start: no objects, default game state, nothing saved (set prefs before the first command).</summary>
	protected static void Restart() {
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in sFreshState) {
			field.Key.SetValue(null, Copy(field.Value));
		}
		GSSInAppPurchases.PayForTests = false;
		UnityEngine.Random.InitState(7);
		Game.Boot(null);
	}

	static object Copy(object pValue) {
		return pValue is Array array ? array.Clone() : pValue;
	}

	protected static void Do(params string[] pCommands) {
		foreach (string command in pCommands) {
			Game.Execute(command);
		}
	}

	/// <summary>What the game printed since pFrom (a mark taken with Mark()).</summary>
	protected string Printed(int pFrom = 0) {
		return mOutput.ToString().Substring(pFrom);
	}

	protected int Mark() {
		return mOutput.GetStringBuilder().Length;
	}

	protected static GameObject Find(string pPath) {
		return EngineHost.SceneObjects.FirstOrDefault(o => ("/" + SceneKit.PathOf(o.transform)).EndsWith("/" + pPath));
	}

	protected static bool Shown(string pPath) {
		GameObject found = Find(pPath);
		return found != null && found.activeInHierarchy;
	}

	protected static string TextOf(string pPath) {
		return Find(pPath).GetComponent<Text>().text;
	}

	protected static SoundManager Sound {
		get { return GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>(); }
	}

	protected static string Playing(AudioSource pSource) {
		return pSource.isPlaying ? pSource.clip.name : null;
	}

	protected static PlayerController Hero {
		get { return GameObject.Find("Player").GetComponent<PlayerController>(); }
	}

	/// <summary>Runs frames until pCondition holds (at most pSeconds); false if it never did.</summary>
	protected static bool WaitUntil(Func<bool> pCondition, float pSeconds) {
		for (int i = 0; i < pSeconds / EngineHost.FixedStep; i++) {
			if (pCondition()) {
				return true;
			}
			EngineHost.Step();
		}
		return pCondition();
	}

	/// <summary>Boots, chooses the hero and the level (unlocked as a saved game would have it), and waits for its objective dialog.</summary>
	protected static void OpenLevel(int pLevel, string pHero = "Male") {
		PlayerPrefs.SetInt("unlockedLevel", pLevel);
		ToLevelSelection(pHero);
		Do(pLevel < 15 ? "wait 0" : "click Next", "click Page" + (pLevel < 15 ? 1 : 2) + "/" + pLevel, "wait 5.2");
	}

	/// <summary>From boot to the main menu, then through hero choice into level selection.</summary>
	protected static void ToLevelSelection(string pHero = "Male") {
		Do("wait 2.5", "click Play", pHero == "Female" ? "click Female" : "wait 0", "click Select", "wait 2");
	}
}
