/*
 * Registers a list of named packages with CacheManager and reports completion through one stored
 * callback. In synced mode every package is added with no callback and completion fires at once.
 * Otherwise completion waits until one load callback per package has arrived. RemovePackage
 * unregisters the same names.
 */
using UnityEngine;

using QuavoLin;

using FairyGUI;

/**
* 基本的UI源代码 只是查找资源
* */
class BaseUISource : IUISource
{
	private bool _loaded;
	private bool _synced;
	private string[] _packages;
	private UILoadCallback _callback;
	/// <summary>
	/// Counts package load callbacks received since the last Load.
	/// </summary>
	private int _packageLoadedCount;

	public BaseUISource(bool synced, params string[] packages)
	{
		this._synced = synced;
		this._packages = packages;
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
		// Resets flag and counter so a repeated Load starts counting from zero.
		this._loaded = false;
		this._callback = callback;
		this._packageLoadedCount = 0;
		if(this._synced)
		{
			for (int i = 0; i < this._packages.Length; i++)
			{
				CacheManager.AddPackage(this._packages[i], null);
			}
			this._loaded = true;
			this._callback();
		}
		else
		{
			for (int j = 0; j < this._packages.Length; j++)
			{
				CacheManager.AddPackage(this._packages[j], this.PackageLoadCallback);
			}
		}
	}

	private void PackageLoadCallback(UnityEngine.Object asset)
	{
		this._packageLoadedCount += 1;
		// With three packages, completion fires on the third callback.
		if(this._packageLoadedCount >= this._packages.Length)
		{
			this._loaded = true;
			this._callback();
		}
	}


	public void RemovePackage()
	{
		for (int i = 0; i < this._packages.Length; i++)
		{
			CacheManager.RemovePackage(this._packages[i]);
		}
	}
}
