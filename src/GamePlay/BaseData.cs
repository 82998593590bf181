/*
 * Base for battle data objects: the scene creates one and links it back through baseScene, the
 * node calls reloadData during initMgr and update every frame, and cleanup drops the scene link.
 */
using System.Collections.Generic;

namespace GamePlay
{
    /// <summary>
    /// ui和Mgr的数据基类(所有数据统一由BaseData进行存取以及维护)
    /// </summary>
    public class BaseData
    {
        public BaseScene baseScene;

        /// <summary>
        /// 生成地图的每次开始之前的数据加载
        /// </summary>
        /// <param name="info"></param>
        public virtual void preloadData(Dictionary<string, object> info)
        {
        }

        public virtual void reloadData(Dictionary<string, object> info)
        {
        }

        public virtual void update(float dt) { }

        ///用于针对那些需要做清理工作的类
        public virtual void cleanup()
        {
            this.baseScene = null;
        }

    }
}
