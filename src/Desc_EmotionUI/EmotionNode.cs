/*
 * Drives one emotion icon inside a UI node. Assigning ItemId picks the controller page and loads
 * the icon and background images. ConstructFromResource hides the inner node m_n0 so it stays
 * invisible until PlayAppearAnimation runs. That method bounces m_n0 into place and fades it in.
 * PlayStayAnimation then wobbles and pulses it, either once or looping with a ShakeInterval pause.
 * Every tween is tied to this node as its DOTween target, so all of them can be stopped together
 * by target.
 */
namespace Desc_EmotionUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	using DG.Tweening;

	public class EmotionNode : UI_EmotionNode{
		
		public const string LocationLeft = "left";
		public const string LocationRight = "right";
		
		/// <summary>
		/// Zero means "no item". The ItemId setter skips all visual updates for it, so the previous
		/// icon stays on screen.
		/// </summary>
		private ItemId _itemId;
		private string _location = "left";
		/// <summary>
		/// Pause in seconds appended after each looping cycle of the stay animation. It is read
		/// when the animation is built, so changing it later does not affect tweens already
		/// running.
		/// </summary>
		private float _shakeInterval = 0.5f;
		
		public EmotionNode(){
		}
		
		public ItemId ItemId{
			get{ return _itemId;}
			set{
				_itemId = value;
				if(_itemId != 0){
					// The "D" format gives the plain decimal value. For example, item 12 selects
					// page "12" and loads ItemIcon12.png and SloganIcon12.png.
					string itemIdStr = _itemId.ToString("D");
					m_n0.m_status.selectedPage = itemIdStr;
					m_n0.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("ItemIcon{0}.png",itemIdStr));
					m_n0.m_background.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("SloganIcon{0}.png",itemIdStr));
				}
			}
		}
		public string Location{
			get{ return _location;}
			set{
				_location = value;
				// The value must match a page name on the location controller, such as
				// LocationLeft or LocationRight.
				m_n0.m_location.selectedPage = _location;
			}
		}
		
		public float ShakeInterval{
			get{ return _shakeInterval;}
			set{ _shakeInterval = value;}
		}
		
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			// The node is hidden and fully transparent until an appear animation starts, so it
			// does not flash before animating.
			m_n0.visible = false;
			m_n0.alpha = 0;
		}
		
		public void PlayAppearAnimation (float y = 0)
		{
			m_n0.visible = true;
			m_n0.alpha = 0;
			// Each call resets position and alpha first, so replaying starts from the same state.
			m_n0.xy = new UnityEngine.Vector2(0,y);
			DG.Tweening.Sequence mSequence = DG.Tweening.DOTween.Sequence();
			// This is an absolute Y path, y → -32 → 14 → -10 → 10 → 0, a bounce that settles at 0.
			// The total is 15/30 s. The separate fade sequence runs in parallel and reaches full
			// opacity after 4/30 s.
			mSequence.Append(FairyGUIAction.setCurveEase(m_n0.TweenMoveY(-32,4f/30), 0.15f, 0.2f, 0.55f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenMoveY(14,4f/30), 0.38f, 0.0f, 0.85f, 0.8f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenMoveY(-10,3f/30), 0.1f, 0.18f, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenMoveY(10,2f/30), 0.46f, 0.0f, 0.7f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenMoveY(0,2f/30), 0.1f, 0.18f, 0.75f, 1.0f))
			         .SetTarget(this);
			
			DG.Tweening.Sequence mAlphaSequence = DG.Tweening.DOTween.Sequence();
			mAlphaSequence.Append(FairyGUIAction.setCurveEase(m_n0.TweenFade(1,4f/30), 0.15f, 0.2f, 0.55f, 1.0f))
			              .SetTarget(this);
		}
		
		public void PlayStayAnimation ()
		{
			DG.Tweening.Sequence mSequence = DG.Tweening.DOTween.Sequence();
			// The rotation wobbles -5, 5, -5, 5, 0 over 10/30 s. The parallel scale pulse (2/30 s
			// up, 0.2 s hold, 2/30 s down) also totals 10/30 s, so both end together.
			mSequence.Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(-5,2f/30), 0.25f, 0.0f, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(-5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(0,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .SetTarget(this);
			                 
			DG.Tweening.Sequence mSeaquence2 = DG.Tweening.DOTween.Sequence();
			mSeaquence2.Append(FairyGUIAction.setCurveEase(m_n0.TweenScale(new UnityEngine.Vector2(1.15f,1.15f),2f/30), 0.25f, 0.0f, 0.75f, 1.0f))
			           .AppendInterval(.2f)
			           .Append(FairyGUIAction.setCurveEase(m_n0.TweenScale(new UnityEngine.Vector2(1,1),2f/30), 0.25f, 0, 0.75f, 1.0f))
			           .SetTarget(this);
									 
		}
		
		/// <summary>
		/// This overload is the looping variant. Both sequences get the same ShakeInterval pause,
		/// so each cycle stays equal in length: with the default 0.5, both take 10/30 + 0.5 ≈ 0.83
		/// s and remain in step across loops. DOTween treats -1 loops as infinite.
		/// </summary>
		public void PlayStayAnimation (int loops = 0)
		{
			DG.Tweening.Sequence mSequence = DG.Tweening.DOTween.Sequence();
			mSequence.Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(-5,2f/30), 0.25f, 0.0f, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(-5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(5,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .Append(FairyGUIAction.setCurveEase(m_n0.TweenRotate(0,2f/30), 0.25f, 0, 0.75f, 1.0f))
			         .AppendInterval(_shakeInterval)
			         .SetLoops(loops)
			         .SetTarget(this);
			                 
			DG.Tweening.Sequence mSeaquence2 = DG.Tweening.DOTween.Sequence();
			mSeaquence2.Append(FairyGUIAction.setCurveEase(m_n0.TweenScale(new UnityEngine.Vector2(1.15f,1.15f),2f/30), 0.25f, 0.0f, 0.75f, 1.0f))
			           .AppendInterval(.2f)
			           .Append(FairyGUIAction.setCurveEase(m_n0.TweenScale(new UnityEngine.Vector2(1,1),2f/30), 0.25f, 0, 0.75f, 1.0f))
			           .AppendInterval(_shakeInterval)
			           .SetLoops(loops)
			           .SetTarget(this);
		}

		public override void Dispose ()
		{
			base.Dispose ();
		}
	}
}
