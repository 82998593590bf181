/*
 * Caches a Spine SkeletonDataAsset: a struct param carries name, callback, scale and runtime flag,
 * and the cache object asks the CacheUtils singleton to add the asset on Load and to remove it by
 * name and runtime flag on Unload.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using QuavoLin;

namespace ZalvaRix
{
	public struct SkeletonDataAssetCacheParam : ICacheParam
	{
		public string _name;
		private LoaderCallback _callback;
		public float _scale;
		public bool _runtime;

		/// <summary>
		/// A caller may pass only the name, giving a null callback, scale 0.01f and runtime false.
		/// </summary>
		public SkeletonDataAssetCacheParam(string name, LoaderCallback callback = null, float scale = 0.01f,bool runtime = false)
		{
			_name = name;
			_callback = callback;
			_scale = scale;
			_runtime = runtime;
		}

		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		public LoaderCallback Callback {
			get {
				return _callback;
			}
			set {
				_callback = value;
			}
		}
	}

	public class SkeletonDataAssetCacheObject : ICacheObject
	{
		private SkeletonDataAssetCacheParam _param;
		private SkeletonDataAsset _skeletonDataAsset;

		public SkeletonDataAssetCacheObject()
		{
			
		}

		/// <summary>
		/// Returns the struct boxed, so changes made through the interface do not reach the stored
		/// _param.
		/// </summary>
		public override ICacheParam Param {
			get {
				return _param;
			}
		}

		public SkeletonDataAsset SkeletonDataAsset {
			get {
				return _skeletonDataAsset;
			}
		}

		public override void Load (ICacheParam param)
		{
			// The cast throws InvalidCastException for any other ICacheParam type; the stored copy
			// lets Unload reuse the same name and runtime flag.
			_param = (SkeletonDataAssetCacheParam)param;

			_skeletonDataAsset = SingletonData<CacheUtils>.Instance.addSkeletonDataAsset (_param.Name, _param._scale, _param._runtime);
		}

		public override void Unload ()
		{
			SingletonData<CacheUtils>.Instance.removeSkeletonDataAsset (_param.Name,_param._runtime);

			// After this, SkeletonDataAsset returns null.
			_skeletonDataAsset = null;
		}
	}
}
