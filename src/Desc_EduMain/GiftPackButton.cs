/*
 * Countdown button for the gift pack returned by GetAllGiftPackExpireTime. It starts hidden.
 * ReloadGiftPackData fetches the pack and starts a one-second repeating FairyGUI timer, or hides
 * the button and stops the timer when there is none. UpdateTime writes the remaining time and
 * shows the button while time remains. On expiry it reloads, which either finds another pack or
 * hides the button.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Spine.Unity;

namespace Desc_EduMain
{
    public class GiftPackButton : UI_GiftPackButton
    {
        private GiftPackData _giftPackData;

        private SkeletonAnimation _saNode;

        public GiftPackButton()
        {
        }

        public override void Dispose()
        {
            // The timer holds a callback into this node, so it is removed before the node is
            // disposed.
            Timers.inst.Remove(UpdateTime);
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            string assetName = "eft_ui_131";
            _saNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph(assetName, 2f, m_saNode);
            _saNode.setAnimationForTrack(0, "ui3", true, 0);

            // Stays hidden until UpdateTime sees remaining time above 0.
            visible = false;
            ReloadGiftPackData();
            // Calling it at once fills the label without waiting for the first timer tick.
            UpdateTime();

            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GiftPackDataTakeEffectNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadGiftPackData();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("BuyProductNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                PurchaseSucceed(msg);
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GiftPackDataReloadNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadGiftPackData();
            });
        }

        private void PurchaseSucceed(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            ReloadGiftPackData();
        }

        private void ReloadGiftPackData()
        {
            _giftPackData = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetAllGiftPackExpireTime();
            if (_giftPackData == null)
            {
                visible = false;
                Timers.inst.Remove(UpdateTime);
            }
            else
            {
                // Interval of 1 second; a repeat count of -1 keeps it running until Remove is
                // called.
                Timers.inst.Add(1f, -1, UpdateTime);
            }
        }

        private void UpdateTime(object param = null)
        {
            if (_giftPackData == null)
            {
                return;
            }

            // Remaining seconds between the pack's expire time and NTPManger's current time.
            int value = _giftPackData.ExpireTime - NTPManger.Instance.time;
            string timeLabel = string.Empty;
            if (value <= 0)
            {
                timeLabel = "0" + Common.LocalizedStringForKey("秒");
            }
            else if (value < 86400)
            {
                timeLabel = Common.RemainingTimeHMS(value, 3);
            }
            else
            {
                timeLabel = Common.RemainingTimeDHM(value, 3);
            }
            m_timelabel.text = timeLabel;
            // At expiry the reload fetches the current pack; if there is none, the button is
            // hidden and the timer removed.
            if (value <= 0)
            {
                ReloadGiftPackData();
            }
            else
            {
                visible = true;
            }
        }
    }
}
