/*
 * UIPackageCacheParam names a FairyGUI package and may carry a callback. UIPackageCacheObject.Load
 * registers that package with FairyGUI, synchronously from a file path when no callback is set, or
 * asynchronously from an asset bundle when one is. Unload removes it by id, and OnSpawn and
 * OnDespawn forward to Load and Unload.
 */
using UnityEngine;
using QuavoLin;

namespace ZalvaRix
{
    public struct UIPackageCacheParam : ICacheParam
    {
        private string _name;
        private LoaderCallback _callback;

        public UIPackageCacheParam(string name, LoaderCallback callback = null)
        {
            _name = name;
            _callback = callback;
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public LoaderCallback Callback
        {
            get
            {
                return _callback;
            }
            set
            {
                _callback = value;
            }
        }
    }

    public class UIPackageCacheObject : ICacheObject
    {
        private UIPackageCacheParam _param;
        private FairyGUI.UIPackage _package;

        public override ICacheParam Param
        {
            get
            {
                return _param;
            }
        }

        public override void Load(ICacheParam param)
        {
            // Once a package is held, later Load calls return at once, even with a different
            // param.
            if (_package != null)
            {
                return;
            }

            _loaded = false;
            _param = (UIPackageCacheParam)param;

            // For the name "MainUI" the sync path looks up "MainUI.bytes", while the async path
            // lowercases it to "mainui.bytes".
            string bundleName = string.Format("{0}.bytes", _param.Name);
            // Without a callback the load completes before Load returns, and ExecuteCallback is
            // not called.
            if (_param.Callback == null)
            {
                string fullPath = SingletonData<FileUtils>.Instance.GetFullPath(bundleName);
                _package = FairyGUI.UIPackage.AddPackage(fullPath);
                _loaded = true;
                return;
            }

            // _loaded stays false until the bundle arrives; the callback then sets it before
            // ExecuteCallback runs.
            SingletonData<FileUtils>.Instance.LoadBundleFromFileAsync(bundleName.ToLower(), (AssetBundle ab) => 
            {
                _package = FairyGUI.UIPackage.AddPackage(ab, ab, _param.Name);
                _loaded = true;
                ExecuteCallback();
            });
        }

        public override void Unload()
        {
            if (_package != null)
            {
                FairyGUI.UIPackage.RemovePackage(_package.id);
            }
            _package = null;
        }

        public void OnSpawn(ICacheParam param)
        {
            Load(param);
        }

        public void OnDespawn()
        {
            Unload();
        }
    }
}
