/*
 * Moves a unit along a path animation stretched between bones of two other skeleton animations
 * passed in the config, so the path follows them as they move. startWithUnit creates the path
 * skeleton and records the length and angle from its startBone to its stopBone, then runs
 * updateLocus. Each update refits the path so it starts at the start skeleton's bone and spans to
 * the stop skeleton's bone. It then puts the unit on moveBone and ends the locus once the unit is
 * within 0.2 (after toMP) of the stop point.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class SaMovePathLocus : Locus
    {
        #region private members

        Bone _startBone;
        Bone _stopBone;
        Bone _moveBone;

        SkeletonAnimation _sa;
        Vector3 _targetVec;

		SkeletonAnimation _startSa;
		Bone _startSaBone;
		Vector3 _startSaBonePoint;

		SkeletonAnimation _stopSa;
		Bone _stopSaBone;
		Vector3 _stopSaBonePoint;

		float _locusDistance;
		float _locusRadian;
		Vector3 _locusStartPoint;

		#endregion

        #region super methods

        public SaMovePathLocus()
        {

        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
			
			_startSa = _config.objectValue("startSa") as SkeletonAnimation;
            _startSaBone = _startSa.skeleton.FindBone(_config.stringValue("startSaBone"));
			_stopSa = _config.objectValue("stopSa") as SkeletonAnimation;
			_stopSaBone = _stopSa.skeleton.FindBone(_config.stringValue("stopSaBone"));

			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(_config.stringValue("sa"));
            INode node = this.unit.baseNode.getChild(ShowTag.BattleBackAnimateNode);
            node.addChild(sa);

            sa.setAnimationForTrack(0, _config.stringValue("animation"), false);

			_startBone = sa.skeleton.FindBone("startBone");
            _stopBone = sa.skeleton.FindBone("stopBone");
            _moveBone = sa.skeleton.FindBone("moveBone");

			Vector3 spv = new Vector3(_startBone.WorldX, _startBone.WorldY);
			Vector3 spv2 = new Vector3(_stopBone.WorldX, _stopBone.WorldY);

			// These are measured in the path skeleton's own unscaled space and serve as the
			// reference span for the scale and rotation set in updateLocus.
			_locusDistance = Vector3.Distance(spv, spv2);
			_locusRadian = spv.radian(spv2);
			_locusStartPoint = spv;

            _sa = sa;

			updateLocus(0.0f);
        }

        public override void  update(float dt)
        {
            base.update(dt);

			updateLocus(dt);

            if (this.unit.bodyCenter.similar(_targetVec, 0.2f.toMP()))
            {
                arriveTarget();
            }
        }

		void updateLocus(float dt)
		{
			// When a source skeleton has no parent, its last computed bone point is kept (zero
			// before any), so the path end stays put.
			if (_startSa.parentExist) {
				Vector3 v = new Vector3(_startSaBone.WorldX, _startSaBone.WorldY);
	            v = _startSa.convertToWorldSpace(v);
	            v = _sa.parent.convertToNodeSpace(v);
				_startSaBonePoint = v;
			}

			if (_stopSa.parentExist) {
				Vector3 v = new Vector3(_stopSaBone.WorldX, _stopSaBone.WorldY);
				v = _stopSa.convertToWorldSpace(v);
				v = _sa.parent.convertToNodeSpace(v);
				_stopSaBonePoint = v;
			}

			_sa.position = _startSaBonePoint;

			// 计算缩放比例
			Vector3 tempP = _startSaBonePoint;
			float dis = Vector3.Distance(tempP, _stopSaBonePoint);
			// Scale is the current span over the reference span. For example, 300 over 150 gives
			// 2.
			_sa.scale = dis / _locusDistance;

			// 计算旋转角度
			float angle = new Vector3(tempP.x, tempP.y).radian(new Vector3(_stopSaBonePoint.x, _stopSaBonePoint.y));
			// The rotation is the radian difference between the current and reference directions,
			// converted to an angle.
			_sa.rotation = (angle - _locusRadian).toAngle();

			// The target follows the stop bone each frame, so the arrival check in update compares
			// against a moving point.
			_targetVec = _stopSaBonePoint;

			Vector3 v3v = new Vector3(_moveBone.WorldX, _moveBone.WorldY);
            v3v = _sa.convertToWorldSpace(v3v);
            v3v = _sa.parent.convertToNodeSpace(v3v);
			// moveBone is read after the skeleton's position, scale and rotation are set this
			// frame.
			this.unit.setBodyPosition(v3v);
		}

        public override void  stop()
        {
			_startBone = null;
			_stopBone = null;
			_moveBone = null;
			INodeChild.removeFromParent(ref _sa);
            base.stop();
        }

		#endregion

		
		#region SaMovePathLocus specific method

		protected override void arriveTarget()
        {
            base.arriveTarget();
			// Setting _normalOver marks the locus as finished.
			this._normalOver = true;
        }
		
		#endregion
    }
}
