public partial class ScriptDailyReward
{
	protected override void OnShown()
	{
		// The setup below runs only while MainNode is null, and MainNode is assigned here, so
		// later shows skip it.
		if (MainNode != null)
			return;

		ResetState();

		MainNode = (DailyReward.UI_DailyRewardMainNode)contentPane;
		MainNode.process();

		// Each cell controller is set to the page index of its DailyRewardType.
		MainNode.m_dailyCellCtrl.selectedIndex = (int)DailyRewardType.Normal;
		MainNode.m_viptimeCellCtrl.selectedIndex = (int)DailyRewardType.VipTime;
		MainNode.m_monthlyCellCtrl.selectedIndex = (int)DailyRewardType.Monthly;

		AssignEvents();

		UpdateAll();
	}

	protected override void OnHide()
	{
	}
}
