/*
 * Bounces a Boss vertically at the locus speed, starting in a random direction. Each update pushes
 * it at FC.PI_2 while going up or FC.PI_2 × 3 while going down. It reverses when
 * numSpaceTSContacts (going up) or numSpaceBSContacts (going down) is above zero. stop clears its
 * velocity.
 */
using UnityEngine;

namespace GamePlay
{
    public class VerticalLocus : Locus
    {
        #region private
        
        string _moveDirection;
        
        #endregion

        #region super methods

        public VerticalLocus()
        {

        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

			// 随机决定上下
			float rd = 1f.toWDRandomMINUS11();
			// A random value of exactly 0 picks down.
			_moveDirection = rd > 0 ? "up" : "down";
        }

        public override void  update(float dt)
        {
            base.update(dt);

			Boss boss = (Boss)this.unit;
			if (_moveDirection == "up")
			{
                if (boss.numSpaceTSContacts > 0)
                {
					_moveDirection = "down";
					boss.updateLinearVelocity(this._speed, FC.PI_2 * 3f);
                }
                else
                {
					boss.updateLinearVelocity(this._speed, FC.PI_2);
                }
			}
			else
			{
				if (boss.numSpaceBSContacts > 0)
				{
					_moveDirection = "up";
					boss.updateLinearVelocity(this._speed, FC.PI_2);
				}
				else
				{
					boss.updateLinearVelocity(this._speed, FC.PI_2 * 3f);
				}
			}

        }

        public override void  stop()
        {
		    this.unit.removeLinearVelocity();
		    
            base.stop();
        }
        
        #endregion
    }
}
