/*
 * When opened, sets the save flag for the chosen script type; only MeetCat has an effect, and
 * other types just open.
 */
using UnityEngine;
using static SaveSystem;

public class OpenScriptEvent : SceneEvent
{
    public ScriptType ScriptEventType;

    public override void OpenEvent()
    {
        base.OpenEvent();

        switch (ScriptEventType)
        {
            case ScriptType.MeetCat:
                SaveData.bScriptEventMeetCat = true;
                break;
            default:
                break;
        }
    }
}
