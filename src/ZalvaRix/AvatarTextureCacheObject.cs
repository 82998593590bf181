using System.IO;
using UnityEngine;
using QuavoLin;

namespace ZalvaRix
{
    /// <summary>
    /// An avatar picture kept by its file path (a "file://" in front is allowed). Load reads the
    /// file if it is there; SaveTexture puts a downloaded picture in.
    /// </summary>
    public class AvatarTextureCacheObject : ICacheObject
    {
        private TextureCacheParam _param;
        private Texture2D _texture;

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
            _param = (TextureCacheParam)param;

            string path = _param.Name;
            if (path.StartsWith("file://"))
            {
                path = path.Substring("file://".Length);
            }
            if (File.Exists(path))
            {
                Texture2D texture = new Texture2D(2, 2);
                if (texture.LoadImage(File.ReadAllBytes(path)))
                {
                    _texture = texture;
                }
            }
            _loaded = true;
        }

        public void SaveTexture(Texture2D texture)
        {
            _texture = texture;
        }

        public override void Unload()
        {
            _texture = null;
        }
    }
}
