/*
 * Runs a timed boss skill as a status machine. Prepare plays the prepare track and starts the
 * primary round, plus the extra round when the config "round" list has two entries. It also adds a
 * bone-tracking effect, a dark backdrop and four lights along the edges of the space box. Stay
 * switches to the skill track. When the primary round stops, the skill passes through Wait to
 * WaitOver, which holds until no sunlight ray remains live. Over then plays the over track and
 * removes the visuals. In between, roundNext places warning markers where each sunlight ray would
 * meet the space box, and roundCreateBullet clears them just before the real bullets appear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 日光落下.
/// </summary>
public class OldDaddySecondSkill : OldDaddySkill
{
	/// <summary>
	/// Counts time inside Prepare and Over, and is reset to zero by every status change; _delay
	/// holds the track length that count is compared against.
	/// </summary>
	private float _currentDelay;
	private float _delay;
	
	/// <summary>
	/// Built from the same parameters as the primary round and started with index 1. Its roundStop
	/// never changes status, because roundStop only reacts to _roundObject.
	/// </summary>
	private RoundObject _extraRoundObject;
	
	/// <summary>
	/// Follows the boss bone named by _otherConfig["bone"] and is repositioned on every update
	/// while the field is set.
	/// </summary>
	private Spine.Unity.SkeletonAnimation _effectSa;
	
	private CCNodeColor _nodeColor;
	
	/// <summary>
	/// A non-empty list means the lights already exist, and addLights uses this to avoid adding
	/// them twice.
	/// </summary>
	private List<Spine.Unity.SkeletonAnimation> _lights;
	
	/// <summary>
	/// Holds marker nodes created in roundNext; they live only until roundCreateBullet or stop
	/// removes them.
	/// </summary>
	private List<CCNode> _warningLights;
	
	private OldDaddySecondSkillStatus _status;
	private OldDaddySecondSkillStatus status()
	{
		return _status;
	}

	/// <summary>
	/// Applies the entry actions of the new status first, then zeroes _currentDelay, so each timed
	/// status counts from zero. Wait has no entry branch and is handled entirely in update.
	/// </summary>
	private OldDaddySecondSkillStatus status(OldDaddySecondSkillStatus st)
	{
		_status = st;

		Boss boss = (Boss)unit;
		
		if (_status == OldDaddySecondSkillStatus.Prepare)
		{
			// The returned track length becomes the Prepare duration; update switches to Stay once
			// _currentDelay reaches it.
			_delay = boss.setTrackByStatus(skillPrepareTrack);
			
			_roundObject.start(0);
			
			List <object>roundList = DictionaryConvert.listValue(_config, "round");
			// The extra round starts only for exactly two entries; a list of one or three entries
			// leaves it idle.
			if(roundList.Count == 2) {
				this._extraRoundObject.start(1);
			}
			addEffect();
			addNodeColor();
			addLights();
		}
		
		else if (_status == OldDaddySecondSkillStatus.Stay)
		{
			boss.setTrackByStatus(skillTrack);
		}
		
		else if (_status == OldDaddySecondSkillStatus.WaitOver)
		{
		}
		
		else if (_status == OldDaddySecondSkillStatus.Over)
		{
			// The over track length sets how long Over lasts before update raises _normalOver.
			_delay = boss.setTrackByStatus(skillOverTrack);
			
			removeEffect();
			
			removeNodeColor();
			
			removeLights();
		}
		
		_currentDelay = 0;
		
		return st;
	}
	
	public OldDaddySecondSkill()
	{
	}
	
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		_extraRoundObject = new RoundObject(parameters);
		_extraRoundObject.listener = this;

		this._lights = new List<Spine.Unity.SkeletonAnimation>();
		this._warningLights = new List<CCNode>();
	}
	
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		// Sets a 59/30 s (about 1.97 s) append delay on both rounds; this must happen before
		// Prepare starts them.
		_roundObject.appendDelay = 59.0f / 30;
		_extraRoundObject.appendDelay = 59.0f / 30;
		status(OldDaddySecondSkillStatus.Prepare);
	}
	
	public override void update(float dt)
	{
		base.update(dt);
		
		// Both rounds are updated in every status, so the extra round keeps running after the
		// primary one has stopped.
		_roundObject.update(dt);
		_extraRoundObject.update(dt);
		
		if (_status == OldDaddySecondSkillStatus.Prepare)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(OldDaddySecondSkillStatus.Stay);
			}
		}
		else if (_status == OldDaddySecondSkillStatus.Stay)
		{
		}
		else if (_status == OldDaddySecondSkillStatus.Wait)
		{
			// Wait lasts a single frame: roundStop sets it, and the next update moves straight on
			// to WaitOver.
			status(OldDaddySecondSkillStatus.WaitOver);
		}
		else if (_status == OldDaddySecondSkillStatus.WaitOver)
		{
			// wait stays true only if every ray is waitingDelete, so an empty _sunlights list also
			// ends the skill at once.
			bool wait = true;
			foreach (Unit ray in _sunlights)
			{
				if (ray.waitingDelete)
				{
					continue;
				}
				wait = false;
			}
			
			if (wait)
			{
				status(OldDaddySecondSkillStatus.Over);
			}
		}
		else if (_status == OldDaddySecondSkillStatus.Over)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				_normalOver = true;
			}
		}
		
		// removeEffect leaves _effectSa set, so the effect keeps following the bone while its
		// ammo3 removal animation plays.
		if (!ObjectConvert.isNull(_effectSa))
		{
			
			Boss boss = (Boss)unit;
			string bone = ObjectConvert.toString(_otherConfig["bone"]);
			Vector3 pos = boss.sa.getBonePosition(_effectSa.parent, bone);
			
			_effectSa.position = pos;
		}
	}
	
	public override void stop()
	{
		// Tears down all visuals at once, without the fades and over animations used by the Over
		// status.
		INodeChild.removeFromParent<Spine.Unity.SkeletonAnimation>(ref _effectSa);
		INodeChild.removeFromParent<CCNodeColor>(ref _nodeColor);
		
		foreach (var li in _lights)
		{
			li.removeFromParent();
		}
		_lights.Clear();
		foreach (var li in _warningLights)
		{
			li.removeFromParent();
		}
		_warningLights.Clear();
		
		// Clearing the listener before base.stop means the extra round no longer reports to this
		// skill.
		_extraRoundObject.listener = null;
		base.stop();
	}
	
	public override void roundStop(RoundObject roundObject)
	{
		// Only the primary round's end advances the skill; the extra round's end is ignored.
		if (roundObject == _roundObject)
		{
			status(OldDaddySecondSkillStatus.Wait);
		}
	}
	
	public override void roundNext(Dictionary<string, object> roundObj)
	{
		Boss boss = (Boss)unit;
		
		// The shoot1 bone is the origin of every warning ray, while the real sunlight bullets
		// start from the bone in _otherConfig.
		Vector3 shootPos = boss.sa.getBonePosition(boss.baseNode, "shoot1");

		BattleData battleData = boss.baseNode.baseData as BattleData;
		
		Rect rect = battleData.spaceBox;
		
		List<object> bullets = DictionaryConvert.listValue(roundObj, "bullet");

		// Each entry is a key into the config "bullet" dictionary; only entries whose type is
		// "sunlight" get warnings.
		foreach (string key in bullets)
		{
			Dictionary<string, object> bulletObj = DictionaryConvert.dictionaryValue(
				DictionaryConvert.dictionaryValue(_config, "bullet"), key);
			string type = DictionaryConvert.stringValue(bulletObj, "type");
			if (type == "sunlight")
			{
				List<object> angles = DictionaryConvert.listValue(bulletObj, "angle");
				
				// One marker is placed per configured angle; because i < Count, i % Count is
				// simply i.
				for (var i = 0; i < angles.Count; i++)
				{
					float angle = ObjectConvert.toFloat(angles[i % angles.Count]) ;
					
					float radian = unit.getRadianByStraightUp(angle);
					
					Vector3 stopPos = Vector3.zero;
					// Casts from the shoot point along the angle to the edge of the space box; the
					// hit point stopPos is where the marker is placed.
					GameLib.GeometryHelper.rayCast(shootPos, radian.toV3(), rect, out stopPos);
					
					CCNode node = CCNode.node("Node");
					unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(node, 1);
					node.position = stopPos;
					
					Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_14");
					node.addChild(sa);
					sa.setAnimationForTrack(0, "boss_yujing1", true);
					
					// A second copy of the same warning animation, turned 180 degrees, is stacked
					// on the same node.
					Spine.Unity.SkeletonAnimation sa2 = cacheMgr.getSkeletonAnimationForKey("eft_boss_14");
					node.addChild(sa2);
					sa2.setAnimationForTrack(0, "boss_yujing1", true);
					sa2.rotation = 180;
					
					_warningLights.Add(node);
				}
			}
		}
	}
	
	public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
	{
		// The markers fade out over 0.1 s before base creates the real bullets that replace them.
		foreach (var li in _warningLights)
		{
			li.runRemoveAction(0.1f);
		}
		_warningLights.Clear();

		base.roundCreateBullet(bulletObjs, roundObject);
	}
	
	void addEffect()
	{
		// Makes repeated calls a no-op while an effect exists.
		if (!ObjectConvert.isNull(_effectSa))
		{
			return;
		}
		
		string[] anis = new string[]{"ammo1", "ammo2"};
		
		Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_101");
		
		// Placed two z levels above the boss; OldDaddySkill gives sunlight rays zOrder + 1, so the
		// effect draws over them.
		unit.baseNode.getChild(ShowTag.BattleForeAnimateNode).addChild(sa, unit.node.zOrder + 2);
		sa.visible = false;
		_effectSa = sa;
		
		Boss boss = (Boss)unit;
		string bone = ObjectConvert.toString(_otherConfig["bone"]);
		
		Vector3 pos = boss.sa.getBonePosition(_effectSa.parent, bone);
		
		_effectSa.position = pos;
		
		// Plays ammo1 then ammo2 in a repeating series.
		_effectSa.runSeriesAnimation(anis, 20.0f / 30, true);
	}
	
	void removeEffect()
	{
		if (ObjectConvert.isNull(_effectSa))
		{
			return;
		}
		
		_effectSa.runRemoveActionByAnimation("ammo3");
	}
	
	void addNodeColor()
	{
		Boss boss = (Boss)unit;
		// In rage no backdrop is made, and removeNodeColor checks the same flag to skip removal.
		if (boss.isRage)
		{
			return;
		}
		
		// Adds a black 100x100 (toMP units) quad behind the battle, offset by -10 on both axes so
		// it overhangs the view, and fades it in from opacity 0.
		CCNodeColor node = CCNodeColor.nodeColor(Color.black, new Vector2(FloatConvert.toMP(100), FloatConvert.toMP(100)));
		unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(node, -2);
		
		node.position = new Vector3(-FloatConvert.toMP(10), -FloatConvert.toMP(10));
		
		node.opacity = 0;
		node.fadeTo(0.8f, 10.0f / 30);
		
		this._nodeColor = node;
	}
	
	void removeNodeColor()
	{
		Boss boss = (Boss)unit;
		if (boss.isRage)
		{
			return;
		}
		
		this._nodeColor.runRemoveActionByFadeOut(10.0f / 30);
		this._nodeColor = null;
	}

	void addLights()
	{
		if (this._lights.Count > 0) {
			return;
		}
		var maxRect = this.battleData.spaceBox;
		var backNode = this.unit.baseNode.getChild(ShowTag.BattleBackAnimateNode);
		// Each entry puts a light at one corner of the space box, a further quarter turn round
		// than the last. Its width is the length of the edge it covers: maxRect.width for 0 and
		// -180, maxRect.height for -90 and -270.
		var parObjs = new List<object>() {
			new Dictionary<string, object>() {
				{"point", new Vector3(maxRect.x, maxRect.y)},
				{"rotation", 0},
				{"width", maxRect.width},
			},
			new Dictionary<string, object>() {
				{"point", new Vector3(maxRect.x + maxRect.width, maxRect.y)},
				{"rotation", -90},
				{"width", maxRect.height},
			},
			new Dictionary<string, object>() {
				{"point", new Vector3(maxRect.x + maxRect.width, maxRect.y + maxRect.height)},
				{"rotation", -180},
				{"width", maxRect.width},
			},
			new Dictionary<string, object>() {
				{"point", new Vector3(maxRect.x, maxRect.y + maxRect.height)},
				{"rotation", -270},
				{"width", maxRect.height},
			},
		};
		foreach (Dictionary<string, object> obj in parObjs) {
			var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_14");
			backNode.addChild(sa, -1);
			sa.position = ObjectConvert.toVector3(obj["point"]);
			sa.rotation = ObjectConvert.toFloat(obj["rotation"]);
			sa.setAnimationForTrack(0, "boss_1", false);
			var bone = sa.Skeleton.FindBone("end");
			// Measures the unscaled beam length as the distance from the skeleton origin to its
			// "end" bone.
			var oldDis = Vector3.Distance(Vector3.zero, new Vector3(bone.WorldX, bone.WorldY));
            var newWidth = ObjectConvert.toFloat(obj["width"]);
			// Stretches the beam to span the edge. For example, an "end" bone 200 units out and an
			// 800-unit edge give scaleX 4.
			sa.scaleX = newWidth / oldDis;
			sa.runSeriesAnimation(new string[] {
				"boss_1",
				"boss_light1"
			});
			this._lights.Add(sa);
		}
	}

	void removeLights()
	{
		if (this._lights.Count == 0) {
			return;
		}
		foreach (var li in this._lights) {
			// Each light plays boss_over1 and then removes itself. Clearing the list right away
			// lets addLights build a new set.
			li.runRemoveActionByAnimation("boss_over1");
		}
		this._lights.Clear();
	}
}

}
