/*
 * Shakes a side button's ground node on a loop and shows a "new" icon while it runs.
 * ConstructFromResource saves the node's x and builds the paused sequence, so it must run before
 * PlayAnimation or StopAnimation.
 */
using FairyGUI;
using DG.Tweening;
using UnityEngine;

namespace Desc_SpaceShip
{
	public class SpaceShipSideButton : UI_SpaceShipSideButton
	{
		private Sequence _sequence;
		private float _x;
		public SpaceShipSideButton ()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();
			_x = m_groundNode.x;
			// Moves relative to the saved x: -10, +20, -15, +13, then back over 0.4 s. With the 2
			// s rest, one loop lasts 3.2 s.
			_sequence = DG.Tweening.DOTween.Sequence ();
			//抖动动画
			_sequence.Append (m_groundNode.TweenMoveX (_x - 10, 0.2f))
				.Append (m_groundNode.TweenMoveX (_x + 20, 0.2f))
				.Append (m_groundNode.TweenMoveX (_x - 15, 0.2f))
				.Append (m_groundNode.TweenMoveX (_x + 13, 0.2f))
				.Append (m_groundNode.TweenMoveX (_x, 0.4f))
				.AppendInterval (2)
				.SetLoops(-1);
			_sequence.Pause ().SetTarget (this);
		}

		public override void Dispose ()
		{
			if (_sequence != null) {
				_sequence.Kill ();
				_sequence = null;
			}
			base.Dispose ();
		}

		public void StopAnimation()
		{
			// Restores the saved x because pausing can leave the node partway through a shake.
			m_groundNode.x = _x;
			_sequence.Pause ();
			m_newIcon.visible = false;
		}

		public void PlayAnimation()
		{
			_sequence.Play ();
			m_newIcon.visible = true;
		}
	}
}
