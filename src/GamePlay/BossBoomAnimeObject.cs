/*
 * Reads a spine key, animation name and bone name from "key", "anime" and "bone". BossBoomNode
 * pairs a SkeletonAnimation with a bone name.
 */
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
    public struct BossBoomAnimeObject
    {
        public string spineKey;
        public string animeName;
        public string boneName;

        public BossBoomAnimeObject (Dictionary<string, object> parameters)
        {
            spineKey = parameters.stringValue ("key");
            animeName = parameters.stringValue ("anime");
            boneName = parameters.stringValue ("bone");
        }
    }

    public class BossBoomNode
    {
        public SkeletonAnimation sa;
        public string boneName;
    }
}
