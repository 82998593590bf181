/*
 * Base for lives and health bars drawn on a battle node's FairyGUI panel. Subclasses fill the two
 * lists in createBackground and createProgressNode; these run when baseNode is set, and clearing
 * baseNode removes and empties the lists. visible, opacity, position and percentage push their
 * values to every element in the lists. In LocalOperate mode it also keeps a lives-display
 * protocol record: update copies the current state into it and clean marks it for deletion.
 */
using System.Collections.Generic;
using QuavoLin;

namespace GamePlay
{
	using UnityEngine;
	using FairyGUI;
	using DG.Tweening;

	public class ProgressNodeObject
	{
		/// <summary>
		/// Ids sent to the protocol; each subclass returns one through nameId, and the base returns
		/// 0.
		/// </summary>
		public const byte NameIdEliteMinionProgressNodeObject = 1;
		public const byte NameIdHeroProgressNodeObject = 2;
		public const byte NameIdMonsterProgressNodeObject = 3;
		public const byte NameIdMiniBossProgressNodeObject = 4;
		public const byte NameIdBossProgressNodeObject = 5;

		protected List<FairyGUI.GObject> _progressNodes;
		protected List<FairyGUI.GImage> _backgrounds;

		protected bool _visible;
		protected float _opacity;

		private Vector3 _originPosition;
		protected Vector3 _position;

		protected float _percentage;

		private CCNode _baseNode;
		private LivesDisplayProtocol _protocol;

		public ProgressNodeObject()
		{
			_progressNodes = new List<FairyGUI.GObject>();
			_backgrounds = new List<FairyGUI.GImage>();

			_visible = false;
			// Elements start hidden and fully opaque until set otherwise.
			_opacity = 1f;

			if (SingletonData<Director>.Instance.operateMode == OperateMode.LocalOperate)
			{
				// nameId is read here, inside the base constructor, so an override must not depend
				// on subclass fields assigned later.
				_protocol = SingletonData<ProtocolUtils>.Instance.addUIOperatorLivesDisplay();
				// Set to 1 here and to 2 by clean.
				_protocol.operatorType = 1;
				_protocol.nameId = nameId;
			}
		}

		/**
		 * 进度节点
		 */
		public List<FairyGUI.GObject> progressNodes
		{
			get { return _progressNodes; }
		}

		/**
		 * 背景
		 */
		public List<FairyGUI.GImage> backgrounds
		{
			get { return _backgrounds; }
		}
		/**
		 * 内容大小
		 */
		public Vector2 contentSize
		{
			get; protected set;
		}

