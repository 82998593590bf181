/*
 * Blends hurt animations onto a unit's skeletons on a separate track, with one HurtAnimationObject
 * per skeleton and block name. Each entry point resolves a block name and finds or creates the
 * matching object. When that object is idle, a name is chosen and it enters Mix: it plays for 80%
 * of the animation's length, fades its track over the last 20%, then loops or returns to Stay.
 * update clears and removes objects that are back in Stay, and the default block is filtered by
 * checkMixAnimation and announces each start.
 */
using System;
using System.Collections.Generic;

using Spine;
using UnityEngine;

namespace GamePlay
{
	public class HurtAnimationDisplay : SkillInterval
	{
		public static string HurtAnimationBlockName = "HurtAnimationDisplay";
		private bool _normalOver;

		// List<object> or Dictionary<string, object>
		private object _animationNames;
		// 动画组名称列表索引
		private int _animationNameIndex;

		private ExtendList<HurtAnimationObject> _hurtObjs;

		private bool _ignoreCounter;
		private List<object> _ignoreStages;
		private bool _limit;
		private string _blockName;

		private int _hurtCount;
		private int _trackIndex;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			// Either a flat list cycled in order, or a dictionary from boss stage name to such a
			// list.
			this._animationNames = parameters.objectValue("animationName");
			this._animationNameIndex = 0;
			this._hurtObjs = new ExtendList<HurtAnimationObject>();

			// ignoreCounter and limit default to true and trackIndex to 1; a hurtCount of 0
			// becomes 6 in HurtAnimationObject.
			this._ignoreCounter = parameters.boolValue("ignoreCounter", true);
			this._ignoreStages = parameters.listValue("ignoreStages");
			this._limit = parameters.boolValue("limit", true);

			this._blockName = parameters.stringValue("blockName");

			this._hurtCount = parameters.intValue("hurtCount");
			this._trackIndex = parameters.intValue("trackIndex", 1);
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// checkMixAnimation requires this flag when limit is on.
			this.unit.otherData.UnitHurtAnimation = true;
		}
		public override void update(float dt)
		{
			base.update(dt);
			bool anyDone = false;
			foreach (var hurtObj in this._hurtObjs.ToArray)
			{
				hurtObj.update(dt);
				if (hurtObj.isDone())
				{
					hurtObj.stop();
					anyDone = true;
				}
			}
			// An object is stopped and removed on the update in which it is back in Stay,
			// including one created for a hit whose animation name could not be resolved.
			if (anyDone)
			{
				this._hurtObjs.RemoveAll(x => x.isDone());
			}
		}

		public override void stop()
		{
			foreach (var hurtObj in this._hurtObjs.ToArray)
			{
				hurtObj.stop();
			}
			this._hurtObjs.Clear();

			base.stop();
		}

		public override bool isDone()
		{
			return this._normalOver;
		}
		/// <summary>
		/// Decides whether the default block may start. Normal hurts never mix, and with limit off
		/// every other type may. Otherwise the unit flag must be set, and a Boss must be neither
		/// rushing with ignoreCounter on nor in a stage listed in ignoreStages.
		/// </summary>
		private bool checkMixAnimation(UnitHurtType type)
		{
			if (type == UnitHurtType.Normal)
			{
				return false;
			}
			if (!this._limit)
			{
				return true;
			}
			// 单位受到攻击过
			bool attack = this.unit.otherData.UnitHurtAnimation;
			if (!attack)
			{
				return false;
			}
			// 如果是Boss
			if (this.unit is Boss)
			{
				Boss boss = this.unit as Boss;
				if (boss.status == BossStatus.Rush && this._ignoreCounter)
				{
					return false;
				}
				var stage = boss.stageString;
				if (this._ignoreStages != null && this._ignoreStages.Contains(stage))
				{
					return false;
				}
			}
			return true;
		}

