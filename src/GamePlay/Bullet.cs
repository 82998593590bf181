/*
 * Defines a projectile unit that is built from a config dictionary, shown as a sprite or Spine
 * skeleton, and given a sensor fixture, with hits handled by a DamageObject. prepareCreate reads
 * the config and points the DamageObject and NumberObject back at this bullet before the node and
 * fixture are built. The DamageObject then calls back into checkContact, beginContactBySingle and
 * the triggerTargetDamage methods, which build hurt objects and apply them to targets. Contacts
 * with each unit group share one beginContact/presolveContact/endContact path, while wall contacts
 * are disabled and can set deleteLater. presolveDelete plays one of three delete animations, and
 * the delete overrides stop the DamageObject and release its contacts and damage units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class Bullet : Unit, 	NumberObjectDelegate, DamageObjectDelegate
	{
		/// <summary>
		/// Target of the Suck delete tween; a zero vector makes the bullet shrink where it stands.
		/// </summary>
		public UnityEngine.Vector3 suckPoint;

		public BulletDeleteAnimeType deleteAnimeType{
			get{return _deleteAnimeType;}
			set{_deleteAnimeType = value;}
		}

		/// <summary>
		/// Stamped onto every hurt object this bullet builds, through updateHurtObj.
		/// </summary>
		public UnitHurtSource hurtSource;
		/// <summary>
		/// Read from config "sourceUnit" and used as the attacker in battle damage; cleared in
		/// deleteExtraParts.
		/// </summary>
		public Unit sourceUnit;
		public int skillId;
		/// <summary>
		/// While true, each battle hit posts UnitOnAttackNotification; Continue and multiple damage
		/// types switch it off after the first post.
		/// </summary>
		public bool sendNotice;

		/// <summary>
		/// When a bullet with canResistEnemyBullet set is the target, triggerTargetDamageByContact
		/// returns without hurting it; a target bullet with dependSource is hurt with its own
		/// sourceUnit as the defender.
		/// </summary>
		public bool canResistEnemyBullet;
		public bool dependSource;

		/// <summary>
		/// Raw config "number" value; triggerTargetDamageByContact only checks it against null
		/// before taking the NumberObject's config.
		/// </summary>
		protected virtual object numberConfig {get; set;}

		protected BulletDeleteAnimeType _deleteAnimeType;
		protected string _deleteAnimeString;
		protected float _deleteAnimeScaleX;
		protected string _triggerDamageAnimeString;

		protected string _animeSkeletonName;
		protected bool _animeAddSpineData;

		protected DamageObject _damageObject;
		/// <summary>
		/// Wall collider names that end the bullet; a null or empty set means no wall contact
		/// deletes it.
		/// </summary>
		protected HashSet<string> _checkContactSpaceStrings;

		public int ignoreContactCount;
		public int currentContactCount;

		/// <summary>
		/// Sets onePunch on the BattleHurtObj when it matches the target's group, Hero or Boss.
		/// </summary>
		public BulletOnePunchType onePunchType;

		protected NumberObject _numberObject;


		/// <summary>
		/// When on, createExtraParts starts the HurtAnimationDisplay interval skill and each hurt
		/// queues the skeleton in skillManager; Awake leaves both mix flags off.
		/// </summary>
		protected bool _mixHurtAnimation;
		protected List<string> _mixHurtAnimationNames;

		protected bool _mixHurtEffect;
		protected UnitMixEffectObject _mixHurtEffectObj;


		private BulletMaskType _maskType;
		/// <summary>
		/// The setter marks the layer dirty only while visible, but calls updateLayer in every
		/// case.
		/// </summary>
		public virtual BulletMaskType maskType
		{
			get{
				return _maskType;
			}
			set{
				_maskType = value;
				if(_visible)
				{
					_currentLayerDirty = true;
				}
				updateLayer();
			}
		}

		protected override string parentName{ 
			get
			{
				return DictionaryConvert.stringValue(_config, "parent", ShowTag.BattleForeAnimateNode);
			}
		}
		/// <summary>
		/// A config "zOrder" wins; otherwise the z-order registered for the parent and skeleton
		/// name is used; a sprite bullet without "zOrder" gets 0.
		/// </summary>
		protected override int sortingOrder{
			get{
				int sortingOrder = 0;
				object z;
				if(_config.TryGetValue("zOrder", out z))
				{
					sortingOrder = ObjectConvert.toInt(z, 0);

				}
				else if(_animeSkeletonName != null)
				{
					sortingOrder = animeMgr.getZOrder(parentName, _animeSkeletonName);
				}
				return sortingOrder;
			}
		}

		public override string unitType{
			get{
				return "Bullet";
			}
		}

		protected override bool sensor{ 
			get{
				return true;
			}
		}

		public override UnityEngine.RigidbodyType2D bodyType{
			get{ return UnityEngine.RigidbodyType2D.Dynamic;}
		}

		/// <summary>
		/// Defaults only; prepareCreate runs later and overrides several of them from config,
		/// including the DamageObject's damage type.
		/// </summary>
		protected override void Awake ()
		{
			base.Awake ();

			group = UnitGroup.Bullet;
			sourceGroup = group;

			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_deleteAnimeString = null;
			_deleteAnimeScaleX = 1.0f;
			_triggerDamageAnimeString = null;

			hurtSource = UnitHurtSource.Bullet;

			sendNotice = true;
			ignoreContactCount = 0;
			currentContactCount = 0;

			_animeType = UnitAnimeType.Skeleton;
			onePunchType = BulletOnePunchType.None;
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceStrings;
			_fixAngleType = FixAngleType.Sprite;
			_maskType = BulletMaskType.None;

			_damageObject = new DamageObject();
			_numberObject = new NumberObject();
			canResistEnemyBullet = false;

			_animeAddSpineData = false;

			_mixHurtAnimation = false;
			_mixHurtAnimationNames = DataUtils.bulletMixHurtAnimationNames;
			_mixHurtEffect = false;
			_mixHurtEffectObj = null;
		}


		/// <summary>
		/// Every per-group handler below routes to the same three virtual methods, so a subclass
		/// changes all groups by overriding beginContact, presolveContact or endContact.
		/// </summary>
		public void beginContactWithHero(Contact contact)
		{
			beginContact(contact);
		}
		public void presolveContactWithHero(Contact contact)
		{
			presolveContact(contact);
		}
		public void endContactWithHero(Contact contact)
		{
			endContact(contact);
		}

		public void beginContactWithMonster(Contact contact)
		{
			beginContact(contact);
		}
		public void presolveContactWithMonster(Contact contact)
		{
			presolveContact(contact);
		}
		public void endContactWithMonster(Contact contact)
		{
			endContact(contact);
		}

		public void beginContactWithShip(Contact contact)
		{
			beginContact(contact);
		}
		public void presolveContactWithShip(Contact contact)
		{
			presolveContact(contact);
		}
		public void endContactWithShip(Contact contact)
		{
			endContact(contact);
		}

		public void beginContactWithBullet(Contact contact)
		{
			beginContact(contact);
		}
		public void presolveContactWithBullet(Contact contact)
		{
			presolveContact(contact);
		}
		public void endContactWithBullet(Contact contact)
		{
			endContact(contact);
		}

		public void beginContactWithBoss(Contact contact)
		{
			beginContact(contact);
		}
		public void presolveContactWithBoss(Contact contact)
		{
			presolveContact(contact);
		}
		public void endContactWithBoss(Contact contact)
		{
			endContact(contact);
		}


		/// <summary>
		/// The contact is disabled first so a wall never pushes the bullet, and a bullet already
		/// marked for deletion ignores further walls.
		/// </summary>
		public virtual void beginContactWithSpace(Contact contact)
		{
			contact.setEnabled(false);
			if(deleteLater)
			{
				return;
			}
			// Only Single bullets count wall contacts; the first ignoreContactCount of
			// them are passed through, e.g. with 2, the third wall hit is the first that can
			// delete the bullet.
			if(_damageObject.damageType == DamageType.Single)
			{
				currentContactCount ++;
				if(currentContactCount <= ignoreContactCount)
				{
					return;
				}
			}
			
			if (checkContactSpace(contact))
			{
				// The DamageObject keeps this contact as its delete point; playValidDeleteAnimate
				// and playInvalidDeleteAnimate use animatePoint when it is non-zero.
				_damageObject.updateDeleteAnimatePoint(contact);
				deleteLater = true;
			}
		}
		/// <summary>
		/// Presolve and end are disabled too, so the wall stays a pass-through contact for as long
		/// as it lasts.
		/// </summary>
		public virtual void presolveContactWithSpace(Contact contact)
		{
			contact.setEnabled(false);
		}
		public virtual void endContactWithSpace(Contact contact)
		{
			contact.setEnabled(false);
		}

		
		
		public virtual void beginContact(Contact contact)
		{
			_damageObject.beginContact(contact);
		}

		public virtual void presolveContact(Contact contact)
		{
			_damageObject.presolveContact(contact);
		}

		public virtual void endContact(Contact contact)
		{
			_damageObject.endContact(contact);
		}

		/// <summary>
		/// Compares the other collider's name to the set; a wall whose name is absent lets the
		/// bullet pass.
		/// </summary>
		public virtual bool checkContactSpace(Contact contact)
		{
			if(_checkContactSpaceStrings == null || _checkContactSpaceStrings.Count == 0)
			{
				return false;
			}
			string bname = contact.otherColliderName;
			return _checkContactSpaceStrings.Contains(bname);
		}


		/// <summary>
		/// Empty hook for subclasses.
		/// </summary>
		public virtual void contactResistByUnit(Unit unit)
		{
		}

		/// <summary>
		/// Each query sets this bullet as the SkillTarget's dataSource before asking for targets;
		/// the three list queries below follow the same pattern with other target modes.
		/// </summary>
		public Unit getCurrentEnemy()
		{
			SkillTarget skillTarget = SkillTarget.getSkillTarget(SkillTarget.TargetEnemy);
			skillTarget.dataSource = this;
			return skillTarget.getFirstTarget();
		}

		public List<Unit> getCurrentEnemys()
		{
			SkillTarget skillTarget = SkillTarget.getSkillTarget(SkillTarget.TargetEnemy);
			skillTarget.dataSource = this;
			return skillTarget.getTargets();
		}
		public List<Unit> getCurrentNearestBoss()
		{
			SkillTarget skillTarget = SkillTarget.getSkillTarget(SkillTarget.TargetNearestBoss);
			skillTarget.dataSource = this;
			return skillTarget.getTargets();
		}

		public List<Unit> getCurrentNearestEnemyToHero()
		{
			SkillTarget skillTarget = SkillTarget.getSkillTarget(SkillTarget.TargetNearestEnemyToHero);
			skillTarget.dataSource = this;
			return skillTarget.getTargets();
		}

		/// <summary>
		/// Looks up key in bulletDeleteAnimate, takes a cached skeleton named by the entry's key,
		/// adds it to parent at the z-order registered for parent.title and key, and plays the
		/// entry's animation through runRemoveActionByAnimation; the caller then sets position and
		/// scale.
		/// </summary>
		public SkeletonAnimation getDeleteAnime(INode parent, string key)
		{
			BulletDeleteAnimateObject anime = SingletonData<DataUtils>.Instance.bulletDeleteAnimate[key];
			string animationName = anime.key;
			int zOrder = animeMgr.getZOrder(parent.title, key);
			
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(animationName, false);
			parent.addChild(sa, zOrder);
			sa.runRemoveActionByAnimation(anime.anime);

			return sa;
		}

		/// <summary>
		/// Wraps a raw change in a HurtObj with this bullet as its first argument.
		/// </summary>
		public override void hurt (float change)
		{
			hurtWithObj(new HurtObj(this, change));
		}

		/// <summary>
		/// Lives drop by actualChange, e.g. 3 minus 5 leaves -2 and calls hurtOver; the mix
		/// animation and effect still run after that, and the method returns true in every case.
		/// </summary>
		public override bool hurtWithObj(HurtObj obj)
		{
			_currentLives -= obj.actualChange;
			
			if(_currentLives <= 0.0f)
			{
				hurtOver();
			}
			
			if(_mixHurtAnimation && sa != null)
			{
				UnitMixAnimationObject mixAnimeObj = new UnitMixAnimationObject();
				mixAnimeObj.sa = sa;
				skillManager.addMixAnimation(mixAnimeObj);
			}

			if(_mixHurtEffect)
			{
				skillManager.addMixEffect(_mixHurtEffectObj);
			}
			
			return true;
		}

		public virtual void hurtOver()
		{
			deleteLater = true;
		}

		/// <summary>
		/// Listeners are set here so the DamageObject can call back into this bullet; damage type
		/// defaults to Single, which subclasses can change after calling base.
		/// </summary>
		protected override void prepareCreate ()
		{
			base.prepareCreate ();

			_damageObject.listener = this;
			_damageObject.unit = this;
			_damageObject.damageType = DamageType.Single;
			_damageObject.ignorePresolveContact = true;

			_numberObject.listener = this;


			// Config "nodeFixAngle", 0 when absent.
			fixRotation = DictionaryConvert.floatValue(_config, "nodeFixAngle", 0.0f);

			sourceUnit = DictionaryConvert.objectValue(_config, "sourceUnit", null) as Unit;
			numberConfig = DictionaryConvert.objectValue(_config, "number", null);
			skillId = DictionaryConvert.intValue(_config, "skillId", 0);

			_animeSkeletonName = DictionaryConvert.stringValue(_config, "spineKey");
			_deleteAnimeString = DictionaryConvert.stringValue(_config, "deleteAnimate");

			// Keeps the current _needUpdateFixture when the config has no "needUpdateFixture".
			_needUpdateFixture = DictionaryConvert.boolValue(_config, "needUpdateFixture", _needUpdateFixture);
		}

		protected override void createNode()
		{
			base.createNode();
		}

		/// <summary>
		/// Adds a child sprite and, if config "animate" exists, applies its frame, scale and
		/// opacity; node contentSize is copied from the sprite, and the FC collision box branch
		/// sizes itself from contentSize.
		/// </summary>
		protected override void createSpriteNode()
		{
			base.createSpriteNode();
			CCSprite sprite = CCNode.node<CCSprite>("Node");
			node.addChild(sprite);
			sr = sprite;
			
			Dictionary<string, object> animate = DictionaryConvert.dictionaryValue<string, object>(_config, "animate");
			if(animate != null)
			{
				sr.frameName = DictionaryConvert.stringValue(animate, "name");
				object value;
				if(animate.TryGetValue("scaleX", out value))
				{
					sr.scaleX = ObjectConvert.toFloat(value, 0);
				}
				if(animate.TryGetValue("scaleY", out value))
				{
					sr.scaleY = ObjectConvert.toFloat(value, 0);
				}
				if(animate.TryGetValue("opacity", out value))
				{
					sr.opacity = ObjectConvert.toFloat(value, 0);
				}
				node.contentSize = sr.contentSize;
			}
		}

		/// <summary>
		/// Without a "spineKey" no skeleton is loaded here.
		/// </summary>
		protected override void createSkeletonNode()
		{
			base.createSkeletonNode();
			if (_animeSkeletonName == null)
			{
				return;
			}
			sa = cacheMgr.getSkeletonAnimationForKey(_animeSkeletonName, _animeAddSpineData);
			addChild(sa, Floor.TenthFloor);
		}

		/// <summary>
		/// With _needUpdateFixture no fixture is made here, and createExtraParts adds the skeleton
		/// to _skeletonBody instead; otherwise a config collision box is tried before the node-size
		/// fallback.
		/// </summary>
		protected override void createFixture ()
		{
			if (_needUpdateFixture) {
				return;
			}

			if(createFixtureByCollisionBox())
			{
				return;
			}
			createFixtureByNode();
		}

		/// <summary>
		/// Returns false when there is no "collisionBox" or its valueType is neither FC nor IC, and
		/// createFixture then sizes the fixture from the node.
		/// </summary>
		private bool createShapeByCollisionBox(PolygonCollider2DShape cShape)
		{
			object collisionbox;
			if(!_config.TryGetValue("collisionBox", out collisionbox))
			{
				return false;
			}
					
			float bodyX = 0;
			float bodyY = 0;
			float bodyW = 0;
			float bodyH = 0;


			string valueType;

			if(collisionbox is BulletCollisionBoxObject)
			{
				BulletCollisionBoxObject box = collisionbox as BulletCollisionBoxObject;
				bodyX = box.x;
				bodyY = box.y;
				bodyW = box.w;
				bodyH = box.h;
				valueType = box.valueType;
			}
			else
			{
				Dictionary<string, object> box = collisionbox as Dictionary<string, object>;
				bodyX = DictionaryConvert.floatValue(box, "x", 0);
				bodyY = DictionaryConvert.floatValue(box, "y", 0);
				bodyW = DictionaryConvert.floatValue(box, "width", 0);
				bodyH = DictionaryConvert.floatValue(box, "height", 0);
				// A dictionary box without "valueType" is treated as IC.
				valueType = DictionaryConvert.stringValue(box, "valueType", IC.Type);
			}



			
			// Here x and y locate the box's low corner and width and height are fractions of the
			// scaled content size; e.g. contentSize 100x50, scale 1, x=0.5, w=0.5, y=0, h=1 gives
			// half-extents 25 and 25 centred at (25, 0).
			if(StringConvert.equals(valueType, FC.Type))
			{
				Vector2 cs = contentSize;
				float sx = Mathf.Abs(node.scaleX);
				float sy = Mathf.Abs(node.scaleY);
				float w = cs.x * sx * 0.5f * bodyW;
				float h = cs.y * sy * 0.5f * bodyH;
				float x = (bodyX + bodyW*0.5f - 0.5f) * cs.x * sx;
				float y = (bodyY + bodyH*0.5f - 0.5f) * cs.y * sy;
				cShape.setShape(w, h, new Vector2(x, y), 0);
				// collisionSize holds the full size, twice the half-extents.
				collisionSize = new Vector2(w*2, h*2);
			}
			else if(StringConvert.equals(valueType, IC.Type))
			{
				// Here x and y are the box centre and all values go through FloatConvert.toMP
				// without node scaling; width 2 becomes a half-extent of toMP(2) times 0.5.
				float unitScale = 1;
				float w = FloatConvert.toMP(bodyW) * 0.5f * unitScale;
				float h = FloatConvert.toMP(bodyH) * 0.5f * unitScale;
				float x = FloatConvert.toMP(bodyX) * unitScale;
				float y = FloatConvert.toMP(bodyY) * unitScale;
				cShape.setShape(w, h, new Vector2(x, y), 0);
				collisionSize = new Vector2(w*2, h*2);
			}
			else
			{
				return false;
			}

			return true;
		}

		protected bool createFixtureByCollisionBox()
		{
			PolygonCollider2DShape cShape = new PolygonCollider2DShape();
			if(!createShapeByCollisionBox(cShape) )
			{
				return false;
			}
			
			createFixture(cShape);
			// Resets the body's centre of mass to its origin after the possibly offset fixture is
			// added.
			centerOfMass = Vector2.zero;
			return true;
		}

		
		/// <summary>
		/// Scales the current collisionSize by the absolute node scale, so a flipped node still
		/// gets a positive box; e.g. 40x20 at scale (-2, 1) gives half-extents 40 and 10 and a new
		/// collisionSize of 80x20.
		/// </summary>
		private void createFixtureByNode()
		{
			Vector2 cs = collisionSize;
			float w = cs.x * Mathf.Abs(node.scaleX) * 0.5f;
			float h = cs.y * Mathf.Abs(node.scaleY) * 0.5f;
			PolygonCollider2DShape cShape = new PolygonCollider2DShape(w, h);
			createFixture(cShape);
			collisionSize = new Vector2(w*2, h*2);
		}


		/// <summary>
		/// Both mix displays run as interval skills at the CommonDefine.HurtAnimeDisplay interval.
		/// </summary>
		protected override void createExtraParts ()
		{
			base.createExtraParts ();
			if(_needUpdateFixture)
			{
				if(sa != null)
				{
					_skeletonBody.addGroup(sa);
				}
			}

			if(_mixHurtAnimation)
			{
				Dictionary<string, object> parameters = new Dictionary<string, object>
				{
					{"animationName", _mixHurtAnimationNames},
				};
				triggerSkillInterval("HurtAnimationDisplay", CommonDefine.HurtAnimeDisplay, false, parameters);
			}

			if(_mixHurtEffect)
			{
				triggerSkillInterval("HurtEffectDisplay", CommonDefine.HurtAnimeDisplay, false);
			}
		}

		/// <summary>
		/// Converts the raw numberConfig value to a dictionary.
		/// </summary>
		public virtual Dictionary<string, object> getNumberConfig()
		{
			return ObjectConvert.toDictionary(numberConfig);
		}

		/// <summary>
		/// Base update runs first, then the position hook, then the DamageObject's tick.
		/// </summary>
		public override void update (float dt)
		{
			base.update (dt);

			updateNodePosition();

			_damageObject.update(dt);
		}

		protected virtual void updateNodePosition()
		{

		}

		protected override void presolveDelete ()
		{
			base.presolveDelete ();
			playDeleteAnimate();
		}

		/// <summary>
		/// The DamageObject is stopped and the NumberObject listener detached before the base
		/// teardown, so neither calls back into a deleted bullet.
		/// </summary>
		protected override void deleteExtraParts()
		{
			_damageObject.stop();
			_numberObject.listener = null;
			sourceUnit = null;
			base.deleteExtraParts();
		}

		/// <summary>
		/// Contacts held by the DamageObject are released before the base removes the body.
		/// </summary>
		protected override void deleteBody()
		{
			_damageObject.deleteContact();
			base.deleteBody();
		}

		/// <summary>
		/// Damage units are released after the base deletion.
		/// </summary>
		public override void deleteNow()
		{
			base.deleteNow();
			_damageObject.deleteDamageUnit();
		}

		/// <summary>
		/// Any delete type other than Valid, Invalid and Suck plays nothing.
		/// </summary>
		protected virtual void playDeleteAnimate()
		{
			if(_deleteAnimeType == BulletDeleteAnimeType.Valid)
			{
				playValidDeleteAnimate();
			}
			else if(_deleteAnimeType == BulletDeleteAnimeType.Invalid)
			{
				playInvalidDeleteAnimate();
			}
			else if(_deleteAnimeType == BulletDeleteAnimeType.Suck)
			{
				playSuckDeleteAnimate();
			}
		}


		/// <summary>
		/// Falls back to the bullet's own position when the DamageObject has no delete point, and
		/// stores a default animation when config "deleteAnimate" was absent.
		/// </summary>
		protected virtual void playValidDeleteAnimate()
		{
			Vector3 position = _damageObject.animatePoint;
			if(position == Vector3.zero)
			{
				position = this.position;
			}

			if(_deleteAnimeString == null)
			{
				_deleteAnimeString = "eft_impact_4.impact1";
			}

			SkeletonAnimation sa = getDeleteAnime(baseNode.getChild(ShowTag.BattleForeAnimateNode), _deleteAnimeString);
			sa.position = position;

			sa.scaleX = _deleteAnimeScaleX;
			sa.scaleY = 1.0f;
		}

		/// <summary>
		/// Always overwrites _deleteAnimeString with the invalid-hit animation, whatever the config
		/// gave.
		/// </summary>
		protected virtual void playInvalidDeleteAnimate()
		{
			Vector3 position = _damageObject.animatePoint;
			if(position == Vector3.zero)
			{
				position = this.position;
			}

			_deleteAnimeString = "eft_impact_4.impact2";
			SkeletonAnimation sa = getDeleteAnime(baseNode.getChild(ShowTag.BattleForeAnimateNode), _deleteAnimeString);
			sa.position = position;
			sa.scaleX = _deleteAnimeScaleX;
			sa.scaleY = 1.0f;
		}

		/// <summary>
		/// Clears _needDeleteNode, then over 0.3 seconds moves the node to suckPoint, shrinks it to
		/// 1% of its scale and spins it 180 degrees.
		/// </summary>
		protected virtual void playSuckDeleteAnimate()
		{
			_needDeleteNode = false;
			Vector3 position = suckPoint;
			if(position == Vector3.zero)
			{
				position = this.position;
			}
			node.moveTo(position, 0.3f);
			node.scaleXTo(0.01f * node.scaleX, 0.3f);
			node.scaleYTo(0.01f * node.scaleY, 0.3f);
			node.rotateBy(180, 0.3f);
		}
		
		/// <summary>
		/// Returns null when no trigger animation string is set, so no animation is shown.
		/// </summary>
		protected virtual SkeletonAnimation playTriggerTargetDamageAnimate(Contact contact)
		{
			if(_triggerDamageAnimeString == null)
			{
				return null;
			}

			Vector3 position = contact != null ? contact.contactPoint : Vector3.zero;
			// A zero contact point falls back to the target's position; a hit with no contact at
			// all is placed on its target by triggerTargetDamageByContact.
			if(position == Vector3.zero)
			{
				position = contact != null ? contact.otherUnit.position : this.position;
			}
			
			SkeletonAnimation sa = getDeleteAnime(baseNode.getChild(ShowTag.BattleForeAnimateNode), _triggerDamageAnimeString);
			sa.position = position;

			return sa;
		}

		public virtual bool canUpdateDamage()
		{
			return true;
		}

		public virtual bool checkContact(Contact contact)
		{
			return checkContactUnit(contact.otherUnit);
		}

		/// <summary>
		/// Bosses answer through getAssailable(); other units through their assailable field.
		/// </summary>
		public virtual bool checkContactUnit(Unit unit)
		{
			if(unit.group == UnitGroup.Boss)
			{
				Boss boss = (Boss)unit;
				return boss.getAssailable();
			}
			return unit.assailable;
		}

		/// <summary>
		/// A Single-type bullet marks itself for deletion on its first hit.
		/// </summary>
		public virtual void beginContactBySingle(Contact contact)
		{
			deleteLater = true;
		}

		/// <summary>
		/// Empty hooks for subclasses.
		/// </summary>
		public virtual void addDamageUnit(DamageUnitObject parameters)
		{
		}
		public virtual void removeDamageUnit(DamageUnitObject parameters)
		{
		}

		public virtual void triggerTargetDamage(Unit unit)
		{
			triggerTargetDamageByContact(unit, null);
		}

		/// <summary>
		/// A null parameters object gives a null contact.
		/// </summary>
		public virtual void triggerTargetDamageByParameters(Unit unit, DamageUnitObject parameters)
		{
			Contact contact = null;
			if(parameters != null)
			{
				contact = parameters.cts;
			}
			triggerTargetDamageByContact(unit, contact);
		}

		/// <summary>
		/// Three cases: BattleUnit targets and dependSource bullets take a BattleHurtObj with
		/// attacker and defender; resisting bullets are skipped; any other unit takes a plain
		/// HurtObj.
		/// </summary>
		public virtual void triggerTargetDamageByContact(Unit unit, Contact contact)
		{
			Unit attacker = null;
			Unit defender = null;
			bool hasBattleUnit = unit is BattleUnit;
			bool dependsOnSource = false;
			if(unit.group == UnitGroup.Bullet)
			{
				Bullet bullet = (Bullet)unit;
				if(bullet.canResistEnemyBullet)
				{
					return;
				}
				if(bullet.dependSource)
				{
					dependsOnSource = true;
				}
			}
			if(hasBattleUnit || dependsOnSource)
			{
				if(hasBattleUnit)
				{
					// The casts need sourceUnit to be null or a BattleUnit, or they throw
					// InvalidCastException.
					attacker = (BattleUnit)sourceUnit;
					defender = (BattleUnit)unit;
				}
				else if(dependsOnSource)
				{
					attacker = (BattleUnit)sourceUnit;
					Bullet bullet = (Bullet)unit;
					defender = (BattleUnit)bullet.sourceUnit;
				}
				// Built with change 0, then updateHurtObj stamps hurtSource and the contact and
				// number config are attached.
				BattleHurtObj battleHurtObj = new BattleHurtObj(attacker, defender, 0);
				updateHurtObj(battleHurtObj);
				battleHurtObj.contact = contact;

				if(numberConfig != null)
				{
					battleHurtObj.numberConfig = _numberObject.getNumberConfig();
				}
				if(hasBattleUnit)
				{
					// onePunch applies only to BattleUnit targets whose group matches
					// onePunchType.
					if((unit.group == UnitGroup.Hero && onePunchType == BulletOnePunchType.Hero) || (unit.group == UnitGroup.Boss && onePunchType == BulletOnePunchType.Boss))
					{
						battleHurtObj.onePunch = true;
					}
				}
				unit.hurtWithObj(battleHurtObj);
				if(sendNotice)
				{
					UnitOnAttackObject onAttackObject = new UnitOnAttackObject(sourceUnit, skillId);
					noticeCenter.Post(GamePlayNoticeDefine.UnitOnAttackNotification, unit, onAttackObject);
					// Continue and multiple report only the first attack; later hits still deal
					// damage but post no notice.
					if(_damageObject.damageType == DamageType.Continue || _damageObject.damageType == DamageType.multiple)
					{
						sendNotice = false;
					}
				}
			}
			else
			{
				HurtObj hurtObj = new HurtObj(unit, 0);
				updateHurtObj(hurtObj);
				hurtObj.contact = contact;
				unit.hurtWithObj(hurtObj);
			}
			// Without a contact the trigger animation is moved onto the target unit.
			SkeletonAnimation sa = playTriggerTargetDamageAnimate(contact);
			if(sa != null && contact == null)
			{
				sa.position = unit.position;
			}
		}

		/// <summary>
		/// Subclasses extend this to add more fields to every hurt object.
		/// </summary>
		protected virtual void updateHurtObj(HurtObj obj)
		{
			obj.source = hurtSource;
		}

		/// <summary>
		/// Empty hook for subclasses.
		/// </summary>
		public virtual void updateMultipleTimes(float dt)
		{
		}
	}
}
