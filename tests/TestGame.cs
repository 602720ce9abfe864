using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's player loop is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sets the game going as the host does, on a fresh data folder.
public abstract class TestGame : IDisposable
{
	protected readonly string DataPath;

	protected TestGame()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		FreshStatics();
		Host.Setup(DataPath);
	}

	public void Dispose()
	{
		FreshStatics();
		PlayerLoop.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}

	// The game's statics outlive a scene: each test starts, and leaves them, as a fresh process has them.
	static void FreshStatics()
	{
		Config.bIsSet = false;
		Config.iGameControllerType = Config.iAudioAll = Config.iAudioVoice = 0;
		GameInput.bInputKeyboard = true;
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) PlayerLoop.Frame();
	}

	// Loads a scene as the host does and runs its first frame (Start).
	protected static void Load(string scene)
	{
		PlayerLoop.LoadScene(scene);
		Frames(1);
	}

	// An input button or axis by name, pressed for one frame, then let go.
	protected static void Tap(string axis)
	{
		PlayerLoop.SetAxis(axis, 1f);
		Frames(1);
		PlayerLoop.SetAxis(axis, 0f);
		Frames(1);
	}

	// The level's floor, as its scene holds one: a box on the Floor layer, its top at y 0, its edge at x = fEdge.
	protected static GameObject Floor(float fEdge = 100f)
	{
		GameObject floor = new GameObject();
		floor.layer = LayerMask.NameToLayer("Floor");
		floor.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
		floor.transform.position = new Vector3(fEdge - 100f, -0.5f, 0f);
		return floor;
	}

	// A key held for n frames, then released.
	protected static void Hold(KeyCode key, int n)
	{
		PlayerLoop.PressKey(key);
		Frames(n);
		PlayerLoop.ReleaseKey(key);
		Frames(1);
	}

	protected static T Find<T>(string tag) where T : Component
	{
		return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
	}

	protected static SceneManager SM { get { return Find<SceneManager>("SceneManager"); } }

	protected static WizardGirlManage Player { get { return Find<WizardGirlManage>("Player"); } }
}
