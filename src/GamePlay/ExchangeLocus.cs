/*
 * Moves a unit back and forth between two points: the configured exchange location shifted by
 * otherData.activateVec, and its body center at start. It waits in Stay until
 * BossExchangeGroupControlNeedExchange is raised. It then moves to the next target for
 * distance/speed seconds, after which it stops and raises BossExchangeGroupControlExchangeOver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class ExchangeLocus : Locus
	{
		private List<Vector3> _targetVecs;
		private Vector3 _tVec;
		private int _currentIndex;

		private float _currentDelay;
		private float _delay;
		private ExchangeLocusStatus _status;

		ExchangeLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				_status = value;
				_currentDelay = 0;
				if (_status == ExchangeLocusStatus.Move)
				{
					// The target is read before the index advances, and the index toggles 0, 1, 0,
					// so the first move goes to the exchange location.
					_tVec = _targetVecs[_currentIndex];
					unit.updateLinearVelocity(_speed, _tVec);
					// Travel time; for example, distance 200 at speed 100 gives 2 seconds before
					// the return to Stay.
					_delay = Vector3.Distance(unit.bodyCenter, _tVec).toDP() / _speed;
					_currentIndex++;
					if (_currentIndex >= _targetVecs.Count)
					{
						_currentIndex = 0;
					}
					// Both group flags are cleared on departure, so the next exchange needs a
					// fresh request.
					unit.otherData.BossExchangeGroupControlNeedExchange = false;
					unit.otherData.BossExchangeGroupControlExchangeOver = false;
				}
				else if (_status == ExchangeLocusStatus.Stay)
				{
					unit.removeLinearVelocity();
					unit.otherData.BossExchangeGroupControlExchangeOver = true;
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_targetVecs = new List<Vector3>();
			_currentIndex = 0;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			var point = this.unit.getRoomLocationVec(_config.dictionaryValue("exchangeLocation"));
            Vector3 activateVec = this.unit.otherData.activateVec;
            _targetVecs.Add(point + activateVec);
			_targetVecs.Add(this.unit.bodyCenter);
			status = ExchangeLocusStatus.Stay;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == ExchangeLocusStatus.Move)
			{
				if (_continuousUpdate)
				{
					unit.updateLinearVelocity(_speed, _tVec);
				}
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = ExchangeLocusStatus.Stay;
				}
			}
			else if (_status == ExchangeLocusStatus.Stay)
			{
				if (_continuousUpdate)
				{
					unit.removeLinearVelocity();
				}
				bool group = unit.otherData.BossExchangeGroupControlNeedExchange;
				if (group)
				{
					status = ExchangeLocusStatus.Move;
				}
			}
		}
	}
}
