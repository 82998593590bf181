/*
 * Draws segmented life bars for battle units. HeroProgressNodeObject and MonsterProgressNodeObject
 * each build two FairyGUI containers on the BattleNode's UI panel at Floor.EleventhFloor, one for
 * background segments and one for fill segments. Setting maxLives tears both down and rebuilds
 * them with one segment per life, while currentLives shows the leading fill segments and hides the
 * rest. The monster version adds a time bar below the segments that follows timePercentage. The
 * remove overrides detach their containers and then defer to the ProgressNodeObject base, which
 * owns _backgrounds and _progressNodes.
 */
using FairyGUI;
using DG.Tweening;

namespace GamePlay
{
	public class HeroProgressNodeObject : ProgressNodeObject
	{
		private float _currentLives = 0.0f;
		private float _maxLives = 0.0f;

		private GComponent _container = null;
		private GComponent _progressContainer = null;

		public HeroProgressNodeObject()
		{
		}

		protected override byte nameId
		{
			get
			{
				return 2;
			}
		}

		public float currentLives
		{
			get
			{
				return _currentLives;
			}
			set
			{
				if (_currentLives == value)
				{
					return;
				}
				_currentLives = value;
				if (baseNode == null)
				{
					return;
				}
				// With maxLives 5 and currentLives 3, fills 0–2 are shown and 3–4 hidden; both
				// loops stop at _progressNodes.Count, so values beyond the built segments change
				// nothing further.
				for (int i = 0; i < _currentLives.toInt(); i++)
				{
					if (_progressNodes.Count <= i)
					{
						break;
					}
					GObject progressNode = _progressNodes[i];
					progressNode.visible = true;
				}
				for (int i = _currentLives.toInt(); i < _maxLives.toInt(); i++)
				{
					if (_progressNodes.Count <= i)
					{
						break;
					}
					GObject progressNode = _progressNodes[i];
					progressNode.visible = false;
				}
			}
		}

		public float maxLives
		{
			get
			{
				return _maxLives;
			}
			// While baseNode is null only the number is stored; otherwise both rows are removed
			// and rebuilt together so each keeps one segment per life.
			set
			{
				if (_maxLives == value)
				{
					return;
				}
				_maxLives = value;
				if (baseNode == null)
				{
					return;
				}

				removeBackground();
				removeProgressNode();

				createBackground();
				createProgressNode();
			}
		}

		/// <summary>
		/// Segments overlap by 2.25 units and are centred on the container origin. Example: three
		/// 10-wide images give frameWidth 30 − 4.5 = 25.5, imageX starts at −12.75, and x positions
		/// come out −7.75, 0 and 7.75. contentSize stores the row width and one image's height.
		/// </summary>
		override protected void createBackground()
		{
			_container = FairyGUIInit.component();
			_container.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
			((BattleNode)baseNode).uiPanel.ui.AddChild(_container);
			_container.sortingOrder = Floor.EleventhFloor;

			float padding = -2.25f;
			float frameWidth = 0.0f;
			float frameHeight = 0.0f;

			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = FairyGUIInit.image("Other", "HeroBloodBg");
				_container.AddChild(image);
				_backgrounds.Add(image);
				frameWidth += image.actualWidth;
				frameHeight = image.actualHeight;
			}
			frameWidth += padding * (_maxLives.toInt() - 1);
			float imageX = frameWidth * -0.5f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = _backgrounds[i];
				image.position = new UnityEngine.Vector2(imageX + image.actualWidth * 0.5f, 0.0f);
				imageX += image.actualWidth + padding;
			}

