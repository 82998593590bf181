namespace DailyReward
{
	/// <summary>
	/// Root of the daily reward view with one cell per reward type. Each cell controller picks the
	/// reward type its cell shows.
	/// </summary>
	public class UI_DailyRewardMainNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_dailyCellCtrl;
		public FairyGUI.Controller m_viptimeCellCtrl;
		public FairyGUI.Controller m_monthlyCellCtrl;

		/// <summary>
		/// Binds the cell controllers, in the order of the view. Runs once, before the controllers
		/// are used.
		/// </summary>
		public void process()
		{
			m_dailyCellCtrl = GetControllerAt(0);
			m_viptimeCellCtrl = GetControllerAt(1);
			m_monthlyCellCtrl = GetControllerAt(2);
		}
	}
}
