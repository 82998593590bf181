/*
 * TextureCacheParam carries a texture name, an optional bundle name and a callback.
 * TextureCacheObject.Load stores that param and asks the shared CacheUtils instance for the
 * texture, and Unload removes it again by the same name. Load must run before Unload, since Unload
 * reads the stored name.
 */
using UnityEngine;
using QuavoLin;

namespace ZalvaRix
{
    public struct TextureCacheParam : ICacheParam
    {
        private string _name;
        private string _bundleName;
        private LoaderCallback _callback;

        public TextureCacheParam(string name, string bundleName, LoaderCallback callback = null)
        {
            _name = name;
            _bundleName = bundleName;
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

        public string BundleName
        {
            get
            {
                return _bundleName;
            }
            set
            {
                _bundleName = value;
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

    public class TextureCacheObject : ICacheObject
    {
        private TextureCacheParam _param;
        private Texture2D _texture;

        /// <summary>
        /// The struct is boxed on return, so changes made through the returned value do not reach
        /// _param.
        /// </summary>
        public override ICacheParam Param
        {
            get
            {
                return _param;
            }
        }

        public Texture2D Texture
        {
            get
            {
                return _texture;
            }
        }

        public override void Load(ICacheParam param)
        {
            // Throws InvalidCastException if any other ICacheParam type is passed.
            _param = (TextureCacheParam)param;

            Texture2D texture = null;
            // A null BundleName passes null to AddTexture; otherwise the bundle name is passed
            // along.
            if (_param.BundleName == null)
            {
                texture = SingletonData<CacheUtils>.Instance.AddTexture(_param.Name, null);
            }
            else
            {
                texture = SingletonData<CacheUtils>.Instance.AddTexture(_param.Name, _param.BundleName);
            }

            _texture = texture;
        }

        public override void Unload()
        {
            // Before any Load, _param is the default struct and its Name is null.
            SingletonData<CacheUtils>.Instance.RemoveTexture(_param.Name);
            _texture = null;
        }
    }
}
