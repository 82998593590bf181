/*
 * Shows one candidate target in the surprise-attack list, with avatar, name, a friend icon, a
 * "can't attack" text, and how often this user has attacked you. ReloadData keeps the dictionary,
 * fills the row, and lays out the name, friend icon and text side by side. The attack button posts
 * "SurpriseAttackSelectNotification" with the same dictionary. When the row's "attack" flag is
 * false, it first asks for confirmation. Selected locks the button in a "selected" state.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using DG.Tweening;

namespace Desc_SpaceShipBattle
{
	public class ShipAttackItemNode : UI_ShipAttackItemNode
	{
		/// <summary>
		/// Kept so SelectEvent posts the same dictionary that filled the row.
		/// </summary>
		private Dictionary<string, object> _userData;
		public string _type;
		private bool _selected;

		public ShipAttackItemNode ()
		{
		}

		public bool Selected{
			get{ return _selected; }
			set{ 
				_selected = value;
				if(_selected){
					// A selected row cannot be clicked again.
					m_attackButton.enabled = false;
					m_attackButton.m_status.selectedPage = "selected";
				}
				else{
					m_attackButton.enabled = true;
					m_attackButton.m_status.selectedPage = "attack";
				}
			}
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			m_attackButton.onClick.Add (SelectEvent);
		}

		public void ReloadData(Dictionary<string, object> data){

			_userData = data;

			string userName = DictionaryConvert.stringValue(data, "userName");
			string userId = DictionaryConvert.stringValue(data, "userId");
			string userAvatar = DictionaryConvert.stringValue(data, "userAvatar");

			int count = DictionaryConvert.intValue (data, "count", 0);

			bool hadVIP = DictionaryConvert.boolValue (data, "hadVIP");

			// Hidden first, then shown below only where the data calls for them.
			m_text.visible = false;
			m_friendIcon.visible = false;

			FriendData friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById (ObjectConvert.toInt (userId));
			if(friendData != null){
				m_friendIcon.visible = true;
			}
			else{
				m_friendIcon.visible = false;
			}


			// The text is shown when "attack" is false, the same flag that makes SelectEvent ask
			// for confirmation.
			bool attack = DictionaryConvert.boolValue (_userData, "attack");
			if(!attack){
				m_text.visible = true;
			}

			ReloadAvatarNode(userAvatar, userId, hadVIP);
			m_userNameLabel.autoSize = AutoSizeType.Both;
			m_userNameLabel.text = userName;

			// Width left for the name after reserving room for m_text; the reserve applies even
			// when m_text is hidden.
			float useableWidth = m_userNameTemp.actualWidth - m_text.actualWidth;

			// A name too wide is shrunk to 80% of the usable width; for example, a 300 template
			// and a 60 text give 240 usable width and a 192-wide label.
			if(m_userNameLabel.actualWidth > useableWidth){
				m_userNameLabel.autoSize = AutoSizeType.Shrink;
				m_userNameLabel.width = useableWidth * 0.8f;
			}

			if(m_friendIcon.visible){
				// The two halves add up to the full width, so the icon sits 6 px right of the
				// name's right edge, and the text sits 6 px after the icon.
				m_friendIcon.x = m_userNameLabel.x + m_userNameLabel.actualWidth / 2 + m_userNameLabel.actualWidth / 2 + 6;
				if(m_text.visible){
					m_text.x = m_friendIcon.x + m_friendIcon.actualWidth + 6;
				}
			}else{
				if(m_text.visible){
					m_text.x = m_userNameLabel.x + m_userNameLabel.actualWidth / 2 + m_userNameLabel.actualWidth / 2 + 6;
				}
			}


			// The tips use three tiers of attack count: 1–2, 3–5, and 6 or more.
			if(count > 0){
				m_tipsText.visible = true;
				m_attackIocn.visible = true;
				m_attackCount.visible = true;

				m_attackCount.text = ObjectConvert.toString(count);
				if(count >= 1 && count <= 2){
					m_tipsText.text = Common.LocalizedStringForKey("你被此人攻击过");
				}
				else if(count >= 3 && count <= 5){
					m_tipsText.text = Common.LocalizedStringForKey("你被此人疯狂地打过");
				}
				else{
					m_tipsText.text = Common.LocalizedStringForKey("你被此人玩命地打过");
				}

			}
			else{
				m_tipsText.visible = false;
				m_attackIocn.visible = false;
				m_attackCount.visible = false;
			}


		}

		private void ReloadAvatarNode(string avatarId, string userId, bool hadVIP){
			Desc_Base.AvatarNode avatarNode = m_avatarNode as Desc_Base.AvatarNode;
			avatarNode.Reload (ObjectConvert.toInt(userId), avatarId, hadVIP, true);
		}

		private void SelectEvent(){
			bool attack = DictionaryConvert.boolValue (_userData, "attack");
			// Targets that can be attacked are posted at once; others post only if the user
			// confirms in the alert.
			if(attack){
				NotificationCenter.Default.Post ("SurpriseAttackSelectNotification", null, _userData);
			}
			else{
				string message = Common.LocalizedStringForKey ("对方飞船已被完全摧毁，无法攻击。");
				AlertWindow window = new AlertWindow (null, message, AlertWindowStatus.Confirm, () => {
					NotificationCenter.Default.Post ("SurpriseAttackSelectNotification", null, _userData);
				}, null);
				window.UpdateButton(Common.LocalizedStringForKey("ATTACKBtn"), Common.LocalizedStringForKey("ABANDON"));

				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
			}
		}



	}
}
