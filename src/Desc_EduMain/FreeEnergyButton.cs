/*
 * Entry button whose looping Spine effect shows whether a pending reward can be claimed.
 * ConstructFromResource starts the "ui2_1" loop and subscribes Reload to pending-data changes.
 * Reload asks the friend data handler, and HadNewIcon swaps the animation. CanShow is a static
 * check that needs no instance.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

namespace Desc_EduMain
{
    public class FreeEnergyButton : UI_FreeEnergyButton
    {
        private Spine.Unity.SkeletonAnimation _saNode;

        public FreeEnergyButton()
        {
        }

        public override void Dispose()
        {
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            string assetName = "eft_ui_131";
            _saNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph(assetName, 2f, m_saNode);
            _saNode.setAnimationForTrack(0, "ui2_1", true, 0);

            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("PendingsDataReloadNotification", this, (QuavoLin.NotificationCenter.NotificationMessage a) =>
            {
                Reload();
            });
        }

        /// <summary>
        /// True once AreaId reaches 2 and while some pending reward is still unclaimed. Example:
        /// area 1 gives false whatever the reward state.
        /// </summary>
        public static bool CanShow()
        {
            bool unlock = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId >= 2;
            bool isPendingRewardAllClaimed = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.IsPendingRewardAllClaimed;
            return unlock && !isPendingRewardAllClaimed;
        }

        public void Reload()
        {
            bool hasPengdingReward = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.CanClaimPendingReward;

            HadNewIcon(hasPengdingReward);
        }

        public void HadNewIcon(bool had)
        {
            if (had)
            {
                // Clearing the tracks first leaves only the newly set looping animation playing.
                _saNode.clearTracks();
                _saNode.setAnimationForTrack(0, "ui2_2", true, 0);
            }
            else
            {
                _saNode.clearTracks();
                _saNode.setAnimationForTrack(0, "ui2_1", true, 0);
            }
        }
    }
}
