/*
 * Moves a unit from its current position to a configured room location by playing a path animation
 * whose moveBone the unit follows. startWithUnit scales and rotates the skeleton so its
 * startBone-to-stopBone span matches the span from the unit to the target. update copies
 * moveBone's position onto the unit's body each frame. The locus ends once the body is within 0.2
 * (after toMP) of the target.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class SaPathLocus : Locus
    {
        #region private members
        
        Bone _startBone;
        Bone _stopBone;
        Bone _moveBone;
		
        SkeletonAnimation _sa;
        Vector3 _targetVec;

		#endregion

        #region super methods

        public SaPathLocus()
        {

        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
			
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(_config.stringValue("sa"));
			
            INode node = this.unit.baseNode.getChild(ShowTag.BattleBackAnimateNode);
            node.addChild(sa);

            sa.setAnimationForTrack(0, _config.stringValue("animation"), false);
			
			_startBone = sa.skeleton.FindBone(_config.stringValue("startBone"));
            _stopBone = sa.skeleton.FindBone(_config.stringValue("stopBone"));
            _moveBone = sa.skeleton.FindBone(_config.stringValue("moveBone"));
			
			Vector3 startPoint = new Vector3(_startBone.WorldX, _startBone.WorldY);
			Vector3 stopPoint = new Vector3(_stopBone.WorldX, _stopBone.WorldY);
			float spDis = Vector3.Distance(startPoint, stopPoint);
			Vector3 ogPoint = this.unit.position;

			Vector3 target = this.unit.getRoomLocationVec(_config.dictionaryValue("targetLocation"));
			float tDis = Vector3.Distance(ogPoint, target);
			
			// Scale is the unit-to-target distance over the bone span. For example, 400 over 200
			// gives 2.
			sa.scale = tDis / spDis;
			
			float oaAngle = ogPoint.radian(target);
            float spAngle = startPoint.radian(stopPoint);
			// The rotation turns the bone direction onto the unit-to-target direction, converted
			// from radians to an angle.
			sa.rotation = (oaAngle - spAngle).toAngle();

			sa.position = ogPoint - startPoint;
			
			_sa = sa;
			_targetVec = target;
        }

        public override void  update(float dt)
        {
            base.update(dt);
			
            Vector3 v3v = new Vector3(_moveBone.WorldX, _moveBone.WorldY);
            v3v = _sa.convertToWorldSpace(v3v);
            // The bone is converted through world space into the unit's parent space before the
            // body is moved.
            v3v = unit.parent.convertToNodeSpace(v3v);
			
			unit.setBodyPosition(v3v);
			
            if (unit.bodyCenter.similar(_targetVec, 0.2f.toMP()))
            {
                arriveTarget();
            }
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
		
		#region SaPathLocus specific method

		protected override void arriveTarget()
        {
            base.arriveTarget();
			// Setting _normalOver marks the locus as finished.
			this._normalOver = true;
        }
		
		#endregion
    }
}
