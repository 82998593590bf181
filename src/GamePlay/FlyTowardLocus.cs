/*
 * Moves a flying monster toward a point on a target unit, recomputing that point while the target
 * can still be reached. initialize reads the target, an optional starting point, whether to keep
 * updating, and a follow point and offset. startWithUnit falls back to the monster's hero when
 * there is no target and seeds _beginVec. Each update runs the base update and then updateLocus,
 * which calls updateMoveToTargetVec. getTargetVec refreshes _beginVec on each call until the
 * target is null or an unassailable boss, then keeps the last point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay 
{
    public class FlyTowardLocus :FlyLocus
    {
        #region 变量

        /// <summary>
        /// Fractions of the target's scaled collision size added to its damage center; the default
        /// (0.5, 0.5) shifts by half the size on each axis.
        /// </summary>
        Vector3 _followPoint;
        Vector3 _followOffset;

        #endregion
        #region 构造析构

        public FlyTowardLocus()
        {

        }

        #endregion

        #region 方法

        public override void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            this.targetUnit = DictionaryConvert.objectValue<string,object>(parameters,"targetUnit",null) as Unit;
            // Set to true before the keys are read, so an explicit "updateTargetVec" entry
            // overrides it.
            this._updateTargetVec = true;

            if (parameters.ContainsKey("beginVec"))
            {
                this._beginVec = ObjectConvert.toVector3(parameters["beginVec"]);
            }

            if (parameters.ContainsKey("updateTargetVec"))
            {
                this._updateTargetVec = ObjectConvert.toBool( parameters["updateTargetVec"],false);
            }

            this._followPoint = DictionaryConvert.vector3Value<string,object>(parameters,"followPoint",
                new Vector3(0.5f,0.5f));
            this._followOffset = DictionaryConvert.vector3Value<string,object>(parameters,"followOffset");
        }

        public override  void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Monster caller = (Monster)this.unit;
            if (!this.targetExist)
            {
                this.targetUnit = caller.hero;
            }

            // When updates are off, _beginVec keeps the "beginVec" parameter, if one was given.
            if(this._updateTargetVec)
            {
                if (this.targetExist)
                {
                    this._beginVec = this.getTargetVec();
                }
                else
                {
                    this._beginVec = this.getDefaultTowardTargetVec();
                }
            }
        }

        public override void update(float dt)
        {
            base.update(dt);
            this.updateLocus(dt);
        }

        protected virtual void updateLocus(float dt)
        {
            this.updateMoveToTargetVec(10);
        }


        protected override Vector3 getTargetVec()
        {
            Unit targetUnit = this.targetUnit;
            float targetVecX = 0;
            float targetVecY = 0;

            if (this._updateTargetVec)
            {
                bool canToTarget = true;
                // A target that is gone (deleted in flight) keeps the last point, as an
                // unassailable boss does.
                if (targetUnit == null || targetUnit.group == UnitGroup.Boss)
                {
                    // Null targets and unassailable bosses stop tracking; any other non-null unit
                    // stays reachable.
                    canToTarget = targetUnit != null && ((Boss)targetUnit).getAssailable();
                }

                if(canToTarget)
                {
                    Vector3 damageCenter = targetUnit.damageCenter;
                    Vector2 collisionSize = targetUnit.getBodyCollisionSize();

                    // Example: damage center x 4, scaleX 1, width 2 and followPoint.x 0.5 give 5;
                    // scaleX -1 gives 3, mirroring the point.
                    targetVecX = damageCenter.x + targetUnit.scaleX * collisionSize.x * this._followPoint.x;
                    targetVecY = damageCenter.y + targetUnit.scaleY * collisionSize.y * this._followPoint.y;
                    // The offset is added unscaled, after the follow point.
                    this._beginVec = new Vector3(targetVecX,targetVecY) + this._followOffset;        
                }
                else
                {
                    this._updateTargetVec = false;
                }
            }

            // Clamped on every call, including when the stored point was not refreshed.
            return unit.getRoomAvailableVec(this._beginVec);
        }

        protected virtual Vector3 getDefaultTowardTargetVec()
        {
            Unit proxiedUnit = this.unit;

            Vector3 beginVec = proxiedUnit.getScreenCenterPos();
            // The screen center is a fixed point, so tracking is switched off.
            this._updateTargetVec = false;

            return beginVec;
        }

        #endregion
    }
}
