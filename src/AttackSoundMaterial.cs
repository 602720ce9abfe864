using UnityEngine;

/// <summary>
/// Put on a target's collider to choose the hit sound played when the player hits it; without it
/// the Soft sound is used.
/// </summary>
public class AttackSoundMaterial : MonoBehaviour {

    public PlayerSound.HitSoundType HitMaterial = PlayerSound.HitSoundType.Normal;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
