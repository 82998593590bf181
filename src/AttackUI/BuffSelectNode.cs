/*
 * Runs a timed buff-card picker: a row of icon nodes cycles through a Remain countdown, a Move
 * phase where the icons update themselves, a MoveOver settle, a Select highlight and a Trigger
 * that fires the chosen buff through the hero unit. The status setter does each phase's setup once
 * and resets the shared timer. update(dt) only advances that timer and moves to the next status
 * when it reaches _delay. initUI builds the icons, battleBegin supplies the hero, and the first
 * Remain starts only when the hero-battle-begin notification arrives. Empty slots are refilled by
 * fillIcon, which ages each buff's evadeCount so a card just shown stays out for a while.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using GamePlay;
using QuavoLin.NotificationCenter;
using System;


namespace AttackUI
{
    public class BuffSelectNode : UI_BuffSelectNode, BuffSelectIconNodeDelegate, IAttackUI
    {

        /// <summary>
        /// Icons in the strip. updateSelectIconNode and MoveOver re-sort this list (by distance
        /// from x = 0 or by x), so an index does not name a fixed slot.
        /// </summary>
        private ExtendList<BuffSelectIconNode> _iconNodes;

        /// <summary>
        /// Buffs available this battle. fillIcon only picks entries whose used flag is false and
        /// whose evadeCount is 0.
        /// </summary>
        public List<BuffObject> _objs;

        /// <summary>
        /// Seconds spent in the current status. The status setter resets it to 0, and update adds
        /// dt each frame.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Length of the current status in seconds, set by the status setter for each phase.
        /// </summary>
        private float _delay;

        private BuffSelectNodeStatus _status;

        private Unit _buffHero;

        /// <summary>
        /// The icon nearest x = 0 after the last updateSelectIconNode. It is the card that is
        /// selected and triggered.
        /// </summary>
        private BuffSelectIconNode _currentIconNode;

        private int _currentRemainTime;

        public BaseNode baseNode;

        public BuffSelectNode()
            : base()
        {

        }
        /// <summary>
        /// Write-only. The label is rewritten only when the whole-second value changes, so
        /// per-frame writes of the same number cost nothing.
        /// </summary>
        private int currentRemainTime
        {
            set
            {
                if (_currentRemainTime == value)
                {
                    return;
                }

                _currentRemainTime = value;

                m_timeLabel.text = string.Format("{0}S", _currentRemainTime);
            }
        }

        /// <summary>
        /// Assigning the current value does nothing, so each phase's setup runs once per entry.
        /// Trigger always returns to Remain, so the cycle never stalls on a repeated value.
        /// </summary>
        private BuffSelectNodeStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;

                _currentDelay = 0f;

                if (_status == BuffSelectNodeStatus.Remain)
                {
                    // The countdown length comes from selectData.frequency. For example, a
                    // frequency of 10 starts the label at "10S" with the bar full.
                    _delay = DataHandler<BuffDataHandler, Dictionary<string, object>>.Instance.selectData.frequency;

                    m_bar.visible = true;
                    m_bar.value = 100;

                    m_timeLabel.scale = new Vector2(1f, 1f);

                    currentRemainTime = (int)(_delay);

                    updateSelectIconNode();

                    // The card nearest the centre was just used, so it is refilled here (which
                    // also blocks it by ageing); the loop below fills any other empty slot.
                    fillIcon(_currentIconNode);

                    foreach (BuffSelectIconNode node in _iconNodes.ToArray)
                    {
                        if (node == _currentIconNode)
                        {
                            continue;
                        }

                        if (node.buffObj != null)
                        {
                            continue;
                        }

                        fillIcon(node);
                    }
                }
                else if (_status == BuffSelectNodeStatus.Move)
                {
                    m_bar.visible = false;

                    m_timeLabel.TweenScale(Vector2.zero, 0.1f);

                    // The Move phase lasts six icon move times; the icons advance only through
                    // their own update calls.
                    _delay = BuffSelectIconNode.moveTime * 6;
                }
                else if (_status == BuffSelectNodeStatus.MoveOver)
                {
                    _delay = 0.5f;

                    // MoveOver sorts the icons by x, takes the icon to the right of the centre one
                    // (clamped to the last icon), and passes the negated position of that icon to
                    // each node's runMoveOverAction, with 0.5 s as the duration.
                    updateSelectIconNode();

                    BuffSelectIconNode iconNode = _currentIconNode;

                    _iconNodes.Sort((x, y) => x.position.x.CompareTo(y.position.x));

                    int index = _iconNodes.FindIndex((x) => { return x == iconNode; });

                    iconNode = _iconNodes[Mathf.Min(_iconNodes.Count - 1, index + 1)];

                    Vector3 vv = iconNode.position * -1f;

                    foreach (BuffSelectIconNode node in _iconNodes.ToArray)
                    {
                        node.runMoveOverAction(_delay,vv);
                    }
                }
                else if (_status == BuffSelectNodeStatus.Select)
                {
                    updateSelectIconNode();

                    // Shifts every icon by the centre icon's negated x, so that icon sits at x =
                    // 0. For example, icons at -30, 170 and 370 move to 0, 200 and 400.
                    Vector3 vv = new Vector3(-1f * _currentIconNode.position.x, 0f);

                    foreach (BuffSelectIconNode node in _iconNodes.ToArray)
                    {
                        node.position = node.position + vv;
                    }

                    // Select lasts as long as runSelectAction reports. The hero then shows a
                    // display skill keyed by the card's data key.
                    _delay = _currentIconNode.runSelectAction();

                    _buffHero.triggerSkillInterval("BuffCardDisplay",
                                                   CommonDefine.Display,
                                                   false,
                                                   new Dictionary<string, object>() { { "key", _currentIconNode.buffObj.data.key } });
                }
                else if (_status == BuffSelectNodeStatus.Trigger)
                {
                    // Fires the card's buff, then holds for 2 seconds before the cycle returns to
                    // Remain.
                    triggerBuff(_currentIconNode.buffObj.protocol);

                    _delay = 2f;
                }
            }
        }

        //---- implement of IAttackUI Begin --------------
        public void initUI()
        {
            _iconNodes = new ExtendList<BuffSelectIconNode>();

            BuffSelectData data = DataHandler<BuffDataHandler, Dictionary<string, object>>.Instance.selectData;

            _objs = DataHandler<BuffDataHandler, Dictionary<string, object>>.Instance.getCurrentBuffObjects(data.list);

            Vector3 p = Vector3.zero;

            // Creates data.count icons side by side, starting at the origin and each offset by the
            // icon width. With a count of 3 and a width of 100, the icons sit at x = 0, 100 and
            // 200.
            for (int i = 0; i < data.count; i++)
            {
                BuffSelectIconNode node = (BuffSelectIconNode)UI_BuffSelectIconNode.CreateInstance();

                m_iconNode.AddChild(node);

                node.baseNode = this.baseNode;

                node.listener = this;

                node.position = p;

                node.initUI();

                _iconNodes.Add(node);

                p = p + new Vector3(node.m_icon.width, 0f, 0f);
            }

            BattleNode node1 = (BattleNode)this.baseNode;

            // This registration starts the first countdown and makes the node visible. cleanUI
            // removes it through RemoveRegister(this).
            node1.noticeCenter.Register(GamePlayNoticeDefine.HeroBattleBeginNotification,
                                        this,
                                        (msg) =>
                                        {
                                            this.visible = true;

                                            this.status = BuffSelectNodeStatus.Remain;
                                        });

        }

        public void battleBegin()
        {
            _buffHero = this.baseNode.unitMgr.getFirstUnit((UnitGroup)7);
        }

        /// <summary>
        /// Each branch adds dt and compares the result with _delay. Remain also drives the label
        /// and the bar: with _delay 10 and 3.2 s elapsed, v = 6.8, the label shows 7S and the bar
        /// shows 68.
        /// </summary>
        public void update(float dt)
        {
            if (_status == BuffSelectNodeStatus.Remain)
            {
                _currentDelay = _currentDelay + dt;

                float v = Mathf.Max(0, _delay - _currentDelay);

                currentRemainTime = Mathf.CeilToInt(v);

                m_bar.value = 100f * v / _delay;

                if (_currentDelay >= _delay)
                {
                    status = BuffSelectNodeStatus.Move;
                }
            }
            else if (_status == BuffSelectNodeStatus.Move)
            {
                // Only the Move phase forwards ticks to the icon nodes.
                foreach (BuffSelectIconNode node in _iconNodes.ToArray)
                {
                    node.update(dt);
                }

                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = BuffSelectNodeStatus.MoveOver;
                }
            }
            else if (_status == BuffSelectNodeStatus.MoveOver)
            {
                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = BuffSelectNodeStatus.Select;
                }
            }
            else if (_status == BuffSelectNodeStatus.Select)
            {
                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = BuffSelectNodeStatus.Trigger;
                }
            }
            else if (_status == BuffSelectNodeStatus.Trigger)
            {
                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = BuffSelectNodeStatus.Remain;
                }
            }
        }

        /// <summary>
        /// Unregisters the notification, cleans each icon and drops the hero, the base node and the
        /// current icon.
        /// </summary>
        public void cleanUI()
        {
            BattleNode node = (BattleNode)this.baseNode;

            node.noticeCenter.RemoveRegister(this);

            foreach (BuffSelectIconNode node1 in _iconNodes.ToArray)
            {
                node1.cleanUI();
            }

            _buffHero = null;

            this.baseNode = null;

            _currentIconNode = null;
        }

        //---- implement of IAttackUI End ---------------

        private void fillIcon(BuffSelectIconNode node, bool evade = true)
        {
            // When evade is true, every unused buff ages by one (never below 0). The card leaving
            // this node is then blocked for (buff count − slot count) refills; for example, 8
            // buffs and 3 slots gives an evadeCount of 5.
            if (evade)
            {
                foreach (BuffObject obj in _objs)
                {
                    if (obj.used)
                    {
                        continue;
                    }

                    obj.evadeCount = Mathf.Max(0, obj.evadeCount - 1);
                }

                if (node.buffObj != null)
                {
                    node.buffObj.evadeCount = _objs.Count - _iconNodes.Count;
                }
            }

            int max = 0;

            List<BuffObject> objs = null;

            // Keeps ageing the unused buffs until at least one is eligible. It stops after
            // _objs.Count + 1 extra passes. If every buff is used, the list stays empty.
            while (true)
            {
                objs = _objs.FindAll((x) => { return (!x.used && x.evadeCount == 0); });

                if (objs.Count > 0)
                {
                    break;
                }
                if (max > _objs.Count)
                {
                    break;
                }

                foreach (BuffObject obj in _objs)
                {
                    if (obj.used)
                    {
                        continue;
                    }

                    obj.evadeCount = Mathf.Max(0, obj.evadeCount - 1);
                }

                max = max + 1;
            }

            // Leaves the slot empty when no buff qualifies.
            if (objs == null || objs.Count == 0)
            {
                node.buffObj = null;
                return;
            }

            // Picks one eligible buff by the index that IntConvert.toWDRandomIndex returns.
            int index = IntConvert.toWDRandomIndex(objs.Count);

            node.buffObj = objs[index];
        }

        /// <summary>
        /// Looks up the buff data by the protocol key, sets "point" to the battle's spaceCenter in
        /// the config returned by config.copy(), and triggers the skill named by className on the
        /// hero.
        /// </summary>
        private void triggerBuff(BuffProtocol protocol)
        {
            BuffData data = DataHandler<BuffDataHandler, Dictionary<string, object>>.Instance.getBuffData(protocol.key);

            Dictionary<string, object> config = data.config.copy();

            BattleData battleData = (BattleData)this.baseNode.baseData;

            config["point"] = battleData.spaceCenter;

            _buffHero.triggerSkillInterval(data.className, CommonDefine.Display, false,config);
        }

        /// <summary>
        /// Sorts by absolute x, nearest to zero first. For example, icons at -150, 50 and 250 give
        /// 50 as the current icon.
        /// </summary>
        private void updateSelectIconNode()
        {
            _iconNodes.Sort((x, y) =>
            {
                float a = x.position.x;

                float b = y.position.x;

                return Mathf.Abs(a).CompareTo(Mathf.Abs(b));
            });

            _currentIconNode = _iconNodes[0];
        }

        /// <summary>
        /// Callback from an icon. It refills the icon only when the icon has no buff; an icon that
        /// still holds a buff is left alone.
        /// </summary>
        void BuffSelectIconNodeDelegate.BuffSelectIconNodeChangeBuff(BuffSelectIconNode iconNode)
        {
            if (iconNode.buffObj != null)
            {
                return;
            }

            fillIcon(iconNode);
        }
    }
}
