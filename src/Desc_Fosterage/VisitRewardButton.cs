/*
 * A clickable button that holds a reward dictionary. Setting Data stores it and calls Reload, but
 * Reload and the click handler registered in ConstructFromResource have empty bodies.
 */
using System.Collections.Generic;
using FairyGUI;

namespace Desc_Fosterage
{
	public class VisitRewardButton : UI_VisitRewardButton
	{
		private Dictionary<string,object> _data ;

		#region Public Method
		
		public VisitRewardButton() : base()
		{
		}
		
		public Dictionary<string,object> Data
		{
			set {
				_data = value ;
				this.Reload();
			}
			get { return _data;}
		}
		
		#endregion Public Method
		
		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.onClick.Add (this.RewardBtnEvent);
		}
		#endregion Override Method

		#region Private Method
		
		private void Reload()
		{
		}

		private void RewardBtnEvent()
		{

		}
		
		#endregion Private Method
	}
}
