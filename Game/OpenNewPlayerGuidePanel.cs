/*
 * Shows the new-player guide panel once, when the player's object enters this trigger while the
 * guide is at the weapon-change or card-skill step.
 */
using UnityEngine;

public class OpenNewPlayerGuidePanel : MonoBehaviour {

    /// <summary>
    /// Set once the panel is shown, so later entries do nothing.
    /// </summary>
    bool haveUsed = false;


    void OnTriggerEnter(Collider cOther)
    {
        if (haveUsed)
            return;

        // Ignores every collider except the player's object.
        if (cOther.gameObject != SceneObjectManager.Instance.playerOne)
            return;

        if (Player.Instance && Player.Instance.NewPlayerGuide == GuideStep.Step_ChangeWeapon)
        {
            ShowPanel.Inst.ShowNewPlayerGuidePanel();
            haveUsed = true;
        }

        if (Player.Instance && Player.Instance.NewPlayerGuide == GuideStep.Step_CardSkill)
        {
            ShowPanel.Inst.ShowNewPlayerGuidePanel();
            haveUsed = true;
        }
        else
            return;
    }
}
