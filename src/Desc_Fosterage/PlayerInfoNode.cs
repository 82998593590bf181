/*
 * Shows a visited player's avatar, name and time since last login, all read from a dictionary. A
 * one-second repeating timer started in ConstructFromResource re-renders the elapsed-login label,
 * and Dispose removes it. Setting Data redraws everything and refreshes the label immediately
 * instead of waiting for the next tick.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using MiviZo;
using UnityEngine;
using Desc_Base;

namespace Desc_Fosterage
{
	public class PlayerInfoNode : UI_PlayerInfoNode
	{
		private Dictionary<string,object> _data ;

		#region Public Method
		
		public PlayerInfoNode() : base()
		{
		}
		
		public override void Dispose()
		{
			Timers.inst.Remove(this.OnUpdating);

			base.Dispose ();
		}
		
		#endregion Public Method

		#region Getter|Setter
		
		public Dictionary<string,object> Data
		{
			get {return _data;}
			set 
			{
				_data = value;
				this.Reload();
			}
		}
		
		#endregion Getter|Setter
		
		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			Timers.inst.Add(1,-1,this.OnUpdating);
		}

		#endregion Override Method

		#region PrivateMethod
		
		private void Reload()
		{
			if(_data==null){return;}

			// Missing keys fall back to 0, null or false, so partial dictionaries still render.
			int userId = DictionaryConvert.intValue<string,object> (_data, "userId", 0);
			int userAvatar = DictionaryConvert.intValue<string, object> (_data, "userAvatar", 0);
			string userName = DictionaryConvert.stringValue<string,object>(_data, "userName", null);
			bool hadVIP = DictionaryConvert.boolValue<string,object>(_data, "hadVIP", false);

			AvatarNode avatarNode = this.m_avatarNode as AvatarNode ;
			avatarNode.Reload(userId,ObjectConvert.toString(userAvatar,null),hadVIP,false);
			this.m_nameLabel.text = userName ;

			// The last-login label is hidden when the shown player is the viewer.
			this.m_lastLoginLabel.visible = (userId == DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserId()) ? false : true ;
			
			this.OnUpdating();
		}

		/// <summary>
		/// Elapsed seconds are NTP time minus lastLoginTime, clamped at zero. For example, time
		/// 10000 with login 6400 gives 3600. A missing lastLoginTime reads as 0, and null data
		/// leaves the label unchanged.
		/// </summary>
		private void OnUpdating (object param = null)
		{
			if(_data==null){return;}
			int lastLoginTime = DictionaryConvert.intValue<string,object>(_data, "lastLoginTime", 0);
			int remainingTime = Mathf.Max(0,NTPManger.Instance.time - lastLoginTime);
			this.m_lastLoginLabel.text = string.Format(Common.LocalizedStringForKey("LAST LOG IN: {0} AGO"),Common.RemainingTimeHMS(remainingTime,3));
		}
		
		#endregion Pridate Method
	}
}