			contentSize = new UnityEngine.Vector2(frameWidth, frameHeight);
		}

		/// <summary>
		/// Uses the same padding and centring as createBackground so each fill lands on its
		/// background; contentSize is left as createBackground set it.
		/// </summary>
		override protected void createProgressNode()
		{
			_progressContainer = FairyGUIInit.component();
			_progressContainer.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
			((BattleNode)baseNode).uiPanel.ui.AddChild(_progressContainer);
			_progressContainer.sortingOrder = Floor.EleventhFloor;

			float padding = -2.25f;
			float frameWidth = 0.0f;
			float frameHeight = 0.0f;

			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = FairyGUIInit.image("Other", "HeroBloodBar");
				_progressContainer.AddChild(image);
				_progressNodes.Add(image);
				frameWidth += image.actualWidth;
				frameHeight = image.actualHeight;
			}
			frameWidth += padding * (_maxLives.toInt() - 1);
			float imageX = frameWidth * -0.5f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = _progressNodes[i].asImage;
				image.position = new UnityEngine.Vector2(imageX + image.actualWidth * 0.5f, 0.0f);
				imageX += image.actualWidth + padding;
			}
		}

		override protected void removeBackground()
		{
			FairyGUIChild.removeFromParent<GComponent>(ref _container);
			base.removeBackground();
		}

		override protected void removeProgressNode()
		{
			FairyGUIChild.removeFromParent<GComponent>(ref _progressContainer);
			base.removeProgressNode();
		}

		/// <summary>
		/// Both containers take the same visibility and position so the two rows hide and move
		/// together.
		/// </summary>
		override protected void updateVisible()
		{
			_container.visible = _visible;
			_progressContainer.visible = _visible;
		}

		override protected void updatePosition()
		{
			_container.position = _position;
			_progressContainer.position = _position;
		}

		/// <summary>
		/// Each background and fill pair collapses to scaleY 0. After 1.1666666 s plus 0.1 s per
		/// index, it stretches to scaleY 1.4545 over 0.1 s and settles to 1 over 0.2 s. Example:
		/// segment 2 begins its stretch at about 1.367 s.
		/// </summary>
		public void runRecoverMaxAction()
		{
			float delay = 1.1666666f;
			float delay1 = 0.1f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage background = _backgrounds[i];
				GImage progressNode = _progressNodes[i].asImage;

				background.scaleY = 0.0f;
				progressNode.scaleY = 0.0f;

				var sequence = DG.Tweening.DOTween.Sequence();
				sequence.target = background;
				sequence.AppendInterval(delay + delay1 * i);
				sequence.Append(background.TweenScale(new UnityEngine.Vector2(1.0f, 1.4545f), 0.1f).SetEase(DG.Tweening.Ease.InCubic));
				sequence.Append(background.TweenScale(new UnityEngine.Vector2(1.0f, 1.0f), 0.2f).SetEase(DG.Tweening.Ease.InCubic));

				var sequence1 = DG.Tweening.DOTween.Sequence();
				sequence1.target = progressNode;
				sequence1.AppendInterval(delay + delay1 * i);
				sequence1.Append(progressNode.TweenScale(new UnityEngine.Vector2(1.0f, 1.4545f), 0.1f).SetEase(DG.Tweening.Ease.InCubic));
				sequence1.Append(progressNode.TweenScale(new UnityEngine.Vector2(1.0f, 1.0f), 0.2f).SetEase(DG.Tweening.Ease.InCubic));
			}
		}
	}

	public class MonsterProgressNodeObject : ProgressNodeObject
	{
		private float _currentLives = 0.0f;
		private float _maxLives = 0.0f;
		private float _timePercentage = 0.0f;

		private bool _timeVisible = false;

		private GComponent _container = null;
		private GComponent _progressContainer = null;

		private GImage _timeBackground = null;
		private GProgressBar _timeProgressNode = null;

		public MonsterProgressNodeObject()
		{
		}

		protected override byte nameId
		{
			get
			{
				return 3;
			}
		}

		public float currentLives
		{
			get
			{
				return _currentLives;
			}
			set
			{
				if (_currentLives == value)
				{
					return;
				}
				_currentLives = value;
				if (baseNode == null)
				{
					return;
				}
				for (int i = 0; i < _currentLives.toInt(); i++)
				{
					if (_progressNodes.Count <= i)
					{
						break;
					}
					GObject progressNode = _progressNodes[i];
					progressNode.visible = true;
				}
				for (int i = _currentLives.toInt(); i < _maxLives.toInt(); i++)
				{
					if (_progressNodes.Count <= i)
					{
						break;
					}
					GObject progressNode = _progressNodes[i];
					progressNode.visible = false;
				}
			}
		}

		public float maxLives
		{
			get
			{
				return _maxLives;
			}
			set
			{
				if (_maxLives == value)
				{
					return;
				}
				_maxLives = value;

				if (baseNode == null)
				{
					return;
				}
				removeBackground();
				removeProgressNode();

				createBackground();
				createProgressNode();
			}
		}

		/// <summary>
		/// Stores the value and pushes it to the time bar if one exists; createProgressNode copies
		/// it onto each new bar.
		/// </summary>
		public float timePercentage
		{
			get
			{
				return _timePercentage;
			}
			set
			{
				if (_timePercentage == value)
				{
					return;
				}
				_timePercentage = value;
				if (_timeProgressNode != null)
				{
					_timeProgressNode.value = _timePercentage;
				}
			}
		}

		/// <summary>
		/// Affects only the time background and time bar, not the life segments.
		/// </summary>
		public bool timeVisible
		{
			get
			{
				return _timeVisible;
			}
			set
			{
				if (_timeVisible == value)
				{
					return;
				}
				_timeVisible = value;
				if (_timeBackground != null)
				{
					_timeBackground.visible = _timeVisible;
				}
				if (_timeProgressNode != null)
				{
					_timeProgressNode.visible = _timeVisible;
				}
			}
		}

		/// <summary>
		/// Builds the same overlapping segment row as the hero version, inside a lifeContainer at
		/// sortingOrder 1. MonsterTimeBg is then placed at x 0 and y = half the row height + 1 +
		/// its own height. contentSize takes the wider of row and time image, with height equal to
		/// gap + row + time image.
		/// </summary>
		override protected void createBackground()
		{
			timeVisible = true;
			_container = FairyGUIInit.component();
			_container.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
			((BattleNode)baseNode).uiPanel.ui.AddChild(_container);
			_container.sortingOrder = Floor.EleventhFloor;

			float timeLineHeight = 1.0f;
			float frameWidth = 0.0f;
			float frameHeight = 0.0f;
			GComponent lifeContainer = FairyGUIInit.component();
			_container.AddChild(lifeContainer);
			lifeContainer.sortingOrder = 1;

			float padding = -2.25f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = FairyGUIInit.image("Other", "MonsterBloodBg");
				lifeContainer.AddChild(image);
				_backgrounds.Add(image);
				frameWidth += image.actualWidth;
				frameHeight = image.actualHeight;
			}
			frameWidth += padding * (_maxLives.toInt() - 1);
			float imageX = frameWidth * -0.5f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = _backgrounds[i];
				image.position = new UnityEngine.Vector2(imageX + image.actualWidth * 0.5f, 0.0f);
				imageX += image.actualWidth + padding;
			}

			_timeBackground = FairyGUIInit.image("Other", "MonsterTimeBg");
			_container.AddChild(_timeBackground);
			_timeBackground.position = new UnityEngine.Vector2(0.0f, frameHeight * 0.5f + timeLineHeight + _timeBackground.actualHeight);

			frameWidth = UnityEngine.Mathf.Max(_timeBackground.actualWidth, frameWidth);
			frameHeight = timeLineHeight + frameHeight + _timeBackground.actualHeight;
			contentSize = new UnityEngine.Vector2(frameWidth, frameHeight);
		}

		/// <summary>
		/// Resets timePercentage to 100 before building. The time bar uses the same y formula as
		/// MonsterTimeBg so the two line up.
		/// </summary>
		override protected void createProgressNode()
		{
			timePercentage = 100.0f;

			_progressContainer = FairyGUIInit.component();
			_progressContainer.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
			((BattleNode)baseNode).uiPanel.ui.AddChild(_progressContainer);
			_progressContainer.sortingOrder = Floor.EleventhFloor;

			float timeLineHeight = 1.0f;
			GComponent lifeContainer = FairyGUIInit.component();
			_progressContainer.AddChild(lifeContainer);
			lifeContainer.sortingOrder = 1;

			float padding = -2.25f;
			float frameWidth = 0.0f;
			float frameHeight = 0.0f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = FairyGUIInit.image("Other", "MonsterBloodBar");
				lifeContainer.AddChild(image);
				_progressNodes.Add(image);
				frameWidth += image.actualWidth;
				frameHeight = image.actualHeight;
			}
			frameWidth += padding * (_maxLives.toInt() - 1);
			float imageX = frameWidth * -0.5f;
			for (int i = 0; i < _maxLives.toInt(); i++)
			{
				GImage image = _progressNodes[i].asImage;
				image.position = new UnityEngine.Vector2(imageX + image.actualWidth * 0.5f, 0.0f);
				imageX += image.actualWidth + padding;
			}

			_timeProgressNode = FairyGUIInit.progressBar("Other", "MonsterTimeBar", FillMethod.Horizontal);
			_timeProgressNode.value = timePercentage;
			_progressContainer.AddChild(_timeProgressNode);
			_timeProgressNode.position = new UnityEngine.Vector2(0.0f, frameHeight * 0.5f + timeLineHeight + _timeProgressNode.actualHeight);
		}

		/// <summary>
		/// Removes the time widget along with its container before the base class handles the
		/// segment list.
		/// </summary>
		override protected void removeBackground()
		{
			FairyGUIChild.removeFromParent<GImage>(ref _timeBackground);
			FairyGUIChild.removeFromParent<GComponent>(ref _container);
			base.removeBackground();
		}

		override protected void removeProgressNode()
		{
			FairyGUIChild.removeFromParent<GProgressBar>(ref _timeProgressNode);
			FairyGUIChild.removeFromParent<GComponent>(ref _progressContainer);
			base.removeProgressNode();
		}

		override protected void updateVisible()
		{
			_container.visible = _visible;
			_progressContainer.visible = _visible;
		}

		override protected void updatePosition()
		{
			_container.position = _position;
			_progressContainer.position = _position;
		}
	}
}
