/*
 * Runs a boss's grid-space skill as a status machine. startWithUnit sets Prepare, and update moves
 * through the timed states: corner effects, a score background fading in, then Stay. Stage 2
 * spreads a pink grid from the unit and stage 3 plays a transform, places a rectangle effect and
 * spreads a dark fill. Death leads to Catch, either directly or after Rollback peels the spread
 * back. A Spine event then fades the background out and ends the skill. A rectangle-disappear
 * notification swaps in special music, which death or stop turns back to the normal battle music.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class TheSingerDisplay : SkillInterval
	{
		// } ===================== property =====================

		public static string TheSingerDisplayGridSize = "TheSingerDisplayGridSize";

		private float _currentDelay;
		private float _delay;
		private CCSprite _background;
		private SkeletonAnimation _backgroundEffect;
		private SpaceGridData _gridData;
		private CCSpriteGridNode _gridLineNode;
		private CCSpriteGridNode _gridNode;
		/// <summary>
		/// Size of one grid cell in scene units; every conversion between positions and cells
		/// divides or multiplies by it.
		/// </summary>
		private Vector2 _textureSize;
		private Color _filledColor;
		/// <summary>
		/// Time spent in spread steps; the Spread state replays the rectangle animation once this
		/// reaches 0.96 s.
		/// </summary>
		private float _spreadDelay;
		private bool _spreadAnimated;
		private bool _soundChanged;
		private bool _normalOver;
		private TheSingerDisplayStatus _status;
		/// <summary>
		/// Groups of cells for Rollback, in the order spreadPath returned them; update clears the
		/// last group first.
		/// </summary>
		private List<List<SpaceOneGridData>> spreadPaths;

		// } ===================== method =====================

		public TheSingerDisplay() : base()
		{
		}

		private TheSingerDisplayStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// Setting the same status again is ignored, so the entry work below runs once per
				// change.
				if (_status == value)
				{
					return;
				}
				// Each change restarts the new state's clock.
				_currentDelay = 0f;
				_status = value;

				if (_status == TheSingerDisplayStatus.Prepare)
				{
					Texture2D texture = SingletonData<FileUtils>.Instance.LoadFromFile<Texture2D>("WhiteBox.png");
					// 白块大小
					_textureSize = new Vector2(texture.width, texture.height) / SingletonData<Director>.Instance.scale;
					unit.setOtherInfo(TheSingerDisplayGridSize, _textureSize);

					/*
						解放EX4
						空间格子为张开状态（格子大小可能发生变化）
					*/
					BattleData battleData = this.battleData;
					// 左上角
					Vector3 zeroPoint = battleData.adaptDevicePoint;
					// 区域
					Rect spaceBox = battleData.spaceBox;
					// One effect at each corner of the space box measured from zeroPoint; the
					// right-hand pair is mirrored with scaleX -1 and the pair at the far y edge
					// with scaleY -1.
					createPrepareAnimationAtPos(zeroPoint, 1f, 1f);
					createPrepareAnimationAtPos(new Vector3(zeroPoint.x + spaceBox.x + spaceBox.width, zeroPoint.y), -1f, 1f);
					createPrepareAnimationAtPos(new Vector3(zeroPoint.x + spaceBox.x + spaceBox.width, zeroPoint.y + spaceBox.y + spaceBox.height), -1f, -1f);
					createPrepareAnimationAtPos(new Vector3(zeroPoint.x, zeroPoint.y + spaceBox.y + spaceBox.height), 1f, -1f);
					_delay = 0.4f;
				}
				else if (_status == TheSingerDisplayStatus.Showdown)
				{
					soundManager.addSound("BossCounterTheSingerTransform");

					// 放乐谱背景
					INode node = unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundInterNode);
					string spriteName = "ui://CloseSpaceTheSinger/CloseSpaceTheSingerPiece11";
					_background = CCSprite.sprite(spriteName, null);
					_background.anchorPoint = Vector3.zero;
					_background.position = new Vector3(0, -20);
					node.addChild(_background, Floor.SecondFloor);
					// Background and effect start at opacity 0; the Showdown update fades them in
					// over _delay.
					_background.opacity = 0f;

					// 乐谱背景效果
					_backgroundEffect = cacheMgr.getSkeletonAnimationForKey("Boss59_thesingerbg");
					_backgroundEffect.setAnimationForTrack(0, "thesingerbg", true);
					_backgroundEffect.position = _background.position;
					node.addChild(_backgroundEffect, Floor.ThirdFloor);
					_backgroundEffect.opacity = 0f;

					// The fade lasts one third of a second.
					_delay = 0.33333333f;
				}
				else if (_status == TheSingerDisplayStatus.Stay)
				{
				}
				else if (_status == TheSingerDisplayStatus.Transform1)
				{
					// Both layers start clear. createGridNode sets _filledColor to white only when
					// it builds the grid data, so the pink set below replaces it.
					createGridNode(Color.clear, Color.clear);
					// One spread step every 1/30 s.
					_delay = 0.033333335f;
					_gridData.resetGrid();
					Vector3 pos = unit.position;
					// 添加初始块坐标
					SpaceOneGridData grid = _gridData.startSpread(new Vector3(pos.x / _textureSize.x, pos.y / _textureSize.y));
					if (grid != null)
					{
						_filledColor = new Color(0.972549f, 0.13725491f, 0.63529414f);
						// Cells are indexed row by row: with gridWidth 20, cell (3, 2) is index
						// 43.
						_gridNode.setColor((uint)(_gridNode.gridWidth * grid.y + grid.x), _filledColor);
						_gridLineNode.setColor((uint)(_gridLineNode.gridWidth * grid.y + grid.x), Color.clear);
					}
					soundManager.addSound("BossCounterTheSingerEnterPink");
				}
				else if (_status == TheSingerDisplayStatus.Stay1)
				{
				}
				else if (_status == TheSingerDisplayStatus.Transform2)
				{
					// createGridNode only builds nodes that are missing, so these colours apply
					// only when Transform1 hasn't run.
					createGridNode(_filledColor, Color.white);
					soundManager.addSound("BossCounterTheSingerTransform");

					// 添加转换特效
					SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_11");
					unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode).addChild(sa);
					sa.runRemoveActionByAnimation("boss1");
					sa.position = unit.position;
					sa.scaleX = -1f;
					// The transform lasts 2.33 s before the status moves on to Spread.
					_delay = 2.3333333f;

					// 矩形技能
					SkeletonAnimation seleton = cacheMgr.getSkeletonAnimationForKey("Boss59_pattern_1");
					INode node = unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundInterNode);
					node.addChild(seleton, Floor.EleventhFloor);
					Vector3 rPos = unit.getRoomVec(0f, (0.5f), false);

					// The rectangle effect is snapped to the grid corner nearest a point offset by
					// FloatConvert.toMP(3) in x from the room position.
					seleton.position = getGridAtPoint(new Vector3(rPos.x + FloatConvert.toMP((3f)), rPos.y));
					// Kept on unit.otherData so Spread, Rollback and Catch can reach it.
					unit.otherData.TheSingerDisplayRectNode = seleton;
					seleton.setAnimationForTrack(0, "move1", false);
				}
				else if (_status == TheSingerDisplayStatus.Spread)
				{
					createGridNode(_filledColor, Color.white);
					_delay = 0.033333335f;
					_gridData.resetGrid();
					Vector3 pos = unit.position;
					// 添加初始块坐标
					SpaceOneGridData grid = _gridData.startSpread(new Vector3(pos.x / _textureSize.x, pos.y / _textureSize.y));
					if (grid != null)
					{
						// The dark colour is set only when the spread has a start cell; otherwise
						// the previous fill colour stays.
						_filledColor = new Color(0.14901961f, 0.14117648f, 0.19215687f);
						_gridNode.setColor((uint)(_gridNode.gridWidth * grid.y + grid.x), _filledColor);
					}
					soundManager.addSound("BossCounterTheSingerEnterBlack");
				}
				else if (_status == TheSingerDisplayStatus.SpreadOver)
				{
				}
				else if (_status == TheSingerDisplayStatus.Rollback)
				{
					// Rollback starts from this fixed point, not from the unit position. It sets
					// no _delay and keeps the 1/30 s step from Spread, the only state that leads
					// to SpreadOver.
					Vector3 pos = new Vector3(492f, 206f);
					spreadPaths = _gridData.spreadPath(new Vector3(pos.x / _textureSize.x, pos.y / _textureSize.y));

					SkeletonAnimation seleton = unit.otherData.TheSingerDisplayRectNode;
					if (seleton != null)
					{
						seleton.removeFromParent();
						unit.otherData.TheSingerDisplayRectNode = null;
					}
				}
				else if (_status == TheSingerDisplayStatus.Catch)
				{
					// Catch drops both grid layers and the rectangle. The background stays until
					// the "eft.TheSingerBg.remove" Spine event moves the status on to RemoveBg.
					INodeChild.removeFromParent(ref _gridNode);
					INodeChild.removeFromParent(ref _gridLineNode);
					// 矩形技能
					SkeletonAnimation seleton = unit.otherData.TheSingerDisplayRectNode;
					if (seleton != null)
					{
						seleton.removeFromParent();
						unit.otherData.TheSingerDisplayRectNode = null;
					}
				}
				else if (_status == TheSingerDisplayStatus.RemoveBg)
				{
					// The fade-out lasts one sixth of a second.
					_delay = 0.16666667f;
				}
				else if (_status == TheSingerDisplayStatus.Over)
				{
					// From here isDone reports true.
					_normalOver = true;
				}
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			CacheManager.AddPackage("CloseSpaceTheSinger");

			noticeCenter.Register(TheSingerBullet.TheSingerRectDisappearNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg)=>
				{
					singerRectDisappear(msg);
				});

			// Paired with the stop notification posted in stop, which brackets the whole skill.
			noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStartChangeNotification, null);

			status = TheSingerDisplayStatus.Prepare;
		}

		public override void stop()
		{
			noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStopChangeNotification, null);

			removeSoundChanged();

			INodeChild.removeFromParent(ref _background);
			INodeChild.removeFromParent(ref _backgroundEffect);
			INodeChild.removeFromParent(ref _gridLineNode);
			INodeChild.removeFromParent(ref _gridNode);
			_gridData = null;

			noticeCenter.RemoveRegister(TheSingerBullet.TheSingerRectDisappearNotification, this);
			CacheManager.RemovePackage("CloseSpaceTheSinger");

			base.stop();
		}

		public override void update(float dt)
		{
			// Stay, Stay1, SpreadOver, Catch and Over have no timed work; they wait for
			// updateStage, refreshLives or a Spine event.
			if (_status == TheSingerDisplayStatus.Prepare)
			{
				_currentDelay += dt;

				if (_currentDelay >= _delay)
				{
					status = TheSingerDisplayStatus.Showdown;
				}
			}
			else if (_status == TheSingerDisplayStatus.Showdown)
			{
				_currentDelay += dt;

				// 透明度
				float percent = Mathf.Clamp01(_currentDelay / _delay);
				_background.opacity = percent;
				_backgroundEffect.opacity = percent;

				if (_currentDelay >= _delay)
				{
					status = TheSingerDisplayStatus.Stay;
				}
			}
			else if (_status == TheSingerDisplayStatus.Transform1)
			{
				// Completion is checked before stepping, so a finished spread switches to Stay1
				// without another step.
				if (_gridData.isCompleteSpread())
				{
					status = TheSingerDisplayStatus.Stay1;
				}
				else
				{
					_currentDelay += dt;
					// 张开Delay
					_spreadDelay += dt;

					if (_currentDelay >= _delay)
					{
						// Subtracting keeps leftover time, e.g. a 0.05 s frame leaves 0.0167 s
						// toward the next step. Each frame still makes at most one step.
						_currentDelay -= _delay;

						List<SpaceOneGridData> grids = _gridData.spreadGrid();
						foreach (SpaceOneGridData grid in grids)
						{
							_gridNode.setColor((uint)(_gridNode.gridWidth * grid.y + grid.x), _filledColor);
							_gridLineNode.setColor((uint)(_gridLineNode.gridWidth * grid.y + grid.x), Color.white);
						}
					}
				}
			}
			else if (_status == TheSingerDisplayStatus.Transform2)
			{
				_currentDelay += dt;

				// 变化动画结束
				if (_currentDelay >= _delay)
				{
					status = TheSingerDisplayStatus.Spread;
				}
			}
			else if (_status == TheSingerDisplayStatus.Spread)
			{
				if (_gridData.isCompleteSpread())
				{
					status = TheSingerDisplayStatus.SpreadOver;
				}
				else
				{
					_currentDelay += dt;
					// 张开Delay
					_spreadDelay += dt;

					if (_currentDelay >= _delay)
					{
						_currentDelay -= _delay;

						List<SpaceOneGridData> grids = _gridData.spreadGrid();
						foreach (SpaceOneGridData grid in grids)
						{
							_gridNode.setColor((uint)(_gridNode.gridWidth * grid.y + grid.x), _filledColor);
						}
					}

					// 矩形技能
					if (!_spreadAnimated && _spreadDelay >= 0.96f)
					{
						SkeletonAnimation seleton = unit.otherData.TheSingerDisplayRectNode;
						seleton.setAnimationForTrack(0, "move1", false);
						_spreadAnimated = true;
					}
				}
			}
			else if (_status == TheSingerDisplayStatus.Rollback)
			{
				// When every path group is cleared, the status moves on to Catch; each step clears
				// one group, newest first.
				if (spreadPaths.Count < 1)
				{
					status = TheSingerDisplayStatus.Catch;
				}
				else
				{
					_currentDelay += dt;

					if (_currentDelay >= _delay)
					{
						_currentDelay -= _delay;

						List<SpaceOneGridData> grids = spreadPaths[spreadPaths.Count-1];
						foreach (SpaceOneGridData grid in grids)
						{
							_gridNode.setColor((uint)(_gridNode.gridWidth * grid.y + grid.x), Color.clear);
							_gridLineNode.setColor((uint)(_gridLineNode.gridWidth * grid.y + grid.x), Color.clear);
						}
						spreadPaths.RemoveAt(spreadPaths.Count - 1);
					}
				}
			}
			else if (_status == TheSingerDisplayStatus.RemoveBg)
			{
				_currentDelay += dt;

				// 透明度
				float percent = Mathf.Clamp01(1f - _currentDelay / _delay);
				_background.opacity = percent;
				_backgroundEffect.opacity = percent;

				if (_currentDelay >= _delay)
				{
					status = TheSingerDisplayStatus.Over;
				}
			}
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		private void createPrepareAnimationAtPos(Vector3 position, float scaleX, float scaleY)
		{
			INode node = unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundAnimeNode);
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_16");
			node.addChild(sa, Floor.TenthFloor);
			sa.position = position;
			sa.scaleX = scaleX;
			sa.scaleY = scaleY;
			sa.runRemoveActionByAnimation("boss1");
		}

		/// <summary>
		/// Returns the corner of the point's cell that lies nearest to the point; on equal
		/// distances the earlier corner is kept.
		/// </summary>
		private Vector3 getGridAtPoint(Vector3 point)
		{
			int x = ObjectConvert.toInt((point.x / _textureSize.x), 0);
			int y = ObjectConvert.toInt((point.y / _textureSize.y), 0);

			// For example, cell (2, 1) with 64-unit cells has corners (128, 64), (192, 64), (192,
			// 128) and (128, 128).
			Vector3 p1 = new Vector3(x * _textureSize.x, y * _textureSize.y);
			Vector3 p2 = new Vector3(p1.x + _textureSize.x, p1.y);
			Vector3 p3 = new Vector3(p2.x, p2.y + _textureSize.y);
			Vector3 p4 = new Vector3(p1.x, p1.y + _textureSize.y);

			Vector3 nearest = p1;
			if (Vector3.Distance(nearest, point) > Vector3.Distance(p2, point))
			{
				nearest = p2;
			}
			if (Vector3.Distance(nearest, point) > Vector3.Distance(p3, point))
			{
				nearest = p3;
			}
			if (Vector3.Distance(nearest, point) > Vector3.Distance(p4, point))
			{
				nearest = p4;
			}

			return nearest;
		}

		private void createGridNode(Color color, Color lineColor)
		{
			Rect spaceBox = battleData.spaceBox;

			// Counts round up so the grid covers the whole box, e.g. a width of 1000 with 64-unit
			// cells gives 16 cells and 1024 units.
			int horizontalCount = Mathf.CeilToInt(spaceBox.width / _textureSize.x);
			int verticalCount = Mathf.CeilToInt(spaceBox.height / _textureSize.y);

			// 贴图绝对尺寸
			int width = ObjectConvert.toInt((horizontalCount * _textureSize.x), 0);
			int height = ObjectConvert.toInt((verticalCount * _textureSize.y), 0);

			// The grid data and each layer are built only when missing, so later calls keep
			// existing nodes and their colours.
			if (_gridData == null)
			{
				_gridData = new SpaceGridData();
				// 格子数量
				_gridData.setGridWidthAndHeight((uint)horizontalCount, (uint)verticalCount);
				_filledColor = Color.white;
			}

			INode node = unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundInterNode);
			if (_gridNode == null)
			{
				_gridNode = CCSpriteGridNode.gridNode<CCSpriteGridNode>("WhiteBox.png", null);
				_gridNode.contentSize = new Vector2(width, height);
				_gridNode.color = color;
				// 格子绘制
				_gridNode.setGridWidthAndHeight((uint)horizontalCount, (uint)verticalCount);
				node.addChild(_gridNode, Floor.NinthFloor);
				_gridNode.anchorPoint = Vector3.zero;
				_gridNode.position = Vector3.zero;
			}

			if (_gridLineNode == null)
			{
				_gridLineNode = CCSpriteGridNode.gridNode<CCSpriteGridNode>("BoxLine.png", null);
				// 贴图尺寸
				_gridLineNode.contentSize = new Vector2(width, height);
				_gridLineNode.color = lineColor;
				// 格子绘制
				_gridLineNode.setGridWidthAndHeight((uint)horizontalCount, (uint)verticalCount);
				// The line layer sits on the thirteenth floor, above the fill layer on the ninth.
				node.addChild(_gridLineNode, Floor.ThirteenthFloor);
				_gridLineNode.anchorPoint = Vector3.zero;
				_gridLineNode.position = Vector3.zero;
			}
		}

		public override void refreshLives(UnitLivesDisplayObject obj)
		{
			base.refreshLives(obj);
			
			// 已死亡
			if (FloatConvert.isZero(unit.currentLives))
			{
				// 未展开完全抓住
				if (status != TheSingerDisplayStatus.SpreadOver)
				{
					status = TheSingerDisplayStatus.Catch;
				}
				// 展开完全抓住
				else
				{
					status = TheSingerDisplayStatus.Rollback;
				}
				// Death also brings back the normal battle music.
				removeSoundChanged();
			}
		}

		private void singerRectDisappear(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			addSoundChanged();
		}

		// 添加音乐
		private void addSoundChanged()
		{
			// Guard so that repeated disappear notifications start the special music only once.
			if (_soundChanged)
			{
				return;
			}
			_soundChanged = true;

			soundManager.fadeOutBGM(1f);

			// Plays the one-shot track, then queues the looped track on unit.node for when it
			// ends.
			soundData = soundManager.addSound(new SoundInfo("BossTheSingerBGM", Sound.SoundDataTypeBGMOnce));
			SoundDataBGMOnce onceData = (SoundDataBGMOnce)soundData;
			unit.node.runCallbackByDuration(onceData.duration, addSoundSewerBGM);
		}
		private SoundData soundData;
		private void addSoundSewerBGM()
		{
			// If removeSoundChanged ran before this callback, the looped track is not started.
			if (!_soundChanged)
			{
				return;
			}
			if (soundData != null)
			{
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}

			soundData = soundManager.addSound(new SoundInfo("BossTheSingerSewerBGM", Sound.SoundDataTypeBGMLoop));
		}

		private void removeSoundChanged()
		{
			if (!_soundChanged)
			{
				return;
			}
			_soundChanged = false;

			if (soundData != null)
			{
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}

			// Restores the normal battle music once the special tracks are removed.
			BattleScene battleScene = (BattleScene)unit.baseNode.baseScene;
			battleScene.playNormalBattleBGM();
		}

		// } ===================== segment:animation - method  =====================

		public override void runAnimationEvent(Spine.Event eventObject)
		{
			string name = eventObject.Data.Name;
			if (name == "eft.TheSingerBg.remove")
			{
				// 乐谱消失
				if (status == TheSingerDisplayStatus.Catch)
				{
					status = TheSingerDisplayStatus.RemoveBg;
				}
			}
		}

		public override void updateStage(int stage)
		{
			/**
			 * 进入第二阶段
			 * 转换为粉红色格子
			 */
			if (stage == 2)
			{
				// Stage 2 starts the pink spread only from Stay. Stage 3 accepts Stay or Stay1, so
				// it can skip the pink step.
				if (_status == TheSingerDisplayStatus.Stay)
				{
					status = TheSingerDisplayStatus.Transform1;
				}
			}
			else if (stage == 3)
			{
				if (_status == TheSingerDisplayStatus.Stay || _status == TheSingerDisplayStatus.Stay1)
				{
					status = TheSingerDisplayStatus.Transform2;
				}
			}
		}

	}
}
