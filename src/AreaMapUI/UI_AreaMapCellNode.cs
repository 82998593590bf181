/*
 * Shows one area cell of the area map: its lock or normal look, title, icon and info panel, chosen
 * by comparing the record's ship id with the current one. ReloadView sets all of these and creates
 * both Spine animations once per cell. After that, LockView, UnlockView and UnlockAnimation only
 * change the lock graph and the status pages. UnlockAnimation needs ReloadView to have run first,
 * because it plays on the unlock skeleton created there.
 */
using Desc_Base;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace AreaMapUI
{
	public class UI_AreaMapCellNode : GComponent
	{
		private SkeletonAnimation _spaceShipSa;
		private SkeletonAnimation _unlockSa;		
		public Controller m_isLastStatus;
		public Controller m_status;
		public GLoader m_iconNode;
		public GGraph m_spaceSaGGraph;
		public GImage m_lockIcon;
		public GGraph m_lockIconSaGGraph;
		public UI_MapNodeInfoNode m_infoNode;
		public GImage m_lineIcon;
		public GComponent m_titleLabel;
		public const string URL = "ui://rmi7hyewxnagg";
	
		public UI_AreaMapCellNode() {}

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
		
		private void Awake()
		{
		}
		
		public void ReloadView(int spaceShipId,AreaMapUnlockData unlcokData,bool lastIndex){
			SoildLabel view =  m_titleLabel as SoildLabel;

			// The cell is locked when its area id is above the current id. For example, with
			// current id 3, cell 5 is locked and cell 3 is normal.
			bool lockStatus = unlcokData.SpaceShipId >spaceShipId;
			view.Text = Common.LocalizedStringForKey(string.Format("AreaName{0}" ,unlcokData.SpaceShipId));
			m_isLastStatus.selectedPage = lastIndex ? "YES" : "NO";
			m_lockIconSaGGraph.visible = lockStatus ;
			m_status.selectedPage = lockStatus ? "lock" : "normal" ;
			m_iconNode.url = UIPackage.NormalizeURL(string.Format("ui://AreaMapUI/AreaIcon{0}" , unlcokData.SpaceShipId));
			m_infoNode.ReloadView(unlcokData);
			m_infoNode.m_status.selectedPage = m_status.selectedPage ;

			m_spaceSaGGraph.SetScale(1 , 1);
			if(_spaceShipSa == null){
				// The skeleton is created only while the field is null, so it is named from the
				// first spaceShipId passed in, and later reloads reuse it.
				string skeletonDataFileName = "eft_ui_5_"+spaceShipId;
				_spaceShipSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(skeletonDataFileName ,2 ,m_spaceSaGGraph);
				_spaceShipSa.setAnimationForTrack(0 , "ui8" ,true ,0);
			}
			// The graph is at scale 1 while the ship skeleton is attached and is enlarged to 1.2
			// afterwards, including on reloads that create no skeleton.
			m_spaceSaGGraph.SetScale(1.2f , 1.2f);
			if(_unlockSa == null){
				_unlockSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_177" ,2,m_lockIconSaGGraph);
				_unlockSa.setAnimationForTrack(0 , "ui2" ,true ,0);
   			}

			// The ship animation shows only on the cell whose area id equals the current id.
			m_spaceSaGGraph.visible = spaceShipId ==unlcokData.SpaceShipId;
		}

		public void LockView(){
			m_lockIconSaGGraph.visible = true ;
			m_status.selectedPage = "normal" ;
			m_infoNode.m_status.selectedPage = m_status.selectedPage ;
		}

		public void UnlockView(){
			m_lockIconSaGGraph.visible = false ;
			m_status.selectedPage = "normal" ;
			m_infoNode.m_status.selectedPage = m_status.selectedPage ;
		}

		public void UnlockAnimation(){
			m_lockIconSaGGraph.visible = true ;
			m_status.selectedPage = "normal" ;
			m_infoNode.m_status.selectedPage = m_status.selectedPage ;
			_unlockSa.setAnimationForTrack(0 , "ui1" ,false ,0);
		}
		
		private void OnDestroy()
		{
		}
		
		public static UI_AreaMapCellNode CreateInstance()
		{
	
			return (UI_AreaMapCellNode)UIPackage.CreateObject("AreaMapUI", "AreaMapCellNode");
		}

		//此为FairyGUI工具生成代码，功能是从xml中初始化节点，请勿修改
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// Controllers and children are bound by index, so the order must match the component
			// layout. ReloadView relies on child 6 being a SoildLabel.
			m_isLastStatus = this.GetControllerAt(0);
			m_status = this.GetControllerAt(1);
			m_iconNode = (GLoader)this.GetChildAt(0);
			m_spaceSaGGraph = (GGraph)this.GetChildAt(1);
			m_lockIcon = (GImage)this.GetChildAt(2);
			m_lockIconSaGGraph = (GGraph)this.GetChildAt(3);
			m_infoNode = (UI_MapNodeInfoNode)this.GetChildAt(4);
			m_lineIcon = (GImage)this.GetChildAt(5);
			m_titleLabel = (GComponent)this.GetChildAt(6);
		}
	}
}
