/*
 * When opened, switches to SaveData's level, file and game time.
 */
using UnityEngine;

public class ReloadSave : SceneEvent 
{
	public override void OpenEvent()
	{
		base.OpenEvent();

        g_SM.GetSystemUI().SetSwitchScene(SaveData.iLevelNumber, SaveData.iFileNumber, SaveData.fGameTime);
	}
}
