/*
 * Shows one team slot of a PvP battle as a hero icon and a monster icon, each swapped for a
 * placeholder when its data or config is missing. Clicking either icon opens an info window, but
 * only while CanTouch is set.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;
using Object = System.Object;

namespace Desc_Icon
{
//【@】PVP战斗的团队显示的只会显示英雄icon节点和怪物icon节点
public  class BattleTeamIconNode : UI_BattleTeamIconNode ,IUnitIconNode
{

	private EduHeroData _heroData;
	
	private  MonsterInstanceData _monsterData;
	
	private int _teamIndex;

	/// <summary>
	/// Set in ConstructFromResource; the data setters use these, so they must not run before it.
	/// </summary>
	private UnitIconComponent _heroIconNode;

	private UnitIconComponent _monsterIconNode;
		
	public bool CanTouch;
	
	public BattleTeamIconNode()
	{
	}
	//【@】英雄信息
	public EduHeroData HeroData
	{
		get{return _heroData;}	
		set{
			_heroData = value;
			// A null hero, or one without config, hides the icon and shows the placeholder;
			// otherwise the icon gets the data.
			if(_heroData == null || _heroData.config == null)
			{
				 _heroIconNode.visible = false;
				 m_heroNull.visible = true;
			}
			else
			{
				_heroIconNode.visible = true;
				m_heroNull.visible = false;
				_heroIconNode.HeroData = _heroData;
			}
		}
	}
	//【@】怪物信息
	public MonsterInstanceData MonsterData
	{
		get{return _monsterData;}
		set{
			_monsterData = value;
			// Needs the instance, its monster data and that data's config; if any level is
			// missing, the placeholder shows.
			if(_monsterData == null || _monsterData.monsterData == null || _monsterData.monsterData.config == null)
			{
				 _monsterIconNode.visible = false;
				 m_monsterNull.visible = true;
			}
			else
			{
				 _monsterIconNode.visible = true;
				m_monsterNull.visible = false;
				_monsterIconNode.MonsterData = _monsterData;
			}
		}
	}
	//【@】队伍的索引
	public int TeamIndex
	{
		get{return _teamIndex;}
		set{
			_teamIndex = value;
			// Selects the team controller page whose name is the index as text.
			m_team.selectedPage = ObjectConvert.toString(_teamIndex, null);
		}
	}
	//【@】加载完的回调
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		_heroIconNode = m_hero as UnitIconComponent;
		_heroIconNode.onClick.Add(HeroTouchEvent);
		_monsterIconNode = m_monster as UnitIconComponent;
		_monsterIconNode.onClick.Add(MonsterTouchEvent);
		
	}
	//【@】英雄点击事件
	private void HeroTouchEvent()
	{
		// Touches are ignored unless CanTouch is set and hero data exists; the monster handler
		// below does the same.
		if(CanTouch == false || _heroData == null)
		{
			return;
		}
		var view = new InfoViewMainWindow(_heroData, string.Empty);
		DataHandler<PopupDataHandler, Dictionary<String,Object>>.Instance.ShowWindow(view);
	}
	//【@】怪物点击事件
	private void MonsterTouchEvent()
	{
		if(CanTouch == false || _monsterData == null)
		{
			return;
		}
		var view = new InfoViewMainWindow(_monsterData, string.Empty);
		DataHandler<PopupDataHandler, Dictionary<String,Object>>.Instance.ShowWindow(view);
	}
	
}
}
