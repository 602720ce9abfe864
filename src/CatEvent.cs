/*
 * Scene event that, once opened, applies each listed display or magic change to the assigned cat
 * NPC.
 */
using UnityEngine;
using System;

public class CatEvent : SceneEvent {
	public enum EventType {
		Other,
		DisplayNormal,
		DisplayHead,
		MagicOpen,
		MagicClose,
	}

	public NPC_Cat Cat;
	public EventType[] Type;

	public override void InitData( SceneManager SM, SceneEventManager SEM ) {
		base.InitData( SM, SEM );
		if( Cat == null ) {
			return;
		}
	}

	public override void OpenEvent() {
		// base.OpenEvent runs even when Cat is null, before the null check below.
		base.OpenEvent();
		if( Cat == null ) {
			return;
		}

		// Actions run in array order, so a list may mix display and magic changes.
		for( int i = 0; i < Type.Length; i++ ) {
			switch( Type[i] ) {
				case EventType.DisplayNormal:
					Cat.SetDisplayMode( NPC_Cat.DisplayMode.Normal );
					break;
				case EventType.DisplayHead:
					Cat.SetDisplayMode( NPC_Cat.DisplayMode.Head );
					break;
				case EventType.MagicOpen:
					Cat.SetMagicMode( true );
					break;
				case EventType.MagicClose:
					Cat.SetMagicMode( false );
					break;
			}
		}
	}
}
