/*
 * Keeps a unit wandering inside the part of the space box to the right of the fraction "x" of its
 * width. _leaveBox is that region; _areaBox is that region shrunk by half the body size on each
 * side, with its four corners kept in _areaPoints. The unit picks a new direction whenever it
 * leaves _leaveBox or every interval seconds. It stops changing course once duration has elapsed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class ReflectLocus : Locus
	{
		private Rect _leaveBox;
		private Rect _areaBox;

		private float _currentDelay;
		private float _delay;
		private float _interval;
		private List<Vector3> _areaPoints;
		private ReflectLocusStatus _status;

		ReflectLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_interval = parameters.floatValue("interval", 0);
			_duration = parameters.floatValue("duration", 0);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			var board = battleData;
			var spaceBox = board.spaceBox;
			var x = _config.floatValue("x", 0) * spaceBox.width;
			_leaveBox = new Rect(x, 0, spaceBox.width - x, spaceBox.height);
			var bodySize = this.unit.getBodyCollisionSize();
			// Example: a space width of 1000, x 0.2 and a body 40 wide give a _leaveBox starting
			// at x 200 with width 800, and an _areaBox starting at x 220 with width 760.
			_areaBox = new Rect(x + bodySize.x / 2, 0 + bodySize.y / 2, spaceBox.width - x - bodySize.x, spaceBox.height - bodySize.y);
			_areaPoints = new List<Vector3>();
			_areaPoints.Add(new Vector3(_areaBox.x, _areaBox.y));
			_areaPoints.Add(new Vector3(_areaBox.x + _areaBox.width, _areaBox.y));
			_areaPoints.Add(new Vector3(_areaBox.x + _areaBox.width, _areaBox.y + _areaBox.height));
			_areaPoints.Add(new Vector3(_areaBox.x, _areaBox.y + _areaBox.height));
			if (_config.ContainsKey("startAngle"))
			{
				changeDirection(_config.floatValue("startAngle", 0).toRadian());
			}
			else
			{
				changeDirectionAndMove();
			}
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_duration <= _elapsed)
			{
				return;
			}
			Vector3 vec = unit.bodyCenter;
			Vector3 cVec = new Vector3(vec.x, vec.y);
			// Begin means the unit has not yet entered _leaveBox, so exits are only checked after
			// it has.
			if (_status == ReflectLocusStatus.Begin)
			{
				if (_leaveBox.Contains(cVec))
				{
					status = ReflectLocusStatus.MoveIn;
				}
			}
			else if (_status == ReflectLocusStatus.MoveIn)
			{
				if (!_leaveBox.Contains(cVec))
				{
					changeDirectionAndMove();
				}
				else
				{
					_currentDelay += dt;
					if (_currentDelay >= _delay)
					{
						changeDirectionAndMove();
					}
				}
			}
		}

		void changeDirectionAndMove()
		{
			Vector3 vec = unit.bodyCenter;
			Vector3 cVec = new Vector3(vec.x, vec.y);
			float direction = 0;
			bool inside = _areaBox.Contains(cVec);
			if (inside)
			{
				direction = FC.PIX2.toWDRandom01();
			}
			else
			{
				// Outside _areaBox, the direction is chosen within the span of angles between the
				// unit and the four corners, each normalized to [0, 2π).
				float min = FC.PIX2;
				float max = 0;
				foreach (var point in _areaPoints)
				{
					float radian = point.radian(cVec);
					if (radian < 0)
					{
						radian += FC.PIX2;
					}
					min = Mathf.Min(radian, min);
					max = Mathf.Max(radian, max);
				}

				// A span over PI means the corners straddle angle 0, so max is shifted down by 2π;
				// for example, 350° and 10° become -10° to 10°.
				if (max - min > FC.PI)
				{
					max -= FC.PIX2;
					direction = max + (min - max).toWDRandom01();
				}
				else
				{
					direction = min + (max - min).toWDRandom01();
				}
			}
			changeDirection(direction);
		}

		void changeDirection(float angle)
		{
			Vector3 vec = unit.bodyCenter;
			Vector3 cVec = new Vector3(vec.x, vec.y);
			unit.updateLinearVelocity(_speed, angle);
			_delay = _interval;
			_currentDelay = 0;
			if (_leaveBox.Contains(cVec))
			{
				status = ReflectLocusStatus.MoveIn;
			}
			else
			{
				status = ReflectLocusStatus.Begin;
			}
		}
	}
}
