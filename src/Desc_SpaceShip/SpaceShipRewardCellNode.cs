/*
 * Draws one milestone of a ship reward track: a reward node with a list of reward items, a
 * connecting line whose width follows the milestone's status, and two looping skeleton effects.
 * ConstructFromResource must run first, because it wires the list and the click handlers and
 * builds the paused pulse sequence that later calls play and pause. ReloadRewardData then maps a
 * SpaceShipRewardData onto the status, pages, visibility, icons and unlock text, and its reward
 * list feeds RenderListItem. A tap either sends a claim request through the reward data handler or
 * opens an info popup, and the Play methods run one-shot tweens that end in callbacks the caller
 * passes in.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

namespace Desc_SpaceShip
{
	public class SpaceShipRewardCellNode : UI_SpaceShipRewardCellNode
	{
		
		/// <summary>
		/// Set by ReloadRewardData. The click handlers read it without a null check, so a reload
		/// with non-null data must come before any tap.
		/// </summary>
		private SpaceShipRewardData _rewardData;

		/// <summary>
		/// Entries of the reward config's "list", each read as a dictionary with "key" and "count".
		/// RenderListItem indexes it, so its count must match the list's numItems.
		/// </summary>
		private List<System.Object> _rewardList;

		private SkeletonAnimation _spaceShipSa1;

		private SkeletonAnimation _spaceShipSa2;

		/// <summary>
		/// Looping claim pulse built once and switched by Play/Pause. Dispose kills it and sets it
		/// to null.
		/// </summary>
		private Sequence _lootSequence;

		private SpaceShipRewardStatus _status;

		/// <summary>
		/// Set by an item click so that the node click which follows is skipped once. That node
		/// click clears it.
		/// </summary>
		private bool _touchReward;
		public SpaceShipRewardCellNode ()
		{
		}

		public SpaceShipRewardData RewardData
		{
			get { return _rewardData; }
		}

		/// <summary>
		/// The setter also sets the line width: None gives 0, Current 405 and Claimed 810. Any
		/// other value keeps the present width.
		/// </summary>
		public SpaceShipRewardStatus Status
		{
			get { return _status; }

			set
			{
				_status = value;
				if (_status == SpaceShipRewardStatus.None)
				{
					//未解锁状态
					m_line.width = 0;
				}
				else if (_status == SpaceShipRewardStatus.Claimed)
				{
					//领取完状态
					m_line.width = 810;
				}
				else if (_status == SpaceShipRewardStatus.Current)
				{
					//当前状态
					m_line.width = 405;
				}
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();
			// Starts at zero items until ReloadRewardData has a reward list, so RenderListItem
			// never indexes a null list.
			m_rewardNode.m_rewardList.itemRenderer = RenderListItem;
			m_rewardNode.m_rewardList.numItems = 0;
			m_rewardNode.m_rewardList.onClickItem.Add (RewardInfoClickEvnet);
			m_rewardNode.onClick.Add (RewardClickEvnet);
			_lootSequence = DOTween.Sequence ();
			// Each loop shrinks the node to 0.95 over 1/3 s and returns it over 1/3 s, a 2/3 s
			// cycle. A loop count of -1 repeats it until the sequence is killed.
			_lootSequence.Append (m_rewardNode.TweenScale (new Vector2 (0.95f, 0.95f), 1f / 3f)).Append (m_rewardNode.TweenScale (new Vector2 (1f, 1f), 1f / 3f)).SetLoops (-1);
			// Kept paused so nothing pulses until PlayCanClaimedAnimation runs.
			_lootSequence.Pause ().SetTarget (this);
			String skeletonName = "eft_ui_138";
			// The same skeleton asset is used twice: "ui1" loops inside the reward node and "ui2"
			// loops on this cell. Each stays hidden until ReloadRewardData shows it.
			_spaceShipSa1 = SkeletonAnimation_Init.getSkeletonAnimationGGraph (skeletonName, 2, m_rewardNode.m_saNode);
			_spaceShipSa1.setAnimationForTrack (0, "ui1", true);
			m_rewardNode.m_saNode.visible = false;
			_spaceShipSa1.wrapper.supportStencil = true;
			_spaceShipSa2 = SkeletonAnimation_Init.getSkeletonAnimationGGraph (skeletonName, 2, m_saNode);
			_spaceShipSa2.setAnimationForTrack (0, "ui2", true);
			m_saNode.visible = false;
			_spaceShipSa2.wrapper.supportStencil = true;
		}

		public override void Dispose ()
		{
			// Stops actions on children before the pulse is killed and the base is disposed.
			FairyGUIAction.stopAllChildActions (this);
			if (_lootSequence != null)
			{
				_lootSequence.Kill();
				_lootSequence = null;
			}
			base.Dispose ();
		}

		public void ReloadRewardData(SpaceShipRewardData data)
		{
			_rewardData = data;
			// With null data the previous visuals and touch state stay as they were.
			if (_rewardData == null)
			{
				//出错直接退出
				return;
			}
			// Turns touch back on after ClaimSpaceShipReward turned it off, so a reload after a
			// claim request makes the node tappable again.
			m_rewardNode.m_rewardList.touchable = true;
			m_rewardNode.touchable = true;
			// Status comes from this milestone's position against the current index. With
			// currentIndex 5, index 3 is Claimed, index 7 is None and index 5 is Current.
			if (_rewardData.index < _rewardData.currentIndex)
			{
				//领取了奖励
				Status = SpaceShipRewardStatus.Claimed;
			}
			else if(_rewardData.index > _rewardData.currentIndex)
			{
				//未解锁
				Status = SpaceShipRewardStatus.None;
			}
			else
			{
				//当前正在的状态
				Status = SpaceShipRewardStatus.Current;
			}
			//闪光的特效
			m_rewardNode.m_saNode.visible = false;
			m_saNode.visible = false;
			m_rewardNode.m_bigReward.selectedPage = _rewardData.bigReward ? "YES" : "NO";
			// There are three display cases. Unlocked and unclaimed pulses with both shines on.
			// Claimed stops the pulse and shows the lock node. Otherwise the cell is waiting, and
			// only the Current milestone shows its outer shine and the "finish" page.
			if (!_rewardData.claimed && _rewardData.unlock)
			{
				m_rewardNode.m_saNode.visible = true;
				m_saNode.visible = true;
				PlayCanClaimedAnimation ();
				m_status.selectedPage = "finish";
				m_rewardNode.m_status.selectedPage = "finish";
				m_rewardNode.m_lockNode.visible = false;
				m_rewardNode.m_titleLabel.visible = true;
				m_rewardNode.m_titleLabel1.visible = false;
			}
			else if(_rewardData.claimed)
			{
				//奖励领取过了
				StopCanClaimedAnimation ();
				m_status.selectedPage = "finshAndGet";
				m_rewardNode.m_status.selectedPage = "finshAndGet";
				m_rewardNode.m_lockNode.visible = true;
				m_rewardNode.m_titleLabel.visible = false;
				m_rewardNode.m_titleLabel1.visible = false;
			}
			else
			{
				StopCanClaimedAnimation ();
				m_rewardNode.m_status.selectedPage = "notFinish";
				m_rewardNode.m_lockNode.visible = false;
				m_rewardNode.m_titleLabel.visible = false;
				m_rewardNode.m_titleLabel1.visible = true;
				if (Status == SpaceShipRewardStatus.Current)
				{
					m_saNode.visible = true;
					m_status.selectedPage = "finish";
				}
				else
				{
					m_status.selectedPage = "notFinish";
				}
			}
			// For example, ship id 3 gives "SpaceShipIcon3.png", which is then resolved to a full
			// path.
			String shipIconName = String.Format("SpaceShipIcon{0}.png", _rewardData.spaceShipId);
			m_shipicon.url = SingletonData<FileUtils>.Instance.GetFullPath(shipIconName);

			Common.Log ("_rewardData _rewardData.rewardId" + _rewardData.rewardId);
			//奖励列表
			Dictionary<String, System.Object> config = DataHandler<RewardDataHandler, Dictionary<String, System.Object>>.Instance.GetRewardConfig(_rewardData.rewardId);
			_rewardList = DictionaryConvert.listValue<String, System.Object> (config, "list");
			if(_rewardList == null){
				Common.Log ("_rewardData _rewardData.rewardId" + _rewardData.rewardId);
			}
			// A reward config with no "list" shows no reward items.
			m_rewardNode.m_rewardList.numItems = _rewardList == null ? 0 : _rewardList.Count;
			// The cast assumes m_gradeNode is a GradeNode. Its Count is set to the ship id.
			Desc_Icon.GradeNode gradeNode = m_gradeNode as Desc_Icon.GradeNode;
			gradeNode.Count = _rewardData.spaceShipId;
			//飞船解锁文案
			if (_rewardData.unlockConfig == null)
			{
				m_descLabel.visible = false;
			}
			else
			{
				List<System.Object> specifyPartLevel = DictionaryConvert.listValue<String, System.Object>(_rewardData.unlockConfig, "specifyPartLevel");
				int fullLevelPartCount = DictionaryConvert.intValue<String, System.Object>(_rewardData.unlockConfig, "fullLevelPartCount", 0);
				int spaceShipTotalLevel = DictionaryConvert.intValue<String, System.Object>(_rewardData.unlockConfig, "spaceShipTotalLevel", 0);
				int spaceShipId = DictionaryConvert.intValue<String, System.Object>(_rewardData.unlockConfig, "spaceShipId", 0);

				String desc = string.Empty;
				// The unlock text uses the first rule present, in this order: specific part
				// levels, then a full-level part count, then a total level with a ship id, then a
				// plain ship reward.
				if (specifyPartLevel != null && specifyPartLevel.Count > 0)
				{
					// Only the first entry's partLevel is shown, and the number of entries is used
					// as the part count. Three entries whose first has partLevel 5 give a count of
					// 3 and level 5.
					int partLevel = DictionaryConvert.intValue<String, System.Object>(ListConvert.dictionaryValue<System.Object>(specifyPartLevel, 0), "partLevel", 0);

					desc = String.Format(Common.LocalizedStringForKey("{0}个部件[color=#ff431e]{1}级[/color]奖励", true), specifyPartLevel.Count, partLevel);
				}
				else if (fullLevelPartCount > 0)
				{
					desc = String.Format(Common.LocalizedStringForKey("{0}个部件满级", true), fullLevelPartCount);
				}
				else if (spaceShipTotalLevel > 0 && spaceShipId != 0)
				{
					SpaceShipData spaceShip = DataHandler<SpaceShipDataHandler, Dictionary<String, System.Object>>.Instance.GetSpaceShipDataById(spaceShipId);
					int allLevelPartCount = 0;
					if (spaceShip != null)
					{
						allLevelPartCount = spaceShip.GetAllLevelPartCount();
					}
					// Progress is capped at the target, so 12 levels against a total of 10 shows
					// 10/10. A ship that isn't found shows 0.
					if (allLevelPartCount > spaceShipTotalLevel)
					{
						allLevelPartCount = spaceShipTotalLevel;
					}
					desc = String.Format (Common.LocalizedStringForKey ("all parts level ({0}/{1})", true), allLevelPartCount, spaceShipTotalLevel);
				}
				else
				{
					String spaceShipName = String.Format(Common.LocalizedStringForKey("{0}星飞船", true), _rewardData.spaceShipId);
					desc = String.Format(Common.LocalizedStringForKey("{0}奖励", true), spaceShipName);
				}
				m_descLabel.visible = true;
				m_descLabel.text = desc;
			}
		}

		private void RenderListItem(int index, GObject obj)
		{
			// Each entry is turned into a dictionary. A missing count shows "+0".
			Dictionary<String, System.Object> reward = ObjectConvert.toDictionary(this._rewardList[index], null);
			String key = DictionaryConvert.stringValue<String, System.Object>(reward, "key");
			int count = DictionaryConvert.intValue<String, System.Object> (reward, "count", 0);
			UI_RewardCellNode rewardNode = obj as UI_RewardCellNode;

			rewardNode.m_countLabel.text = "+" + count;
			Dictionary<String, System.Object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<String, System.Object>>.Instance.GetObjectUIConfig(key);
			String url = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "url");
			rewardNode.m_icon.url = url;
			// Stores the reward dictionary on the cell so RewardInfoClickEvnet can read its key
			// back from context.data.
			rewardNode.data = reward;
			String type = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "type");
			String fid = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "fid");

			// For an "item", only fid 20 and 22 map to gold buffs. Any other item shows the
			// common type page.
			if (type.Equals("item"))
			{
				ItemData itemData = null;
				if (ObjectConvert.toInt(fid) == (int)ItemId.GoldBuff)
				{
					//收刀的buff
					itemData = DataHandler<ItemDataHandler, Dictionary<String, System.Object>>.Instance.GetItemData(ItemId.GoldBuff);
				}
				else if (ObjectConvert.toInt(fid) == (int)ItemId.GoldFifthBuff)
				{
					itemData = DataHandler<ItemDataHandler, Dictionary<String, System.Object>>.Instance.GetItemData(ItemId.GoldFifthBuff);
				}
				// With no matching buff data, the item falls back to the common page and clears
				// any native object left from an earlier render of a recycled cell.
				if (itemData == null)
				{
					rewardNode.m_type.selectedPage = "common";
					rewardNode.m_graph.SetNativeObject(null);
				}
				if (itemData != null)
				{
					rewardNode.m_type.selectedPage = "goldBuff";
					rewardNode.m_graph.scale = new Vector2(1,1);
					// Buff time grows with count: the effective time times count, formatted by
					// RemainingTimeText.
					rewardNode.m_timeLabel.text = Common.RemainingTimeText (itemData.EffectiveTime * count, 3);
					// The skeleton is attached while the graph is at scale 1, and the graph is
					// shrunk to 0.758 afterwards.
					SkeletonAnimation sa =  SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_151", 2 , rewardNode.m_graph);
					sa.setAnimationForTrack(0,"ui1" , true);
					rewardNode.m_graph.scale = new Vector2(0.758f, 0.758f);
					sa.wrapper.supportStencil = true;

				}
			}
			else if(type == "monster")
			{
				rewardNode.m_type.selectedPage = "monster";

				// Clears the graph so a skeleton from an earlier use of this cell does not stay
				// visible.
				rewardNode.m_graph.SetNativeObject(null);

				MonsterData monsterData = DataHandler<MonsterDataHandler, Dictionary<String, System.Object>>.Instance.GetMonsterData(ObjectConvert.toInt(fid));

				rewardNode.m_monsterIcon.url = SingletonData<FileUtils>.Instance.GetFullPath (String.Format("MonsterBigIcon{0}.png",monsterData.skinId));
				Desc_Icon.GradeNode gradeNode = rewardNode.m_gradeNode as Desc_Icon.GradeNode;
				gradeNode.Count = monsterData.defaultGrade;
			}
			else
			{
				rewardNode.m_type.selectedPage = "common";
				rewardNode.m_graph.SetNativeObject(null);
			}
		}

		///<summary>
		/// 飞船节点点击事件
		///</summary>
		private void RewardClickEvnet(EventContext context)
		{
			// An item click sets _touchReward first. This handler consumes that flag so the same
			// tap does not also run the node path.
			if (this._touchReward)
			{
				_touchReward = false;
				return;
			}
			// A reward can be claimed from the node only when it is unlocked and not yet claimed.
			if (this._rewardData.unlock && !this._rewardData.claimed)
			{
				ClaimSpaceShipReward ();
			}
		}

		private void ClaimSpaceShipReward()
		{
			StopCanClaimedAnimation ();
			// Sends the claim request by reward id. The cell's display stays as it is until
			// ReloadRewardData is called again.
			DataHandler<SpaceShipRewardDataHandler, Dictionary<String, System.Object>>.Instance.WebGetClaimSpaceShipReward (this._rewardData.id);
			// Turns off taps so repeated taps cannot send more claim requests. ReloadRewardData
			// turns them back on.
			m_rewardNode.m_rewardList.touchable = false;
			m_rewardNode.touchable = false;
		}

		///<summary>
		/// 奖励列表点击事件
		///</summary>
		private void RewardInfoClickEvnet(EventContext context)
		{
			// Set on every item click, including the claim path, so the node's click handler skips
			// this tap.
			_touchReward = true;
			UI_RewardCellNode rewardNode = context.data as UI_RewardCellNode;
			if (this._rewardData.unlock && !this._rewardData.claimed)
			{
				//点击领取当前的状态
				ClaimSpaceShipReward ();
			}
			else
			{
				// Builds the requirement text with the same order of rules as the unlock label.
				// The total-level case here does not check the ship id.
				List<System.Object> specifyPartLevel = DictionaryConvert.listValue<String, System.Object>(_rewardData.unlockConfig, "specifyPartLevel");
				int fullLevelPartCount = DictionaryConvert.intValue<String, System.Object>(_rewardData.unlockConfig, "fullLevelPartCount", 0);
				int spaceShipTotalLevel = DictionaryConvert.intValue<String, System.Object>(_rewardData.unlockConfig, "spaceShipTotalLevel", 0);
				String desc = string.Empty;
				if (specifyPartLevel != null && specifyPartLevel.Count > 0)
				{
					int partLevel = DictionaryConvert.intValue<String, System.Object>(ListConvert.dictionaryValue<System.Object>(specifyPartLevel, 0), "partLevel", 0);
					String spaceShipName = String.Format(Common.LocalizedStringForKey("{0}星飞船", true), _rewardData.spaceShipId);
					desc = String.Format(Common.LocalizedStringForKey("升级到{0}{1}个部件[color=#ff431e]{2}级[/color]获得奖励", true), spaceShipName, specifyPartLevel.Count, partLevel);
				}
				else if (fullLevelPartCount > 0)
				{
					desc = String.Format(Common.LocalizedStringForKey("升级到[color=#ff431e]{0}[/color]个部件满级获得奖励", true), fullLevelPartCount);
				}
				else if(spaceShipTotalLevel > 0)
				{
					String spaceShipLevel = String.Format(Common.LocalizedStringForKey("all parts level {0}", true), spaceShipTotalLevel);
					String spaceShipLevelColor = String.Format("[color=#ff431e]{0}[/color]", spaceShipLevel);
					desc = String.Format(Common.LocalizedStringForKey("Unlock needs: {0} star ship to TotaLeve {1}", true), _rewardData.spaceShipId, spaceShipLevelColor);
				}
				else
				{
					String spaceShipName = String.Format(Common.LocalizedStringForKey("{0}星飞船", true), _rewardData.spaceShipId);
					String spaceShipColor = String.Format("[color=#ff431e]{0}[/color]", spaceShipName);
					desc = String.Format(Common.LocalizedStringForKey("升级到{0}可以获得", true), spaceShipColor);
				}

				// RenderListItem stored this reward on the cell.
				Dictionary<String, System.Object> reward = ObjectConvert.toDictionary(rewardNode.data, null);
				String key = DictionaryConvert.stringValue<String, System.Object>(reward, "key");
				Dictionary<String, System.Object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<String, System.Object>>.Instance.GetObjectUIConfig(key);
				String type = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "type");
				String fid = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "fid");
				String title = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "title", String.Empty);
				String titleDesc = DictionaryConvert.stringValue<String, System.Object>(uiConfig, "desc", String.Empty);
				// The popup is chosen by type. Any type not handled here shows no popup.
				if(type.Equals("resource") || type.Equals("item"))
				{	
					BoxInfoMianWindow window = new BoxInfoMianWindow(Common.LocalizedStringForKey(title, true), Common.LocalizedStringForKey(titleDesc, true), desc);
					DataHandler<PopupDataHandler, Dictionary<String, System.Object>>.Instance.ShowWindow(window);
				}
				else if(type.Equals("heroPiecePack"))
				{
					//英雄碎片
					HeroPiecePackData data = DataHandler<HeroPiecePackDataHandler, Dictionary<String, System.Object>>.Instance.GetHeroPiecePackData(ObjectConvert.toInt(fid));
					BoxInfoMianWindow window = new BoxInfoMianWindow(data, desc);
					DataHandler<PopupDataHandler, Dictionary<String, System.Object>>.Instance.ShowWindow(window);
				}
				else if(type.Equals("monsterEgg"))
				{
					//怪物蛋
					MonsterEggData eggData = DataHandler<MonsterEggDataHandler, Dictionary<String, System.Object>>.Instance.GetMonsterEggData(ObjectConvert.toInt(fid));
					BoxInfoMianWindow window = new BoxInfoMianWindow(eggData, desc);
					DataHandler<PopupDataHandler, Dictionary<String, System.Object>>.Instance.ShowWindow(window);
				}
				else if(type.Equals("heroPiece"))
				{
					//英雄碎片
					HeroPieceData pieceData = DataHandler<HeroPieceDataHandler, Dictionary<String, System.Object>>.Instance.GetHeroPieceData(ObjectConvert.toInt(fid));
					// A hero piece popup needs both the piece and its related hero. If either one
					// is missing, nothing is shown.
					if (pieceData != null)
					{
						EduHeroData data = DataHandler<HeroDataHandler, Dictionary<String, System.Object>>.Instance.GetHeroData(pieceData.relateId);
						if (data != null)
						{
							InfoViewMainWindow window = new InfoViewMainWindow(data, desc);
							DataHandler<PopupDataHandler, Dictionary<String, System.Object>>.Instance.ShowWindow(window);
						}
					}
				}
				else if(type == "monster")
				{
					//怪物
					MonsterData data = DataHandler<MonsterDataHandler, Dictionary<String, System.Object>>.Instance.GetMonsterData(ObjectConvert.toInt(fid));
					// Shows a preview monster with instance id -1, level 1 and zero exp, at the
					// monster's default grade.
					InfoViewMainWindow window = new InfoViewMainWindow(new MonsterInstanceData(){monsterId = data.monsterId, monsterData = data, instanceId = -1, grade = data.defaultGrade, isNew = false, level = 1, exp = 0}, desc);
					DataHandler<PopupDataHandler, Dictionary<String, System.Object>>.Instance.ShowWindow(window);
				}
			}
		}

		///<summary>
		/// 添加可以领取奖励的动效
		///</summary>
		private void PlayCanClaimedAnimation()
		{
			// Resets the scale before play and before pause so the node doesn't stay at an
			// in-between size from the pulse.
			m_rewardNode.scale = new Vector2(1, 1);
			_lootSequence.Play ();
		}

		private void StopCanClaimedAnimation()
		{
			m_rewardNode.scale = new Vector2(1, 1);
			_lootSequence.Pause ();
		}

		///<summary>
		/// 显示解锁奖励动画
		///</summary>
		public void PlayLockRewardAnimation(TweenCallback onComplete)
		{
			// Hides the shines and titles so only the lock node animates.
			m_rewardNode.m_saNode.visible = false;
			m_saNode.visible = false;

			m_rewardNode.m_titleLabel.visible = false;
			m_rewardNode.m_titleLabel1.visible = false;
			m_rewardNode.m_lockNode.visible = true;
			m_rewardNode.m_lockNode.alpha = 0;
			m_rewardNode.m_lockNode.scale = new Vector2(1.25f, 1.25f);
			// The lock node starts transparent at 1.25, grows to 1.3 over 1/3 s while fading in
			// over the first 1/6 s, then snaps to 1 in 1/30 s. The node then dips to 0.9 and back
			// in 0.2 s, so onComplete fires after about 0.57 s.
			Sequence main = DOTween.Sequence ();
			Sequence open = DOTween.Sequence ();
			open.Append(m_rewardNode.m_lockNode.TweenScale(new Vector2(1.3f, 1.3f),  1f / 3f))
				.Join(m_rewardNode.m_lockNode.TweenFade(1, 1/6f))
				.Append(m_rewardNode.m_lockNode.TweenScale(new Vector2(1, 1), 1/30f));
			main.Append (open).SetTarget(this)
				.Append(m_rewardNode.TweenScale (new Vector2 (0.9f, 0.9f), 1f / 10f))
				.Append(m_rewardNode.TweenScale (new Vector2 (1f, 1f), 1f / 10f))
				.OnComplete(onComplete);
		}

		///<summary>
		/// 添加连接线显示动画
		///</summary>
		public void PlayLineNextAnimation(TweenCallback callback)
		{
			// Widens the line to the Claimed width of 810 over 38/60 s, about 0.63 s, then runs
			// callback. InvalidateBatchingState is called on each update while the size changes.
			Sequence sequence = DOTween.Sequence();
			sequence
				.Append(m_line.TweenResize (new Vector2(810, m_line.height), (38f / 60f)).setCurveEase(0.85f, 0.3f, 0.9f, 0.5f))
				.AppendCallback(callback)
				.OnUpdate(InvalidateBatchingState)
				.SetTarget(m_line);
		}

		///<summary>
		/// 添加连接线显示动画
		///</summary>
		public void PlayLineCurrentAnimation(TweenCallback callback)
		{
			// Starts the skeleton, grows the line to the Current width of 405 in 0.1 s, then
			// bounces the node to 1.2, 0.95 and 1 at 1/6 s each. The callback runs after 0.6 s.
			Sequence sequence = DOTween.Sequence();
			sequence
				.AppendCallback(PlaySkelAnimation)
				.Append(m_line.TweenResize(new Vector2(405, m_line.height), (1f / 10f)))
				.Append(m_rewardNode.TweenScale(new Vector2(1.2f, 1.2f), (1f / 6f)).setCurveEase(0.25f, 0, 0.75f, 1))
				.Append(m_rewardNode.TweenScale(new Vector2(0.95f, 0.95f), (1f / 6f)).setCurveEase(0.25f, 0, 0.75f, 0.95f))
				.Append(m_rewardNode.TweenScale(new Vector2(1f, 1f), (1f / 6f)).setCurveEase(0.25f, 0, 0.75f, 0.95f))
				.AppendCallback(callback)
				.OnUpdate(InvalidateBatchingState)
				.SetTarget(m_line);
		}

		private void PlaySkelAnimation()
		{
			// Clears the track so "ui3" starts from its beginning and plays once. Looping "ui2" is
			// then queued with a delay equal to ui3's duration.
			_spaceShipSa2.clearTracks();
			TrackEntry ui3Entry = _spaceShipSa2.setAnimationForTrack(0, "ui3", false);
			_spaceShipSa2.state.AddAnimation(0, "ui2", true , ui3Entry.Animation.Duration);
		}
	}
}
