/*
 * Scene event that eases the global fog toward its own color and distances while open, for ten
 * seconds of world time per entry.
 */
using UnityEngine;


public class ChangeFog : SceneEvent {
	public Color FogColor;
	public float FogStart;
	public float FogEnd;

	float g_fChangeTime = 10.0f;

	protected override void Update() {
		base.Update();
		if( g_fDeltaTime <= 0.0f ) {
			return;
		}
		// Each frame the color moves the delta-time fraction of the remaining gap and the
		// distances move half that; at delta 0.02 that is 2% and 1%.
		if( g_bOpenEvent & g_fChangeTime > 0.0f ) {
			RenderSettings.fogColor = Color.Lerp( RenderSettings.fogColor, FogColor, g_fDeltaTime );
			RenderSettings.fogEndDistance = Mathf.Lerp( RenderSettings.fogEndDistance, FogEnd, g_fDeltaTime * 0.5f );
			RenderSettings.fogStartDistance = Mathf.Lerp( RenderSettings.fogStartDistance, FogStart, g_fDeltaTime * 0.5f );
			g_fChangeTime -= g_fDeltaTime;
		}
	}

	/// <summary>
	/// Only a player exit resets the flag and the ten-second budget, and the base exit handling is
	/// not called.
	/// </summary>
	protected override void OnTriggerExit( Collider other ) {
		if( g_bOpenEvent && other.tag == "Player" ) {
			g_bOpenEvent = false;
			g_fChangeTime = 10.0f;
		}
	}
}
