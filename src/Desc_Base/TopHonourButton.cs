/*
 * Builds a looping bounce for the ground node once construction finishes, and leaves it paused.
 * PlayAnimation resumes it, StopAnimation pauses it and snaps the node back to its rest y, and
 * Dispose kills it.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_Base
{
	public class TopHonourButton : UI_TopHonourButton
	{
		Sequence _sequence;
		float _y;

		public TopHonourButton ()
		{
		}
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			_y = m_groundNode.y;
			_sequence = DOTween.Sequence ();
			_sequence.SetTarget (this);

			// The node moves to offsets -6, +14, -14 and +10 from rest, then returns over 0.4s.
			// That is 1.2s of motion plus a 2.8s wait, so each 4s cycle repeats forever.
			_sequence.Append (m_groundNode.TweenMoveY (_y - 6.0f, 0.2f));
			_sequence.Append (m_groundNode.TweenMoveY (_y + 14.0f, 0.2f));
			_sequence.Append (m_groundNode.TweenMoveY (_y - 14.0f, 0.2f));
			_sequence.Append (m_groundNode.TweenMoveY (_y + 10.0f, 0.2f));
			_sequence.Append (m_groundNode.TweenMoveY (_y, 0.4f)).AppendInterval(2.8f).SetLoops(-1);

			_sequence.Pause ();
		}

		public void StopAnimation(){
			// Pausing alone would leave the node wherever the tween stopped.
			m_groundNode.y = _y;
			_sequence.Pause ();
		}
		public void PlayAnimation(){
			_sequence.Play ();
		}

		public override void Dispose ()
		{
			if (_sequence != null)
				_sequence.Kill ();
			base.Dispose ();
		}
	}

}
