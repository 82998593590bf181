/*
 * An icon that scrolls left at moveSpeed and, once past -moveWidth, jumps three widths to the
 * right and asks its listener for a new buff. Assigning buffObj marks the previous object unused
 * and the new one used, and shows the buff's icon, or a question mark when null. cleanUI clears
 * buffObj, which releases the object.
 */
using UnityEngine;
using Spine.Unity;
using FairyGUI;
using DG.Tweening;

using GamePlay;

namespace AttackUI
{
	public class BuffSelectIconNode : UI_BuffSelectIconNode, IAttackUI
	{
		public readonly static float		moveSpeed				= 1200f;
		public readonly static float		moveWidth				= 200f;
		public readonly static float		moveTime				= 1.0f/6.0f;
		
		public BaseNode			    baseNode;
		private	SkeletonAnimation	_sa;
	    private BuffObject			_buffObj;
	    public BuffSelectIconNodeDelegate	listener;

        public BuffObject       buffObj
	    {
	    	get
	    	{
				return _buffObj;
	    	}
	    	set
	    	{
				if(_buffObj != null)
					_buffObj.used		= false;
				
				_buffObj				= value;
				if(_buffObj != null)
				{
					_buffObj.used		= true;

					m_icon.texture		        = CacheManager.AddNTexture(string.Format("BuffIcon{0}.png", _buffObj.data.key));
				}
				else
				{
					m_icon.texture				= UIPackage.GetItemAsset("AttackUI", "BuffSelectQuestion") as NTexture;
				}

	    	}
	    }

		public void				initUI()
		{
			BattleScene			scene				= (BattleScene)baseNode.baseScene;
			// The select effect plays inside m_selectGraph, which is then scaled to the Spine
			// scale.
			_sa				      		= scene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_132", false, m_selectGraph);
			m_selectGraph.scale			= CacheUtils.SpineScale;
		}
		
		public void				cleanUI()
		{
		FairyGUIAction.stopAllActions(this);
		FairyGUIAction.stopAllActions(m_selectGraph);
			
			buffObj						= null;
			baseNode					= null;
			listener					= null;
		}
		
		//interface IAttackUI
		public void				battleBegin()
		{
		}
		
		public void				update(float dt)
		{
			Vector3		pt			= position;
			// At 1200 per second and dt 1/60 the icon moves 20 left per frame. Below -200 it wraps
			// by 600, so -210 becomes 390, and the listener is called before the new position is
			// applied.
			float		x			= pt.x + -1f * moveSpeed * dt;
			float		limit		= -1f * moveWidth;
			if(x < limit)
			{
				x					+= moveWidth * 3;
				listener.BuffSelectIconNodeChangeBuff(this);
			}
			position				= new Vector3(x, pt.y);
		}
		
		public void         runMoveOverAction(float time, Vector3 offset)
		{
			TweenMove(position + offset, time).SetEase(Ease.OutSine);
		}
		
		public float		runSelectAction()
		{
			m_selectGraph.visible			= true;
			Spine.TrackEntry	entry		= _sa.setAnimationForTrack(0, "ui1", false, 0.0f);
			FairyGUIAction.runShowActionByDuration(m_selectGraph, entry.Animation.Duration, false);
			// Returns the duration of the non-looping animation, which is also how long
			// m_selectGraph is shown.
			return entry.Animation.Duration;
		}
	}
}
