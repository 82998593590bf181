/*
 * Shows a banner about the last surprise attack on you, or offers an attack on a friend.
 * ReloadData reads the shown dictionary. For a "surprise" attack not made in friends mode, it
 * shows the attacker, the damage result and any special item used, with a revenge button.
 * Otherwise it shows a friend prank prompt with an attack button. The button slides the banner
 * away and posts "SurpriseAttackSelectFinishNotification", asking for confirmation when "attack"
 * is false. The special icon opens the honour-shop window using the item config stored in its
 * data. The node starts hidden.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using Desc_Common;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShipBattle
{
	public class ShowBattleNode : UI_ShowBattleNode
	{
		Dictionary<string, object> _showData;

		public ShowBattleNode ()
		{
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			m_button.onClick.Add (BattleEvent);
			m_specialIcon.onClick.Add(SpecialEvent);

			// Starts hidden; PlayShowInAnimation also ends with the node hidden.
			this.visible = false;
		}

		public void ReloadData(Dictionary<string, object> data){
			_showData = data;

			Dictionary<string, object> lastAttack = DictionaryConvert.dictionaryValue (_showData, "lastAttack");
			string userName = DictionaryConvert.stringValue (_showData, "userName");

			string type = DictionaryConvert.stringValue (lastAttack, "type");
			string selectType = DictionaryConvert.stringValue(_showData, "selectType");
			bool attackFriend = false;
			// Friends mode always takes the friend branch below, even when the last attack was a
			// surprise.
			if(selectType != null && selectType.Equals(FriendsAndRevengeWindow.FriendsType)){
				attackFriend = true;
			}

			if(type == null){
				// A missing type becomes empty so the Equals call below works, and that case falls
				// to the friend branch.
				type = string.Empty;
			}

			string userAvatar = DictionaryConvert.stringValue (_showData, "userAvatar");
			int userId = DictionaryConvert.intValue (_showData, "userId");
			bool hadVIP = DictionaryConvert.boolValue (_showData, "hadVIP");
			if(userAvatar == null){
				// Missing avatar falls back to "1".
				userAvatar = "1";
			}

			Desc_Base.AvatarNode avatarNode = m_avatarNode as Desc_Base.AvatarNode;
			avatarNode.Reload(userId, userAvatar, hadVIP, false);

			// Resets the reusable widgets on every reload, so nothing from the previous data
			// remains.
			m_countLabel.visible = false;
			m_goldIcon.visible = false;
			m_status.selectedPage = "normal";
			// Cleared so SpecialEvent does nothing unless a special item is set below.
			m_specialIcon.data = null;

			// Revenge is the default title; the friend branch replaces it with attack.
			m_button.title = Common.LocalizedStringForKey("复仇");

			if(type.Equals("surprise")   &&   !attackFriend){
				string titleText1 = string.Format(Common.LocalizedStringForKey("{0}{1}"), userName, Common.LocalizedStringForKey("偷袭了你"));
				m_titleLabel.text = titleText1;

				m_userText.text = userName;
				// A name wider than the template is boxed to the template's size and then set
				// again.
				if(m_userText.actualWidth > m_userNameTemNode.actualWidth){
					m_userText.SetSize(m_userNameTemNode.actualWidth, m_userNameTemNode.actualHeight, true);
					m_userText.text = userName;
				}

				bool attacked = DictionaryConvert.boolValue (lastAttack, "attacked");
				string protectedBy = DictionaryConvert.stringValue (lastAttack, "protectedBy");
				// Missing fields default to protection "shield", and to part id 1 and level 1 when
				// the value is 0.
				if(protectedBy == null){
					protectedBy = "shield";
				}

				int attackedPartId = DictionaryConvert.intValue (lastAttack, "attackedPartId");
				if(attackedPartId == 0){
					attackedPartId = 1;
				}

				int attackedPartLevel = DictionaryConvert.intValue (lastAttack, "attackedPartLevel");
				if(attackedPartLevel == 0){
					attackedPartLevel = 1;
				}
					
				string titleText2 = string.Empty;
				if(attacked){
					List<object> items = DictionaryConvert.listValue(_showData, "useItemId");
					// Only the first used item id is shown.
					if(items != null && items.Count > 0){
						m_status.selectedPage = "special";
						int itemId = ListConvert.intValue(items, 0);
						Dictionary<string, object> UIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", ObjectConvert.toString(itemId, null));
						string url = DictionaryConvert.stringValue(UIConfig, "url");
						string title = DictionaryConvert.stringValue(UIConfig, "title", string.Empty);

						UI_ItemShowNode itemShowNode = m_specialIcon as UI_ItemShowNode;
						itemShowNode.m_icon.url = url;
						m_specialNamrText.text = Common.LocalizedStringForKey(title);

						// Stores the item config for SpecialEvent to read back.
						m_specialIcon.data = UIConfig;
					}
					else{
						m_status.selectedPage = "normal";
					}

					SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
					// Damage text uses the part with attackedPartId on the current ship.
					SpaceShipPartData shipPartData = spaceShipData.GetPartData(attackedPartId);
					titleText2 = Common.LocalizedStringForKey ("损坏了你的");
					string nemeString = string.Format(Common.LocalizedStringForKey("Lv.{0}"), attackedPartLevel);
					string nameString2 = string.Format(Common.LocalizedStringForKey("{0}{1}"), nemeString, Common.LocalizedStringForKey(shipPartData.Name));
					string stringTemp = string.Format("[color=#7051af]{0}[/color]", nameString2);
					titleText2 = string.Format(Common.LocalizedStringForKey("{0}{1}"), titleText2, stringTemp);

					// A fully destroyed ship replaces the damage text.
					if(protectedBy.Equals("allLevelOne")){
						titleText2 = Common.LocalizedStringForKey ("你的飞船已被完全摧毁！");

					}
				}
				else{
					// If there was no hit and protectedBy is neither "shield" nor "allLevelOne",
					// the second title stays empty.
					if(protectedBy.Equals("shield")){
						titleText2 = Common.LocalizedStringForKey ("你的护盾挡住了攻击！");
					}
					else if(protectedBy.Equals("allLevelOne")){
						titleText2 = Common.LocalizedStringForKey ("你的飞船已被完全摧毁！");
					}
				}

				m_titleLabel1.text = titleText2;
				m_titleLabel1.width = 800;
			}
			else{
				m_button.title = Common.LocalizedStringForKey("攻击");
				string titleText3 = string.Format("{0} [color=#9595d5]{1}[/color]", userName, Common.LocalizedStringForKey("(好友)"));
				m_titleLabel.text = titleText3;
				m_titleLabel1.text = Common.LocalizedStringForKey("给好友来一场恶作剧吧!");
			}
		}

		private void BattleEvent(){
			// The slide-away starts before either branch, so the banner leaves even while the
			// confirm alert is open.
			PlayShowInAnimation ();

			bool attack = DictionaryConvert.boolValue (_showData, "attack");
			if(attack){
				NotificationCenter.Default.Post ("SurpriseAttackSelectFinishNotification", null, _showData);
			}
			else{
				string message = Common.LocalizedStringForKey ("对方飞船已被完全摧毁，无法攻击。");
				AlertWindow window = new AlertWindow (null, message, AlertWindowStatus.Confirm, () => {
					NotificationCenter.Default.Post ("SurpriseAttackSelectFinishNotification", null, _showData);
				}, null);
				window.UpdateButton(Common.LocalizedStringForKey("ATTACKBtn"), Common.LocalizedStringForKey("ABANDON"));

				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
			}
		}

		private void SpecialEvent(){
			Dictionary<string, object> data = ObjectConvert.toDictionary (m_specialIcon.data);
			// Returns when no special item config was stored by ReloadData.
			if(data == null   ||  data.Count == 0){
				return;
			}

			string title = DictionaryConvert.stringValue (data, "title", string.Empty);
			title = Common.LocalizedStringForKey (title);
			string desc = Common.LocalizedStringForKey ("偷袭时使用, 可以获得[color=#7051af]大量的英雄经验药膏[/color]。该道具可以在[color=#7051af]荣誉商店[/color]中购买。");

			BoxGotoShopMainWindow window = new BoxGotoShopMainWindow (title, desc, BoxGotoShopMainWindow.BoxGotoStatusOnlyHonour, "chests", "normal");
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		}

		public void PlayShowInAnimation(){
			// Moves up by the node's own height over 1/6 s and then hides it; y is not restored
			// here.
			Tween tween = this.TweenMoveY (-actualHeight, 1.0f / 6.0f).SetEase(Ease.InOutSine).OnComplete(()=>{this.visible = false;});

		}


	}
}
