/*
 * Wires the battle UI's attack, hero skill, item and ship boxes and a full-view OperationNode to
 * one listener, relaying sprite events, touch drags, taps and game-controller input from GCSync.
 * initUI must run first, because it builds the sprite list, the operation node and the
 * notification registrations that cleanUI later removes. Enabled and visible state reach the
 * sprites only as counter steps through updateSkillBoxOption, so each show or enable needs a
 * matching hide or disable. Touch drags and controller moves share _hasPost, so the hero body is
 * hidden once at a move start and shown again once at a move end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;
using AttackUI;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    // 技能框
    public class SkillBox : GCSyncMoveDelegate, GCSyncTouchDelegate,
        OperationNodeDelegate,
        AttackUI.SkillBoxSpriteDelegate, IAttackUI
    {
        /// <summary>
        /// Filled by initUI in the order attack, hero skill, item, ship; the hero setter, update
        /// and cleanUI walk this list, so they need initUI to have run.
        /// </summary>
        private ExtendList<SkillBoxSprite> _skillSpriteList = null;

        public BaseNode baseNode;

        public OperationNode operationNode { get; private set; }
        /// <summary>
        /// Enabling steps down the attack and item disable counts and the hero skill invisible
        /// count; disabling steps them up. The ship box is not touched.
        /// </summary>
        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // The early return matters: each real change moves counters by one, so setting the
                // same value twice would count twice.
                if (this._enabled == value)
                {
                    return;
                }

                this._enabled = value;

                if (this._enabled)
                {
                    updateSkillBoxOption(SkillBoxOption.EnableAttack | SkillBoxOption.ShowHeroSkill | SkillBoxOption.EnableItem);
                }
                else
                {
                    updateSkillBoxOption(SkillBoxOption.DisableAttack | SkillBoxOption.HideHeroSkill | SkillBoxOption.DisableItem);
                }
            }
        }

        public bool visible
        {
            get
            {
                return this._visible;
            }
            set
            {
                if (this._visible == value)
                {
                    return;
                }

                this._visible = value;
                // This sets the operation node's visible flag directly; the node's next
                // invisibleCount change sets its visibility from the count again.
                this.operationNode.visible = this.visible;

                // Visibility steps only the hero skill and item invisible counts; the attack and
                // ship boxes keep theirs.
                if (this._visible)
                {
                    updateSkillBoxOption(SkillBoxOption.ShowHeroSkill | SkillBoxOption.ShowItem);
                }
                else
                {
                    updateSkillBoxOption(SkillBoxOption.HideHeroSkill | SkillBoxOption.HideItem);
                }
            }
        }

        public AttackBoxSprite attackBox { get; private set; }
        public ItemBoxSprite itemBox { get; private set; }
        public HeroSkillBoxSprite heroSkillBox { get; private set; }
        public ShipBoxSprite shipSkillBox { get; private set; }

        /// <summary>
        /// True between posting HeroShowBodyNotification with false and posting it with true;
        /// shared by the touch and controller paths.
        /// </summary>
        private bool _hasPost = false;
        private bool _enabled = false;
        private bool _visible = false;

        private Hero _hero = null;
        public Hero hero
        {
            set
            {
                if (this.hero == value)
                {
                    return;
                }

                this._hero = value;

                // Passes the new hero's data to every box, or clears it on every box when the hero
                // is null.
                if (this.hero != null)
                {
                    foreach (var skillSprite in this._skillSpriteList.ToArray)
                    {
                        skillSprite.heroData = this.hero.data;
                    }
                }
                else
                {
                    foreach (var skillSprite in this._skillSpriteList.ToArray)
                    {
                        skillSprite.heroData = null;
                    }
                }
            }
            get
            {
                return this._hero;
            }
        }

        /// <summary>
        /// Cached null check of the listener, read before each forwarded call.
        /// </summary>
        private bool listenerExist = false;
        private SkillBoxDelegate _listener;
        public SkillBoxDelegate listener
        {
            get
            {
                return this._listener;
            }
            set
            {
                this._listener = value;
                this.listenerExist = !(this._listener == null);
            }
        }

        /// <summary>
        /// Chooses page 0 of the skill box position controller when getRightHandSwitch returns
        /// true, otherwise page 1. This runs again on each OperationDirectionChangeNotification.
        /// </summary>
        private void layoutSubNodes()
        {
            BattleUI battleUI = (BattleUI)this.baseNode.baseUI;
            BattleUINode ui = battleUI.uiNode;

            ui.m_skillBoxPositionStatus.selectedIndex = (Common.getRightHandSwitch()) ? 0 : 1;
        }

        public void initUI()
        {
            this._skillSpriteList = new ExtendList<SkillBoxSprite>();
            // These default-center registrations are removed by RemoveRegister(this) in cleanUI.
            NotificationCenter.Default.Register(GCSync.GCSyncConnectNotification,
                                                this,
                                                (NotificationMessage msg) => this.gcSyncConnect(msg));
            NotificationCenter.Default.Register(GCSync.GCSyncDisconnectNotification,
                                                this,
                                                (NotificationMessage msg) => this.gcSyncDisconnect(msg));
            NotificationCenter.Default.Register(EventNotification.OperationDirectionChangeNotification,
                                                this,
                                                (NotificationMessage msg) => this.operationDirectionChange(msg));
            NotificationCenter.Default.Register(GamePlayNoticeDefine.HeroCheckShowBodyStatusNotification,
                                                this,
                                                (NotificationMessage msg) => this.checkHeroBodyStatus());
            // Controller input is attached here and again on each connect notification, and
            // detached on disconnect.
            SingletonData<GCSync>.Instance.moveListener = this;
            SingletonData<GCSync>.Instance.touchListener = this;

            var battleData = (BattleData)this.baseNode.baseData;

            this.operationNode = FairyGUIInit.component<OperationNode>();
            this.baseNode.baseUI.uiBatchNode.AddChild(this.operationNode);
            this.operationNode.listener = this;
            // The operation node is sized from the converted view corners (0, height) and (width,
            // 0), so it spans the whole view.
            var v1 = FairyGUIConvert.convertToNodeSpace(this.operationNode,
                                                       new Vector2(0f, SingletonData<Director>.Instance.viewSize.y));
            var v2 = FairyGUIConvert.convertToNodeSpace(this.operationNode,
                                                       new Vector2(SingletonData<Director>.Instance.viewSize.x, 0f));
            this.operationNode.size = v2 - v1;
            // OperationNode converts every touch point through baseNode, so baseNode must be set
            // before input arrives.
            this.operationNode.baseNode = this.baseNode;

            var battleUI = (BattleUI)this.baseNode.baseUI;

            this.attackBox = (AttackUI.AttackBoxSprite)battleUI.uiNode.m_attackSkillBox;
            this.attackBox.baseNode = this.baseNode;
            this.attackBox.listener = this;
            this.attackBox.heroTeamData = battleData.heroTeamData;
            this.attackBox.initUI();
            this._skillSpriteList.Add(this.attackBox);

            var battleDataHandler = DataHandler<BattleDataHandler,
                Dictionary<string, object>>.Instance;

            // When bit value 2 of the battle data handler's option is set, the attack box starts
            // with one extra disable step, which the enabled setter's paired steps never remove.
            if (((int)battleDataHandler.option & 2) > 0)
            {
                ++this.attackBox.disableCount;
            }

            this.heroSkillBox = (HeroSkillBoxSprite)battleUI.uiNode.m_heroSkillBox;
            this.heroSkillBox.baseNode = this.baseNode;
            this.heroSkillBox.listener = this;
            this.heroSkillBox.heroTeamData = battleData.heroTeamData;
            this.heroSkillBox.initUI();
            this._skillSpriteList.Add(this.heroSkillBox);

            this.itemBox = (ItemBoxSprite)battleUI.uiNode.m_itemSkillBox;
            this.itemBox.baseNode = this.baseNode;
            this.itemBox.listener = this;
            this.itemBox.heroTeamData = battleData.heroTeamData;
            this.itemBox.initUI();
            this._skillSpriteList.Add(this.itemBox);

            this.shipSkillBox = (ShipBoxSprite)battleUI.uiNode.m_shipSkillBox;
            this.shipSkillBox.baseNode = this.baseNode;
            this.shipSkillBox.listener = this;
            this.shipSkillBox.heroTeamData = battleData.heroTeamData;
            this.shipSkillBox.initUI();
            this._skillSpriteList.Add(this.shipSkillBox);

            // Applies the hand-side layout once at start.
            this.layoutSubNodes();

            // Set through the fields, not the setters, so no counter moves here; the UI starts
            // enabled and visible, and a later set to false is the first real change.
            this._visible = true;
            this._enabled = true;
        }

        /// <summary>
        /// Undoes initUI: drops both notification registrations, detaches controller input, cleans
        /// each box and unhooks the operation node. Clearing the node's listener also turns off its
        /// opaque flag, so it stops catching touches.
        /// </summary>
        public void cleanUI()
        {
            BattleNode battleNode = (BattleNode)this.baseNode;

            battleNode.noticeCenter.RemoveRegister(this);
            NotificationCenter.Default.RemoveRegister(this);
            SingletonData<GCSync>.Instance.moveListener = null;
            SingletonData<GCSync>.Instance.touchListener = null;
            this.baseNode = null;

            foreach (var skill in this._skillSpriteList)
            {
                skill.cleanUI();
            }

            this.operationNode.listener = null;
            this.operationNode.baseNode = null;
        }

        public void battleBegin()
        {
        }

        /// <summary>
        /// This callback and the two below it forward to the listener only when one is set.
        /// </summary>
        public void skillBoxDisabled(SkillBoxSprite skillBoxSprite)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxDisabledTouch(skillBoxSprite);
            }
        }

        public void skillBoxSpriteTouchEnd(SkillBoxSprite skillBoxSprite)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxTouchEnd(skillBoxSprite);
            }
        }

        public void skillBoxLongPressEnd(SkillBoxSprite skillBoxSprite)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxLongPressTouchEnd(skillBoxSprite);
            }
        }

        /// <summary>
        /// Forwards the drag start and posts the touch-begin notice on the battle node. Unless
        /// alwaysShowBody is on, it also hides the hero body; _hasPost prevents a second hide while
        /// the body is already hidden.
        /// </summary>
        public void operationMoveStart(Vector3 startPoint, Vector3 vector)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxMoveStart(startPoint, vector);
            }

            BattleNode battleNode = (BattleNode)this.baseNode;
            battleNode.noticeCenter.Post(PlayerInput.SkillBoxOperationNodeTouchBeginNotification);

            var generalInfo =
                DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            if (!generalInfo.alwaysShowBody
                && !this._hasPost)
            {
                NotificationCenter.Battle.Post(GamePlayNoticeDefine.HeroShowBodyNotification, false);
                this._hasPost = true;
            }
        }
        public void operationMove(Vector3 movePoint, Vector3 vector)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxMove(movePoint, vector);
            }
        }
        /// <summary>
        /// Shows the body again only if this object hid it, so an end without a matching hide posts
        /// nothing.
        /// </summary>
        public void operationMoveEnd()
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxMoveEnd();
            }

            BattleNode battleNode = (BattleNode)this.baseNode;
            battleNode.noticeCenter.Post(PlayerInput.SkillBoxOperationNodeTouchEndNotification);

            if (this._hasPost)
            {
                NotificationCenter.Battle.Post(GamePlayNoticeDefine.HeroShowBodyNotification, true);
                this._hasPost = false;
            }
        }

        // 战斗中途开启了解隐藏
        private void checkHeroBodyStatus()
        {
            // Nothing needs undoing while alwaysShowBody is off; once it is on, a body still
            // hidden by a drag or controller move is shown at once.
            var generalInfo = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            if (!generalInfo.alwaysShowBody)
            {
                return;
            }

            if (this._hasPost)
            {
                NotificationCenter.Battle.Post(GamePlayNoticeDefine.HeroShowBodyNotification, true);
                this._hasPost = false;
            }
        }

        /// <summary>
        /// A tap posts the world point and then the touch-begin notice, but no touch-end notice.
        /// </summary>
        public void operationSingleTap(Vector3 worldPoint)
        {
            BattleNode battleNode = (BattleNode)this.baseNode;
            battleNode.noticeCenter.Post(PlayerInput.SkillBoxSingleTapNotification, worldPoint);
            battleNode.noticeCenter.Post(PlayerInput.SkillBoxOperationNodeTouchBeginNotification);
        }

        /// <summary>
        /// Ticks each box with the frame time dt.
        /// </summary>
        public void update(float dt)
        {
            foreach (var skillBox in this._skillSpriteList.ToArray)
            {
                skillBox.update(dt);
            }
        }

        /// <summary>
        /// Each set flag moves one counter by one: Enable and Show step down, Disable and Hide step
        /// up, so both flags of a pair in one call cancel out. Example: DisableAttack | HideItem
        /// raises the attack disable count and the item invisible count by one each.
        /// </summary>
        public void updateSkillBoxOption(SkillBoxOption option)
        {
            if ((option & SkillBoxOption.EnableAttack) > 0)
            {
                --this.attackBox.disableCount;
            }

            if ((option & SkillBoxOption.DisableAttack) > 0)
            {
                ++this.attackBox.disableCount;
            }

            if ((option & SkillBoxOption.EnableHeroSkill) > 0)
            {
                --this.heroSkillBox.disableCount;
            }

            if ((option & SkillBoxOption.DisableHeroSkill) > 0)
            {
                ++this.heroSkillBox.disableCount;
            }

            if ((option & SkillBoxOption.ShowHeroSkill) > 0)
            {
                --this.heroSkillBox.invisibleCount;
            }

            if ((option & SkillBoxOption.HideHeroSkill) > 0)
            {
                ++this.heroSkillBox.invisibleCount;
            }

            if ((option & SkillBoxOption.EnableItem) > 0)
            {
                --this.itemBox.disableCount;
            }

            if ((option & SkillBoxOption.DisableItem) > 0)
            {
                ++this.itemBox.disableCount;
            }

            if ((option & SkillBoxOption.ShowItem) > 0)
            {
                --this.itemBox.invisibleCount;
            }

            if ((option & SkillBoxOption.HideItem) > 0)
            {
                ++this.itemBox.invisibleCount;
            }

            // The passive skill flags call item box methods instead of moving a counter, so
            // repeats are not counted here.
            if ((option & SkillBoxOption.EnablePassiveSkill) > 0)
            {
                this.itemBox.enablePassiveSkill();
            }

            if ((option & SkillBoxOption.DisablePassiveSkill) > 0)
            {
                this.itemBox.disablePassiveSkill();
            }

            // The operation flags drive the operation node's invisibleCount, which keeps the node
            // visible only while the count is zero or below.
            if ((option & SkillBoxOption.ShowOperation) > 0)
            {
                --this.operationNode.invisibleCount;
            }

            if ((option & SkillBoxOption.HideOperation) > 0)
            {
                ++this.operationNode.invisibleCount;
            }

            if ((option & SkillBoxOption.EnableShip) > 0)
            {
                --this.shipSkillBox.disableCount;
            }

            if ((option & SkillBoxOption.DisableShip) > 0)
            {
                ++this.shipSkillBox.disableCount;
            }

            if ((option & SkillBoxOption.ShowShip) > 0)
            {
                --this.shipSkillBox.invisibleCount;
            }

            if ((option & SkillBoxOption.HideShip) > 0)
            {
                ++this.shipSkillBox.invisibleCount;
            }
        }

        /// <summary>
        /// Controller counterpart of operationMoveStart: it forwards the vector and may hide the
        /// body, but posts no touch-begin notice.
        /// </summary>
        public void GCSyncMoveStart(Vector3 vector)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxGCMoveStart(vector);
            }

            var generalInfo =
                DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            if (!generalInfo.alwaysShowBody
                && !this._hasPost)
            {
                NotificationCenter.Battle.Post(GamePlayNoticeDefine.HeroShowBodyNotification, false);
                this._hasPost = true;
            }
        }
        public void GCSyncMove(Vector3 vector)
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxGCMove(vector);
            }
        }

        /// <summary>
        /// Shares _hasPost with the touch path, so if a drag and a controller move overlap,
        /// whichever ends first shows the body again.
        /// </summary>
        public void GCSyncMoveEnd()
        {
            if (this.listenerExist)
            {
                this.listener.skillBoxGCMoveEnd();
            }

            if (this._hasPost)
            {
                NotificationCenter.Battle.Post(GamePlayNoticeDefine.HeroShowBodyNotification, true);
                this._hasPost = false;
            }
        }

        /// <summary>
        /// Button A triggers the item box, and button B triggers the hero skill box.
        /// </summary>
        public void GCSyncTouchButtonA()
        {
            this.itemBox.triggerCallBack();
        }

        public void GCSyncTouchButtonB()
        {
            this.heroSkillBox.triggerCallBack();
        }

        private void operationDirectionChange(NotificationMessage msg)
        {
            layoutSubNodes();
        }

        /// <summary>
        /// Reattaches this object as both GCSync listeners when a controller connects.
        /// </summary>
        private void gcSyncConnect(NotificationMessage msg)
        {
            SingletonData<GCSync>.Instance.moveListener = this;
            SingletonData<GCSync>.Instance.touchListener = this;
        }

        /// <summary>
        /// Detaches both listeners on disconnect, so controller input stops reaching the boxes.
        /// </summary>
        private void gcSyncDisconnect(NotificationMessage msg)
        {
            SingletonData<GCSync>.Instance.moveListener = null;
            SingletonData<GCSync>.Instance.touchListener = null;
        }
    } // SkillBox
} // GamePlay
