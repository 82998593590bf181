// Stands in for FairyGUI's Transition: an animation of a component made in the editor. It has no
// frames here, only its length from the view (<transition name="t0" duration="0.5"/>): Play runs
// it on the frame loop and calls onComplete when the length has passed.
using FairyGUI.Utils;

namespace FairyGUI
{
	public delegate void PlayCompleteCallback();

	public class Transition
	{
		readonly float _duration;
		readonly TimerCallback _timerCallback;
		bool _playing;
		PlayCompleteCallback _onComplete;

		internal Transition(XML xml)
		{
			_duration = GObject.FloatAttribute(xml, "duration", 0);
			_timerCallback = OnTimer;
		}

		public void Play()
		{
			Play(null);
		}

		/// <summary>
		/// Playing again while playing first completes the running play.
		/// </summary>
		public void Play(PlayCompleteCallback onComplete)
		{
			if (_playing)
			{
				Timers.inst.Remove(_timerCallback);
				Complete();
			}
			_playing = true;
			_onComplete = onComplete;
			if (_duration > 0)
				Timers.inst.Add(_duration, 1, _timerCallback);
			else
				Complete();
		}

		internal void Stop()
		{
			if (!_playing)
				return;
			_playing = false;
			_onComplete = null;
			Timers.inst.Remove(_timerCallback);
		}

		void OnTimer(object param)
		{
			Complete();
		}

		void Complete()
		{
			_playing = false;
			PlayCompleteCallback callback = _onComplete;
			_onComplete = null;
			if (callback != null)
				callback();
		}
	}
}
