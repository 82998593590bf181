using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    /// <summary>
    /// Animation played when a bullet is removed.
    /// </summary>
    public struct BulletDeleteAnimateObject
    {
        //anime can be spine or particle
        public string anime;
        //the key used for donwload
        public string key;
        public BulletDeleteAnimateObject(Dictionary<string, object> parameters)
        {
            anime = parameters.stringValue("anime");
            key = parameters.stringValue("key");
        }
    }
}
