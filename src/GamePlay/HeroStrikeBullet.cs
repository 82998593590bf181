/*
 * Single-volley electric attack. On creation it locks one beam onto each enemy inside the angle
 * window, up to strikeCount, then runs Prepare and Attack phases timed by the beam nodes' own
 * delays and applies damage to every remaining target at AttackOver. The bullet follows the hero's
 * shoot bone each frame. Beams whose target becomes null are removed, and the bullet deletes
 * itself once none are left, which happens on the first frame if no enemy qualified. While beams
 * exist, it hides the electric stay display through a notification and restores it on deletion.
 */
using System.Collections.Generic;
using GamePlay;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class HeroStrikeBullet : HeroAttackBullet
    {
        private int _strikeCount;		//允许击中的敌人数量
        private float _minAngle;		//射线最小角度，用于判断可攻击敌人
        private float _maxAngle;		//射线最大角度，用于判断可攻击敌人
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// True while this bullet has hidden the electric stay display, so deletion restores only
        /// what it hid.
        /// </summary>
        private bool _hideEffect;

        private List<HeroStrikeNode> _strikes = new List<HeroStrikeNode>();
        private HeroStrikeBulletStatus _status;

        public HeroStrikeBullet()
        {
        }

        /// <summary>
        /// Each change resets the elapsed time before the new state's entry action runs; equal
        /// values are ignored.
        /// </summary>
        private HeroStrikeBulletStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _currentDelay = 0;
                _status = value;
                if (_status == HeroStrikeBulletStatus.Prepare)
                {
                    //创建触电
                    var sortPoint = getShootPoint();

                    var enemys = getCurrentNearestEnemyToHero();

                    if (enemys != null)
                    {
                        // Enemies are taken in list order, so the first qualifying ones get beams
                        // until strikeCount is reached.
                        for (int i = 0; i < enemys.Count; i++)
                        {
                            if (_strikes.Count >= _strikeCount)
                            {
                                break;
                            }
                            var enemy = enemys[i];
                            // Enemies outside the angle window get no beam; unlike the satellite,
                            // there is no range limit here.
                            var radian = Vector3Convert.radian(sortPoint, enemy.position);
                            if (radian <= _maxAngle && radian >= _minAngle)
                            {
                                createStrike(enemy);
                            }
                        }
                    }

                    foreach (var node in _strikes)
                    {
                        node.status = HeroStrikeNodeStatus.Prepare;
                        // With several beams, the last node's delay wins. With none, _delay keeps
                        // its earlier value, which starts at 0.
                        _delay = node.delay;
                    }

                    if (_strikes.Count > 0)
                    {
                        soundManager.addSound("HeroAttackStrike");
                    }
                    _damageObject.damageType = DamageType.Continue;
                    
                }
                else if (_status == HeroStrikeBulletStatus.Attack)
                {
                    //触发攻击
                    foreach (var node in _strikes)
                    {
                        node.status = HeroStrikeNodeStatus.Attack;
                        _delay = node.delay;
                    }
                   
                }
                else if (_status == HeroStrikeBulletStatus.AttackOver)
                {
                    //攻击完成
                    foreach (var node in _strikes)
                    {
                        var target = node.target;
                        // checkContactUnit records the target's position as the hit-effect point
                        // before the inherited check. Only targets that pass take damage and show
                        // the electric display.
                        if (target != null && checkContactUnit(target))
                        {
                            triggerTargetDamage(target);
                            target.triggerElectricDisplay();
                        }
                        node.status = HeroStrikeNodeStatus.Over;
                        // A zero delay makes update move to Over on the next frame.
                        _delay = 0;
                    }
                    
                }

            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            // No skeleton of its own; the visuals are the beam nodes added as children.
            _animeType = UnitAnimeType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _strikeCount = DictionaryConvert.intValue(_config, "strikeCount");
            _minAngle = FloatConvert.toRadian(DictionaryConvert.floatValue(_config, "minAngle"));
            _maxAngle = FloatConvert.toRadian(DictionaryConvert.floatValue(_config, "maxAngle"));
        }

        protected override void createFixture()
        {
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            noticeCenter.Register(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this, unitDelete);
            status = HeroStrikeBulletStatus.Prepare;

            // Runs after Prepare, so the stay display is hidden only when at least one beam was
            // created.
            if (_strikes.Count > 0 && !_hideEffect)
            {
                var data = new Dictionary<string, object>() {{"show", false}};
                noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, data);
                _hideEffect = true;
            }
        }

        protected override void deleteExtraParts()
        {
            //恢复电子棒效果
            if (_hideEffect)
            {
                var data = new Dictionary<string, object>() {{"show", true}};
                noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, data);
                _hideEffect = false;
            }
            noticeCenter.RemoveRegister(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this);
            base.deleteExtraParts();
        }

        private void createStrike(Unit target)
        {
            var ske = cacheMgr.getSkeletonAnimationForKey<HeroStrikeNode>("eft_ammo_107");
            ske.Skeleton.SetToSetupPose();
            ske.target = target;
            node.addChild(ske);
            updateStrikeNode(ske);
            _strikes.Add(ske);
        }

        /// <summary>
        /// The cast throws for a source that is not a Hero. Returns the hero's shoot bone in
        /// baseNode space.
        /// </summary>
        private Vector3 getShootPoint()
        {
            var hero = (Hero) sourceUnit;
            var p = hero.sa.getBonePosition(baseNode, "shoot");
            return p;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (deleteLater)
            {
                return;
            }

            if (_status == HeroStrikeBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroStrikeBulletStatus.Attack;
                }
            }
            else if (_status == HeroStrikeBulletStatus.Attack)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroStrikeBulletStatus.AttackOver;
                }
            }
            else if (_status == HeroStrikeBulletStatus.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroStrikeBulletStatus.Over;
                }
            }
            // Runs every frame regardless of status, keeping the bullet on the hero's shoot bone.
            var p = getShootPoint();
            setBodyPosition(p);

            var existRemove = false;
            // Beams with no target are detached here and purged from the list after the loop,
            // because removing from _strikes inside the foreach would throw.
            foreach (var node in _strikes)
            {
                node.updateNode(dt);
                if (node.target == null)
                {
                    //节点删除后移除
                    node.removeFromParent();
                    existRemove = true;
                }
                else
                {
                    updateStrikeNode(node);
                }
            }
            if (existRemove)
            {
                _strikes.RemoveAll(x => x.target == null);
            }

            // Also true on the first frame when Prepare found no enemies, so an empty volley
            // deletes itself at once.
            if (_strikes.Count == 0)
            {
                //结束战斗后删除
                deleteLater = true;
            }
        }
        
        /// <summary>
        /// targetVec is taken in baseNode space and converted through world space into this node's
        /// space, where the beam is drawn.
        /// </summary>
        private void updateStrikeNode(HeroStrikeNode node)
        {
            var pos = node.targetVec;
            var p = pos;

            p = baseNode.convertToWorldSpace(p);
            p = this.node.convertToNodeSpace(p);
            node.updateToTargetPos(p);
        }

        public override bool checkContactUnit(Unit unit)
        {
            //特殊：用于不会反弹时机体爆发动效
            _damageObject.animatePoint = unit.position;
            return base.checkContactUnit(unit);
        }

        /// <summary>
        /// Only the target is cleared here; update then detaches the beam and removes it from the
        /// list on its next frame.
        /// </summary>
        private void unitDelete(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            foreach (var node in _strikes)
            {
                if (msg.Source as Unit == node.target)
                {
                    node.target = null;
                }
            }
        }
    }
}
