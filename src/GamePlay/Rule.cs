/*
 * Base type for every battle rule. It keeps the rule's config, name and paused flag, and exposes
 * the battle's services through baseNode. RuleManager forwards each battle event and every frame
 * tick to the virtual methods here, which do nothing by default. update picks one of four
 * per-status hooks from the node's current status, so a subclass overrides only the hooks it
 * needs.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using NotificationCenter = QuavoLin.NotificationCenter.NotificationCenter;
using Rect = UnityEngine.Rect;
using Time = UnityEngine.Time;

namespace GamePlay
{
    /// <summary>
    /// Base class for battle rules. RuleManager sets baseNode before start(), and the accessors
    /// below cast it to BattleNode or BattleData, so they fail before that point and after stop().
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// Set in addRule from the manager's own baseNode, so every rule in one RuleManager shares
        /// the same node; stop sets it back to null.
        /// </summary>
        public BaseNode baseNode;
        /// <summary>
        /// Holds the dictionary passed to the constructor; PropRule reads its "type" entry in
        /// start.
        /// </summary>
        protected Dictionary<string, object> _config;
        /// <summary>
        /// addRule sets this to the type name unless a name is given, and getRuleByName matches on
        /// it.
        /// </summary>
        public string name;
        /// <summary>
        /// Subclass notification handlers and completeCreateBoss return early while this is true.
        /// </summary>
        public bool paused;
        
        public Rule(Dictionary<string, object> parameters)
        {
            _config = parameters;
        }

        public NotificationCenter noticeCenter
        {
            // The "as" cast gives null for a node that is not a BattleNode, so the member access
            // then throws NullReferenceException rather than InvalidCastException.
            get { return (baseNode as BattleNode).noticeCenter; }
        }

        public BattleCacheManager cacheMgr
        {
            // Unlike most accessors, this one goes through the scene rather than the node.
            get { return (this.baseNode.baseScene as BattleScene).cacheMgr; }
        }

        public BattleStatisticsManager statMgr
        {
            get { return (this.baseNode as BattleNode).statMgr; }
        }

        public SoundManager soundManager
        {
            get { return this.baseNode.baseScene.soundManager; }
        }

        public BattleAnimeManager animeMgr
        {
            get { return (this.baseNode as BattleNode).animeMgr; }
        }

        public global::StageData stageData
        {
            get { return (this.baseNode.baseData as BattleData).stageData; }
        }

        public GComponent ui
        {
            get { return (this.baseNode as BattleNode).uiPanel.ui; }
        }

        public UnitManager unitMgr
        {
            // No cast is needed here, so this works for any BaseNode.
            get { return this.baseNode.unitMgr; }
        }

        public SkillBox skillBox
        {
            get { return (this.baseNode.baseUI as BattleUI).skillBox; }
        }

        public RuleManager ruleMgr
        {
            get { return (this.baseNode as BattleNode).ruleMgr; }
        }

        public BattleUI battleUI
        {
            get { return this.baseNode.baseUI as BattleUI; }
        }

        public BattleData battleData
        {
            get { return this.baseNode.baseData as BattleData; }
        }

        public BattleNode battleNode
        {
            get { return (this.baseNode as BattleNode); }
        }

        /// <summary>
        /// Called once by addRule, after name and baseNode are set; subclasses call base.start()
        /// first and register their notification handlers here.
        /// </summary>
        public virtual void start()
        {
        }

        /// <summary>
        /// Routes a status change to the matching hook; any status not handled here is ignored.
        /// </summary>
        public virtual void updateBattleStatus(BattleStatus status)
        {
            // RuleManager calls this on each rule, in the order the rules were added.
            if (status == BattleStatus.Start)
            {
                startGame();
            }
            else
            {
                if (status == BattleStatus.Progress)
                {
                    progressGame();
                }
                else
                {
                    if (status == BattleStatus.Stop)
                    {
                        stopGame();
                    }
                    else
                    {
                        if (status == BattleStatus.Over)
                        {
                            overGame();
                        }
                    }
                }
            }
        }

        public virtual void startGame()
        {
        }

        public virtual void progressGame()
        {
        }

        public virtual void stopGame()
        {
        }

        public virtual void overGame()
        {
        }

        /// <summary>
        /// A paused rule receives no per-frame hooks; subclasses that override update must check
        /// paused themselves.
        /// </summary>
        public virtual void update(float dt)
        {
            if (paused)
            {
                return;
            }
            // The status is read again on every tick, so a status change takes effect on the next
            // frame.
            var battleStatus = (baseNode as BattleNode).status;
            if (battleStatus == BattleStatus.Start)
            {
                startUpdate(dt);
            }
            else
            {
                if (battleStatus == BattleStatus.Progress)
                {
                    progressUpdate(dt);
                }
                else
                {
                    if (battleStatus == BattleStatus.Stop)
                    {
                        stopUpdate(dt);
                    }
                    else
                    {
                        if (battleStatus == BattleStatus.Over)
                        {
                            overUpdate(dt);
                        }
                    }
                }
            }
        }

        public virtual void startUpdate(float dt)
        {
        }

        /// <summary>
        /// PropRule and ScoreRule do their per-frame work here; ScoreRule also overrides stopUpdate
        /// and overUpdate so its labels keep moving.
        /// </summary>
        public virtual void progressUpdate(float dt)
        {
        }

        public virtual void stopUpdate(float dt)
        {
        }

        public virtual void overUpdate(float dt)
        {
        }

        /// <summary>
        /// Unregisters from both the battle center and the default center before baseNode is
        /// cleared, since noticeCenter reads baseNode. paused is then set so late notifications are
        /// ignored.
        /// </summary>
        public virtual void stop()
        {
            this.noticeCenter.RemoveRegister(this);
            var defaultNoticeCenter = NotificationCenter.Default;
            defaultNoticeCenter.RemoveRegister(this);
            // From here on every accessor throws, so an override that still needs them must do its
            // work before calling base.stop(), as SpaceRule does.
            baseNode = null;
            paused = true;
        }

        /// <summary>
        /// PropRule uses this hook to choose which boss's health it watches.
        /// </summary>
        public virtual void completeCreateBoss(Boss boss)
        {
        }

        public virtual void createBoss(Dictionary<string, object> userInfo)
        {
        }

        public virtual void triggerMultiply(MultiplyRuleObject multiplyObj)
        {
        }

        /// <summary>
        /// SpaceRule applies only those fields of the object whose Exist flags are set.
        /// </summary>
        public virtual void updateSpace(SpaceRuleUpdateObject obj)
        {
        }

        public virtual void battleBegin()
        {
        }

        public virtual void eventStop()
        {
        }
    }
 }
