/*
 * Shows one fostered monster instance. Assigning InstanceData stores it and redraws the unit icon
 * and the experience bar right away, so no separate refresh call is needed.
 */
using FairyGUI;
using UnityEngine;

namespace Desc_Fosterage
{
	public class FosterageMonsterNode : UI_FosterageMonsterNode
	{
		private MonsterInstanceData _instanceData ;
		
		#region Public Method
		
		public FosterageMonsterNode() : base()
		{
		}
		
		#endregion Public Method

		#region Getter|Setter
		
		public MonsterInstanceData InstanceData
		{
			get {return _instanceData;}
			set 
			{
				_instanceData = value;
				this.Reload();
			}
		}
		
		#endregion Getter|Setter
		
		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
		}
		
		#endregion Override Method
	
		#region Private Method
		
		/// <summary>
		/// Expects m_icon to be a Desc_Icon.UnitIconComponent and InstanceData to be non-null. The
		/// bar's max comes from maxExp and its fill from exp.
		/// </summary>
		private void Reload()
		{
			var iconNode = this.m_icon as Desc_Icon.UnitIconComponent;
			iconNode.MonsterData = _instanceData;

			this.m_expBar.max = _instanceData.maxExp;
			this.m_expBar.value = _instanceData.exp;
		}
		
		#endregion Private Method
	}
}
