/*
 * Holds state and display parameters for units. UnitOtherData keeps flags and values for boss
 * stages, counters, exits and item drops. Several small types carry animation, effect and skill
 * parameters. UnitLivesDisplayObject and UnitMixAnimationObject set a matching Exist flag from
 * each property setter, so a receiver can apply only the fields that were assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay{
	public class UnitOtherData{
		public bool BossLeave;
		public bool BossNoCounter;
		public bool BossNeedLeave;
		public bool BossNeedTransform;
		public string[] BossDullTracks;
		public Dictionary<string, int> BossStageChaseCount;
		public bool UnitSuicide;
		public float UnitSuicideHealth;
		public bool UnitDropScore;
		public bool UnitDropGold;
		public bool UnitDropItem;
		public bool UnitDropEnergy;
		public bool UnitDropEventItem;
		public bool UnitDropFuel;
		public bool UnitDropShipEnergy;
		public bool UnitDropMagnet;
		public bool UnitDropBoxItem;
		public bool attractByForce;
		public bool eventMinion;

		public bool BossExchangeGroupControlCanExchange;
		public bool BossExchangeGroupControlNeedExchange;
		public bool BossExchangeGroupControlExchangeOver;
		public bool BossRoundGroupControlCanRound;
		public bool BossRoundGroupControlNeedSpeedUp;
		public bool BossGroupControlStopStay;
		public bool BossGroupControlCanCounter;
		public bool BossGroupControlNeedCounter;
		public float healthRate;
		public float stageHealthRate;
		public float beginStayTime;
		/// <summary>
		/// UnitHurtAnimation starts as true, while the other flags start as false.
		/// </summary>
		public bool UnitHurtAnimation = true;
		public BossExitType exitType;
		public int BossTriggerCounterCount;
		public LeaveChaseStatus LeaveChaseStatus;
		public int BossTargetStage;
		public ChangeBossRule manageRule;
		public bool UnitLocusBegin;
		public bool UnitLocusOver;
		public bool BossIgnoreCounterTransform;

		public bool activateFlipX;
		public bool activateFlipY;
		/// <summary>
		/// Both vectors start at zero.
		/// </summary>
		public Vector3 UnitDropResourcePoint = Vector3.zero;
		public Vector3 activateVec = Vector3.zero;
		public int ignoreHurtCount;
		public SkeletonAnimation TheSingerDisplayRectNode;


		public UnitOtherData()
		{

		}

		/// <summary>
		/// Only the reference fields are reset; flags and numbers keep their values.
		/// </summary>
		public void clear()
		{
			this.BossDullTracks = null;
			this.BossStageChaseCount = null;
			this.manageRule = null;
			this.TheSingerDisplayRectNode = null;
		}
	}

	public struct UnitUnderAttackObject{
		public UnitHurtType type;
		public SkeletonAnimation sa;

		public UnitUnderAttackObject(UnitHurtType type, SkeletonAnimation sa)
		{
			this.type = type;
			this.sa = sa;
		}
	}

	public class TriggerSkillParamsObject
	{
		public string className;
		public string tag;
		public bool needReset;
		public Dictionary<string, object> parameters;
		public int order;
		public bool needRemove;

		public TriggerSkillParamsObject()
		{
		}
	}

	public class UnitBloodProgressObject
	{
		public bool start;
		public float percentage;
		public float speed;
		public float duration;

		public UnitBloodProgressObject()
		{
		}
	}

	/// <summary>
	/// This is a struct, so each assignment or method argument gets a separate copy, and setting
	/// properties on that copy leaves the original and its Exist flags unchanged.
	/// default(UnitLivesDisplayObject) has every Exist flag false.
	/// </summary>
	public struct UnitLivesDisplayObject{
		private float _maxLives;
		private float _extraLives;
		private float _lives;
		private float _change;
		private bool _visible;
		private float _showDelay;
		private float _maxTime;
		private bool _animated;

		public float maxLives{
			get { return _maxLives; }
			set { _maxLives = value; maxLivesExist = true; }
		}

		public float extraLives{
			get { return _extraLives; }
			set { _extraLives = value; extraLivesExist = true; }
		}

		public float lives{
			get { return _lives; }
			set { _lives = value; livesExist = true; }
		}

		public float change{
			get { return _change; }
			set { _change = value; changeExist = true;}
		}

		public bool visible{
			get { return _visible; }
			set { _visible = value; visibleExist = true; }
		}

		public float showDelay{
			get { return _showDelay; }
			set { _showDelay = value; showDelayExist = true; }
		}

		public float maxTime{
			get { return _maxTime; }
			set { _maxTime = value; maxTimeExist = true; }
		}

		public bool animated{
			get { return _animated; }
			set { _animated = value; animatedExist = true; }
		}

		/// <summary>
		/// These flags are public fields and can also be set without assigning the matching value.
		/// </summary>
		public bool maxLivesExist;
		public bool extraLivesExist;
		public bool livesExist;
		public bool changeExist;
		public bool visibleExist;
		public bool showDelayExist;
		public bool maxTimeExist;
		public bool animatedExist;
	}

	public class UnitMixAnimationObject{
		private string _blockName;
		public SkeletonAnimation sa;
		public string animationName;
		public UnitHurtType type;
		public bool loop;
		public bool blockNameExist;

		public UnitMixAnimationObject()
		{

		}

		/// <summary>
		/// Assigning blockName sets blockNameExist, even when the value assigned is null.
		/// </summary>
		public string blockName{
			get { return _blockName; }
			set { _blockName = value; blockNameExist = true; }
		}
	}

	public class UnitMixEffectObject{
		public SkeletonAnimation parentSa;
		public string boneName;
		public string saName;
		public string animationName;
		public float checkTime;

		public UnitMixEffectObject()
		{

		}
	}
}
