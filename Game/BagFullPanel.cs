/*
 * Panel shown when the bag is full, offering a way to equipment compose or to the bag. While it is
 * open, Show turns off visual effects on other panels that exist at that moment, and Hide turns
 * them back on. Every effect paused in Show has a restoring call in Hide, so a panel added to one
 * list needs its matching call in the other. Each panel's instance is checked first because it may
 * not be loaded.
 */
using UnityEngine;

public class BagFullPanel : PanelCommon
{
    static BagFullPanel instance;
    public static BagFullPanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Calling Hide here also runs the restoring calls for any panels that already exist.
        instance = this;
        Hide();
    }

    public override void Show()
    {
        // The main effect is paused only while the main menu's current panel is MAIN, and Hide
        // restores it under the same condition.
        if (MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
        {
            MainMenuPanel.Instance.HideMainEffect();
        }

        // Grab-grain effects are paused only when that panel is visible, and Hide checks the same
        // visibility before restoring them.
        if(GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.HideAllVoitureEffect(3);
        }

        if (GrabGrainRevengePanel.Instance && GrabGrainRevengePanel.Instance.IsShow())
        {
            GrabGrainRevengePanel.Instance.HideAllVoitureEffect();
        }

        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(false);
        }

        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(false);
        }

        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(false);
        }

        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(false);
        }

        if (LuckyDrawResultPanel.Instance != null)
        {
            LuckyDrawResultPanel.Instance.SetBoxEffectState(false);
        }

        if (ArmyWarPanel.instance != null)
        {
            ArmyWarPanel.instance.SetAttackEffect(false);
        }

        if (ArmyMainPanel.Instance != null)
        {
            ArmyMainPanel.Instance.SetEffectState(false);
        }
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(false);
        }

        if (ActivityPanel.Instance != null)
        {
            ActivityPanel.Instance.SetEffectState(false);
        }

        // Effects are turned off before the base panel is shown.
        base.Show();
    }

    public void EquipCompose()
    {
        // Each button opens its target panel and then closes this one, and that Hide restores the
        // paused effects.
        MainMenuPanel.Instance.ShowEquipComposePanel();
        Hide();
    }

    public void ClearEquip()
    {
        MainMenuPanel.Instance.ShowBag();
        Hide();
    }

    public override void Hide()
    {
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
        {
            MainMenuPanel.Instance.ShowMainEffect();
        }
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.ShowAllVoitureEffect(3);
        }

        if (GrabGrainRevengePanel.Instance && GrabGrainRevengePanel.Instance.IsShow())
        {
            GrabGrainRevengePanel.Instance.ShowAllVoitureEffect();
        }

        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(true);
        }

        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(true);
        }

        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(true);
        }

        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(true);
        }

        if (LuckyDrawResultPanel.Instance != null)
        {
            LuckyDrawResultPanel.Instance.SetBoxEffectState(true);
        }

        // For ArmyWarPanel and ActivityPanel, the restore uses their own methods rather than the
        // true-flag calls used for the other panels.
        if (ArmyWarPanel.instance != null)
        {
            ArmyWarPanel.instance.ShowAttackEffect();
        }

        if (ArmyMainPanel.Instance != null)
        {
            ArmyMainPanel.Instance.SetEffectState(true);
        }
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(true);
        }

        if (ActivityPanel.Instance != null)
        {
            ActivityPanel.Instance.UpDateActivityEffect();
        }

        // The base Hide runs after every effect has been restored.
        base.Hide();
    }

    public void CanelPanel()
    {
        Hide();
    }
}
