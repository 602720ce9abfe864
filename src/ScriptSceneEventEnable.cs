/*
 * Stores a script type and scene events; its methods are empty.
 */
using UnityEngine;

public class ScriptSceneEventEnable : MonoBehaviour
{
    public SaveSystem.ScriptType EventType;
    public SceneEvent[] Event;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	}
}
