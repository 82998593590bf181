/*
 * Drains the hero's fuel over time and on each hit, keeps the fuel bar in the battle UI current
 * and kills the hero when the fuel runs out. Draining starts once the hero's status becomes
 * positive. In Stay, each frame subtracts fuel, advances the score in active hero states and
 * refreshes the bar. Option bits can show a numeric fuel label above the hero and scale how fast
 * fuel is used. isDone always returns false, so the action lasts until it is stopped.
 */
using UnityEngine;
using FairyGUI;

namespace GamePlay
{
	public class HeroFuel : SkillInterval
	{
		private HeroFuelStatus _status;
		private GTextField _label;
		private bool _labelExist;
		private BattleFuelData _fuelData;

		private float _fuelRate;

		private HeroFuelStatus status
		{
			get
			{ 
				return _status;
			}

			set
			{
				_status = value;

				if(_status == HeroFuelStatus.Over)
				{
					Hero hero = (Hero)this.unit;
					hero.death();
				}
			}
		}

		public HeroFuel()
		{
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			// 测试数据
			_labelExist = ((int)BattleDataHandler.Instance.option & 0x2000) > 0;
			// Bit 0x2000 of the option flags turns the label on; updatePosition places it.
			if(_labelExist)
			{
				GTextField label = new GTextField();
				label.singleLine = true;
				label.textFormat.size = 60;
				label.color = Color.white;
				ui.AddChild(label);
				_label = label;
			}
			
			//初始化燃料条
			Hero hero = (Hero)this.unit;
			BattleUI battleUI = this.battleUI;
			BattleData battleData = this.battleData;

			//界面
			battleUI.initFuel(AttackUI.FuelNodeType.Hero, hero.data.fuel);
			if(battleData.heroTeamData.isFirstHero == false)
			{
				battleUI.runFullAnimeAction();
			}

			//数据
			this._fuelData = battleData.fuelData;

			_fuelRate = 1;
			//耐力消耗倍率
			if(((int)BattleDataHandler.Instance.option & 0x0080) > 0)
			{
				_fuelRate = 0;
			}else if(((int)BattleDataHandler.Instance.option & 0x0100) > 0)
			{
				_fuelRate = 2f;
			}else if(((int)BattleDataHandler.Instance.option & 0x0200) > 0)
			{
				_fuelRate = 10;
			}

			status = HeroFuelStatus.Prepare;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroFuelStatus.Prepare)
			{
				Hero hero = (Hero)this.unit;
				if(hero.status > 0)
				{
					status = HeroFuelStatus.Stay;
				}
			}else if(_status == HeroFuelStatus.Stay)
			{
		 		Hero hero = (Hero)this.unit;
				// The drain per frame is fuelSpeed * dt * rate: a fuelSpeed of 5, dt of 0.02 and
				// rate of 2 remove 0.2.
				hero.data.changeFuel(_fuelData.fuelSpeed*dt*-1*_fuelRate);
		 		if(FloatConvert.isZero(hero.data.currentFuel))
		 		{
		 			// Entering Over calls hero.death(), and the rest of this frame still refreshes
		 			// the label, the score and the bar.
		 			status = HeroFuelStatus.Over;
		 		}

		 		if(_labelExist)
		 		{
		 			_label.text = ObjectConvert.toInt(hero.data.currentFuel, 0).toString();
		 		}

		 		// The score advances only while the hero is in none of the unknown, entering,
		 		// failing, dying or defeated states.
		 		if(hero.status != HeroStatus.Unknow && hero.status != HeroStatus.Enter && hero.status != HeroStatus.WillBlack && hero.status != HeroStatus.Dying && hero.status != HeroStatus.Defeated)
		 		{
		 			_fuelData.updateScore(dt);
		 		}

		 		BattleUI battleUI = this.battleUI;
				battleUI.updatePercent(AttackUI.FuelNodeType.Hero, hero.data.fuelPercent);
			}
		}

		public override void stop ()
		{
			_fuelData = null;
			if(_labelExist)
			{
				FairyGUIChild.removeFromParent(ref _label);
			}

			base.stop ();
		}

		public override bool isDone ()
		{
			return false;
		}

		public override void unitUnderAttack (UnitUnderAttackObject obj)
		{
			if(_status == HeroFuelStatus.Stay)
			{
		 		Hero hero = (Hero)this.unit;
				hero.data.changeFuel(_fuelData.reduceFuel*-1*_fuelRate);
		 		// A hit that empties the fuel skips the invincible effect; the Stay check in the
		 		// next update then moves to Over.
		 		if(FloatConvert.isZero(hero.data.currentFuel) == false)
				{
			 		hero.triggerInvincibleEffect(hero.changeTime);
				}	
			}
		}

		public override Vector3 updatePosition (Vector3 point)
		{
			Vector3 position = point;
			if(_labelExist)
			{
				float fuelLabelHeight = _label.size.y;
				// The label is stacked above the point. The point moves up half the label height,
				// the label is centred there, and the point moves up another half. The returned
				// point then sits just above the label for the next element.
				position += new Vector3(0, fuelLabelHeight * 0.5f);
				_label.position = FairyGUIConvert.convertToNodeSpace(ui, unit.baseNode.convertToWorldSpace(position));
				position += new Vector3(0, fuelLabelHeight * 0.5f);
			}

			return position;
		}
	}
}
