/*
 * Adds the DailyReward package through CacheManager, marks itself loaded and then invokes the
 * callback; RemovePackage releases the same package.
 */
using QuavoLin;

using FairyGUI;

internal class DailyRewardUISource : IUISource
{

	private bool _loaded;

	public DailyRewardUISource()
	{

	}

	public string fileName { get; set; }

	public bool loaded
	{
		get { return _loaded; }
	}

	public void Load(UILoadCallback callback)
	{

		CacheManager.AddPackage("DailyReward");

		_loaded = true;
		callback();
	}


	public void RemovePackage()
	{
		CacheManager.RemovePackage("DailyReward");

	}
}
