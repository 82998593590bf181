/*
 * Keeps the player upgrading one space ship part until it can upgrade no further. StepPrepare
 * stores the ship's CanUpgradeLevelPart as partId, or ends the step if there is no such part.
 * StepProcess points the gesture at that part's cost button and locks list scrolling. Each
 * completion re-reads the part and, while it can still upgrade, shows the gesture on it again
 * instead of finishing.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
public class TouchShipUpgradeLevelToMaxLevelStep : NPCGuideStep
{
    /// <summary>
    /// Window whose list scrolling was disabled; it stays null if no gesture was shown.
    /// </summary>
    private SpaceShipWindow MainNode;
    public TouchShipUpgradeLevelToMaxLevelStep()
    {
        // A cost button tap hides the gesture while this step is being guided.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("TouchSpaceShipPartCostButtonNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.HideGesture();
        });
    }


    private void HideGesture()
    {
        bool isGuiding = this.IsGuidingStep();
        if (!isGuiding)
        {
            return;
        }
        GlobalController.Instance.HideGesture();
    }

    public override void StepPrepare()
    {
        base.StepPrepare();
        SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        SpaceShipPartData target = shipData.CanUpgradeLevelPart;
        if (target == null)
        {
            this.StepEnd();
            return;
        }
        else
        {
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("partId", target.PartId);
        }
    }

    private void ToFixView()
    {
        SpaceShipWindow win = this.GetTopWindow<SpaceShipWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        int partId = DictionaryConvert.intValue(this.GuideData.ExtraData, "partId");
        if (partId == 0)
        {
            this.StepEnd();
            return;
        }

        Desc_SpaceShip.SpaceShipPartNode node = win.SpaceShipPartListNode.GetUpgradePartItem(partId);
        if (node == null)
        {
            this.StepEnd();
            return;
        }

        // The gesture is shown only when the node's CanUpgradeButton check passes; otherwise the
        // step ends.
        if(node.CanUpgradeButton() == false)
        {
            this.StepEnd();
            return;
        }

        FairyGUI.GObject costButton = node.m_costBtn;
        this.SetGestures(costButton, costButton);
        this.MainNode = win;

        FairyGUI.GList list = win.SpaceShipPartListNode.m_list;
        if (this.CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = false;
        }

    }

    public override void StepProcess()
    {
        base.StepProcess();

        this.ToFixView();
    }

    private void RestListTouchEffect()
    {
        if (this.MainNode != null)
        {
            FairyGUI.GList list = this.MainNode.SpaceShipPartListNode.m_list;
            if (this.CheckListHadScrollPane(list))
            {
                list.scrollPane.touchEffect = true;
            }

        }
    }

    /// <summary>
    /// Example: for a part that can upgrade twice more, the first upgrade brings the gesture back.
    /// After the second upgrade canUpgrade is false, so scrolling is restored and the step
    /// completes. A zero partId or a missing part ends the step instead.
    /// </summary>
    public override void StepComplete()
    {
        int partId = DictionaryConvert.intValue(this.GuideData.ExtraData, "partId");
        if (partId == 0)
        {
            this.StepEnd();
            return;
        }

        SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        SpaceShipPartData target = shipData.GetPartData(partId);

        if (target == null)
        {
            this.StepEnd();
            return;
        }

        if(target.canUpgrade() == false)
        {
            this.RestListTouchEffect();
            base.StepComplete();
        }
        else
        {
            // Writing back the same id leaves partId as the only extra data before ToFixView
            // re-runs its checks.
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("partId", target.PartId);
            this.ToFixView();
        }
    }

    public override void StepEnd()
    {
        this.RestListTouchEffect();
        base.StepEnd();
    }
}
