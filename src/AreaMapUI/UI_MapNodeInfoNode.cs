/*
 * Fills the info panel of an area cell with a boss icon list, a grade count and a ship icon, all
 * taken from one unlock record. ReloadView stores the record and the boss id list before setting
 * numItems. RenderListItem later reads that list by index, so it must be in place first.
 */
using System.Collections.Generic;
using Desc_Base;
using Desc_Icon;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace AreaMapUI
{
	public class UI_MapNodeInfoNode : GComponent
	{
		private AreaMapUnlockData _unlcokData;
		public Controller m_status;
		public GImage m_bg;
		public GImage m_lineNode;
		public GTextField m_titleLabel1;
		public GList m_bossList;
		public GTextField m_unlockLabel;
		public GLoader m_shipIcon;
		public GComponent m_gradeNode;
		public const string URL = "ui://rmi7hyewxnage";
	
		public UI_MapNodeInfoNode() {}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}

		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}
		
		private List<object> _robotIndexs;
		private void Awake()
		{
			// This runs after the XML binding in ConstructFromResource, so m_bossList is already
			// assigned here.
			m_bossList.itemRenderer = RenderListItem;
		}

		public void ReloadView(AreaMapUnlockData unlcokData){
			_unlcokData = unlcokData;
		
			// A null id list is replaced by an empty one, so the item count below is 0 rather than
			// a null dereference.
			if(_unlcokData.RobotIndexs != null){
				_robotIndexs = _unlcokData.RobotIndexs ;
			}else{
				_robotIndexs = new List<object>();
			}

			m_bossList.numItems = _robotIndexs.Count ;
			GradeNode gradeNode = m_gradeNode as GradeNode;
			gradeNode.Count = _unlcokData.SpaceShipId ;

			// The panel is hidden when the record lists no bosses.
			this.visible = unlcokData.RobotIndexs != null && unlcokData.RobotIndexs.Count > 0 ;
			m_shipIcon.url =SingletonData<FileUtils>.Instance.GetFullPath( string.Format("SpaceShipIcon{0}.png" , _unlcokData.SpaceShipId));
		}
	
		private void RenderListItem(int index, GObject obj)
		{
			UI_BossIconNode iconNode = obj as UI_BossIconNode;
			// Each entry is read as an int id. For example, entries 7 and 12 load BossIcon7.png
			// and BossIcon12.png.
			int bossId = ListConvert.intValue(_robotIndexs , index);
			iconNode.icon =SingletonData<FileUtils>.Instance.GetFullPath(string.Format("BossIcon{0}.png" , bossId));
		}
		
		private void OnDestroy()
		{
		}
		
		public static UI_MapNodeInfoNode CreateInstance()
		{
	
			return (UI_MapNodeInfoNode)UIPackage.CreateObject("AreaMapUI", "MapNodeInfoNode");
		}

		//此为FairyGUI工具生成代码，功能是从xml中初始化节点，请勿修改
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_status = this.GetControllerAt(0);
			m_bg = (GImage)this.GetChildAt(0);
			m_lineNode = (GImage)this.GetChildAt(1);
			m_titleLabel1 = (GTextField)this.GetChildAt(2);
			m_bossList = (GList)this.GetChildAt(3);
			m_unlockLabel = (GTextField)this.GetChildAt(4);
			m_shipIcon = (GLoader)this.GetChildAt(5);
			m_gradeNode = (GComponent)this.GetChildAt(6);
		}
	}
}
