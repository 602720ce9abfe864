/*
 * Trigger event that plays track BGMIndex or stops the music on open, and clears its open flag on
 * exit.
 */
using UnityEngine;

public class BGMPlay : SceneEvent {
	public int BGMIndex;
	public bool IsPlay = true;

	public override void OpenEvent() {
		base.OpenEvent();
		if( IsPlay ) {
			g_SM.GetBGM().PlayBGM( BGMIndex );
		} else {
			g_SM.GetBGM().StopBGM();
		}
	}

	protected override void OnTriggerExit( Collider other ) {
		base.OnTriggerExit( other );
		g_bOpenEvent = false;
	}
}
