/*
 * Drives the battle HUD: initUI builds the hero icons and the list of child panels, update pushes
 * score and gold into the labels and then passes the frame to every child, and cleanUI tears both
 * down again. baseNode must be set before initUI, which casts it to BattleNode and hands it to the
 * child panels it starts. The rest positions captured in initUI are where the move-in and move-out
 * slides return to or leave from, so those slides depend on initUI having run. The newRecord flag
 * latches, because updateResource never clears it once it is set.
 */
using UnityEngine;
using System.Runtime;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;

using GamePlay;

namespace AttackUI
{
	public class BattleUINode : UI_BattleUINode, IAttackUI
	{
		public BaseNode			baseNode;
		/// <summary>
		/// Hero icons in team order, created by initUI. refreshHeroNode indexes into this list.
		/// </summary>
		public List<UI_HeroNode>	_heroNodes;
		private Vector3				_scoreStartPoint;
		private Vector3				_goldStartPoint;
		private Vector3				_fuelStartPoint;
		private Vector3				_pauseStartPoint;
		private Vector3				_heroSkillBoxStartPoint;
		private Vector3				_itemSkillBoxStartPoint;
		
		/// <summary>
		/// Subtracted from hero icon positions in refreshHeroNode and used as the x that hero icons
		/// slide back to. initUI sets it to zero.
		/// </summary>
		private Vector3				_leftOffset;
		
		private bool				_newRecord;
		/// <summary>
		/// Child panels that receive battleBegin, update and cleanUI from this node, in the order
		/// they were added.
		/// </summary>
		private ExtendList<IAttackUI>	_children;
		
		public bool						newRecord
		{
			get
			{
				return _newRecord;
			}
			// Setting true shows the new-record text. Setting false shows the localized highest
			// label followed by battleInput.highestScore, which needs baseNode to be a BattleNode
			// holding BattleData.
			set
			{
				_newRecord	= value;
				if(_newRecord)
				{
					m_scoreNode.m_recordLabel.text	= Common.LocalizedStringForKey("new record");
				}
				else
				{
					BattleNode	battleNode		= (BattleNode)baseNode;
					BattleData	battleData		= (BattleData)battleNode.baseData;
					string	highestText		= string.Format(Common.LocalizedStringForKey("{0}{1}"),
					                                        Common.LocalizedStringForKey("highest:"),
					                                        battleData.battleInput.highestScore);
					m_scoreNode.m_recordLabel.text	= highestText;
				}
			}
		}
		
		public void		initUI()
		{
			_heroNodes			= new List<UI_HeroNode>();
			_children			= new ExtendList<IAttackUI>();
			
			BattleNode	node	= (BattleNode)this.baseNode;
			BattleData	data	= (BattleData)node.baseData;
			
			ScoreNode	scoreNode	= (ScoreNode)m_scoreNode;
			scoreNode.initUI();
			
			_leftOffset	= Vector3.zero;
			
			//Mode.
			{
	   			// At most one buff panel is started, chosen by operate mode. In any other mode
	   			// neither panel joins _children.
	   			OperateMode	mode		= Director.Instance.operateMode;
	   			if(mode == OperateMode.Mixed)
	   			{
					BuffSelectNode	child		= (BuffSelectNode)m_buffSelectNode;
					child.baseNode				= baseNode;
					child.initUI();
					_children.Add(child);
				}
				else if(mode == OperateMode.MixedNetwork || mode == OperateMode.MixedLocal)
				{
					BuffNode		child		= (BuffNode)m_buffNode;
					child.baseNode				= baseNode;
					child.initUI();
					_children.Add(child);
				}
			}
			
			//Hero
			{
				int			count		= 1;
				foreach(HeroData heroData in data.heroTeamData.teamData)
				{
					UI_HeroNode	heroNode		= UI_HeroNode.CreateInstance();

					// Icons start hidden, and refreshHeroNode decides which one shows.
					heroNode.visible				= false;
					heroNode.m_icon.texture			= CacheManager.AddNTexture(string.Format("AttackUIHeroTeamIcon{0}.png", heroData.heroId.toInt()));
					
					// The team badge number is capped at 3: the first hero gets TeamIcon1, the
					// second TeamIcon2, and the third and later all get TeamIcon3.
					heroNode.m_teamIcon.texture		= UIPackage.GetItemAsset("Resource_Base", "TeamIcon" + Mathf.Min(count, 3)) as NTexture;
					
					AddChild(heroNode);
					_heroNodes.Add(heroNode);
					
					count++;
				}
			}
			
			//启动动作使用的
			_scoreStartPoint				= m_scoreNode.position;
			// Rest points for the slide animations, read before anything moves the panels.
			_goldStartPoint					= this.m_goldNode.position;
			_fuelStartPoint					= this.m_fuleNode.position;
			_pauseStartPoint				= this.m_settingButton.position;
			
			//暂时用不到
			_heroSkillBoxStartPoint			= m_heroSkillBox.position;
			_itemSkillBoxStartPoint			= m_itemSkillBox.position;
			
			//New Record.
			newRecord						= false;

			EventRewardNode	eventReward		= (EventRewardNode)m_eventRewardNode;
			eventReward.baseNode			= baseNode;
			eventReward.initUI();
			
			// Only EventRewardNode and the mode panel get baseNode here. The score, event, fuel
			// and wave panels join after them.
			_children.Add(eventReward);
			_children.Add(scoreNode);
			_children.Add((EventNode)m_eventNode);
			_children.Add((FuelNode)m_fuleNode);
			_children.Add((WaveNode)m_waveNode);
		}

