/*
 * Holds one buff card as a draggable slot. The card moves through these statuses: None when empty,
 * Stay when ready, Tap1 while a position-targeted buff waits for a second tap on a full-screen
 * overlay, Cooldown for networkDelay seconds, then Over. Every real status change is reported to
 * listener with the new and old values, and each Cooldown frame reports a percentage. Touch
 * handlers are attached only while enable is true. enable follows disableCount (enabled at 0 or
 * below), which canUseSkill moves up or down. A drag release or a tap writes a target point into
 * the buff's protocol before Cooldown starts. baseNode must be set before initUI, which reads its
 * baseUI.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using GamePlay;


namespace AttackUI
{
    public class BuffSkillBoxSprite: UI_BuffSkillBoxSprite, IAttackUI
    {
        /// <summary>
        /// Starts at -1 so that the first assignment of 0 counts as a change and enables the card.
        /// </summary>
        private int _disableCount = -1;

        private float _currentDelay;
        private float _delay;

        private BuffBoxSpriteStatus _status;

        public BuffBoxSpriteDelegate listener;

        private BuffObject _buffObj;

        private bool _canUseSkill;

        private bool _enable;

        private GComponent _tapNode;

        public BaseNode baseNode;

        private EventCallback1 _touchBeginCallBack;
        private EventCallback1 _touchMovedCallBack;
        private EventCallback1 _touchEndedCallBack;
        private EventCallback1 _singleTapCallBack;
        private EventCallback1 _singleTapByTapNodeCallBack;

        private Vector3 _beginPosition;

        public BuffSkillBoxSprite()
            : base()
        {
        }

        /// <summary>
        /// Leaving Tap1 hides the overlay, unhooks its click handler and restores the background
        /// colour before the new status is set up. The listener is called on every real change, so
        /// it must not be null then.
        /// </summary>
        private BuffBoxSpriteStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }

                BuffBoxSpriteStatus oldStatus = _status;

                if(oldStatus == BuffBoxSpriteStatus.Tap1)
                {
                    _tapNode.visible = false;
                    _tapNode.onClick.Remove(_singleTapByTapNodeCallBack);

                    this.m_bg.color = Color.white;
                }

                _status = value;

                if (_status == BuffBoxSpriteStatus.Stay)
                {
                    // Forcing -1 and then assigning 0 makes the setter run even if the count was
                    // already 0, so enable is recalculated as true. _canUseSkill is set directly,
                    // so it does not change the count.
                    _disableCount = -1;

                    _canUseSkill = true;

                    this.disableCount = 0;

                    // Saves the resting spot that touchEnded snaps back to.
                    _beginPosition = this.position;
                }
                else if (_status == BuffBoxSpriteStatus.Tap1)
                {
                    _tapNode.visible = true;

                    _tapNode.onClick.Add(_singleTapByTapNodeCallBack);

                    this.m_bg.color = Color.yellow;
                }
                else if(_status == BuffBoxSpriteStatus.Cooldown)
                {
                    _currentDelay = 0f;

                    // Cooldown length is the handler's networkDelay.
                    _delay = DataHandler<BuffDataHandler, Dictionary<string, object>>.Instance.networkDelay;
                }
                else if (_status == BuffBoxSpriteStatus.Over)
                {
                    
                }

                listener.BuffBoxSpriteUpdateStatus(this, _status, oldStatus);
            }
        }

        /// <summary>
        /// Replacing the buff clears the labels, marks the old buff unused and sets the status to
        /// None. A new buff is marked used and sets Stay. BuffSelectNode.fillIcon skips used buffs,
        /// so a card held here cannot be drawn there.
        /// </summary>
        public BuffObject buffObj
        {
            get { return _buffObj; }
            set
            {
                if (_buffObj != null)
                {
                    this.m_nameLabel.text = string.Empty;

                    this.m_energyLabel.text = string.Empty;

                    _buffObj.used = false;

                    status = BuffBoxSpriteStatus.None;
                }

                _buffObj = value;

                if (_buffObj != null)
                {
                    this.m_nameLabel.text = _buffObj.data.name;

                    this.m_energyLabel.text = _buffObj.data.energy.toString();

                    _buffObj.used = true;

                    status = BuffBoxSpriteStatus.Stay;
                }

                
            }
        }

        /// <summary>
        /// The card is enabled while the count is 0 or less. Starting from 0, canUseSkill = false
        /// gives 1 (disabled), and canUseSkill = true brings it back to 0 (enabled).
        /// </summary>
        public int disableCount
        {
            get { return _disableCount; }
            set
            {
                if (_disableCount == value)
                {
                    return;
                }

                _disableCount = value;

                enable = _disableCount <= 0;
            }
        }

        public bool canUseSkill
        {
            get { return _canUseSkill; }
            set
            {
                if (_canUseSkill == value)
                {
                    return;
                }

                _canUseSkill = value;

                // Only real changes reach here, so repeated assignments of the same value cannot
                // push the count up or down more than once.
                if (_canUseSkill)
                {
                    this.disableCount--;
                }
                else
                {
                    this.disableCount++;
                }
            }
        }

        /// <summary>
        /// Adds or removes the touch handlers and tints the background white or red. The early
        /// return for an unchanged value keeps handlers from being added twice.
        /// </summary>
        public bool enable
        {
            get { return _enable; }
            set
            {
                if (_enable == value)
                {
                    return;
                }

                _enable = value;

                if (_enable)
                {
                    this.addTouchCallBack();

                    this.m_bg.color = Color.white;
                }
                else
                {
                    this.removeTouchCallBack();

                    this.m_bg.color = Color.red;

                }
            }
        }

        /// <summary>
        /// During a drag, moves are ignored while in Tap1 or while disabled, so the card stays put.
        /// All other position changes pass through.
        /// </summary>
        public override void SetPosition(float xv, float yv, float zv)
        {
            if (GObject.sUpdateInDragging)
            {
                if (_status == BuffBoxSpriteStatus.Tap1)
                {
                    return;
                }

                if (!this.enable)
                {
                    return;
                }
            }

            base.SetPosition(xv, yv, zv);
        }


        public void initUI()
        {

            this.draggable = true;

            this.opaque = true;

            _touchBeginCallBack = new EventCallback1(this.touchBegan);
            _touchMovedCallBack = new EventCallback1(this.touchMoved);
            _touchEndedCallBack = new EventCallback1(this.touchEnded);

            _singleTapCallBack = new EventCallback1(this.singleTap);
            _singleTapByTapNodeCallBack = new EventCallback1(this.singleTapByTapNode);

            BattleUI ui = (BattleUI)this.baseNode.baseUI;

            // The overlay sits in uiExtraNode with sorting order 100 and stays hidden until Tap1.
            _tapNode = FairyGUIInit.component();

            ui.uiExtraNode.AddChild(_tapNode);

            _tapNode.sortingOrder = 100;

            _tapNode.visible = false;

            // The overlay covers the whole view, converted from screen corners into its parent's
            // space; the y coordinates are swapped between the corners, so bottomRight - topLeft is the full
            // view size in node space.
            Vector2 topLeft = _tapNode.parent.convertToNodeSpace(new Vector2(0,SingletonData<Director>.Instance.viewSize.y));

            Vector2 bottomRight = _tapNode.parent.convertToNodeSpace(new Vector2(SingletonData<Director>.Instance.viewSize.x,0));

            _tapNode.size = bottomRight - topLeft;

            _tapNode.opaque = true;
        }
        
        /// <summary>
        /// buffObj is cleared before listener, so the resulting change to None can still be
        /// reported. Clearing it also releases the buff's used flag.
        /// </summary>
        public void cleanUI()
        {
            this.removeTouchCallBack();

            _tapNode.onClick.Remove(_singleTapByTapNodeCallBack);

            this.baseNode = null;

            this.buffObj = null;

            this.listener = null;

        }

        public void battleBegin()
        {

        }


        /// <summary>
        /// Only Cooldown uses the timer. For example, with a delay of 0.5 and 0.2 s elapsed,
        /// listener receives 40.
        /// </summary>
        public void update(float dt)
        {
            if (_status == BuffBoxSpriteStatus.Cooldown)
            {
                _currentDelay = _currentDelay + dt;

                float percent = Mathf.Clamp01(_currentDelay / _delay) * 100;

                listener.BuffBoxSpriteUpdateCooldown(percent);

                if (_currentDelay >= _delay)
                {
                    status = BuffBoxSpriteStatus.Over;
                }
            }
        }
        //===================================================

        private void touchBegan(EventContext context)
        {
        }

        private void touchMoved(EventContext context)
        {
        }

        /// <summary>
        /// In Stay, a drag release commits the buff at the drop point. In every status, the card
        /// snaps back to its saved position.
        /// </summary>
        private void touchEnded(EventContext context)
        {
            if (_status == BuffBoxSpriteStatus.Stay)
            {
                updateCooldown(context, this);
            }

            this.position = _beginPosition;
        }

        private void singleTap(EventContext context)
        {
            singleTap(context, this);
        }

        private void singleTapByTapNode(EventContext context)
        {
            singleTap(context, _tapNode);
        }

        /// <summary>
        /// In Stay, a buff whose data.position flag is true enters Tap1 and waits for the overlay
        /// tap to give a point. Other buffs commit at this tap. In Tap1, the tap commits.
        /// </summary>
        private void singleTap(EventContext context,GObject tapTarget)
        {
            if (_status == BuffBoxSpriteStatus.Stay)
            {
                if (buffObj.data.position)
                {
                    status = BuffBoxSpriteStatus.Tap1;
                }
                else
                {
                    updateCooldown(context, tapTarget);
                }
            }
            else if (_status == BuffBoxSpriteStatus.Tap1)
            {
                updateCooldown(context, tapTarget);
            }
        }

        /// <summary>
        /// With a context, the tap point is converted into baseNode space. With a null context, the
        /// battle's spaceCenter is used. Either way the status moves to Cooldown.
        /// </summary>
        public void updateCooldown(EventContext context, GObject tapTarget)
        {
            if (context != null)
            {
                // The touch point is taken relative to tapTarget and turned into baseNode space, which
                // is where the protocol stores positions.
                Vector2 touchPoint = tapTarget.convertToWorldSpace(context.inputEvent.position);

                touchPoint = baseNode.convertToNodeSpace(touchPoint);

                _buffObj.protocol.position = touchPoint;
            }
            else
            {
                BattleData battleData = (BattleData)this.baseNode.baseData;

                _buffObj.protocol.position = battleData.spaceCenter;
            }

            status = BuffBoxSpriteStatus.Cooldown;
        }

        /// <summary>
        /// The stored delegate instances are used here and in removeTouchCallBack, so each Remove
        /// matches its Add.
        /// </summary>
        public void addTouchCallBack()
        {
            this.onDragStart.Add(_touchBeginCallBack);

            this.onDragMove.Add(_touchMovedCallBack);

            this.onDragEnd.Add(_touchEndedCallBack);

            this.onClick.Add(_singleTapCallBack);

        }

        public void removeTouchCallBack()
        {
            this.onDragStart.Remove(_touchBeginCallBack);

            this.onDragMove.Remove(_touchMovedCallBack);

            this.onDragEnd.Remove(_touchEndedCallBack);

            this.onClick.Remove(_singleTapCallBack);
        }
    }
}
