/*
 * Battle scene root that creates itself as a Unity component, owns the shared data object and
 * sound manager, and drives the node tree's updates. Awake clears battle notifications, builds the
 * sound manager, a shake node and the data object, and then enters the scene. onDestroy exits and
 * tears these down again. Unity's Update and FixedUpdate walk the node chain through next, and
 * each update phase runs over every node before the next phase starts.
 */
using System;
using DG.Tweening;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

namespace GamePlay
{
    /// <summary>
    /// 有BaseData管理battle这个scene里面所有的数据
    /// </summary>
    public class BaseScene : CCNode
    {
        public BaseNode baseNode;
        public BaseData baseData;
        public SoundManager soundManager;
        public bool isContinueGuide;
        public bool sendAction;

        /// <summary>
        /// Builds a fresh GameObject and adds the component type resolved from className; Unity
        /// runs Awake during AddComponent on an active object, so the returned scene is already set
        /// up.
        /// </summary>
        public static BaseScene scene(string className)
        {
            GameObject gameObject = new GameObject();
            var classType = DataUtils.getType(GamePlayCommon.getClassName(className));
            Component component = gameObject.AddComponent(classType);
            return component as BaseScene;
        }

        protected override void Awake()
        {
            base.Awake();
            NotificationCenter.Battle.Clear();
            soundManager = new SoundManager();
            isContinueGuide = true;

            INode shakeNode = CCNode.node("Node");
            this.addChild(shakeNode, 1, "ShakeNode");

            string className = this.getBaseDataClass();
            if (className != null)
            {
                var classType = DataUtils.getType(GamePlayCommon.getClassName(className));
                // The data object gets its back link here, before onEnter runs and before any node
                // reads it.
                this.baseData = Activator.CreateInstance(classType) as BaseData;
                this.baseData.baseScene = this;
            }
            this.onEnter();//Awake之后就表示enter了
        }

        public override void onDestroy()
        {
            this.onExit();

            this.baseData.cleanup();
            this.soundManager.cleanup();
            this.soundManager = null;
            NotificationCenter.Battle.Clear();
            this.baseNode = null;
            base.onDestroy();
        }

        public override void onEnter()
        {
            base.onEnter();
        }

        public override void onExit()
        {
            base.onExit();
        }

        public override void update(float dt)
        {
            this.soundManager.update(dt);
        }

        public override void lateUpdate(float dt)
        {
            SingletonData<Director>.Instance.refreshZorder(false);
            base.lateUpdate(dt);
        }

        virtual public string getBaseDataClass()
        {
            return "BaseData";
        }

        #region node 调用相关的接口
        /// <summary>
        /// Four passes, in the order begin, update, mid and actual update; with nodes A then B the
        /// order is A.begin, B.begin, A.update, B.update, and so on.
        /// </summary>
        void Update()
        {
            float dt = Time.deltaTime;
            INode node = this;
            while (node != null)
            {
                node.iterateBeginUpdate(dt);
                node = node.next;
            }

            node = this;
            while (node != null)
            {
                node.iterateUpdate(dt);
                node = node.next;
            }

            node = this;
            while (node != null)
            {
                node.iterateMidUpdate(dt);
                node = node.next;
            }

            node = this;
            while (node != null)
            {
                node.iterateActualUpdate(dt);
                node = node.next;
            }
        }

        void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            INode node = this;
            while (node != null)
            {
                node.iterateFixedUpdate(dt);
                node = node.next;
            }
        }

        public void onExistProtocol()
        {
            INode node = this;
            while (node != null)
            {
                // Each node gets the current counter value and the counter then increments; with
                // the counter at 100 and three nodes the ids are 100, 101 and 102, and the counter
                // is set back to 100 afterwards.
                node.protocol.onEnable(Director.INodeProtocolID++);
                Debug.Log(string.Format("node, name:{0}, protocolId:{1}", node.GetType().Name, node.protocol.id));
                node = node.next;
            }
            Director.INodeProtocolID = 100;
        }
        #endregion
    }
}
