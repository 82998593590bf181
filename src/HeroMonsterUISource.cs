/*
 * Implements IUISource by adding two UI packages to CacheManager, marking itself loaded and
 * calling the callback at once; RemovePackage removes those same two packages.
 */
using UnityEngine;
using QuavoLin;
using FairyGUI;
using DG.Tweening;

internal class HeroMonsterUISource : IUISource {
	bool _loaded;
	public HeroMonsterUISource() {
	}

	public string fileName {
		get;
		set;
	}

	public bool loaded {
		get { return _loaded; }
	}

	public void Load(UILoadCallback callback) {
		CacheManager.AddPackage("Resource_EduHeroMonster", null);
		CacheManager.AddPackage("Desc_EduHeroMonster", null);

		_loaded = true;

		callback();
	}

	public void RemovePackage() {
		CacheManager.RemovePackage("Resource_EduHeroMonster");
		CacheManager.RemovePackage("Desc_EduHeroMonster");
	}
}
