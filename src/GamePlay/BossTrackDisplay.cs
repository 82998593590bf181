/*
 * Keeps a boss skill running until updateTrack reports a track equal to the "track" parameter. It
 * then marks itself done; startWithUnit and stop add nothing beyond the base class.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class BossTrackDisplay : SkillInterval
	{

		protected string _track;

		bool _normalOver;

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_normalOver = false;

			_track = parameters.stringValue ("track");
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
		}

		public override void stop ()
		{
			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void updateTrack (string track)
		{
			base.updateTrack (track);
			// The matching track must arrive after initialize, or the display never finishes.
			if (_track.equals (track)) 
			{
				_normalOver = true;
			}
		}
	}
}
