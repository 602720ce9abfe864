/*
 * Prompt event that switches itself off at Start if it requires the completed demo and SaveData
 * says the demo is not completed.
 */
using UnityEngine;



public class PassiveEventPrompt : PassiveEvent
{
    public UIPassiveEventPrompt.PromptType PromptType;
    public bool DemoCompletedTutorial = false;
    protected override void Start()
    {
        base.Start();
        if( DemoCompletedTutorial && !SaveData.bLevelDemoCompleted )
        {
            gameObject.SetActive(false);
        }
    }
}
