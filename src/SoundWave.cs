using UnityEngine;

/// <summary>
/// Holds no state or behaviour yet, and Start ignores its argument.
/// </summary>
public class SoundWave {
	// Use this for initialization
	public void Start (SceneManager SM) {
	
	}

	void Update () {
	}
}
