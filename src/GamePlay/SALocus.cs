/*
 * Makes a unit follow a bone of a cached Spine skeleton animation, so the animation's orbit drives
 * the unit's position and facing. startWithUnit places the skeleton according to the config "type"
 * (stay, move or turn). It can refit the skeleton with the orbit "extra" block, then snaps the
 * unit to the bone. update scrolls the skeleton with the scene for the move type, and in Stay
 * status keeps the unit on the bone while sampling recent positions. When track 0 completes,
 * arriveTarget sets the status to Over and sends monsters off along their last sampled direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class SALocus : Locus
    {
        SkeletonAnimation _sa;
        Bone 		_bone;
        bool 		_needRotate;
        Vector3 	_prevVec;
        Vector3 	_currVec;
        float 		_currentDelay;
        float 		_delay;
        Vector3 	_fixPosition;
		string 		_type;
		const string SALocusTypeStay = "stay";
		const string SALocusTypeMove = "move";
		const string SALocusTypeTurn = "turn";
		
		SALocusStatus status;
		
		#region override BaseLocus method

        public SALocus()
        {

        }

        public override void  initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            // 更新间隔
            _delay = 0.1f;
        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

			// 类型
			_type = _config.stringValue("type");
			if (_type == null)
			{
				// A missing type behaves as stay, which uses the location branch below.
				_type = SALocusTypeStay;
			}

			// 固定位置
			_fixPosition = _config.vector3Value("fixPosition");

			// orbit
			Dictionary<string, object> orbit = _config.dictionaryValue("orbit");
			string skeletonKey = orbit.stringValue("key");
			string animation = orbit.stringValue("animation");
			_needRotate = orbit.boolValue("needRotate");

			if (unit.group != UnitGroup.Bullet)
			{
				// Bullets keep their own angle handling. Other units face by the skeleton when
				// needRotate is set, else BehindShoulder.
				this.unit.fixAngleType = _needRotate ? FixAngleType.Skeleton : FixAngleType.BehindShoulder;
			}

			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(skeletonKey);
            INode node = this.unit.baseNode.getChild(ShowTag.BattleBackSkeletonNode);
            node.addChild(sa);

            // Only completion of track 0, the orbit animation started below, ends the locus. Spine
            // events from any track go to the skill manager.
            sa.state.Complete += delegate(TrackEntry trackEntry) {
				if (trackEntry.TrackIndex == 0)
                {
					this.arriveTarget();
				}
			};
            sa.state.Event += delegate(TrackEntry trackEntry, Spine.Event e) {
                this.unit.skillManager.runAnimationEvent(e);
            };
            sa.setAnimationForTrack(0, animation, false);

			_sa = sa;

			BattleData bd = this.battleData;
			Vector3 point = bd.adaptDeviceData.point;
            _sa.scaleX = bd.adaptDeviceData.scaleX;
            _sa.scaleY = bd.adaptDeviceData.scaleY;

			if (_type == SALocusTypeMove)
			{
				// The move type starts one space-box width to the right and is scrolled left in
				// update.
				_sa.position = new Vector3(point.x + bd.spaceBox.width, point.y);
			}
			else if (_type == SALocusTypeTurn)
			{
				_sa.position = new Vector3(bd.spaceBox.width, point.y);
				// The turn type sits at the space-box width and is mirrored horizontally, with an
				// optional orbit offset added.
				_sa.scaleX *= -1.0f;
				if (orbit.ContainsKey("offset"))
				{
					Vector3 tempoffset = orbit.vector3Value("offset");
					_sa.position += tempoffset;
				}
			}
			else
			{
				Dictionary<string, object> dic = _config.dictionaryValue("location");
				if (dic != null)
				{
					Vector3 offset = this.unit.getRoomLocationVec(dic);
					// Only x and y of the room location offset are added to the adapted point.
					point = new Vector3(point.x + offset.x, point.y + offset.y);
				}
				_sa.position = point;
			}

			if (orbit.ContainsKey("extra"))
			{
				Dictionary<string, object> extra = orbit.dictionaryValue("extra");
				Vector3 extraPoint = extra.vector3Value("point");
				Vector3 extraTargetPoint = extra.vector3Value("targetPoint");
				// The extra block fits the skeleton so the span from bone to targetBone matches
				// the configured point-to-targetPoint span. Rotation is the difference of their
				// angles, and scale is the ratio of lengths; for example, 200 over a bone span of
				// 100 gives scale 2. It also resets position to the adapted point, replacing the
				// type-based placement above.
				float oa = extraPoint.radian(extraTargetPoint);
				float orbitAngle = oa.toAngle();
				float distance = Vector3.Distance(extraPoint, extraTargetPoint);

				Bone bone = _sa.skeleton.FindBone(extra.stringValue("bone"));
				Bone targetBone = _sa.skeleton.FindBone(extra.stringValue("targetBone"));

				Vector3 bonePoint = new Vector3(bone.WorldX, bone.WorldY);
				bonePoint = _sa.convertToWorldSpace(bonePoint);
				bonePoint = this.unit.baseNode.convertToNodeSpace(bonePoint);

				Vector3 targetBonePoint = new Vector3(targetBone.WorldX, targetBone.WorldY);
				targetBonePoint = _sa.convertToWorldSpace(targetBonePoint);
				targetBonePoint = this.unit.baseNode.convertToNodeSpace(targetBonePoint);

				float extraDistance = Vector3.Distance(bonePoint, targetBonePoint);
				float extraAngle = bonePoint.radian(targetBonePoint);
				float extraAa = extraAngle.toAngle();

				_sa.position = point;
				_sa.rotation = orbitAngle - extraAa;

				float s = distance / extraDistance;
				_sa.scale = s;
			}

            string boneName = orbit.stringValue("bone");
			_bone = _sa.skeleton.FindBone(boneName);
			// Puts the unit on the bone before the samples below read its damage center.
			updateTransform();

			_prevVec = this.unit.damageCenter;
			_currVec = _prevVec;

			status = SALocusStatus.Stay;
            
			float orbitBoneRotation = 0;
			if (_bone != null)
			{
				orbitBoneRotation = _bone.WorldRotationX;
			}
			// The bone's world rotation is stored on the unit, or 0 when the bone was not found.
			this.unit.setOtherInfo("OrbitBoneRotation", orbitBoneRotation);
        }

        public override void  update(float dt)
        {
            base.update(dt);
			// The animation plays at the unit's speed multiple.
			_sa.timeScale = this.unit.speedMutiple;

			if (_type == SALocusTypeMove)
			{
				BattleScene bs = (BattleScene) this.unit.baseNode.baseScene;
				_sa.position += new Vector3(bs.getSpaceSpeed() * -1.0f * dt, 0);
			}

			if (status == SALocusStatus.Stay)
			{
				updateTransform();

				_currentDelay += dt;
	            if (_currentDelay >= _delay)
	            {
                    _currentDelay = 0.0f;
					Vector3 v = this.unit.damageCenter;
					float d = Vector3.Distance(v, _currVec);
					// Moves of 0.1 or less are ignored, so the two samples keep a usable direction
					// when the unit barely moves.
					if (d > 0.1)
					{
						_prevVec = _currVec;
						_currVec = v;
					}
	            }
			}
        }

		/// <summary>
		/// Converts the bone's skeleton position through world space into the unit's parent space
		/// and moves the body there. A positive fixPosition component pins that axis, while zero or
		/// negative leaves it free. The unit is then turned along the direction from its previous
		/// body center to the new one.
		/// </summary>
		void updateTransform()
		{
			if (_bone == null)
			{
				return;
			}
			
			Vector3 v = new Vector3(_bone.WorldX, _bone.WorldY);
			v = _sa.convertToWorldSpace(v);
			v = this.unit.parent.convertToNodeSpace(v);
			if (_fixPosition.x > 0)
			{
				v.x = _fixPosition.x;
			}
			if (_fixPosition.y > 0)
			{
				v.y = _fixPosition.y;
			}
			
			Vector3 nextPosition = v;
			Vector3 currentPosition = this.unit.bodyCenter;
			this.unit.setBodyPosition(nextPosition);
			this.unit.fixAngle(currentPosition.radian(nextPosition));
		}

        public override void  stop()
        {
			// Clearing the bone makes updateTransform return early from here on.
			_bone = null;
			
			INodeChild.removeFromParent(ref _sa);
			
            base.stop();
        }

		#endregion

		
		#region SALocus specific method

		protected override void arriveTarget()
        {
			// 如果是移动类型的,调用arriveTarget没有任何意义
			if (_type == SALocusTypeMove)
			{
				return;
			}

			status = SALocusStatus.Over;

            // 如果继续向上飞
            base.arriveTarget();

			// The exit heading is the angle from the older sample to the newer one, at a fixed
			// speed of 10.
			if (this.unit.group == UnitGroup.Monster)
			{
				float moveVelocity = 10.0f;
				float radian = _prevVec.radian(_currVec);
            	this.unit.updateLinearVelocity(moveVelocity, radian);
            }
        }
		
		#endregion
    }
}