		public override void unitUnderAttack(UnitUnderAttackObject obj)
		{
			var blockName = HurtAnimationBlockName;
			if (this._blockName != null)
			{
				blockName = this._blockName;
			}
			this.unitUnderAttack(obj.sa, obj.type, blockName);
		}
		public override void addMixAnimation(UnitMixAnimationObject obj)
		{
			base.addMixAnimation(obj);
			var sa = obj.sa;
			if (sa == null)
			{
				return;
			}
			// Resolution order: when both this display and obj name a block, the request is
			// ignored; otherwise obj's block wins, then this display's, then the default.
			var blockName = HurtAnimationBlockName;
			// 如果本身设置了blockName, 则使用本身的
			if (this._blockName != null && obj.blockNameExist)
			{
				return;
			}
			if (this._blockName != null)
			{
				blockName = this._blockName;
			}
			if (obj.blockNameExist)
			{
				blockName = obj.blockName;
			}
			this.unitUnderAttack(sa, obj.type, blockName, obj.loop, obj.animationName);
		}
		private void unitUnderAttack(Spine.Unity.SkeletonAnimation sa, UnitHurtType type, string blockName = null, bool loop = false, string animation = null)
		{
			if (blockName == HurtAnimationDisplay.HurtAnimationBlockName)
			{
				bool canMix = this.checkMixAnimation(type);
				if (!canMix)
				{
					return;
				}
			}
			HurtAnimationObject hurtObj = null;
			// A skeleton can hold one object per block name; a new object starts in Stay.
			foreach (var existing in this._hurtObjs.ToArray)
			{
				if (existing.sa == sa && existing.blockName == blockName)
				{
					hurtObj = existing;
					break;
				}
			}
			if (hurtObj == null)
			{
				hurtObj = new HurtAnimationObject();
				hurtObj.blockName = blockName;
				hurtObj.mixLoop = loop;
				hurtObj.hurtCount = this._hurtCount;
				hurtObj.trackIndex = this._trackIndex;
				hurtObj.startWithSa(sa);
				this._hurtObjs.Add(hurtObj);
			}
			else if (hurtObj.mixLoop)
			{
				// 如果相同的sa类型是循环播放，不再执行别的动画
				return;
			}
			// checkStatus is true only in Stay, so hits during a blend are ignored. A looping
			// object ignores further hits until removeMixAnimation clears mixLoop.
			if (hurtObj.checkStatus())
			{
				var animationName = animation;
				if (animationName == null)
				{
					// dict或列表
					List<object> animationNames = null;
					if (this._animationNames is List<object>)
					{
						animationNames = this._animationNames.toList();
					}
					else if (this._animationNames is Dictionary<string, object> && this.unit is Boss)
					{
						var boss = this.unit as Boss;
						// 获取当前Boss阶段
						var stage = boss.stageString;
						animationNames = this._animationNames
							.toDictionary()
							.listValue(stage);
					}
					if (animationNames != null && animationNames.Count > 0)
					{
						// The index is clamped because the list can change with the boss stage.
						// With [a, b, c], successive picks are a, b, c, a; an index of 2 against a
						// two-entry list picks entry 1 and then wraps to 0.
						this._animationNameIndex = Mathf.Min(this._animationNameIndex, animationNames.Count - 1);
						animationName = animationNames[this._animationNameIndex].toString();

						this._animationNameIndex++;
						if (this._animationNameIndex >= animationNames.Count)
						{
							this._animationNameIndex = 0;
						}
					}
				}
				if (animationName == null)
				{
					return;
				}
				if (this.unit is Boss)
				{
					// For a boss, the name is mapped through getAnimeByStatus before it plays.
					animationName = (this.unit as Boss).getAnimeByStatus(animationName);
				}
				hurtObj.resetWithAnimationName(animationName);
				if (blockName == HurtAnimationDisplay.HurtAnimationBlockName)
				{
					this.noticeCenter.Post("HurtAnimationDisplayStartMixNotification", this.unit);
				}
			}
		}
		public override void removeMixAnimation(UnitMixAnimationObject obj)
		{
			base.removeMixAnimation(obj);
			var sa = obj.sa;
			if (sa == null)
			{
				return;
			}
			var blockName = HurtAnimationBlockName;
			// 如果本身设置了blockName, 则使用本身的
			if (this._blockName != null && obj.blockNameExist)
			{
				return;
			}
			if (this._blockName != null)
			{
				blockName = this._blockName;
			}
			if (obj.blockNameExist)
			{
				blockName = obj.blockName;
			}
			HurtAnimationObject anime = null;
			foreach (var hurtObj in this._hurtObjs)
			{
				if (hurtObj.sa == sa && hurtObj.blockName == blockName)
				{
					anime = hurtObj;
					break;
				}
			}
			if (anime != null)
			{
				// Clearing mixLoop lets the current cycle finish. At the end of MixOver the object
				// goes to Stay instead of restarting, and update then removes it.
				anime.mixLoop = false;
			}
		}
		public override void removeAllMixAnimation()
		{
			// Unlike stop, this leaves the display running so that later hits can create new
			// objects.
			foreach (var hurtObj in this._hurtObjs.ToArray)
			{
				hurtObj.stop();
			}
			this._hurtObjs.Clear();
		}
	}
	class HurtAnimationObject
	{
		public Spine.Unity.SkeletonAnimation sa;
		public string blockName;
		public bool mixLoop;
		// 当前播放时间
		private float _currentMixDelay;

		private float _currentDelay;
		// 多长时间播放动画
		private float _mixDelay;
		// 多长时间融合动画结束
		private float _mixOverDelay;
		// 播放动画名称
		private string _animationName;
		// 已经受伤计数
		private int _currentHurtCount;
		// 受伤次数，必须达到一定次数才可以播放融合动画
		private int _hurtCount;

		internal int trackIndex = 1;
		/// <summary>
		/// A value of 0 is treated as unset and replaced with 6, the constructor default.
		/// </summary>
		internal int hurtCount
		{
			set
			{
				this._hurtCount = value;
				if (this._hurtCount == 0)
				{
					this._hurtCount = 6;
				}
			}
			get
			{
				return this._hurtCount;
			}
		}
		/// <summary>
		/// 状态
		/// </summary>
		HurtAnimationDisplayStatus status
		{
			set
			{
				this._status = value;
				this._currentDelay = 0;
				if (this._status == HurtAnimationDisplayStatus.Mix)
				{
					// Clearing first makes the new animation start fresh on the track. If no entry
					// is returned, the object falls back to Stay at once; otherwise, for example,
					// a 1 s animation plays for 0.8 s and fades over 0.2 s.
					this.sa.clearTrack(this.trackIndex);
					var trackEntry = this.sa.setAnimationForTrack(this.trackIndex, this._animationName, this.mixLoop);
					if (trackEntry == null)
					{
						this.status = HurtAnimationDisplayStatus.Stay;
					}
					else
					{
						this._mixDelay = trackEntry.Animation.Duration * 0.8f;
						this._mixOverDelay = trackEntry.Animation.Duration * 0.2f;
					}
					this._currentMixDelay = 0f;
					this._currentHurtCount = 0;
				}
				else if (this._status == HurtAnimationDisplayStatus.Stay)
				{
					this.sa.clearTrack(this.trackIndex);
				}
			}
			get
			{
				return this._status;
			}
		}
		private HurtAnimationDisplayStatus _status;
		public HurtAnimationObject()
		{
			this._currentHurtCount = 0;
			this._hurtCount = 6;

			this.blockName = HurtAnimationDisplay.HurtAnimationBlockName;
			this.mixLoop = false;
		}

		public void startWithSa(Spine.Unity.SkeletonAnimation sa)
		{
			this.sa = sa;

			this.status = HurtAnimationDisplayStatus.Stay;
		}

		public void update(float dt)
		{
			if (this._status == HurtAnimationDisplayStatus.Mix)
			{
				this._currentDelay += dt;
				this._currentMixDelay += dt;

				if (this._currentDelay >= this._mixDelay)
				{
					this.status = HurtAnimationDisplayStatus.MixOver;
				}
			}
			else if (this._status == HurtAnimationDisplayStatus.MixOver)
			{
				// 逐渐变为透明
				var alpha = Mathf.Max(1 - this._currentDelay / this._mixOverDelay, 0);
				// Alpha is computed before dt is added, so the first MixOver frame is fully opaque
				// and the track approaches 0 near the end of the fade.
				var track = this.sa.state.GetCurrent(this.trackIndex);
				if (track != null)
				{
					track.Alpha = alpha;
				}
				this._currentDelay += dt;
				this._currentMixDelay += dt;

				if (this._currentDelay >= this._mixOverDelay)
				{
					// A looping object re-enters Mix, which replays the animation from the start
					// at full alpha.
					if (this.mixLoop)
					{
						this.status = HurtAnimationDisplayStatus.Mix;
					}
					else
					{
						this.status = HurtAnimationDisplayStatus.Stay;
					}
				}
			}
		}

		public void stop()
		{
			this.sa.clearTrack(this.trackIndex);
			this.sa = null;
		}

		public bool checkStatus()
		{
			// For the default block, hits while not in Stay raise _currentHurtCount, which Mix
			// resets to 0. For every block, the result is whether the object is in Stay.
			if (this.blockName == HurtAnimationDisplay.HurtAnimationBlockName)
			{
				bool canStart = false;
				if (this._status == HurtAnimationDisplayStatus.Stay)
				{
					canStart = true;
				}
				else
				{
					this._currentHurtCount++;
					if (this._currentHurtCount >= this._hurtCount)
					{
						canStart = true;
					}
				}
				if (!canStart)
				{
					return false;
				}
			}
			return this._status == HurtAnimationDisplayStatus.Stay;
		}

		public void resetWithAnimationName(string animationName)
		{
			this._animationName = animationName;

			this.status = HurtAnimationDisplayStatus.Mix;
		}

		/// <summary>
		/// Stay means idle with the track cleared, which the owning display treats as finished.
		/// </summary>
		public bool isDone()
		{
			return this._status == HurtAnimationDisplayStatus.Stay;
		}
	}
}
