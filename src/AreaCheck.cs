/*
 * Trigger event that hands its ShowArea objects to the scene event manager when the player enters.
 */
using UnityEngine;

public class AreaCheck : SceneEvent {
	public GameObject[] ShowArea;

	public override void OpenEvent() {
		if( ShowArea.Length <= 0 ) {
			return;
		}
		base.OpenEvent();
		g_SEM.AreaCheck( ShowArea );
	}

	protected override void OnTriggerEnter( Collider other ) {
		if( other.tag == "Player" ) {
			OpenEvent();
		}
	}
}
