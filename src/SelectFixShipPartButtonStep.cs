/*
 * Guides the player through repairing broken space ship parts, one after another. StepPrepare
 * takes the first part with Broken status and stores its id as partId, or ends the step if no part
 * is broken. StepProcess and each later completion point the gesture at that part's cost button
 * and lock list scrolling. The step truly completes, with scrolling restored, only once no broken
 * part remains.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using Desc_SpaceShip;
public class SelectFixShipPartButtonStep : NPCGuideStep
{
    /// <summary>
    /// Window whose list had scrolling disabled; it stays null if no gesture was shown, and then
    /// there is nothing to restore.
    /// </summary>
    private SpaceShipWindow MainView;
    public SelectFixShipPartButtonStep()
    {
        // Tapping a cost button hides the gesture while this step is being guided.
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

        Dictionary<string, SpaceShipPartData> parts = shipData.Parts;
        SpaceShipPartData target = null;
        // Takes the first broken part in the dictionary's enumeration order.
        foreach (var item in parts)
        {
            if(item.Value.Status == SpaceShipPartDataStatus.Broken)
            {
                target = item.Value;
                break;
            }
        }
        if (target == null)
        {
            this.StepEnd();
            return;
        }
        else
        {
            // Clearing first leaves partId as the only entry that ToFixView reads.
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("partId", target.PartId);
        }
    }

    public override void StepProcess()
    {
        base.StepProcess();
        this.ToFixView();
    }

    private void ToFixView()
    {
        SpaceShipWindow win = this.GetTopWindow<SpaceShipWindow>();
        if(win == null)
        {
            this.StepEnd();
            return;
        }

        int partId = DictionaryConvert.intValue(this.GuideData.ExtraData, "partId");
        // A partId of 0 counts as no part and ends the step.
        if (partId == 0)
        {
            this.StepEnd();
            return;
        }
        
        Desc_SpaceShip.SpaceShipPartNode node = win.SpaceShipPartListNode.GetUpgradePartItem(partId);
        if(node == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject costButton = node.m_costBtn;
        this.SetGestures(costButton, costButton);
        this.MainView = win;

        FairyGUI.GList list = win.SpaceShipPartListNode.m_list;
        // Drag scrolling is turned off while the gesture is shown; RestListTouchEffect turns it
        // back on.
        if (this.CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = false;
        }

    }

    private void RestListTouchEffect()
    {
        if (this.MainView != null)
        {
            FairyGUI.GList list = this.MainView.SpaceShipPartListNode.m_list;
            if (this.CheckListHadScrollPane(list))
            {
                list.scrollPane.touchEffect = true;
            }

        }
    }
    /// <summary>
    /// Re-scans the parts instead of completing at once. Example: with parts 3 and 5 broken and 3
    /// enumerated first, repairing 3 moves the gesture to 5, and repairing 5 restores scrolling and
    /// completes.
    /// </summary>
    public override void StepComplete()
    {
        SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        Dictionary<string, SpaceShipPartData> parts = shipData.Parts;
        SpaceShipPartData target = null;
        foreach (var item in parts)
        {
            if (item.Value.Status == SpaceShipPartDataStatus.Broken)
            {
                target = item.Value;
                break;
            }
        }

        if (target == null)
        {
            this.RestListTouchEffect();
            base.StepComplete();
        }
        else
        {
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
