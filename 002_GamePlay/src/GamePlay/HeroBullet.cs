using System;
using UnityEngine;

namespace GamePlay
{
    public class HeroBullet : Bullet
    {
        protected bool _needDeleteContactFollow;
        public bool ignoreShield;

        public HeroBullet()
        {
        }

        /// <summary>
        /// The collision layer follows maskType. Values not listed keep the base layer.
        /// </summary>
        public override UnitLayer originLayer
        {
            get
            {
                var temp = maskType;
                var layer = UnitLayer.HeroBullet;
                switch (temp)
                {
                    case (BulletMaskType.One):
                        layer = UnitLayer.HeroBulletNoMaskOne;
                        break;
                    case (BulletMaskType.Two):
                        layer = UnitLayer.HeroBulletNoMaskTwo;
                        break;
                    case (BulletMaskType.Three):
                        layer = UnitLayer.HeroBulletNoMaskThree;
                        break;
                    case (BulletMaskType.Four):
                        layer = UnitLayer.HeroBulletNoMaskFour;
                        break;
                    case (BulletMaskType.Five):
                        layer = UnitLayer.HeroBomb;
                        break;
                    case (BulletMaskType.Six):
                        layer = UnitLayer.HeroNoAuxBullet;
                        break;
                    case (BulletMaskType.Seven):
                        layer = UnitLayer.HeroBullet;
                        break;
                    default:
                        layer = base.originLayer;
                        break;
                }
                return layer;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            sourceGroup = UnitGroup.Hero;
            _needDeleteContactFollow = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            if (body.bodyType != RigidbodyType2D.Static)
            {
                body.freezeRotation = false;
            }
            // StartAwake makes the body take part in contacts from its first step.
            body.sleepMode = RigidbodySleepMode2D.StartAwake;
        }

        /// <summary>
        /// Bosses decide per bullet. CantBeInvalid blocks the bullet and plays the blocked
        /// feedback, while Deny lets it pass through without any effect. The IgnoreShield option is
        /// always sent; ignoreShield adds the wind-shield discard.
        /// </summary>
        public override bool checkContactUnit(Unit unit)
        {
            var allowContact = true;
            if (unit.group == UnitGroup.Boss)
            {
                var boss = (Boss)unit;
                var option = BulletOption.IgnoreShield;
                if (ignoreShield)
                {
                    option = option | BulletOption.DiscardBoosWindShield;
                }
                var handle = boss.checkBulletHandle(option);
                if (handle == BulletHandleState.CantBeInvalid)
                {
                    //删除子弹
                    contactResistByUnit(boss);
                    _deleteAnimeType = BulletDeleteAnimeType.Fail;
                    allowContact = false;
                }
                else if (handle == BulletHandleState.Deny)
                {
                    //不删除子弹，直接穿过
                    allowContact = false;
                }
            }
            return allowContact && base.checkContactUnit(unit);
        }

        public override void contactResistByUnit(Unit unit)
        {
            if (!_needDeleteContactFollow)
            {
                return;
            }
            // A Single-damage bullet is deleted on the block. A second block in the same life
            // returns early and plays no sound.
            if (_damageObject.damageType == DamageType.Single)
            {
                if (deleteLater)
                {
                    return;
                }
                deleteLater = true;
            }
            soundManager.addSound("ShieldBlock1");
            if (_damageObject.damageType == DamageType.ContactPoison || _damageObject.damageType == DamageType.Electric)
            {
                playInvalidDeleteAnimate();
            }
        }
    }
}
