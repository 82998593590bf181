/*
 * Shows a buff card effect that rides on the hero, or else on the first unit of the Hero group,
 * and ends once its Spine animation has played through. startWithUnit builds the effect beside the
 * followed unit. updateTransform places it again every frame, and isDone reports the flag that
 * update or a missing unit sets.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	public class BuffCardDisplay: SkillInterval
	{
		private string _buffKey;
		private SkeletonAnimation _sa;
		private CCSprite _sprite;
		private float _currentDelay;
		private float _delay;
		private Bone _bone;
		private Bone _bone1;
		private Bone _bone2;
		private Bone _followBone;
		private Unit _followUnit;
		private bool _normalOver;

		public BuffCardDisplay ()
		{
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_buffKey = parameters["key"].toString();
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			if (unitMgr.heroExist) {
				_followUnit = unitMgr.hero;
			} else {
				_followUnit = unitMgr.getFirstUnit(UnitGroup.Hero);
			}
			// With no unit to follow, the effect is done at once and nothing is created.
			if (_followUnit == null) {
				_normalOver = true;
				return;
			}
			
			_followBone = _followUnit.sa.Skeleton.FindBone("buff2");
			_sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_132");
			_followUnit.parent.addChild(_sa, _followUnit.zOrder + 1);

			TrackEntry track = _sa.setAnimationForTrack(0, "ui2", false);
			// The length of the one-shot animation becomes the lifetime that update counts toward.
			_delay =  track.Animation.Duration;
			_bone = _sa.Skeleton.FindBone("card_ctrl");
			_bone1 = _sa.Skeleton.FindBone("card_ctrl1");
			_bone2 = _sa.Skeleton.FindBone("card_ctrl2");

			_sprite = CCSprite.sprite("BuffIcon" + _buffKey + ".png");
			_sa.addChild(_sprite);

			updateTransform();
		}

		override public void update (float dt)
		{
			base.update(dt);
			// Ends early once the followed unit's node is gone, before any of its bones are read
			// again.
			if (!_followUnit.nodeExist) {
				_normalOver = true;
				return;
			}

			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				_normalOver = true;
			}
			updateTransform();
		}

		override public void stop ()
		{
			INodeChild.removeFromParent(ref _sa);
			_sprite = null;
			_bone = null;
			_bone1 = null;
			_bone2 = null;
			_followBone = null;
			_followUnit = null;
			base.stop();
		}

		override public bool isDone ()
		{
			return _normalOver;
		}

		private void updateTransform ()
		{
			updateSa();
			updateSprite();
		}

		private void updateSa ()
		{
			// Carries the buff2 bone from the unit's skeleton space through world space into the
			// space of the effect's parent, so the effect tracks that bone.
			_sa.position = _sa.parent.convertToNodeSpace(_followUnit.sa.convertToWorldSpace(_followBone.WorldX, _followBone.WorldY));
		}

		private void updateSprite ()
		{
			_sprite.position = new Vector3(_bone.WorldX, _bone.WorldY);
			_sprite.rotation = _bone.WorldRotationX;
			var scale1 = _sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(_bone1.WorldX, _bone1.WorldY));
			var scale2 = _sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(_bone2.WorldX, _bone2.WorldY));
			// Scale fits the sprite's width to the gap between card_ctrl1 and card_ctrl2; bones
			// 100 apart with a 50 wide sprite give a scale of 2.
			_sprite.scale = (Vector3.Distance(scale1, scale2)) / _sprite.contentSize.x;
		}
	}
}
