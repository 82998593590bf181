/*
 * Registers the three Rate packages with CacheManager synchronously, sets loaded before invoking
 * the callback, and unregisters the same three names in RemovePackage.
 */
using FairyGUI;
using QuavoLin;

//资源源代码
class RateUISource:IUISource
{
	private bool _loaded;

	public RateUISource()
	{

	}

	public string fileName
	{
		get;set;
	}

	public bool loaded
	{
		get
		{
			return this._loaded;
		}
	}

	/// <summary>
	/// Rate界面资源延时加载
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Resource_Rate", null);
		CacheManager.AddPackage("Resource_RateBackground", null);
		CacheManager.AddPackage("Desc_Rate", null);

		this._loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage ("Resource_Rate");
		CacheManager.RemovePackage ("Resource_RateBackground");
		CacheManager.RemovePackage ("Desc_Rate");
	}
}
