/*
 * Base for TheSinger boss skills. It sets the look and class of shot, aim and homing bullets, and
 * creates pattern bullets whose areas act as safe zones. Once checkPatterns is on, it damages the
 * hero each time they stay outside every pattern area for _damageDelay seconds. A
 * TheSingerSkillEffectNode follows the hero and is pushed into Warning and Bomb by that timer.
 * stop clears _patterns and removes the effect node.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using GameLib;

namespace GamePlay {
	public class TheSingerSkill : StageCounter {
		private float _currentDamageDelay;
		private TheSingerSkillEffectNode _effectNode;
		private bool inPatterns;
		private Vector3 skillNodePosition;
		private bool effectChange;
		protected ExtendList<Unit> _patterns;
		protected float _damageDelay;
		protected float _currentEffectDelay;
		protected float _effectDelay;
		private bool _checkPatterns;
		/// <summary>
		/// Only a change from false to true does work: it creates the effect node, hidden, under
		/// the foreground skeleton node and places it on the hero. Setting the flag back to false
		/// keeps the node.
		/// </summary>
		protected bool checkPatterns {
			get {
				return _checkPatterns;
			}
			
			set {
				if (_checkPatterns == value) {
					return;
				}
				
				_checkPatterns = value;
				if (_checkPatterns) {
					INode bkNode = unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode, false);
					
					_effectNode = cacheMgr.getSkeletonAnimationForKey<TheSingerSkillEffectNode>("eft_boss_15", false);
					bkNode.addChild(_effectNode, Floor.ThirteenthFloor);
					_effectNode.unit = unit;
					_effectNode.visible = false;
					_effectNode.updatePosition();
				}
			}
		}
		
		public TheSingerSkill():base() {
		}

		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_patterns = new ExtendList<Unit>();
			_damageDelay = DictionaryConvert.floatValue(parameters, "damageDelay", 0.0f);
			// Sets a fixed third of a second between attack effects during Stay.
			_effectDelay = 0.33333334f;
		}

		public override void update(float dt) {
			base.update(dt);
			bool needRemove = false;
			// Scans first so that RemoveAll runs only on frames where some pattern is flagged for
			// deletion.
			foreach (Unit unit in _patterns.ToArray) {
				if (unit.deleteLater) {
					needRemove = true;
					break;
				}
			}
			
			if (needRemove) {
				_patterns.RemoveAll((Unit x) => {
					return x.deleteLater;
				});
			}
			
			updateSceneDamage(dt);
		}
		
		private void updateSceneDamage(float dt) {
			if (!checkPatterns) {
				return;
			}
			
			bool inPatterns = false;
			Boss boss = (Boss)unit;
			// Without a hero, the timer, the effect node and inPatterns all stay as they were.
			if (!boss.baseNode.unitMgr.heroExist) {
				return;
			}
			
			Hero hero = boss.baseNode.unitMgr.hero;
			foreach (TheSingerPatternBullet unit in _patterns.ToArray) {
				if (testPoint(hero.position, unit.patternAreas)) {
					inPatterns = true;
					break;
				}
			}
			
			// Standing in any pattern area resets the timer, so damage needs _damageDelay seconds
			// spent outside all of them without a break.
			if (inPatterns) {
				_currentDamageDelay = 0.0f;
			} else {
				_currentDamageDelay += dt;
				if (_currentDamageDelay >= _damageDelay) {
					// A combined monster takes the hit in place of the hero.
					if (hero.combineMonster != null) {
						triggerTargetDamage(hero.combineMonster);
					} else {
						triggerTargetDamage(hero);
					}
					
					_currentDamageDelay = 0.0f;
					_effectNode.status = TheSingerSkillEffectStatus.Bomb;
				}
			}
			
			_effectNode.updateNode(dt);
			this.inPatterns = inPatterns;
			_effectNode.inPatterns = this.inPatterns;
			// Warning begins 0.9 before the damage. With _damageDelay 3, it starts once the timer
			// reaches 2.1.
			if (_effectNode.status != TheSingerSkillEffectStatus.Warning && _currentDamageDelay >= _damageDelay - 0.9f) {
				_effectNode.status = TheSingerSkillEffectStatus.Warning;
			}
		}
		
		/// <summary>
		/// Returns true if the point lies inside any of the polygons; an empty list gives false.
		/// </summary>
		private bool testPoint(Vector3 point, List<List<Vector3>> patternAreas) {
			bool inPoint = false;
			foreach (List<Vector3> area in patternAreas) {
				if (GeometryHelper.testPoint(point, area)) {
					inPoint = true;
					break;
				}
			}
			return inPoint;
		}

		public override void stop() {
			_patterns.Clear();
			INodeChild.removeFromParent(ref _effectNode);
			base.stop();
		}

		/// <summary>
		/// Shot, aim and homing bullets differ only in className. The skeleton and particle keys
		/// switch with the boss's rage state.
		/// </summary>
		public override void updateShotBulletProperty(Dictionary<string, object> parameters) {
			Boss boss = (Boss)unit;
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "TheSingerShotBullet";
			parameters["spineKey"] = boss.isRage ? "eft_ammo_99" : "eft_ammo_98";
			parameters["particleName"] = boss.isRage ? "eft_smoke_34.plist" : "eft_smoke_19.plist";
		}

		public override void updateAimBulletProperty(Dictionary<string, object> parameters) {
			Boss boss = (Boss)unit;
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "TheSingerAimBullet";
			parameters["spineKey"] = boss.isRage ? "eft_ammo_99" : "eft_ammo_98";
			parameters["particleName"] = boss.isRage ? "eft_smoke_34.plist" : "eft_smoke_19.plist";
		}

		public override void updateHomingBulletProperty(Dictionary<string, object> parameters) {
			Boss boss = (Boss)unit;
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "TheSingerHomingFollowBullet";
			parameters["spineKey"] = boss.isRage ? "eft_ammo_99" : "eft_ammo_98";
			parameters["particleName"] = boss.isRage ? "eft_smoke_34.plist" : "eft_smoke_19.plist";
		}
		
		/// <summary>
		/// Each of the five pattern keys creates a pattern bullet, and other keys create nothing.
		/// "rect" also removes the display rect node kept in the unit's otherData, if one is set.
		/// </summary>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
			if (key == "rect") {
				createPatternBullet(bulletObj);
				SkeletonAnimation node = unit.otherData.TheSingerDisplayRectNode;
				if (node != null) {
					node.removeFromParent();
					unit.otherData.TheSingerDisplayRectNode = null;
				}
			} else if (key == "heart") {
				createPatternBullet(bulletObj);
			} else if (key == "pacman") {
				createPatternBullet(bulletObj);
			} else if (key == "sewer") {
				createPatternBullet(bulletObj);
			} else if (key == "cloud") {
				createPatternBullet(bulletObj);
			}
		}
		
		/// <summary>
		/// Copies the config and adds grid size, parent node and zOrder. updateBulletProperty then
		/// picks the class from "type". The new unit joins _patterns, where updateSceneDamage tests
		/// the hero against its areas.
		/// </summary>
		private void createPatternBullet(Dictionary<string, object> bulletObj) {
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			parameters["gridSize"] = unit.getOtherInfo(TheSingerDisplay.TheSingerDisplayGridSize);
			parameters["parent"] = ShowTag.BattleSpaceBackgroundInterNode;
			parameters["zOrder"] = Floor.EleventhFloor;
			updateBulletProperty(parameters, "pattern");
			
			Unit patternUnit = unitMgr.createUnit(UnitGroup.Bullet, DictionaryConvert.stringValue(parameters, "className", null), parameters);
			_patterns.Add(patternUnit);
		}
		
		/// <summary>
		/// Runs after the base, so the type-based className replaces any value set before it; an
		/// unknown type leaves className unchanged.
		/// </summary>
		public override void updateBulletProperty(Dictionary<string, object> parameters, string key) {
			base.updateBulletProperty(parameters, key);
			string type = DictionaryConvert.stringValue(parameters, "type", null);
			if (type == "rect") {
				parameters["className"] = "TheSingerRectBullet";
			} else if (type == "heart") {
				parameters["className"] = "TheSingerHeartBullet";
			} else if (type == "pacman") {
				parameters["className"] = "TheSingerPacManBullet";
			} else if (type == "sewer") {
				parameters["className"] = "TheSingerSewerBullet";
			} else if (type == "cloud") {
				parameters["className"] = "TheSingerCloudBullet";
			}
		}
		
		/// <summary>
		/// Spawns a one-shot skeleton at the boss bone, one z level above the boss node,
		/// alternating between two animations on each call. It returns the length reported by
		/// runRemoveActionByAnimation, which the callers here ignore.
		/// </summary>
		protected float createAttackEffect() {
			Boss boss = (Boss)unit;
			SkeletonAnimation bkNode = cacheMgr.getSkeletonAnimationForKey("eft_boss_18", false);
			unit.node.parent.addChild(bkNode, unit.node.zOrder+1);
			bkNode.position = boss.sa.getBonePosition(bkNode.parent, "boss");
			effectChange = !effectChange;
			return bkNode.runRemoveActionByAnimation(effectChange ? "boss2" : "boss1");
		}
	}
}
