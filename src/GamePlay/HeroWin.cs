/*
 * Plays the hero's end-of-battle victory sequence as a skill. Start locks the hero, clears bullets
 * and resources, hides battle UI and posts a begin notification. In normal stages the hero flies
 * to a fixed point, floats until no bosses remain, plays the Win animation in the foreground layer
 * and finishes. Event King stages instead run a second kingStatus machine: a flash, a banner and
 * light effects, then the hero is hidden until the bosses are gone. Both machines share
 * _currentDelay and _delay, and stop undoes the locks and ends the game.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

namespace GamePlay
{
	public class HeroWin : SkillInterval
	{
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Set when Over is reached; isDone reports it.
		/// </summary>
		private bool _normalOver;
		/// <summary>
		/// The hero node's original parent, recorded at start so the Win animation can move the
		/// node to the foreground and back.
		/// </summary>
		private INode _parent;
		
		private bool _goldKing;
		private Vector3 _targetVec;
		private Vector3 _bossVec;
		private List<SkeletonAnimation> _lightNodes;
		private CCNode _bgContainer;
		private SkeletonAnimation _bgSa;
		
		public static string HeroWinBeginNotification = "HeroWinBeginNotification";
		public static string HeroWinNotification = "HeroWinNotification";
		
		public static string HeroWinKingBeginNotification = "HeroWinKingBeginNotification";
		public static string HeroWinKingEndNotification = "HeroWinKingEndNotification";
		
		public static string HeroWinAnimate = "Win";
		public static string HeroWinKingAnimate = "WinKing";
		
		private float _speed;
		private HeroWinStatus _status;
		private HeroWinKingStatus _kingStatus;
		private string stageType;
		
		private HeroWinStatus status
		{
			get
			{
				return _status;
			}
			// The same-value guard stops entry actions from rerunning. Entry actions may assign
			// status again, chaining steps in one call: Wait goes straight to AnimePrepare when
			// nothing blocks, and AnimePrepare goes straight to Anime outside guide stages.
			set
			{
				if (_status == value)
				{
					return;
				}
				_currentDelay = 0;
				_status = value;
				Hero curHero = (Hero)unit;
				if (_status == HeroWinStatus.Prepare)
				{
					if (_goldKing)
					{
						kingStatus = HeroWinKingStatus.Prepare;
					}
					else
					{
						curHero.setTrack(HeroTrack.FlyMove, false, false);
						// Travel time is the toDP-converted distance from body center to target
						// divided by speed: 30 units at speed 15 take 2 seconds.
						_delay = FloatConvert.toDP(Vector3.Distance(curHero.bodyCenter, _targetVec)) / _speed;
						curHero.updateLinearVelocity(_speed, _targetVec);
					}
				}
				else if (_status == HeroWinStatus.Wait)
				{
					curHero.removeLinearVelocity();
					if (canFinishWaiting())
					{
						status = HeroWinStatus.AnimePrepare;
					}
					else
					{
						curHero.setTrack(HeroTrack.FlyFloat, false, false);
					}
				}
				else if (_status == HeroWinStatus.AnimePrepare)
				{
					// In guide stages AnimePrepare lasts until update counts _currentDelay up to
					// _delay. That value still holds the Prepare travel time, because Wait leaves
					// it unchanged.
					if (StringConvert.equals(stageType, StageType.Guide))
					{
						BattleUI guideUI = battleUI;
					}
					else
					{
						status = HeroWinStatus.Anime;
					}
				}
				else if (_status == HeroWinStatus.Anime)
				{
					// In King stages the hero is only hidden here; the boss-count check in update
					// decides when Over comes.
					if (_goldKing)
					{
						curHero.visible = false;
					}
					else
					{
						// Anime lasts as long as setTrack reports for the Win track.
						_delay = curHero.setTrack(HeroWinAnimate);
						addHeroNodeZorder();
					}
				}
				else if (_status == HeroWinStatus.Over)
				{
					if (_goldKing)
					{
						_normalOver = true;
					}
					else
					{
						curHero.setTrack(HeroTrack.FlyFloat, false, false);
						removeHeroNodeZorder();
						_normalOver = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Entered from the Prepare status when _goldKing is set. While it runs, status stays at
		/// Prepare, whose update branch does nothing in King stages, so only this machine advances
		/// _currentDelay.
		/// </summary>
		private HeroWinKingStatus kingStatus
		{
			get
			{
				return _kingStatus;
			}
			set
			{
				if (_kingStatus == value)
				{
					return;
				}
				_kingStatus = value;
				_currentDelay = 0;
				Hero curHero = (Hero)unit;
				if (_kingStatus == HeroWinKingStatus.Prepare)
				{
					// A hidden container for the background and light effects, made visible when
					// Animate begins.
					CCNode dock = CCNode.node("Node");
					dock.visible = false;
					unit.baseNode.baseScene.addChild(dock, Floor.ThirteenthFloor);
					_bgContainer = dock;
					
					string kingEftKey = "eft_ui_19";
					cacheMgr.addSpineDataForKey(kingEftKey, false);
					SkeletonAnimation nodeSA = cacheMgr.getSkeletonAnimationForKey(kingEftKey, false);
					curHero.baseNode.baseScene.addChild(nodeSA, Floor.SecondFloor);
					bool isChinese = Common.IsChineseLanguage();
					string track = (isChinese ? "chinese" : "english") + "_king_" + curHero.data.skinId;
					// Prepare lasts the time returned for the language- and skin-specific banner
					// track.
					_delay = nodeSA.runRemoveActionByAnimation(track);
					nodeSA.scale = SingletonData<Director>.Instance.viewSize.x / nodeSA.boundingBox.size.x;
					BattleData battleData = (BattleData)curHero.baseNode.baseData;
					nodeSA.position = battleData.adaptDevicePoint;
					CCNodeColor nodeMask = CCNodeColor.nodeColor(Color.white, (Vector2)SingletonData<Director>.Instance.viewSize);
					nodeMask.opacity = 0;
					curHero.baseNode.baseScene.addChild(nodeMask, Floor.FirstFloor);
					
					// White flash: fade in over 0.0667 s, reposition the hero and bosses while the
					// screen is covered, fade out over 0.2333 s, then remove the mask.
					DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
					seq.target = nodeMask;
					seq.Append(nodeMask.fadeIn(0.06666667f));
					seq.AppendCallback(delegate { kingWinPrepare(); });
					seq.Append(nodeMask.fadeOut(0.23333333f));
					seq.OnComplete(nodeMask.removeCallBack());
					
					curHero.track = HeroWinKingAnimate;
					noticeCenter.Post(HeroWinKingBeginNotification, null, null, false);
				}
				else if (_kingStatus == HeroWinKingStatus.Animate)
				{
					// Animate lasts whatever remains of 2.5666666 seconds after the Prepare delay:
					// a 1 second Prepare leaves 1.5666666 seconds.
					_delay = 2.5666666f - _delay;
					_bgContainer.visible = true;
					string kingEftKey = "eft_catch_4";
					SkeletonAnimation nodeSA = cacheMgr.getSkeletonAnimationForKey(kingEftKey, true);
					nodeSA.setAnimationForTrack(0, "animation1", false, 0);
					_bgContainer.addChild(nodeSA);
					// Scaled on each axis by the ratio of view size to the reference device size.
					nodeSA.scaleX = SingletonData<Director>.Instance.viewSize.x / CommonDefine.DEVICE_ADAPT_IPHONE6_WIDTH;
					nodeSA.scaleY = SingletonData<Director>.Instance.viewSize.y / CommonDefine.DEVICE_ADAPT_IPHONE6_HEIGHT;
					_bgSa = nodeSA;
					// Eight looping light animations, animation3 through animation10, kept so Over
					// can fade them.
					for (int i = 3; i <= 10; i++)
					{
						SkeletonAnimation lightSA = cacheMgr.getSkeletonAnimationForKey(kingEftKey, true);
						lightSA.setAnimationForTrack(0, "animation" + i, true, 0f);
						_bgContainer.addChild(lightSA);
						lightSA.scaleX = SingletonData<Director>.Instance.viewSize.x / CommonDefine.DEVICE_ADAPT_IPHONE6_WIDTH;
						lightSA.scaleY = SingletonData<Director>.Instance.viewSize.y / CommonDefine.DEVICE_ADAPT_IPHONE6_HEIGHT;
						_lightNodes.Add(lightSA);
					}
				}
				else if (_kingStatus == HeroWinKingStatus.Over)
				{
					// The background plays animation2 once, and the lights fade out over that
					// animation's duration before being hidden.
					Spine.TrackEntry entry = _bgSa.setAnimationForTrack(0, "animation2", false, 0f);
					float showTime = entry.Animation.Duration;
					_bgSa.runShowActionByDuration(showTime, false);
					foreach (var lightSA in _lightNodes)
					{
						DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
						seq.target = lightSA;
						seq.Append(lightSA.fadeOut(showTime));
						seq.AppendCallback(lightSA.hideCallBack());
					}
					
					// Moves the main machine straight from Prepare to Anime, skipping Wait and
					// AnimePrepare; in King stages that hides the hero.
					status = HeroWinStatus.Anime;
					noticeCenter.Post(HeroWinKingEndNotification, null, null, false);
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			
			_lightNodes = new List<SkeletonAnimation>();
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			Hero curHero = (Hero)this.unit;
			// These counters are decremented again in stop, so the hero stays invincible and
			// static for the whole sequence.
			curHero.invincibleCount++;
			curHero.staticCount++;
			curHero.status = HeroStatus.Static;
			
			_parent = curHero.node.parent;
			_speed = 15;
			
			curHero.presolveContactEnemyCount++;
			curHero.presolveMonsterContactBossCount++;
			
			BattleNode battleNode = this.battleNode;
			battleNode.commandManager.cleanupAllCommand();
			
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack | SkillBoxOption.HideOperation | SkillBoxOption.DisableItem);
			UnitLivesDisplayObject displayObject = new UnitLivesDisplayObject();
			displayObject.visible = false;
			this.unit.skillManager.refreshLives(displayObject);
			noticeCenter.Post(GamePlayNoticeDefine.HeroShowBodyNotification, false, null, false);
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,
			                              new Dictionary<string, object>() { { "show", false } }
			                              , null, false);
			
			noticeCenter.Post(HeroWinBeginNotification, null, null, false);
			
			BattleData battleData = this.battleData;
			stageType = battleData.stageData.stageType;
			_goldKing = StringConvert.equals(battleData.stageData.stageType, StageType.Event) &&
				StringConvert.equals(battleData.stageData.stageSubType, StageSubType.King);
			
			if (_goldKing)
			{
				Vector3 adaptPoint = battleData.adaptDevicePoint;
				_targetVec = new Vector3(251f - 107.45f + adaptPoint.x, 375f - 206.15f + adaptPoint.y);
				_bossVec = new Vector3(640f - 107.5f + adaptPoint.x, 405f - 207.15f + adaptPoint.y);
			}
			else
			{
				_targetVec = new Vector3(255f - 132, 412f - 206);
			}
			
			this.unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);
			// Guide stages keep gold coins and energy, delete the other resources and attract the
			// rest with unlimited range. canFinishWaiting then waits for the Resource group to
			// empty. Other stages delete all resources.
			if (StringConvert.equals(stageType, StageType.Guide))
			{
				List<Unit> warriors = this.unit.baseNode.unitMgr.getUnits(UnitGroup.Resource);
				foreach (Unit objectData in warriors)
				{
					if (objectData is GoldCoin )
					{
						continue;
					}
					if (objectData is Energy)
					{
						continue;
					}
					objectData.deleteLater = true;
					objectData.deleteNow();
				}
				warriors.RemoveAll((Unit x) => x.deleteLater);
				
				Dictionary<string, object> config = new Dictionary<string, object>();
				config["range"] = new Dictionary<string, object>() { { "resource", float.MaxValue }, {"energy", float.MaxValue} };
				config["type"] = AttractType.Resource | AttractType.Energy;
				curHero.triggerAttract(config);
			}
			else
			{
				this.unit.baseNode.unitMgr.deleteUnits(UnitGroup.Resource);
			}
			
			// Entering Prepare last starts the flight, or the King sequence, after all setup is
			// done.
			status = HeroWinStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == HeroWinStatus.Prepare)
			{
				if (!_goldKing)
				{
					_currentDelay += dt;
					if (_currentDelay >= _delay)
					{
						status = HeroWinStatus.Wait;
					}
				}
			}
			else if (_status == HeroWinStatus.Wait)
			{
				if (canFinishWaiting())
				{
					status = HeroWinStatus.AnimePrepare;
				}
			}
			else if (_status == HeroWinStatus.AnimePrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = HeroWinStatus.Anime;
				}
			}
			else if (_status == HeroWinStatus.Anime)
			{
				if (_goldKing)
				{
					List<Unit> bosss = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
					if (bosss.Count == 0)
					{
						status = HeroWinStatus.Over;
					}
				}
				else
				{
					_currentDelay += dt;
					if (_currentDelay >= _delay)
					{
						status = HeroWinStatus.Over;
					}
				}
			}
			
			// Checked every frame in both modes, after the main status branch.
			if (_kingStatus == HeroWinKingStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					kingStatus = HeroWinKingStatus.Animate;
				}
			}
			else if (_kingStatus == HeroWinKingStatus.Animate)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					kingStatus = HeroWinKingStatus.Over;
				}
			}
		}
		
		/// <summary>
		/// Reverses the start-time counters and UI hiding, posts HeroWinNotification and stops the
		/// game. In King stages it also restores the extra UI and removes the background effects
		/// before the base stop.
		/// </summary>
		public override void stop()
		{
			Hero curHero = (Hero)unit;
			curHero.invincibleCount--;
			curHero.staticCount--;
			UnitLivesDisplayObject displayObject = new UnitLivesDisplayObject();
			displayObject.visible = true;
			unit.skillManager.refreshLives(displayObject);
			noticeCenter.Post(GamePlayNoticeDefine.HeroShowBodyNotification, true, null, false);
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,
			                              new Dictionary<string, object>() { { "show", true } }
			                              , null, false);
			noticeCenter.Post(HeroWinNotification, null, null, false);
			
			BattleNode battleNode = this.battleNode;
			battleNode.stopGameNow();
			
			if (_goldKing)
			{
				kingWinOver();
			}
			
			base.stop();
		}
		
		public override bool isDone()
		{
			return _normalOver;
		}
		
		/// <summary>
		/// True only when no Boss units remain and, in guide stages, no Resource units remain
		/// either.
		/// </summary>
		private bool canFinishWaiting()
		{
			List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			if (enemys.Count != 0)
			{
				return false;
			}
			if (StringConvert.equals(stageType, StageType.Guide))
			{
				List<Unit> buffs = unit.baseNode.unitMgr.getUnits(UnitGroup.Resource);
				if (buffs.Count != 0)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Runs from the flash callback while the white mask covers the screen. It hides the extra
		/// UI layer, places the hero at _targetVec and moves each boss of basic type Boss with
		/// index 58 to _bossVec.
		/// </summary>
		private void kingWinPrepare()
		{
			BaseUI baseUI = unit.baseNode.baseUI;
			baseUI.uiExtraNode.visible = false;
			unit.setBodyPosition(_targetVec);
			List<Unit> bosss = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			foreach (Boss boss in bosss)
			{
				if (boss.getBasicType() == BossType.Boss && boss.index == 58)
				{
					boss.resetBodyPosition(_bossVec);
				}
			}
		}
		
		private void kingWinOver()
		{
			BaseUI baseUI = unit.baseNode.baseUI;
			baseUI.uiExtraNode.visible = true;
			
			_bgSa.removeFromParent();
			_bgContainer.removeFromParent();
		}
		
		/// <summary>
		/// Moves the hero node under the foreground node at TwelfthFloor, only if it still sits
		/// under its original parent and the foreground node exists.
		/// </summary>
		private void addHeroNodeZorder()
		{
			Hero curHero = (Hero)unit;
			if (curHero.node.parent != _parent)
			{
				return;
			}
			CCNode baseNode = curHero.node;
			INode node = unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode, false);
			if (node != null)
			{
				baseNode.removeFromParentAndCleanup(false);
				node.addChild(baseNode, Floor.TwelfthFloor);
			}
		}
		
		/// <summary>
		/// Puts the hero node back under its original parent if it was moved. Does nothing when it
		/// is already there or no parent was recorded.
		/// </summary>
		private void removeHeroNodeZorder()
		{
			Hero curHero = (Hero)unit;
			if (curHero.node.parent == _parent)
			{
				return;
			}
			CCNode baseNode = curHero.node;
			if (_parent != null)
			{
				baseNode.removeFromParentAndCleanup(false);
				_parent.addChild(baseNode, Floor.TwelfthFloor);
			}
		}
	}
}
