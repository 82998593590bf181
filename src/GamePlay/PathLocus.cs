/*
 * Follows one configured path through a PathObject, which this locus starts in startWithUnit and
 * drives each frame. It marks otherData.UnitLocusBegin and clears UnitLocusOver at start, and
 * reverses both on stop. When the path reports pathStop, it sets _normalOver.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class PathLocus : Locus, PathObjectDelegate
	{
		private PathObject _pathObject;

		public PathLocus() : base()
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
        }

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			this.unit.otherData.UnitLocusBegin = true;
			this.unit.otherData.UnitLocusOver = false;
			_pathObject.unit = unit;
			_pathObject.start();
		}

		public override void update(float dt)
		{
			base.update(dt);
			_pathObject.update(dt);
		}

		public override void stop()
		{
			_pathObject.stop();
			_pathObject.unit = null;
			_pathObject.listener = null;
			unit.otherData.UnitLocusBegin = false;
			unit.otherData.UnitLocusOver = true;
			base.stop();
		}

		public void pathStart(Dictionary<string, object> pathObj)
		{
		}

		public void pathStop()
		{
			// Reaching the path's end only raises _normalOver; the unit flags change in stop.
			_normalOver = true;
		}
	}
}
