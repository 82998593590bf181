/*
 * Registers four fixed rank packages with CacheManager synchronously and reports loaded at once;
 * RemovePackage unregisters the same four.
 */
using UnityEngine;
using QuavoLin;
using FairyGUI;

//资源源代码
class RankUISource:IUISource
{
	private bool _loaded;

	public RankUISource()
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

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Resource_RankSplitUI", null);
		CacheManager.AddPackage("Resource_Rank", null);
		CacheManager.AddPackage("Desc_Rank", null);
		CacheManager.AddPackage("Desc_CommonDashAndFriend", null);
		// The flag is set before the callback, so code run by the callback already sees loaded as
		// true.
		this._loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage("Resource_RankSplitUI");
		CacheManager.RemovePackage("Resource_Rank");
		CacheManager.RemovePackage("Desc_Rank");
		CacheManager.RemovePackage("Desc_CommonDashAndFriend");
	}
}
