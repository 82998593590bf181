/*
 * Plays the entries of the "path" list one after another through a single PathObject, starting at
 * index 0. Each pathStop callback advances the index and starts the next path. After the last
 * entry, pathLoop wraps back to 0; otherwise otherData.UnitLocusOver is set and nothing further
 * starts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MultiPathLocus : Locus, PathObjectDelegate
	{
		private PathObject _pathObject;
		private int _currentCount;
		private int _count;
		private bool _pathLoop;

		public MultiPathLocus() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_pathObject = new PathObject(parameters);
			_pathObject.listener = this;
			if (parameters.ContainsKey("loop"))
			{
				_pathObject.loop = parameters["loop"].toBool();
			}
			_pathObject.continuousUpdate = _continuousUpdate;
			if (parameters.ContainsKey("resetBeginLocation"))
			{
				_pathObject.resetBeginLocation = parameters["resetBeginLocation"].toBool();
			}

			_currentCount = 0;
			// _count is the number of path entries and bounds _currentCount.
			_count = parameters["path"].toList().Count;

			_pathLoop = parameters.boolValue("pathLoop", false);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			_pathObject.unit = this.unit;
			_pathObject.start(_currentCount);
		}

		public override void update(float dt)
		{
			base.update(dt);
			_pathObject.update(dt);
		}

		public override void stop()
		{
			// The listener is detached before stopping, so this locus cannot start another path
			// during teardown.
			_pathObject.listener = null;
			_pathObject.stop();
			_pathObject.unit = null;
			base.stop();
		}

		public void pathStart(Dictionary<string, object> pathObj)
		{
		}

		public void pathStop()
		{
			_currentCount++;
			if (_currentCount >= _count)
			{
				if (_pathLoop)
				{
					_currentCount = 0;
				}
				else
				{
					unit.otherData.UnitLocusOver = true;
					return;
				}
			}
			_pathObject.start(_currentCount);
		}
	}
}
