/*
 * Shows a battle avatar with a name and animates it. Reload passes the user's id, avatar and VIP
 * flag to the inner AvatarNode. The scale methods pulse, hide or restore the name and avatar, and
 * PlayRotationAnimation shakes the whole node after a delay.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_SpaceShipBattle
{
	public class BlueLineAvatar : UI_BlueLineAvatar
	{

		public BlueLineAvatar ()
		{
		}

		public override void Dispose ()
		{  
			base.Dispose();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			// The avatar does not take touches, so clicks reach whatever lies under this node.
			m_userAvatarNode.touchable = false;
		}

		public void Reload(string userId, string avatarId, bool hadVIP){
			Desc_Base.AvatarNode avatarNode = m_userAvatarNode as Desc_Base.AvatarNode;
			avatarNode.Reload (ObjectConvert.toInt (userId), avatarId, hadVIP, false);
		}

		public void PlayAvatarScaleAnimation(){
			// SetTarget links each tween to its object so the tweens can be looked up or killed by
			// that target.
			m_userNameText.TweenScale (new Vector2 (1.1f, 1.1f), 0.1f).SetTarget(m_userNameText);
			m_userNameText.TweenScale (new Vector2 (1.0f, 1.0f), 0.1f).SetTarget(m_userNameText);
			m_userAvatarNode.TweenScale (new Vector2 (1.1f, 1.1f), 0.1f).SetTarget(m_userAvatarNode);
			m_userAvatarNode.TweenScale (new Vector2 (1.0f, 1.0f), 0.1f).SetTarget(m_userAvatarNode);
		}


		public void AvatarAndNameFade(){
			// Zero scale hides both parts without changing their visible flag.
			m_userNameText.scale = new Vector2 (0, 0);
			m_userAvatarNode.scale = new Vector2 (0, 0);
		}

		public void AvatarAndNameShow(){
			m_userNameText.scale = new Vector2 (1, 1);
			m_userAvatarNode.scale = new Vector2 (1, 1);
		}



		public void PlayRotationAnimation(){
			Sequence sequence = DOTween.Sequence ();

			// The shake begins after a 3.8-second delay.
			sequence.PrependInterval (3.8f);

			// FairyGUI TweenRotate moves to an absolute angle, so the sequence swings to 10, -15,
			// 12, -9 and then 2 degrees. The first step takes 2/60 s (about 0.033 s), which gives
			// roughly 4.23 s in total.
			Tween tween1 = TweenRotate (10, 2f / 60).SetTarget(this);
			sequence.Append (tween1);

			Tween tween2 = TweenRotate (-15, 0.1f).SetTarget(this);
			sequence.Append (tween2);

			Tween tween3 = TweenRotate (12, 0.1f).SetTarget(this);
			sequence.Append (tween3);

			Tween tween4 = TweenRotate (-9, 0.1f).SetTarget(this);
			sequence.Append (tween4);

			Tween tween5 = TweenRotate (2, 0.1f).SetTarget(this);
			sequence.Append (tween5);

			sequence.Play ().SetTarget (this);

			sequence.OnComplete(()=>{
				// Clears the final 2-degree offset so the node ends upright.
				this.rotation = 0;
			});

		}




	}
}
