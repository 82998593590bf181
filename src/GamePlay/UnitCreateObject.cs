/*
 * Holds a request to create a unit after a delay: update adds elapsed time, isDone reports when
 * that time reaches delay, and end drops the parameters.
 */
using System.Collections.Generic;

namespace GamePlay{
	public class UnitCreateObject{
		float _currentDelay;
		public float delay;
		public UnitGroup unitGroup;
		public string className;
		public Dictionary<string, object> parameters;
		public int index;

		public UnitCreateObject()
		{
			_currentDelay = 0;
			this.delay = 0;
			this.index = -1;
		}

		public UnitCreateObject(UnitGroup unitGroup, string className, Dictionary<string, object> parameters, float delay, int index)
		{
			this.unitGroup = unitGroup;
			this.className = className;
			this.parameters = parameters;
			this.delay = delay;
			this.index = index;
			// Only this constructor calls the virtual begin hook; the parameterless one does not.
			this.begin ();
		}

		public virtual void update(float dt)
		{
			this._currentDelay += dt;
		}

		public virtual bool isDone()
		{
			// A delay of 0 or less counts as done before any update.
			return this._currentDelay >= this.delay;
		}

		public virtual void begin()
		{

		}

		public virtual void end()
		{
			this.parameters = null;
		}
	}
}
