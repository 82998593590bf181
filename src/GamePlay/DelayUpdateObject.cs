/*
 * A one-shot timer: start() arms it and each update(dt) adds dt while armed. Once the total
 * reaches delay, stop() zeroes it, disarms it and runs block once; with delay 1 and dt 0.4 that
 * happens on the third update. Calling stop() directly fires at once, and execute() fires without
 * touching timer state.
 */
using UnityEngine;

namespace GamePlay
{
	public class DelayUpdateData
	{
		public float delay = 1.0f;
		public DelayUpdateEvent block;
		public string name;
	}

	public class DelayUpdateObject
	{
		private bool _needUpdate = false;

		private float _delay;
		private float _currentDelay;

		public DelayUpdateObject(DelayUpdateData parameters)
		{
			_block = parameters.block;
			name = parameters.name;
			_delay = parameters.delay;
			_currentDelay = 0.0f;
		}

		private event DelayUpdateEvent _block = null;
		public string name { get; private set; }

		public void start()
		{
			_needUpdate = true;
		}

		public void update(float dt)
		{
			if (_needUpdate == false)
			{
				return;
			}
			_currentDelay += dt;
			if (_currentDelay < _delay)
			{
				return;
			}
			stop();
		}

		public void stop()
		{
			_currentDelay = 0.0f;
			_needUpdate = false;
			execute();
		}

		public void execute()
		{
			if (_block != null)
			{
				_block();
			}
		}
	}
}
