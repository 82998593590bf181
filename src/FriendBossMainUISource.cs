/*
 * On Load, adds four UI packages to the cache manager, marks itself loaded and calls the callback
 * immediately. RemovePackage removes the same four packages, and each window here that creates a
 * source calls it from Dispose.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

internal class FriendBossMainUISource : IUISource {

	private bool _loaded;

	public FriendBossMainUISource() {
	}

	public string fileName { get; set; }
	public bool loaded { get { return _loaded; } }

	public void Load(UILoadCallback callback) {
		CacheManager.AddPackage("Desc_FriendBoss");
		CacheManager.AddPackage("Desc_CommonDashAndFriend");
		CacheManager.AddPackage("Resource_FriendBoss");
		CacheManager.AddPackage("Resource_RankSplitUI");
	    _loaded = true;

		callback();
	}

	public void RemovePackage() {
		CacheManager.RemovePackage("Desc_FriendBoss");
		CacheManager.RemovePackage("Desc_CommonDashAndFriend");
		CacheManager.RemovePackage("Resource_FriendBoss");
		CacheManager.RemovePackage("Resource_RankSplitUI");
	}
}
