/*
 * Hero shield summon that starts outside the left edge of the battle area, at the height of the
 * config point. It walks to that point over one second, settles with walk_to_hold, then stays for
 * stayTime seconds before deleting itself. It has no fixture until Stay, when the collision-box
 * fixture and single damage are set up. Each accepted hit plays a sound. While staying, a hit also
 * starts a one-shot hurt clip, tracked by a separate hurt state that returns to the looping hold
 * clip.
 */
using UnityEngine;

namespace GamePlay
{
    public class HeroLeafBullet : HeroAttackBullet
    {
        float _currentDelay;
        float _delay;
        HeroLeafBulletStatus _status; //当前状态
        float _currentHurtDelay;
        float _hurtDelay;
        HeroLeafBulletHurtStatus _hurtStatus; //当前状态

        HeroLeafBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                _currentDelay = 0f;

                // Prepare is transient: the nested assignment switches to Walk before this setter
                // returns, so update never sees Prepare.
                if (_status == HeroLeafBulletStatus.Prepare)
                {
                    status = HeroLeafBulletStatus.Walk;
                }
                else if (_status == HeroLeafBulletStatus.Walk)
                {
                    sa.setAnimation("walk", true);
                    // The walk always takes 1 second whatever the distance, so the speed grows
                    // with the distance to the target.
                    _delay = 1f;
                }
                else if (_status == HeroLeafBulletStatus.WalkToHold)
                {
                    // The value returned by setAnimation is used as the wait before Stay.
                    _delay = sa.setAnimation("walk_to_hold", false);
                }
                else if (_status == HeroLeafBulletStatus.Stay)
                {
                    createFixtureByCollisionBox();
                    _damageObject.damageType = DamageType.Single;
                    // A missing stayTime defaults to 0, which ends the stay on the first update
                    // after it starts.
                    _delay = DictionaryConvert.floatValue(_config, "stayTime", 0f);
                    hurtStatus = HeroLeafBulletHurtStatus.Stay;
                }
                else if (_status == HeroLeafBulletStatus.Over)
                {
                    deleteLater = true;
                }
            }
        }

        HeroLeafBulletHurtStatus hurtStatus
        {
            get
            {
                return _hurtStatus;
            }
            set
            {
                if (_hurtStatus == value)
                {
                    return;
                }

                _hurtStatus = value;
                _currentHurtDelay = 0f;

                if (_hurtStatus == HeroLeafBulletHurtStatus.Stay)
                {
                    sa.setAnimation("hold", true);
                }
                else if (_hurtStatus == HeroLeafBulletHurtStatus.Hurt)
                {
                    _hurtDelay = sa.setAnimation("hurt", false);
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            // Lives are taken from the config health value.
            _currentLives = DictionaryConvert.floatValue(_config, "health");
            maskType = BulletMaskType.None;
            dependSource = true;
        }

        Vector3 startPoint;
        Vector3 targetPoint;

        protected override void createNode()
        {
            base.createNode();
            targetPoint = ObjectConvert.toVector3(_config["point"]);
            BattleData battleData = (BattleData)baseNode.baseData;
            Rect spaceBox = battleData.spaceBox;
            // The start is one toMP unit left of the area's left edge, on the target's row.
            startPoint = new Vector3(spaceBox.x - FloatConvert.toMP(1), targetPoint.y);
            node.position = startPoint;
        }

        protected override void createFixture()
        {

        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _checkContactSpaceStrings = null;
            status = HeroLeafBulletStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (deleteLater)
            {
                return;
            }

            if (_status == HeroLeafBulletStatus.Walk)
            {
                _currentDelay += dt;
                // Example: 0.25 s into the walk, progress is 0.25, which places the body a quarter
                // of the way from start to target. The clamp keeps it on the target if the last
                // step overshoots.
                float progress = Mathf.Clamp01(_currentDelay / _delay);
                Vector3 point = (targetPoint - startPoint) * progress + startPoint;
                setBodyPosition(point);

                if (_currentDelay >= _delay)
                {
                    status = HeroLeafBulletStatus.WalkToHold;
                }
            }
            else if (_status == HeroLeafBulletStatus.WalkToHold)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroLeafBulletStatus.Stay;
                }
            }
            else if (_status == HeroLeafBulletStatus.Stay)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroLeafBulletStatus.Over;
                }
            }

            // The hurt state advances even outside Stay, so a started hurt clip always returns to
            // hold.
            if (_hurtStatus == HeroLeafBulletHurtStatus.Hurt)
            {
                _currentHurtDelay += dt;

                if (_currentHurtDelay >= _hurtDelay)
                {
                    hurtStatus = HeroLeafBulletHurtStatus.Stay;
                }
            }
        }

        /// <summary>
        /// The delete effect is placed in the battle fore animation node at this bullet's position,
        /// not under the bullet's own node.
        /// </summary>
        protected override void playValidDeleteAnimate()
        {
            var foreNode = baseNode.getChild(ShowTag.BattleForeAnimateNode);
            var anime = getDeleteAnime(foreNode, _deleteAnimeString);
            anime.position = position;
            anime.scaleX = _deleteAnimeScaleX;
        }

        public override bool hurtWithObj(HurtObj obj)
        {
            bool accepted = base.hurtWithObj(obj);

            if (accepted)
            {
                soundManager.addSound("HeroSkillShieldAttacked");

                // A hit that lands during Hurt does not restart the clip, because the setter
                // ignores the same value.
                if (!deleteLater && status == HeroLeafBulletStatus.Stay)
                {
                    hurtStatus = HeroLeafBulletHurtStatus.Hurt;
                }
            }

            return accepted;
        }
    }
}
