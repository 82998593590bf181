/*
 * Decides when a moving unit bounces off a named side, and caps the number of bounces.
 * checkContactSpace records a pending rebound from a contact and returns true once count bounces
 * are used up. The next update checks the unit's velocity against that side and, on success,
 * counts the bounce, stores the angles and calls listener.reboundSucc. start resets the bounce
 * count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class ReboundObject
	{
		public ReboundObjectDelegate listener;
		private Dictionary<string, object> _config;
		private bool _needRebound;
		private string _reboundString;
		private string _prevReboundString;
		private int _currentCount;
		private int _count;

		public float reboundTRadian { get; private set; }
		public int reboundMAngle { get; private set; }
		public Vector3 reboundPoint { get; private set; }
		public Unit unit;

		public ReboundObject (Dictionary<string,object> parameters)
		{
			_config = parameters;
            _count = _config.intValue("count", 0);
		}
		
		
		public void start()
		{
			_currentCount = 0;
		}
		
		public void update(float dt)
		{
			if (!_needRebound)
			{
				return;
			}
			
			if (checkRebound() && listener != null)
			{
				listener.reboundSucc();
			}
			
			_needRebound = false;
			_reboundString = null;
		}
		
		private bool checkRebound()
		{
			Vector3 velocity = (Vector3)unit.getBodyVelocity();
            float radian = velocity.radian(0f);
            // angle is the reversed direction of travel in degrees; example: moving at 150 degrees
            // gives 330.
            int angle = (ObjectConvert.toInt(radian.toAngle(), 0) + 180) % 360;
            int reboundAngle = 0;
		    if (this._reboundString == Lowercase.Left)
            {
                reboundAngle = 0;
            }
            else if (this._reboundString == Lowercase.Right)
            {
                reboundAngle = 180;
            }
            else if (this._reboundString == Lowercase.Top)
            {
                reboundAngle = 270;
            }
            else if (this._reboundString == Lowercase.Bottom)
            {
                reboundAngle = 90;
            }
            float reboundRadian = reboundAngle.toRadian();
            float tRadian = Vector3.zero.radian(Mathf.Cos(radian + FC.PI), Mathf.Sin(radian + FC.PI), reboundRadian.toV3());
            int tAngle = ObjectConvert.toInt(Mathf.Abs(tRadian.toAngle()), 0) % 360;
            // A side more than 90 degrees away from the reversed velocity does not count as a
            // bounce.
            if (tAngle > 90)
            {
                return false;
            }
            // Mirrors the direction across the side's axis; with the left side (0) and angle 330
            // this gives -330, which points the same way as 30 degrees.
            int mAngle = reboundAngle * 2 - angle;
            float mRadian = mAngle.toRadian();
			_currentCount += 1;
			_prevReboundString = _reboundString;
			this.reboundMAngle = reboundAngle;
			this.reboundTRadian = mRadian;

			return true;
		}
		
		public bool checkContactSpace (Contact contact)
		{
			if (_currentCount < _count)
			{
				// A contact with the side of the last counted bounce is ignored, except when both
				// names are null. A later contact in the same frame overwrites the pending one.
				if (contact.otherColliderName != _prevReboundString || (contact.otherColliderName == null && _prevReboundString == null))
				{
					_needRebound = true;
					_reboundString = contact.otherColliderName;
					reboundPoint = contact.contactPoint;
				}
				
				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
