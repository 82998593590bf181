/*
 * Plays a looping Spine animation on a bind button and switches clips depending on whether a
 * reward is pending. CheckNew runs on construction and on two reward notifications: a bind reward
 * status of 1 forces the highlighted clip, otherwise the friend invite count reward decides.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using Spine.Unity;

namespace Desc_EduMain {
	public class ThirdIdBindButton : UI_ThirdIdBindButton {
		private SkeletonAnimation _saNode = null;
		
		override public void Dispose() {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

		override public void ConstructFromResource () {
			base.ConstructFromResource ();
			string spineName = "eft_ui_131";	
			// The animation is created inside the m_saNode holder; CheckNew uses it right away, so
			// it must exist first.
			this._saNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 2, this.m_saNode);
			this.CheckNew();

			NotificationCenter.Default.Register("FriendRequestRewardDataReloadNotification", this, (msg) =>
			{
            this.CheckNew();
			});
			NotificationCenter.Default.Register("UserAcceptBindThirdIdRewardNotification", this, (msg) =>
			{
            this.CheckNew();
			});
		}

        private void CheckNew()
        {
			int status = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardStatus();
			if(status == 1)
			{
				this.HadNewIcon(true);
			}else
			{
            bool result = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.InviteRewardData.GetCountReward();
            this.HadNewIcon(result);
			}
		}

		public void HadNewIcon (bool had) {
            if (had) {
				// Tracks are cleared before setting so the new clip replaces the old one on track
				// 0, looping from time 0; "ui1_2" marks a pending reward.
				this._saNode.clearTracks();
				this._saNode.setAnimationForTrack(0, "ui1_2", true, 0f);
			}else {
				this._saNode.clearTracks();
				this._saNode.setAnimationForTrack(0, "ui1_1", true, 0f);
			}
		}
	}
}
