/*
 * Registers the four add-friend reward packages with CacheManager, sets loaded and then calls the
 * callback right away. RemovePackage drops the same four names.
 */
using FairyGUI;
using QuavoLin;

class AddFriendRewardUISource : IUISource
{
	private bool _loaded;
	
	public AddFriendRewardUISource()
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
			return _loaded;
		}
	}
	
	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Resource_AddFriendReward");
        CacheManager.AddPackage("Resource_CommonFriend");
        CacheManager.AddPackage("Desc_CommonFriend");
        CacheManager.AddPackage("Desc_AddFriendReward");
		// Set before the callback, so code it runs already sees loaded as true.
		_loaded = true;
		callback();
	}

	public void RemovePackage()
	{
        CacheManager.RemovePackage("Resource_AddFriendReward");
        CacheManager.RemovePackage("Resource_CommonFriend");
        CacheManager.RemovePackage("Desc_CommonFriend");
        CacheManager.RemovePackage("Desc_AddFriendReward");
	}
}
