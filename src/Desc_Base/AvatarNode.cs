/*
 * Shows a user's avatar: a default head image from head list "1", then the user's own texture,
 * loaded asynchronously for any nonzero user id. ClearUserAvatarData unregisters the pending
 * texture callback, and it runs on every Reload and on Dispose. The load callback applies a
 * texture only if its userId still matches the node's current user. Clicking the avatar opens the
 * fosterage window for that user.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

namespace Desc_Base
{
	using UnityEngine;
	using QuavoLin.NotificationCenter;
	using MiviZo;
	

	public class AvatarNode : UI_AvatarNode
	{
		private int _userId;
		private string _avatar;
		private SkeletonAnimation _saNode;
		private UserAvatarData _userAvatarData;

		public AvatarNode()
		{
		}


		private void ClearUserAvatarData()
		{
			if (this._userAvatarData != null)
			{
				DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.RemoveAvatarTextureCallBack (this._userAvatarData);
				this._userAvatarData = null;
			}
		}

		public void Reload(int userId, string avatar, bool vip = false, bool clip = true)
		{
			this._userId = userId;
			this._avatar = avatar;

			this.ClearUserAvatarData ();
			// The default image is set first, so something shows while the texture loads or if no
			// load is started.
			Dictionary<string, object> headListData = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.GetHeadListData ("1");

			if (headListData != null)
			{
				string url = headListData.stringValue ("url");
				m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (url);
			}
			// User id 0 keeps the default image. It also returns before the vip page is set, so
			// the background page stays as it was.
			if (this._userId == 0)
			{
				return;
			}

			this._userAvatarData = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.LoadUserAvatarTexture (this.m_icon, (this._userId).toString(), this._avatar);
		
			if (this._userAvatarData != null)
			{
				this._userAvatarData.DoLoadAvatarTexture (delegate(Dictionary<string, object> results)
				{
					int userId = results.intValue ("userId");
					// Reloading for user 7 and then user 9 means a late result for 7 is ignored
					// and can't replace 9's avatar.
					if (userId == this._userId)
					{
						Texture2D value = results.objectValue ("texture") as Texture2D;
						if (value != null)
						{
							// The region covers the whole loaded texture.
							Rect region = new Rect (0f, 0f, value.width, value.height);
							this.m_icon.texture  = new NTexture(value, region);
						}
					}
				});
			}
			if (vip)
			{
				this.m_bgStatus.selectedPage = "vip";
			}
			else
			{
				this.m_bgStatus.selectedPage = "normal";
			}
		}


		public override void ConstructFromResource()
		{


			base.ConstructFromResource();
			onClick.Add(AvatarBtnEvent);
		}

		public override void Dispose()
		{
			ClearUserAvatarData ();

			base.Dispose();
		}

		private void AvatarBtnEvent()
		{
			FosterageWindow fWindow = new FosterageWindow (_userId);
			PopupDataHandler.Instance.ShowWindow (fWindow);
		}
	}
}
