using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Small scenes for the in-process rule tests.
static class RulesScene
{
	// A reset engine with nothing left of the last scene, reading the game's Resources and the given prefs file,
	// with a fixed random sequence as the host's runs have.
	internal static void Fresh(string prefsPath = null, [CallerFilePath] string testFile = "")
	{
		Clear();
		Engine.Reset();
		Engine.Seed(1);
		Engine.ResourcesPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(testFile)), "Resources");
		Engine.PrefsPath = prefsPath;
	}

	// The game's static fields as they stand before any scene ran here: the singletons and the flags (slot machine
	// running, hole game on, input off, ...) that a scene played in this process leaves set.
	static readonly List<(FieldInfo field, object value)> gameStatics = GameStatics();

	static List<(FieldInfo field, object value)> GameStatics()
	{
		List<(FieldInfo field, object value)> fields = new List<(FieldInfo field, object value)>();
		foreach (System.Type type in typeof(SlotInterface).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
				continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly)
					fields.Add((field, field.GetValue(null)));
		}
		return fields;
	}

	// Destroys every object, so the singletons that live on objects (the abilities) let go of them, and gives the
	// game's statics and the store's static events and pending answers back as a new player's process starts with
	// them, so the next scene builds its own.
	internal static void Clear()
	{
		foreach (GameObject go in Engine.s_Objects.ToArray())
			if (go.transform.parent == null)
				Engine.DestroyNow(go);
		foreach ((FieldInfo field, object value) in gameStatics)
			field.SetValue(null, value);
		foreach (FieldInfo field in typeof(GoogleIABManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof(System.Delegate).IsAssignableFrom(field.FieldType))
				field.SetValue(null, null);
			else if (field.GetValue(null) is System.Collections.Generic.Queue<System.Action> answers)
				answers.Clear();
	}

	// The game in this process, where a test's own call may raise the store's success: runs host commands
	// and gives what they print, the stand-ins' logs included.
	internal static string Run(params string[] commands)
	{
		TextWriter output = System.Console.Out, errors = System.Console.Error;
		StringWriter seen = new StringWriter();
		System.Console.SetOut(seen);
		System.Console.SetError(seen);
		try
		{
			foreach (string command in commands)
			{
				seen.WriteLine("> " + command);
				Program.Run(command.Split(' '));
			}
		}
		finally
		{
			System.Console.SetOut(output);
			System.Console.SetError(errors);
		}
		return seen.ToString();
	}

	internal static GameObject Obj(string name, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	// The load-data and save registries and the gameplay object that the save registry and the abilities need.
	internal static GameObject Registries()
	{
		Obj("LoadData", "LoadDataComponentTag").AddComponent<LoadDataComponent>();
		Obj("SaveData", "SaveComponentTag").AddComponent<SaveComponent>();
		GameObject gameplay = Obj("Gameplay", "GameplayTag");
		gameplay.AddComponent<SlotTracking>();
		return gameplay;
	}
}

// Writes down the messages and registry calls it gets; registers with the registries that exist, as the game's objects do.
class Recorder : MonoBehaviour, SaveInterface, LoadDataInterface
{
	public List<string> log = new List<string>();

	void Awake()
	{
		foreach (string tag in new[] { "LoadDataComponentTag", "SaveComponentTag" })
		{
			GameObject registry = GameObject.FindGameObjectWithTag(tag);
			if (registry != null)
				registry.SendMessage("Register", this);
		}
	}

	public void DataInitialization() { log.Add("init"); }
	public void Save() { log.Add("save"); }
	public void Load(long deltaSeconds) { log.Add("load:" + deltaSeconds); }
	public void RefreshFromPause(long deltaSeconds) { log.Add("refresh:" + deltaSeconds); }
	void SwitchBlink(Object target) { log.Add("SwitchBlink:" + target.name); }
	void StopEffect(int id) { log.Add("StopEffect:" + id); }
	void AddDiamonds(int amount) { log.Add("AddDiamonds:" + amount); }
}
