namespace QuavoLin
{
	/// <summary>
	/// Called when a cached asset is ready; the cache objects pass null.
	/// </summary>
	public delegate void LoaderCallback(UnityEngine.Object asset);

	/// <summary>
	/// What a cache object is asked to load: the asset's name and who to call when it is ready.
	/// </summary>
	public interface ICacheParam
	{
		string Name { get; set; }

		LoaderCallback Callback { get; set; }
	}
}