		/**
		 * 父节点
		 */
		public CCNode baseNode
		{
			get { return _baseNode; }
			set
			{
				_baseNode = value;
				// A node builds the elements through the subclass create methods; null removes and
				// clears them.
				if (_baseNode != null)
				{
					createBackground();
					createProgressNode();
				}
				else
				{
					removeBackground();
					removeProgressNode();
				}
			}
		}
		/**
		 * 可见性
		 */
		public bool visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				updateVisible();
			}
		}
		/**
		 * 不透明度
		 */
		public float opacity 
		{
			get { return _opacity; }
			set
			{
				_opacity = value;
				updateOpacity();
			}
		}
		/**
		 * 位置
		 */
		public Vector3 position
		{
			get { return _position; }
			set
			{
				_originPosition = value;
				BattleNode node = (BattleNode)baseNode;
				// Converted from battle-node space through world space into the UI panel's space;
				// baseNode must already be a BattleNode.
				_position = FairyGUIConvert.convertToNodeSpace(node.uiPanel.ui, node.convertToWorldSpace(value));
				updatePosition();
			}
		}

		/**
		 * 进度条的百分比
		 */
		public float percentage
		{
			get { return _percentage; }
			set
			{
				_percentage = value;
				// Every bar gets the same value, written straight into the bar that subclasses
				// start at 100.
				for (int i = 0; i < _progressNodes.Count; i++)
				{
					setPercentage(_percentage, i);
				}
			}
		}

		/**
		 * 存活数量显示名字
		 */
		protected virtual byte nameId
		{
			get { return 0; }
		}
		/**
		 * 更新
		 */
		public void update(float dt)
		{
			// Only present in LocalOperate mode; mirrors the latest state once per update rather
			// than on each change.
			if (_protocol != null)
			{
				_protocol.visible = _visible;
				_protocol.opacity = _opacity;

				_protocol.x = _position.x;
				_protocol.y = _position.y;
			}
		}
		/**
		 * 清理
		 */
		public void clean()
		{
			if (_protocol != null)
			{
				_protocol.operatorType = 2;
				// Marks the record for deletion before dropping the node, which removes all
				// elements.
				_protocol.deleteLater = true;
			}

			baseNode = null;
		}

		/**
		 * 设置进度
		 */
		private void setPercentage(float percentage, int index)
		{
			FairyGUI.GProgressBar progressBar = _progressNodes[index].asProgress;
			progressBar.value = percentage;
		}

		/**
		 * 某个位置的百分比
		 */
		private float percentageAtIndex(int index)
		{
			FairyGUI.GProgressBar progressBar = _progressNodes[index].asProgress;
			// The bar's value is converted with toFloat, with 0 as the fallback.
			return progressBar.value.toFloat(0f);
		}

		/**
		 * 更新可见性
		 */
		protected virtual void updateVisible()
		{
			foreach (GObject item in _progressNodes)
			{
				item.visible = _visible;
			}
			foreach (GImage item in _backgrounds)
			{
				item.visible = _visible;
			}
		}
		/**
		 * 更新不透明度
		 */
		protected virtual void updateOpacity()
		{
			foreach (GObject item in _progressNodes)
			{
				item.alpha = _opacity;
			}
			foreach (GImage item in _backgrounds)
			{
				item.alpha = _opacity;
			}
		}
		/**
		 * 更新位置
		 */
		protected virtual void updatePosition()
		{
			foreach (GObject item in _progressNodes)
			{
				item.position = _position;
			}
			foreach (GImage item in _backgrounds)
			{
				item.position = _position;
			}
		}

		/**
		 * 创建背景
		 */
		protected virtual void createBackground()
		{
			// Content size is the largest width and the largest height over all backgrounds, e.g.
			// 120×20 and 100×30 give 120×30; an empty list gives 0×0.
			float w = 0f;
			float h = 0f;
			foreach (GImage background in _backgrounds)
			{
				// Applies the current state so elements a subclass added just before this call
				// match the rest.
				background.visible = _visible;
				background.alpha = _opacity;
				w = Mathf.Max(w, background.actualWidth);
				h = Mathf.Max(h, background.actualHeight);
			}
			contentSize = new Vector2(w, h);
		}
		/**
		 * 创建进度节点
		 */
		protected virtual void createProgressNode()
		{
			foreach (GObject node in _progressNodes)
			{
				node.visible = _visible;
				node.alpha = _opacity;
			}
		}
		/**
		 * 移除背景
		 */
		protected virtual void removeBackground()
		{
			foreach (GImage background in _backgrounds)
			{
				background.removeFromParent();
			}
			// Emptied so a later baseNode starts with a fresh set of elements.
			_backgrounds.Clear();
		}
		/**
		 * 移除进度节点
		 */
		protected virtual void removeProgressNode()
		{
			foreach (GObject node in _progressNodes)
			{
				node.removeFromParent();
			}
			_progressNodes.Clear();
		}

		/**
		 * 运行闪烁动画
		 */
		private void runBlinkAction()
		{
			foreach (GObject node in _progressNodes)
			{
				Sequence seq = DOTween.Sequence();
				seq.target = node;
				// Each bar fades to 0 and back to 1 in 0.5 s steps; -1 loops forever, and the id
				// tags the sequence as CommonDefine.Animate.
				seq.Append(node.TweenFade(0f, 0.5f));
				seq.Append(node.TweenFade(1f, 0.5f));
				seq.SetLoops(-1);
				seq.id = CommonDefine.Animate;
			}
		}

		/**
		 * 停止动作
		 */
		private void stopBlinkAction()
		{
			foreach (GObject node in _progressNodes)
			{
				node.stopActionByTag(CommonDefine.Animate);
				// Restores alpha to 1, not to _opacity.
				node.alpha = 1f;
			}
		}
	}
}