		public void		cleanUI()
		{
			// With baseNode cleared, update and the newRecord false path can't run until baseNode
			// is set again.
			this.baseNode	= null;

			foreach(UI_HeroNode heroNode in _heroNodes)
			{
				FairyGUIChild.removeFromParent(heroNode);
			}
			_heroNodes.Clear();

			foreach(IAttackUI child in _children.ToArray)
			{
				child.cleanUI();
			}
			_children.Clear();

			// Stops any tweens still running on the gold icon.
			FairyGUIAction.stopAllActions(this.m_goldNode.m_icon);
		}

		public void		battleBegin()
		{
			foreach(IAttackUI child in _children.ToArray)
			{
				child.battleBegin();
			}
		}

		/// <summary>
		/// Only the icon at index + 1 can be shown, and only when isRelay is false; every other
		/// icon is hidden. With _leftOffset zero and index 0, _heroNodes[1] is placed at (0, 310).
		/// </summary>
		public void		refreshHeroNode(int index, bool isRelay)
		{
			Vector3	prePos	= new Vector3(0.0f, 310.0f) - _leftOffset;
			Vector3		per		= new Vector3(0.0f, 140.0f);
			for(int i=0; i<_heroNodes.Count; i++)
			{
				UI_HeroNode node = _heroNodes[i];
				if(i == index + 1)
				{
					node.visible	= !isRelay;
					node.position	= prePos;
					
					prePos			+= per;
				}
				else
				{
					node.visible	= false;
				}
				
			}
		}
		
		public void update(float dt)
		{
	  		BattleNode	node	= (BattleNode)baseNode;
	  		BattleData	data	= (BattleData)node.baseData;
	   		OperateMode mode	= Director.Instance.operateMode;
	   		
			// In MixedLocal, score and gold are not read from statMgr here; they arrive only
			// through calls to updateResource. Children still update every frame.
			if(mode != OperateMode.MixedLocal)
			{
				int		score		= node.statMgr.statScoreInt;
				int		gold		= node.statMgr.statGold;
				// Strictly greater, so equalling the stored highest score is not a new record.
				bool	newRecord	= score > data.battleInput.highestScore;
			 	updateResource(score, gold, newRecord);
			}
			
			foreach(IAttackUI child in _children.ToArray)
			{
				child.update(dt);
			}
		}
		
		public void updateResource(int score, int gold, bool newRecord)
		{
			// Reported to ProtocolUtils before the labels change.
			ProtocolUtils.Instance.addUIOperatorResource(score, gold, newRecord);
			
			m_scoreNode.m_label.text		= score.ToString();
			m_goldNode.m_label.text			= gold.ToString();
			
			// Only a false flag is overwritten, so a new record stays shown until initUI sets the
			// flag false again.
			if(!this.newRecord)
			{
				this.newRecord				= newRecord;
			}
		}
		
