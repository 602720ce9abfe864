/*
 * When opened, sends an event soul toward an inactive switch device and plays Move on the lead
 * object and the switch camera. It also puts the player camera in Script mode on that camera;
 * Update counts CameraTime down in scaled time and then returns the camera with ReplyNormal.
 */
using UnityEngine;

public class OpenSwitchDevice : SceneEvent
{
    public SwitchDevice SD;
    public Transform LeadSwitchObject;

    public Transform CreateSoulPosition;

    public Transform SwitchCamera;

    private bool g_bCameraSwitch;
    private float g_fCameraTime;
    public float CameraTime = 6.0f;

    protected override void Update()
    {
        base.Update();

        if(g_bCameraSwitch)
        {
            // Counts down until zero or below, then switches the camera back once and clears the
            // flag.
            if (g_fCameraTime > 0.0f)
            {
                g_fCameraTime -= g_fDeltaTime;
            }
            else
            {
                g_bCameraSwitch = false;
                g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.ReplyNormal, null);
            }
        }
    }

    public override void OpenEvent()
    {
        base.OpenEvent();

        if (SD != null)
        {
            // The soul is created only while the device's object is inactive.
            if (!SD.gameObject.activeSelf)
            {
                g_SM.CreateEventSoul(CreateSoulPosition.position, SD.GetCenter(), 3, SD, LeadSwitchObject);
            }
        }
        if(LeadSwitchObject != null)
        {
            Animator Anim = LeadSwitchObject.GetComponent<Animator>();
            if (Anim != null)
            {
                Anim.Play("Move");
            }
        }

        if(SwitchCamera != null)
        {
            SwitchCamera.GetComponent<Animator>().Play("Move");
            g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.Script, SwitchCamera);
            g_bCameraSwitch = true;
            g_fCameraTime = CameraTime;
        }
    }
}
