/*
 * Adds the Resource_Friend and Desc_Friend packages, marks itself loaded and calls back
 * immediately; RemovePackage removes both again.
 */
using FairyGUI;

internal class FriendUISource : IUISource
{
	private bool _loaded;

	public FriendUISource()
	{

	}

	public string fileName
	{
		get;
		set;
	}

	public bool loaded
	{
		get
		{
			return _loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage ("Resource_Friend", null);
		CacheManager.AddPackage ("Desc_Friend", null);
		_loaded = true;
		callback ();
	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Resource_Friend");
		CacheManager.RemovePackage ("Desc_Friend");
	}
}
