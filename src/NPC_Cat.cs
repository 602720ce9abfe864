/*
 * Adds a cat NPC that can switch between a full body and a head-only look, and can fade a magic
 * look in and out. InitData finds three skinned meshes by child name and keeps the body's
 * material. Each Update moves the shader value _ShadowTexSwitch toward 1 or 0 by half of
 * g_fDeltaTime, so a full fade takes two delta units.
 */
using UnityEngine;

public class NPC_Cat : NPC {

    public enum DisplayMode {
        Normal,
        Head
    }

    private DisplayMode             g_Mode;
    private SkinnedMeshRenderer     g_meshBosy;
    private SkinnedMeshRenderer     g_meshHead;
    private SkinnedMeshRenderer     g_meshClaw;
    private Material                g_Mat;
    private bool                    g_bMagicMode;
    private float                   g_fMagicMode;   

    private void Start() {

    }

    public override void InitData(SceneManager SM) {
        base.InitData(SM);

        // The children Cat_Body, Cat_Head and Cat_Claw must exist and carry SkinnedMeshRenderer
        // components.
        g_meshBosy = transform.FindChild("Cat_Body").GetComponent<SkinnedMeshRenderer>();
        g_meshHead = transform.FindChild("Cat_Head").GetComponent<SkinnedMeshRenderer>();
        g_meshClaw = transform.FindChild("Cat_Claw").GetComponent<SkinnedMeshRenderer>();
        // Renderer.material gives this renderer its own material instance, so the fade only
        // affects this cat's body mesh.
        g_Mat      = g_meshBosy.material;

        g_bMagicMode = false;
        // Magic mode starts fully off, so no fade runs right after InitData.
        g_Mat.SetFloat("_ShadowTexSwitch", g_fMagicMode = 0f);

        SetDisplayMode(DisplayMode.Normal);

    }

    protected override void Update() {
        base.Update();

        // The value is only written while it is moving, so a finished fade sends nothing to the
        // material.
        if (g_bMagicMode) {
            if (g_fMagicMode < 1f) {
                g_fMagicMode += g_fDeltaTime * 0.5f;
                if (g_fMagicMode >= 1f) {
                    g_fMagicMode = 1f;
                }
                g_Mat.SetFloat("_ShadowTexSwitch", g_fMagicMode);
            }
        } else {
            if (g_fMagicMode > 0) {
                g_fMagicMode -= g_fDeltaTime * 0.5f;
                if (g_fMagicMode <= 0f) {
                    g_fMagicMode = 0f;
                }
                g_Mat.SetFloat("_ShadowTexSwitch", g_fMagicMode);
            }
        }
    }

    public void SetDisplayMode(DisplayMode Mode) {

        g_Mode = Mode;
        // Normal shows the body and claw and hides the head; Head shows only the head.
        switch (g_Mode) {
            case DisplayMode.Normal:
                g_meshBosy.enabled = true;
                g_meshClaw.enabled = true;
                g_meshHead.enabled = false;

                break;

            case DisplayMode.Head:
                g_meshBosy.enabled = false;
                g_meshClaw.enabled = false;
                g_meshHead.enabled = true;

                break;
        }
    }

    public void SetMagicMode(bool bMagicMode) {
        // This only sets the target. Update then fades toward it over later frames.
        g_bMagicMode = bMagicMode;

    }

    public void PlayJump() {
    }

    public void PlayItemDiscard() {
    }

    public void PlayHitDown() {
    }

}
