/*
 * Picks the point a flying monster heads for: y follows a target's damage-center y, while x is
 * either the flyer's own damage-center x (keepX) or half the flyer's body collision width. A
 * target other than the monster's hero is cast to Boss and followed while it is assailable and
 * updates are on. Otherwise the last stored _beginVec is kept and updates stop. With no such
 * target the hero is followed instead, and the point is always passed through getRoomAvailableVec.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class FlyLeftTowardLocus :FlyTowardLocus
    {
        #region 变量

        /// <summary>
        /// Read from "keepX" (default false); when true the target x is the flyer's own current x,
        /// so only y changes.
        /// </summary>
        private bool _keepX;

        #endregion

        #region 构造析构

        public FlyLeftTowardLocus()
        {
        }

        #endregion

        #region 方法

        public override void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            this._keepX = DictionaryConvert.boolValue<string,object>(parameters,"keepX",false);
        }

        /// <summary>
        /// Unlike the base version, which uses the screen center and turns updates off, the default
        /// point here is the tracked point, which falls back to the hero.
        /// </summary>
        protected override Vector3 getDefaultTowardTargetVec()
        {
            return this.getTargetVec();
        }


        protected override Vector3 getTargetVec()
        {
            Unit proxiedUnit = this.unit;
            Unit targetUnit = null;

            float targetVecX = 0;
            float targetVecY = 0;

            Monster proxiedMonster = (Monster)this.unit;
            if(this.targetExist && this.targetUnit != proxiedMonster.hero)
            {
                targetUnit = this.targetUnit;

                Boss targetBoss = (Boss)targetUnit;
                // Tracking continues only while updates are on and the boss is assailable.
                if (this._updateTargetVec && targetUnit != null && targetBoss.getAssailable())
                {
                    Vector2 collisionSize = proxiedUnit.getBodyCollisionSize();
                    Vector3 damageCenter = targetUnit.damageCenter;

                    if(this._keepX)
                    {
                        targetVecX = proxiedUnit.damageCenter.x;
                    }
                    else
                    {
                        // A flyer 2 units wide aims at x = 1 wherever the target stands.
                        targetVecX = collisionSize.x * 0.5f;
                    }
                    targetVecY = damageCenter.y;

                    this._beginVec = new Vector3(targetVecX,targetVecY);
                }
                else
                {
                    // From here on, later calls reuse the stored point.
                    this._updateTargetVec = false;

                    targetVecX = this._beginVec.x;
                    targetVecY = this._beginVec.y;
                }
            }
            else
            {
                targetUnit = proxiedMonster.hero;

                // With no hero both coordinates stay 0, so the clamped origin is returned.
                if(targetUnit != null)
                {
                    Vector2 collisionSize = proxiedUnit.getBodyCollisionSize();
                    Vector3 damageCenter = targetUnit.damageCenter;

                    if(this._keepX)
                    {
                        targetVecX = proxiedUnit.damageCenter.x;
                    }
                    else
                    {
                        targetVecX = collisionSize.x * 0.5f;
                    }
                    targetVecY = damageCenter.y;

                    this._beginVec = new Vector3(targetVecX,targetVecY);
                }
            }

            return proxiedUnit.getRoomAvailableVec(new Vector3(targetVecX,targetVecY));
        }

        #endregion

    }
}
