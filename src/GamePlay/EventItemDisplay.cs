/*
 * Shows a boss's event-item letter. A looping background effect sits under the boss skeleton, and
 * a letter sprite, chosen from the boss config's "letter" value, follows the background's "kdi"
 * bone in position, scale and rotation every frame. When the unit is deleted, prepareDeleteUnit
 * drops the event item for that letter in two cases: the boss reached zero lives without suicide,
 * or UnitDropEventItem is set.
 */
using System;

namespace GamePlay
{
	public class EventItemDisplay : SkillInterval
	{

		bool _normalOver;

		Spine.Unity.SkeletonAnimation _bgSa;

		Spine.Bone _bone;

		CCSprite _letterSprite;

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			var boss = this.unit as Boss;
			var sa = cacheMgr.getSkeletonAnimationForKey ("eft_ui_28");
			// The z orders put the background two below the boss skeleton and the letter one below
			// it, so the letter draws over the background.
			boss.node.addChild (sa, boss.sa.zOrder - 2);
			sa.setAnimationForTrack (0, "ui1", true);
			_bgSa = sa;
			_bone = _bgSa.Skeleton.FindBone ("kdi");

			// For example, a letter of "a" loads "EventBoxIconA.png".
			var letter = ObjectConvert.toString(boss.config["letter"]).ToUpper();
			var spriteName = "EventBoxIcon" + letter + ".png";

			CCSprite sprite = CCSprite.sprite (spriteName);
			boss.node.addChild (sprite, boss.sa.zOrder - 1);
			_letterSprite = sprite;
			// The bone position is taken from background skeleton space to world space, then into
			// the sprite's parent space.
			_letterSprite.position = _letterSprite.parent.convertToNodeSpace (_bgSa.convertToWorldSpace (_bone.WorldX, _bone.WorldY));
			_letterSprite.scale = _bone.WorldScaleX;
			_letterSprite.rotation = _bone.WorldRotationX;
		}

		public override void update (float dt)
		{
			base.update (dt);

			_letterSprite.position = _letterSprite.parent.convertToNodeSpace (_bgSa.convertToWorldSpace (_bone.WorldX, _bone.WorldY));
			_letterSprite.scale = _bone.WorldScaleX;
			_letterSprite.rotation = _bone.WorldRotationX;
		}

		public override void stop ()
		{
			_bone = null;
			_letterSprite = null;

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override bool prepareDeleteUnit ()
		{
			bool isKillBySelf = true;
			if (!unit.currentLives.isZero ()) 
			{
				isKillBySelf = false;
			}
			if (unit.otherData.UnitSuicide) 
			{
				isKillBySelf = false;
			}

			bool dropCondition = isKillBySelf;
			var isBowOut = unit.otherData.UnitDropEventItem;
			// UnitDropEventItem can only force a drop; it never cancels one earned by a kill.
			if (isBowOut) 
			{
				dropCondition = isBowOut;
			}

			if (dropCondition) 
			{
				var boss = unit as Boss;
				boss.dropOutEventItem (ObjectConvert.toString(boss.config["letter"]).ToUpper());
			}

			return true;
		}

	}
}
