/*
 * Fires when a fosterage window belonging to another user is on top and that window's fosterage
 * node shows its unlocked state. The check runs through CheckCanOperation each time the fosterage
 * visit result notification is posted.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;
using Desc_Fosterage;

public class CheckOtherFosterageTrigger : GuideTrigger
{
    public CheckOtherFosterageTrigger()
    {
        NotificationCenter.Default.Register("GuideTriggerWithFosterageVistResultNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        FosterageWindow window = GRoot.inst.GetTopWindow() as FosterageWindow;

        if (window == null)
        {
            Triggered = false;
        }
        else
        {
            // The player's own id is converted to int so it can be compared with the window's
            // UserId. Viewing one's own page keeps the trigger off.
            int userId = ObjectConvert.toInt(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId());
            if (userId == window.UserId)
            {
                Triggered = false;
            }
            else
            {
                FosterageNode node = window.MainNode.m_visitNode.m_fosterageNode as FosterageNode;

                // The node's m_unlocked controller must be on the page named "YES".
                Triggered = node.m_unlocked.selectedPage == "YES";
            }
        }
    }
}
