/*
 * Base for cached resources: it keeps a loaded flag and a settable retain count, and collects
 * callbacks from incoming params so they fire once the object counts as loaded.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QuavoLin
{
	public abstract class ICacheObject
	{
		protected bool _loaded = false;
		private int _retainCount = 0;

		public abstract ICacheParam Param{get;}

		protected ICacheObject ()
		{
		}

		public bool Loaded {
			get {
				return _loaded;
			}
			set {
				_loaded = value;
			}
		}

		public int RetainCount {
			get {
				return _retainCount;
			}
			set {
				_retainCount = value;
			}
		}

		private List<LoaderCallback> _callbacks = new List<LoaderCallback>();

		/// <summary>
		/// A param without a callback adds nothing to the queue; if the object is already loaded,
		/// the queue is run at once, so a late requester is told straight away.
		/// </summary>
		public virtual void AddParam(ICacheParam param) {
			if(param.Callback!=null)
				_callbacks.Add(param.Callback);

			if(_loaded)
				ExecuteCallback();	
		}

		/// <summary>
		/// Being protected, only subclasses can run the queue; each callback receives null.
		/// </summary>
		protected void ExecuteCallback()
		{
			for (int i = 0; i < _callbacks.Count; i++) {
				LoaderCallback callback = _callbacks[i];
				callback(null);
			}
			// Clearing after the loop keeps a later call from running the same callbacks again.
			_callbacks.Clear ();
		}

		public abstract void Load(ICacheParam param);
		public abstract void Unload();

		public void OnSpawn(ICacheParam param) {
			if (!param.Name.Equals (Param.Name)) {
			}

			AddParam (param);
		}


		public void OnDespawn() {
		}
	}

}
