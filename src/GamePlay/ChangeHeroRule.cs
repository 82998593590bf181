/*
 * Switches player control between a ship and a hero and handles hero replacement. start chooses
 * Ship when a ship exists and Hero otherwise; the state setter creates the matching unit and
 * mirrors the state into BattleData.controlState. A ChangeNotification ends ship control, or in
 * Hero state requests a replacement that updateChangeHero handles on the next update. That
 * replacement either creates a new hero, opens a relay window that pauses running rules, or calls
 * heroDie when no change is possible. Relay confirmation returns status to Normal, which creates
 * the hero and resumes the paused rules.
 */
using System;
using System.Collections.Generic;

namespace GamePlay 
{
	public class ChangeHeroRule : Rule
	{
		public static string ChangeNotification = "ChangeNotification";

		private bool _needChangeHero;
		/// <summary>
		/// Only the rules this rule paused are resumed, so rules that were already paused stay
		/// paused.
		/// </summary>
		private List<Rule> _pausedRules;
		private ChangeHeroRuleStatus _status;
		private ChangeHeroRuleState _state;

		public ChangeHeroRule(Dictionary<string, object> parameters = null) : base(parameters)
		{
			this._pausedRules = new List<Rule>();
			return;
		}
		/// <summary>
		/// Acts only on Normal/Relay transitions, and assigning the current value does nothing.
		/// Going from Relay to Normal creates the hero and unpauses the recorded rules. Going from
		/// Normal to Relay opens the relay window for the current hero id and pauses every rule
		/// that was running.
		/// </summary>
		private ChangeHeroRuleStatus status 
		{
			get 
			{
				ChangeHeroRuleStatus result;
				result = this._status;
				return result;
			}
			set 
			{
				if (this._status == value)
				{
					return;
				}
				ChangeHeroRuleStatus previousStatus = this._status;
				this._status = value;
				if (this._status == ChangeHeroRuleStatus.Normal && previousStatus == ChangeHeroRuleStatus.Relay)
				{
					this.createHero();
					foreach (Rule rule in this._pausedRules)
					{
						rule.paused = false;
					}
					this._pausedRules.Clear();
				}
				else if (this._status == ChangeHeroRuleStatus.Relay && previousStatus == ChangeHeroRuleStatus.Normal)
				{
					HeroRelayWindow window = new HeroRelayWindow((int)this.battleData.heroTeamData.currentHeroId);
					DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
					foreach (Rule rule in this.battleNode.ruleMgr.rules)
					{
						if (rule.paused == false)
						{
							rule.paused = true;
							this._pausedRules.Add(rule);
						}
					}
				}
			}
		}
		/// <summary>
		/// The setter runs on every assignment, even of the same value, so each assignment creates
		/// a unit, then writes the state to BattleData.
		/// </summary>
		private ChangeHeroRuleState state 
		{
			get 
			{
				ChangeHeroRuleState result;
				result = this._state;
				return result;
			}
			set 
			{
				this._state = value;
				if (this._state == ChangeHeroRuleState.Ship)
				{
					this.createShip();
				}
				else if (this._state == ChangeHeroRuleState.Hero)
				{
					this.createHero();
				}
				BattleData data = (BattleData)this.baseNode.baseData;
				data.controlState = this._state;
			}
			
		}
		/// <summary>
		/// The change handler is registered on the battle's notice center, while relay confirm and
		/// cancel are registered on the default notification center; cancel calls heroDie.
		/// </summary>
		public override void start()
		{
			base.start();
			this.status = ChangeHeroRuleStatus.Normal;
			this._needChangeHero = false;
			this.noticeCenter.Register(ChangeHeroRule.ChangeNotification, this, new QuavoLin.NotificationCenter.NotificationDelegate(msg => this.change(msg)));
			QuavoLin.NotificationCenter.NotificationCenter.Default.Register("HeroRelayConfirmNotification", this, new QuavoLin.NotificationCenter.NotificationDelegate(msg => this.status = ChangeHeroRuleStatus.Normal));
			QuavoLin.NotificationCenter.NotificationCenter.Default.Register("HeroRelayCancelNotification", this, new QuavoLin.NotificationCenter.NotificationDelegate(msg => this.battleNode.heroDie()));
			BattleData data = (BattleData)this.baseNode.baseData;
			if (data.shipTeamData.shipExist)
			{
				this.state = ChangeHeroRuleState.Ship;
			}
			else
			{
				this.state = ChangeHeroRuleState.Hero;
			}
			return;
		}
		public override void progressUpdate(float dt)
		{
			base.progressUpdate(dt);
			this.updateChangeHero(dt);
			return;
		}
		public override void stop()
		{
			this._pausedRules.Clear();
			base.stop();
			return;
		}
		/// <summary>
		/// Runs only in Hero state with a pending request. A relay-type current hero switches
		/// status to Relay, any other hero is created directly, and heroDie is called when
		/// canChangeHero is false. The request is cleared in every case.
		/// </summary>
		private void updateChangeHero(float dt)
		{
			if (this._state != ChangeHeroRuleState.Hero)
			{
				return;
			}
			if (this._needChangeHero == false)
			{
				return;
			}
			BattleNode node = (BattleNode)this.baseNode;
			BattleData data = (BattleData)node.baseData;
			if (data.heroTeamData.canChangeHero())
			{
				if (data.heroTeamData.currentHeroData.isRelay)
				{
					this.status = ChangeHeroRuleStatus.Relay;
				}
				else
				{
					this.createHero();
				}
			}
			else
			{
				node.heroDie();
			}
			this._needChangeHero = false;
			return;
		}
		/// <summary>
		/// Ship control ends at once, while Hero state only sets a flag, so the swap happens during
		/// the next progressUpdate.
		/// </summary>
		private void change(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			if (this._state == ChangeHeroRuleState.Ship)
			{
				this.shipOver();
			}
			else if (this._state == ChangeHeroRuleState.Hero)
			{
				this._needChangeHero = true;
			}
			return;
		}
		/// <summary>
		/// Spawns a hero from the current hero data, binds it to the skill box, and recenters the
		/// space rules on its body center.
		/// </summary>
		private void createHero()
		{
			BattleNode node = (BattleNode)this.baseNode;
			BattleUI ui = (BattleUI)node.baseUI;
			BattleData data = (BattleData)node.baseData;
			Hero hero = node.unitMgr.createUnit(UnitGroup.Hero, "Hero", new Dictionary<string, object>() {
				{
					"unitData",
					data.heroTeamData.currentHeroData
				}
			}, -1) as Hero;
			ui.skillBox.listener = hero;
			ui.skillBox.hero = hero;
			SpaceRuleUpdateObject spaceUpdate = new SpaceRuleUpdateObject();
			spaceUpdate.centerUnit = hero;
			spaceUpdate.point = hero.bodyCenter;
			this.ruleMgr.updateSpace(spaceUpdate);
			return;
		}
		/// <summary>
		/// Posts the ship background notification first, then spawns, binds and recenters the same
		/// way for the ship.
		/// </summary>
		private void createShip()
		{
			this.noticeCenter.Post(Ship.ShipBgBeginNotification, null, null, false);
			BattleNode node = (BattleNode)this.baseNode;
			BattleUI ui = (BattleUI)node.baseUI;
			BattleData data = (BattleData)node.baseData;
			Ship ship = node.unitMgr.createUnit(UnitGroup.Ship, "Ship", new Dictionary<string, object>() {
				{
					"unitData",
					data.shipTeamData.currentShipData
				}
			}, -1) as Ship;
			ui.skillBox.listener = ship;
			ui.skillBox.shipSkillBox.shipMultiplyData = ship.data.multiplyData;
			SpaceRuleUpdateObject spaceUpdate = new SpaceRuleUpdateObject();
			spaceUpdate.centerUnit = ship;
			spaceUpdate.point = ship.bodyCenter;
			this.ruleMgr.updateSpace(spaceUpdate);
			return;
		}
		/// <summary>
		/// In "spaceShipDash" battles, losing the ship calls heroDie; in other battle types,
		/// control passes to a new hero.
		/// </summary>
		private void shipOver()
		{
			if (this.battleData.battleInput.Type == "spaceShipDash")
			{
				this.battleNode.heroDie();
			}
			else
			{
				this.state = ChangeHeroRuleState.Hero;
			}
			return;
		}
	}
}
