using QuavoLin.NotificationCenter;

/// <summary>
/// Daily reward popup on the DailyRewardMainNode view of the DailyReward package.
/// </summary>
public partial class ScriptDailyReward : PopupWindow
{
	public ScriptDailyReward() : base()
	{
		PackageName = "DailyReward";
		ResourceName = "DailyRewardMainNode";
	}

	public DailyReward.UI_DailyRewardMainNode MainNode { get; private set; }

	/// <summary>
	/// Drops the registrations of an earlier show.
	/// </summary>
	private void ResetState()
	{
		NotificationCenter.Default.RemoveRegister(this);
	}

	private void AssignEvents()
	{
		NotificationCenter.Default.Register(DailyNotification.GetReward, this, delegate(NotificationMessage msg) {
			UpdateAll();
		});
	}

	/// <summary>
	/// The cells show only their reward type, which OnShown sets, so no data of the view changes
	/// after a claim.
	/// </summary>
	private void UpdateAll()
	{
	}

	public override void Dispose()
	{
		NotificationCenter.Default.RemoveRegister(this);
		base.Dispose();
	}
}
