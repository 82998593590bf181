/*
 * Base battle UI. On initUI it adds two full-screen layers from the AttackUI package to the
 * Director's battle panel and exposes them as uiBatchNode and uiExtraNode.
 */
using FairyGUI;
using AttackUI;

namespace GamePlay
{
    /// <summary>
    /// 所有ui界面的基类
    /// </summary>
    public class BaseUI : IAttackUI
    {
        public BaseNode baseNode;//node与ui关联起来
        public BaseScene baseScene;

        protected UIPanel _uiPanel;

        public GComponent uiBatchNode
        {
            get;
            private set;
        }

        public GComponent uiExtraNode
        {
            get;
            private set;
        }

        virtual public void initUI()
        {
            _uiPanel = SingletonData<Director>.Instance.battleUIPanel;
            uiBatchNode = UIPackage.CreateObject("AttackUI", "MainNode").asCom;
            uiBatchNode.name = GameParaDefine.UISpriteManager;
            _uiPanel.ui.AddChild(uiBatchNode);
            uiBatchNode.MakeFullScreen();
            // With opaque off, the empty area of each layer does not catch touches, so input
            // reaches what lies beneath.
            uiBatchNode.opaque = false;

            uiExtraNode = UIPackage.CreateObject("AttackUI", "MainNode").asCom;
            uiExtraNode.name = GameParaDefine.UIExtraManager;
            _uiPanel.ui.AddChild(uiExtraNode);
            uiExtraNode.MakeFullScreen();
            uiExtraNode.opaque = false;
        }

        virtual public void cleanUI()
        {
            // Only references are dropped here; the two layers are not removed from the panel.
            this.uiBatchNode = null;
            this.uiExtraNode = null;
            this.baseNode = null;
            this.baseScene = null;
            this._uiPanel = null;
        }

        virtual public void battleBegin()
        {

        }

        virtual public void update(float dt)
        {

        }
    }
}
