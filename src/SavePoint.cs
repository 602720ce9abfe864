/*
 * Passive event marking a save spot; SaveSystem records its index within AllSavePoint.
 */
using UnityEngine;

public class SavePoint : PassiveEvent {
	public SceneEvent[] CloseSceneEvent;
	public DamageObject[] CloseDamageObject;

	protected override void Start () {
		base.Start();
	}

	protected override void Update () {
		base.Update();
	}
}
