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
		Host.Setup(DataPath);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
