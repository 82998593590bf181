/*
 * Runs the buff panel of the mixed modes: an energy pool that refills one point per reply
 * interval, a row of skill boxes that spend it, and a queue of buff protocols. Each queued
 * protocol fires on the buff hero unit once its timestamp plus the network delay is reached. In
 * MixedLocal, initUI builds the boxes, and a box entering cooldown deducts energy and sends its
 * protocol through PhotonUtils. In MixedNetwork, battleBegin registers for Photon messages, which
 * fill the queue and reset the shared clock. update regenerates energy only in the Stay status,
 * but drains the queue every frame, so battleBegin must run first to set the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

using GamePlay;

namespace AttackUI
{
	public class BuffNode : UI_BuffNode, BuffBoxSpriteDelegate, PhotonClientDelegate, IAttackUI
	{
		/// <summary>
		/// Skill boxes shown in the row, created only in MixedLocal.
		/// </summary>
		public ExtendList<BuffSkillBoxSprite>	_boxes;
		/// <summary>
		/// Pool the boxes are filled from. It is set by initBoxes, and the fill methods depend on
		/// it.
		/// </summary>
		public List<BuffObject>					_objs;

		private int								_maxEnergy;
		private int								_currentEnergy;

		/// <summary>
		/// Seconds per energy point. _currentEnergyReplyTime counts up toward it.
		/// </summary>
		private float							_energyReplyTime;
		private float							_currentEnergyReplyTime;

		private BuffNodeStatus					_status;
		public BaseNode							baseNode;
		
		private Unit							_buffHero;
		/// <summary>
		/// Shared clock. Protocols are stamped with its totalDelay when sent and fire by comparison
		/// against it, and a timestamp message overwrites it.
		/// </summary>
		private DelayObject						_timestampObj;
		/// <summary>
		/// Calls autoBuff every selectData.frequency when auto is on. It is ticked only in Stay.
		/// </summary>
		private DelayObject						_autoBuffObj;
		/// <summary>
		/// Received protocols that are waiting for their fire time.
		/// </summary>
		private ExtendList<BuffProtocol>		_pendingProtocols;

		//<===========================Init
		public BuffNode() : base()
		{
			_boxes					= new ExtendList<BuffSkillBoxSprite>();
			_timestampObj			= new DelayObject();
			_autoBuffObj			= new DelayObject();
			_pendingProtocols		= new ExtendList<BuffProtocol>();
		}
		
		//<===========================Handle
		private int					maxEnergy
		{
			get
			{
				return _maxEnergy;
			}
			set
			{
				// The bar is refreshed because its ratio depends on the maximum.
				_maxEnergy			= value;
				updateTimePercent();
			}
		}

		private int					currentEnergy
		{
			get
			{
				return _currentEnergy;
			}
			set
			{
				// Clamped to the range 0 to _maxEnergy, so _maxEnergy must be set first: with a
				// maximum of 10, 12 becomes 10 and -3 becomes 0. Every box's canUseSkill is then
				// recomputed against the new total.
				_currentEnergy		= Mathf.Clamp(value, 0, _maxEnergy);
				
				foreach(BuffSkillBoxSprite box in _boxes.ToArray)
				{
					box.canUseSkill	= box.buffObj.data.energy <= _currentEnergy;
				}
				
				m_energyLabel.text	= _currentEnergy.ToString();
				
				updateTimePercent();
			}
		}

		private BuffNodeStatus		status
		{
			get
			{
				return _status;
			}
			set
			{
				_status				= value;

				// Prepare is transient: it immediately re-enters the setter as Stay, which
				// restarts the reply timer.
				if(_status == BuffNodeStatus.Prepare)
				{
					status			= BuffNodeStatus.Stay;
				}
				else if(_status == BuffNodeStatus.Stay)
				{
					_currentEnergyReplyTime	= 0.0f;
				}
				else if(_status == BuffNodeStatus.Over)
				{
				}
			}
		}

		public void					initUI()
		{
			visible						= false;
			
			if(Director.Instance.operateMode == OperateMode.MixedLocal)
			{
				initBoxes();
			}
			
			_energyReplyTime 			= BuffDataHandler.Instance.energyData.replyTime;
			_currentEnergyReplyTime		= 0.0f;
			// maxEnergy must be set before currentEnergy, so the start value is clamped against
			// the real maximum.
			maxEnergy					= BuffDataHandler.Instance.energyData.max;
			currentEnergy				= BuffDataHandler.Instance.energyData.start;
			// In MixedNetwork nothing in this class moves past None, so energy does not regenerate
			// there.
			status						= BuffNodeStatus.None;
		}

		private void				initBoxes()
		{
			BuffSelectData	selectData		= BuffDataHandler.Instance.selectData;
			_objs							= BuffDataHandler.Instance.getCurrentBuffObjects(selectData.list);
			
			float	width					= 0.0f;
			for(int i=0; i<selectData.count; i++)
			{
				BuffSkillBoxSprite box		= UI_BuffSkillBoxSprite.CreateInstance() as BuffSkillBoxSprite;
				
				AddChild(box);
				
				box.baseNode				= baseNode;
				box.listener				= this;
				box.initUI();
				
				_boxes.Add(box);
				
				width						+= box.size.x;
			}
			
			float		interval			= 20.0f;
			// Total width is the box widths plus 20 between each pair, and boxes are laid out from
			// -width/2. Three boxes whose background is 100 wide give 340, placed at -170, -50 and
			// 70.
			width							+= (selectData.count - 1) * interval;
			
			Vector3		itemPt				= new Vector3(width * 0.5f * -1.0f, 0.0f);
			foreach(BuffSkillBoxSprite box in _boxes)
			{
				box.position				= itemPt;
				itemPt						+= new Vector3(box.m_bg.size.x + interval, 0.0f);
			}
			
			//Status
			alpha							= 0.5f;
			// The initial fill passes evade false, so no evade counts change.
			fillAllBuffBoxSprite();
			
			//Auto
			if(selectData.auto)
			{
				_autoBuffObj.delay			= selectData.frequency;
				
				_autoBuffObj.onUpdateCall	+= autoBuff;
			}
		}

		public void					cleanUI()
		{
			foreach(BuffSkillBoxSprite box in _boxes.ToArray)
			{
				box.cleanUI();
			}
			
			_buffHero						= null;
			
			if(Director.Instance.operateMode == OperateMode.MixedNetwork)
			{
				// Matches the listener added in battleBegin.
				PhotonUtils.Instance.removeReceiveListener(this);
			}
		}

		public void					update(float dt)
		{
			if(_status == BuffNodeStatus.Prepare)
			{
			}
			else if(_status == BuffNodeStatus.Stay)
			{
				_currentEnergyReplyTime	+= dt;
				// Energy rises one point per interval. Time past the interval is dropped when the
				// timer resets, and the currentEnergy setter caps the gain at the maximum.
				if(_currentEnergyReplyTime >= _energyReplyTime)
				{
					_currentEnergyReplyTime	= 0.0f;
					currentEnergy++;
				}
				updateTimePercent();
				
				_autoBuffObj.update(dt);
			}
			else if(_status == BuffNodeStatus.Over)
			{
			}
			
			foreach(BuffSkillBoxSprite child in _boxes.ToArray)
			{
				child.update(dt);
			}
			
			//Trigger
			{
				bool				needRemove	= false;
				
				float				delay		= BuffDataHandler.Instance.networkDelay;
				foreach(BuffProtocol protocol in _pendingProtocols.ToArray)
				{
					// A protocol fires once timestamp + networkDelay is no later than the clock.
					// One stamped at 3.0 with a 0.5 delay fires when totalDelay reaches 3.5.
					if(protocol.timestamp + delay > _timestampObj.totalDelay)
						continue;
					
					// Marked rather than removed inside the loop. Marked entries are removed in
					// one pass after it.
					protocol.deleteLater	= true;
					triggerBuff(protocol);
					
					needRemove				= true;
				}
				
				if(needRemove)
					_pendingProtocols.RemoveAll(delegate(BuffProtocol x) { return x.deleteLater; });
			}

			_timestampObj.update(dt);
		}

		public void					battleBegin()
		{
			// The skills of triggered protocols run on this unit.
			_buffHero					= baseNode.unitMgr.getFirstUnit(UnitGroup.BuffHero);
			
			if(Director.Instance.operateMode == OperateMode.MixedNetwork)
			{
				PhotonUtils.Instance.addReceiveListener(this);
			}
			else if(Director.Instance.operateMode == OperateMode.MixedLocal)
			{
				visible						= true;
				
				status						= BuffNodeStatus.Prepare;
			}
		}
		
		//<===========================Delegate
		//BuffBoxSpriteDelegate
		void BuffBoxSpriteDelegate.BuffBoxSpriteUpdateStatus(BuffSkillBoxSprite boxSprite, BuffBoxSpriteStatus status, BuffBoxSpriteStatus prevStatus)
		{
			// A first tap locks every other box by raising its disable count.
			if(status == BuffBoxSpriteStatus.Tap1)
			{
				//把剩下所有的技能锁定
				foreach(BuffSkillBoxSprite child in _boxes.ToArray)
				{
					if(child == boxSprite)
						continue;
					
					child.disableCount++;
				}
			}
			else if(status == BuffBoxSpriteStatus.Cooldown)
			{
				// Every box ends up raised by exactly one. Without a prior Tap1 all boxes are
				// raised now; after Tap1 the others were already raised, so only the tapped box is
				// added. The Over branch lowers all of them by one, which balances both paths.
				if(prevStatus != BuffBoxSpriteStatus.Tap1)
				{
					foreach(BuffSkillBoxSprite child in _boxes.ToArray)
					{
						child.disableCount++;
					}
				}
				else
				{
					boxSprite.disableCount++;
				}
				
				m_cooldownBar.visible	= true;
				m_cooldownBar.value		= 0.0f;
				
				BuffSkillBoxSprite	targetBox	= boxSprite;
				BuffData			data		= targetBox.buffObj.data;

				// Energy is spent when cooldown begins, not at the tap.
				currentEnergy			-= data.energy;
				if(Director.Instance.operateMode == OperateMode.MixedLocal)
				{
					BuffProtocol	protocol		= targetBox.buffObj.protocol;
					// Stamped with the local clock, so the receiving update fires it after the
					// same network delay.
					protocol.timestamp				= _timestampObj.totalDelay;
				
					PhotonUtils.Instance.sendMessageBuff(protocol.writeBytes());
				}
			}
			else if(status == BuffBoxSpriteStatus.Over)
			{
				m_cooldownBar.visible	= false;
				// 解锁所有技能.
				foreach(BuffSkillBoxSprite child in _boxes.ToArray)
				{
					child.disableCount--;
				}
				
				// The box is refilled after its skill ends, with evade on.
				fillBuffBoxSprite(boxSprite);
			}
		}
		
		void BuffBoxSpriteDelegate.BuffBoxSpriteUpdateCooldown(float percent)
		{
			m_cooldownBar.value			= percent;
		}
		
		//<===========================Interval
		private void				fillAllBuffBoxSprite()
		{
			foreach(BuffSkillBoxSprite box in _boxes.ToArray)
			{
				fillBuffBoxSprite(box, false);
			}
		}

		private void				fillBuffBoxSprite(BuffSkillBoxSprite box, bool evade = true)
		{
			if(evade)
			{
				//消除一次逃避时间
				foreach(BuffObject child in _objs)
				{
					if(child.used)
						continue;
					
					// Each refill ages every unused object's evade count by one, never below zero.
					child.evadeCount	= Mathf.Max(0, child.evadeCount - 1);
				}
				if(box.buffObj != null)
				{
					// The outgoing object sits out for pool size minus box count refills, e.g. 3
					// for 6 objects and 3 boxes.
					box.buffObj.evadeCount = _objs.Count - _boxes.Count;
				}
			}
			
			int							lastDeadCounter		= 0;
			List<BuffObject>			candidates			= null;
			do
			{
				// Takes the unused objects whose evade count is zero. If there are none, it ages
				// every unused object once more and retries, and after _objs.Count + 1 rounds
				// without a result it gives up and leaves the box empty, as when every object is
				// in use.
				candidates		= _objs.FindAll(x => x.used == false && x.evadeCount == 0);
				if(candidates.Count > 0)
					break;
				
				if(lastDeadCounter > _objs.Count)
					break;
				
				foreach(BuffObject child in _objs)
				{
					if(child.used)
						continue;
					
					child.evadeCount	= Mathf.Max(0, child.evadeCount - 1);
				}
				
				lastDeadCounter++;
				
			} while(true);
			
			if(candidates == null || candidates.Count == 0)
			{
				//重填失败
				box.buffObj		= null;
				return;
			}
			
			// Random pick among the candidates. canUseSkill is then set from the current energy.
			box.buffObj			= candidates[IntConvert.toWDRandomIndex(candidates.Count)];
			box.canUseSkill		= box.buffObj.data.energy <= _currentEnergy;
		}
		
		private void				updateTimePercent()
		{
			// The fill counts the partial point in progress: 3 points plus 1 s of a 2 s interval
			// with a maximum of 10 gives 3.5 / 10, so 35.
			m_timeBar.value			= 100.0f * Mathf.Clamp01((_currentEnergy + _currentEnergyReplyTime / _energyReplyTime) / _maxEnergy);
		}
		
		//receive message.
		public void					receiveMessage(byte eventCode, byte[] eventData)
		{
			Debug.Log("start receive message --------------");
			// Other event codes are ignored.
			switch(eventCode)
			{
			case PhotonUtils.EventCodeBuff:
				receiveMessageBuff(eventData);
				break;
			case PhotonUtils.EventCodeTimestamp:
				receiveMessageTimestamp(eventData);
				break;
			default:
				break;
			}
		}
		
		private void				receiveMessageBuff(byte[] eventData)
		{
			BuffProtocol		protocol			= new BuffProtocol();
			protocol.readBytes(eventData);
			// Starts unmarked, so update's removal pass keeps it until it fires.
			protocol.deleteLater					= false;
			
			_pendingProtocols.Add(protocol);
		}
		
		private void				receiveMessageTimestamp(byte[] eventData)
		{
			// Reads the first two bytes as an unsigned 16-bit value and converts it with
			// toProFloat. The result replaces the clock rather than adding to it.
			UInt16				timestampProBytes	= BitConverter.ToUInt16(eventData, 0);
			_timestampObj.totalDelay				= timestampProBytes.toProFloat();
		}
		
		//trigger buff
		private void			triggerBuff(BuffProtocol protocol)
		{
			BuffData	   		targetData	= BuffDataHandler.Instance.getBuffData(protocol.key);
			// Copied so that setting the point key leaves the stored config unchanged.
			Dictionary<string, object>	skillConfig	= targetData.config.copy();
			skillConfig["point"]				= protocol.position;
			_buffHero.triggerSkillInterval(targetData.className, CommonDefine.Display, false, skillConfig);
			
			// Buffs flagged with a position also get a looping warning effect at x 200 on the
			// protocol's y, rotated 90 degrees. It is removed after the config's prepareTime, or 1
			// second when that is absent.
			if(targetData.position)
			{
				//simple design.
				BattleScene				scene			= (BattleScene)baseNode.baseScene;
				SkeletonAnimation		warningEffect	= scene.cacheMgr.getSkeletonAnimationForKey("eft_ammo_19");
				baseNode.getChild(ShowTag.BattleForeAnimateNode).addChild(warningEffect);
				warningEffect.position					= new Vector3(200.0f, protocol.position.y);
				warningEffect.rotation					= 90.0f;
				warningEffect.setAnimationForTrack(0, "warning1", true, 0.0f);
				
				INodeAction.runRemoveAction(warningEffect, skillConfig.floatValue("prepareTime", 1.0f));
			}
		}
		
		//Auto Called Method.
		private void			autoBuff()
		{
			// Keeps only boxes whose buff the current energy can pay for, and does nothing if none
			// can.
			List<BuffSkillBoxSprite>		affordableBoxes		= _boxes.FindAll(x => { return _currentEnergy >= x.buffObj.data.energy; });
			if(affordableBoxes.Count == 0)
				return;

			int								index		= IntConvert.toWDRandomIndex(affordableBoxes.Count);
			BuffSkillBoxSprite				box			= affordableBoxes[index];
			box.updateCooldown(null, null);
		}
	}
}