		public Vector3		getGoldWorldPoint()
		{
			// A fixed point at 20% of the view width and 80% of its height, e.g. (256, 576) for a
			// 1280 by 720 view. It does not read the gold node's position.
			Vector3	viewSize				= Director.Instance.viewSize;
			return new Vector3(viewSize.x * 0.2f, viewSize.y * 0.8f);
		}

		/// <summary>
		/// Slides each panel from its rest point to rest point + a + b over one sixth of a second:
		/// score and gold move 285 left, fuel 235 down and the setting button 85 right. Hero icons
		/// slide from wherever they currently are.
		/// </summary>
		public void			runMoveOutAction()
		{
			runMoveOutAction(this.m_scoreNode,				new Vector2(-300.0f, 0.0f),
			                 new Vector2(15.0f, 0.0f),			new Vector2(_scoreStartPoint.x, _scoreStartPoint.y));
			runMoveOutAction(this.m_goldNode,				new Vector2(-300.0f, 0.0f),
			                 new Vector2(15.0f, 0.0f),			new Vector2(_goldStartPoint.x, _goldStartPoint.y));
			runMoveOutAction(this.m_fuleNode,				new Vector2(0.0f, -250.0f),
			                 new Vector2(0.0f, 15.0f),			new Vector2(_fuelStartPoint.x, _fuelStartPoint.y));
			runMoveOutAction(this.m_settingButton,			new Vector2(100.0f, 0.0f),
							 new Vector2(-15.0f, 0.0f),			new Vector2(_pauseStartPoint.x, _pauseStartPoint.y));
			foreach(UI_HeroNode heroNode in _heroNodes)
			{
				runMoveOutAction(heroNode,						new Vector2(-300.0f, 0.0f),
				                 new Vector2(15.0f, 0.0f),			heroNode.position);
			}
		}
		
		/// <summary>
		/// The reverse of runMoveOutAction: each panel jumps to its off-screen spot and eases back.
		/// Hero icons return to x = -_leftOffset.x and keep their current y.
		/// </summary>
		public void			runMoveInAction()
		{
			runMoveInAction(this.m_scoreNode,				new Vector2(-300.0f, 0.0f),
			                new Vector2(15.0f, 0.0f),		new Vector2(_scoreStartPoint.x, _scoreStartPoint.y));
			runMoveInAction(this.m_goldNode,				new Vector2(-300.0f, 0.0f),
			                new Vector2(15.0f, 0.0f),		new Vector2(_goldStartPoint.x, _goldStartPoint.y));
			runMoveInAction(this.m_fuleNode,				new Vector2(0.0f, -250.0f),
			                new Vector2(0.0f, 15.0f),		new Vector2(_fuelStartPoint.x, _fuelStartPoint.y));
			runMoveInAction(this.m_settingButton,			new Vector2(100.0f, 0.0f),
							new Vector2(-15.0f, 0.0f),		new Vector2(_pauseStartPoint.x, _pauseStartPoint.y));
			
			foreach(UI_HeroNode heroNode in _heroNodes)
			{
				runMoveInAction(heroNode,						new Vector3(-300.0f, 0.0f),
				                new Vector2(15.0f, 0.0f),		new Vector2(-_leftOffset.x, heroNode.position.y));
			}
		}
		
		//---------------------------
		// Inner Function
		//--------------------------
		private void		runMoveInAction(GObject component, Vector2 a, Vector2 b, Vector2 startPoint)
		{
			// Starts at startPoint + a + b, then runs two legs of 1/6 s each: to startPoint + b,
			// overshooting by b, and back to startPoint. For the score panel resting at x 40 the
			// path is -245, then 55, then 40.
			component.position				= startPoint + a + b;
			
			Sequence	sequence			= DOTween.Sequence();
			// Target and id tag the sequence, so DOTween calls that kill or complete tweens by
			// target or id can find it.
			sequence.target					= component;
			sequence.id						= CommonDefine.Animate;
			{
				sequence.Append(component.TweenMove(startPoint + b, 1.0f/6.0f));
				sequence.Append(component.TweenMove(startPoint, 1.0f/6.0f));
			}
		}
		
		/// <summary>
		/// There is no return leg, so the panel stays at startPoint + a + b.
		/// </summary>
		private void		runMoveOutAction(GObject component, Vector2 a, Vector2 b, Vector2 startPoint)
		{
			component.TweenMove(startPoint + a + b, 1.0f/6.0f);
		}
	}
}
