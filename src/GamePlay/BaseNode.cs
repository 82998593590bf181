/*
 * Battle root node that builds its UI, child-node and unit managers by class name and then drives
 * them each frame. initMgr resolves each name returned by the three get...Class hooks through
 * GamePlayCommon.getClassName and DataUtils.getType, so subclasses swap implementations by
 * overriding those hooks. Data and sound come from the shared BaseScene, so baseScene must be set
 * before initMgr or any frame update. Per-frame work goes to the UI, the space node, the data and
 * the unit manager. Pause and resume switch Unity's time scale and the sound state together.
 */
using System;
using System.Collections.Generic;
using AttackUI;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// battle中的node,BaseNode中,会初始化数据, ui, Mgr节点。
    /// 
    /// </summary>
    public class BaseNode : CCNode
    {
        public BaseScene baseScene;//给mgr与baseui使用,这个引用跟data
        public INode shakeNode;
        public BaseUI baseUI;
        public UnitManager unitMgr;
        public SpaceNode spaceNode;

        private ChildManager _childMgr;

        /// <summary>
        /// Reads through baseScene, so it works only while baseScene is set.
        /// </summary>
        public BaseData baseData
        {
            get { return baseScene.baseData; }
        }

        public SoundManager soundManager
        {
            get { return this.baseScene.soundManager; }
        }

        #region create node give a UI, monster manager, data belong to the level battle
        public override void onDestroy()
        {
            this.baseUI = null;
            // Breaks the unit manager's back link to this node before dropping the manager.
            this.unitMgr.baseNode = null;
            this.unitMgr = null;
            this._childMgr = null;
            base.onDestroy();
        }

        virtual public void initMgr(Dictionary<string, object> parameters)
        {
            var type = DataUtils.getType(GamePlayCommon.getClassName(getUIClass()));
            this.baseUI = Activator.CreateInstance(type, null) as BaseUI;
            baseUI.baseNode = this;
            baseUI.baseScene = baseScene;
            // Data is reloaded after the UI is linked but before either manager is built, so the
            // managers are constructed once the data already holds these parameters.
            this.baseData.reloadData(parameters);
            string childMgrClass = getChildMgrClass();
            // A null class name skips creating that manager.
            if (childMgrClass != null)
            {
                var classType = DataUtils.getType(GamePlayCommon.getClassName(childMgrClass));
                object[] args = { this };
                this._childMgr = Activator.CreateInstance(classType, args) as ChildManager;
            }

            //初始化物体管理器
            string unitMgrClass = getUnitMgrClass();
            if (unitMgrClass != null)
            {
                var classType = DataUtils.getType(GamePlayCommon.getClassName(unitMgrClass));
                object[] args = { this };
                this.unitMgr = Activator.CreateInstance(classType, args) as UnitManager;
            }

            // UI initialisation runs last, once the data and both managers exist.
            this.baseUI.initUI();
        }

        public override void onEnterTransitionDidFinish()
        {
            base.onEnterTransitionDidFinish();

        }

        public override void onExit()
        {
            baseUI.cleanUI();
            this.unitMgr.deleteAllUnits();
            this.baseScene = null;
            this.shakeNode = null;
            this.spaceNode = null;
            base.onExit();
        }

        public override void onExitTransitionDidStart()
        {
            base.onExitTransitionDidStart();
        }
        #endregion

        #region update object
        public override void update(float dt)
        {
            this.baseUI.update(dt);
            this.spaceNode.update(dt);
            baseData.update(dt);

            this.unitMgr.prepareUpdate(dt);
            this.unitMgr.update(dt);
        }

        public override void midUpdate(float dt)
        {
            this.unitMgr.midUpdate(dt);
        }

        public override void fixedUpdate(float dt)
        {
            this.unitMgr.fixedUpdate(dt);
        }

        public override void lateUpdate(float dt)
        {
            this.unitMgr.lateUpdate(dt);
        }
        #endregion

        virtual public void pauseGame()
        {
            Common.pauseMusic();

            soundManager.paused = true;
            soundManager.pauseAllBgm();

            this.paused = true;
            // With time scale 0, Time.deltaTime is 0, so the scene's per-frame dt is 0 while
            // paused; resumeGame restores 1 and undoes these steps in reverse order.
            Time.timeScale = 0;
        }
        virtual public void resumeGame()
        {
            Time.timeScale = 1;

            this.paused = false;
            soundManager.paused = false;
            soundManager.resumeAllBgm();
            Common.resumeMusic();
        }

        virtual public string getChildMgrClass()
        {
            return "ChildManager";
        }
        virtual public string getUnitMgrClass()
        {
            return "UnitManager";
        }
        virtual public string getUIClass()
        {
            return "BaseUI";
        }
        /// <summary>
        /// Returns 0 for every key here; overriding nodes supply their own value.
        /// </summary>
        virtual public float shake(string key)
        {
            return 0;
        }
    }
}
