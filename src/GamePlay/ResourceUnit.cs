/*
 * A dynamic pickup on the item layer with a square collider of 1.5 by 1.5 (through
 * FloatConvert.toMP) and a lifetime read from config. Each update runs the base update, then the
 * empty node-position hook, then the leave-box check, then the lifetime count; the last two only
 * set deleteLater. Contact with a hero, monster or ship marks the unit picked up, keeps the
 * touching unit and sets deleteLater, so subclasses can tell a pickup from a timeout or drift-off
 * when they are deleted. The autoMove setter starts or clears the configured motion, and
 * deleteAttract restarts that motion.
 */
using UnityEngine;
using XLua;
using System;

namespace GamePlay
{
    /// <summary>
    /// 资源类（抽象类）
    /// </summary>
    [Hotfix]
    public class ResourceUnit : AttractUnit
    {
        protected bool _hasPickedUp; //是否被拾取过
        protected Unit _contactUnit; //与之接触的单位
        protected Vector2 _size;

        protected float _currentDelay; //当前停留的时间
        protected float _duration; //持续时间,0就跳过
        
        protected bool autoRemove; //是否自动vanish
        private bool _autoMove = false; //自动移动

        public override string unitType
        {
            get { return "ResourceUnit"; }
        }

        protected bool autoMove
        {
            get { return _autoMove; }
            set
            {
                // Returning on an unchanged value keeps a repeated assignment from restarting the
                // velocity or clearing it twice.
                if (_autoMove == value) return;
                _autoMove = value;
                if (_autoMove)
                {
                    triggerLocusByConfig();
                }
                else
                {
                    removeLinearVelocity();
                }
            }
        }

        public override RigidbodyType2D bodyType
        {
            get { return RigidbodyType2D.Dynamic; }
        }

        public override UnitLayer originLayer
        {
            get { return UnitLayer.Item; }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();

            group = UnitGroup.Resource;
            // Stored at full size; createFixture halves it, and getBodyCollisionSize returns it
            // unhalved.
            _size = new Vector2(FloatConvert.toMP(1.5f), FloatConvert.toMP(1.5f));

            _contactUnit = null;
            _hasPickedUp = false;
        }

        protected override void createFixture()
        {
            PolygonCollider2DShape shape = new PolygonCollider2DShape(_size.x * 0.5f, _size.y * 0.5f);
            createFixture(shape, null);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            // Zero disables the lifetime check in update, so the unit stays until picked up or
            // removed by leaving the box.
            _duration = _config.floatValue("duration");
        }

        public override void update(float dt)
        {
            base.update(dt);
            updateNodePosition();
            updateRemove(dt);

            // With a duration of 3 and dt of 0.5, the sixth update brings _currentDelay to 3 and
            // sets deleteLater.
            if (!_duration.isZero())
            {
                _currentDelay += dt;
                if (_currentDelay >= _duration)
                {
                    deleteLater = true;
                }
            }
        }

        protected virtual void updateRemove(float dt)
        {
            if (autoRemove)
            {
                Vector3 pos = position;
                Rect box = leaveBox;
                // Removal needs the position outside leaveBox and left of its right edge: with box
                // x 0 and width 10, x of -1 is removed, while x of 12 is kept.
                if (!box.Contains(pos) && pos.x < box.x + box.width)
                {
                    deleteLater = true;
                }
            }
        }

        protected virtual void updateNodePosition()
        {
        }

        protected override void deleteExtraParts()
        {
            _contactUnit = null;
            base.deleteExtraParts();
        }

        public override Vector2 getBodyCollisionSize()
        {
            return _size;
        }

        /// <summary>
        /// Once base deleteAttract has run, a unit with autoMove set gets its configured velocity
        /// again.
        /// </summary>
        public override void deleteAttract()
        {
            if (target == null) return; //投胎完了就不能删除了

            base.deleteAttract();
            if (_autoMove)
            {
                triggerLocusByConfig();
            }
        }

        /// <summary>
        /// The default motion calls updateLinearVelocity with 2.0 and an angle of FC.PI; subclasses
        /// may override it.
        /// </summary>
        protected virtual void triggerLocusByConfig()
        {
            updateLinearVelocity(2.0f, FC.PI);
        }

        protected virtual void beginContactWithHero(Contact contact)
        {
            // Stops a second contact in the same frame from replacing _contactUnit after the unit
            // is already flagged.
            if (deleteLater) return;

            Unit otherUnit = contact.otherUnit;
            if (otherUnit.waitingDelete) return;

            // Subclasses check this flag in presolveDelete so that only a contact pays out, not a
            // timeout or box exit.
            _hasPickedUp = true;

            _contactUnit = otherUnit;
            deleteLater = true;
        }

        /// <summary>
        /// Monster and ship contacts use the hero handling, so any of the three can collect the
        /// unit.
        /// </summary>
        protected void beginContactWithMonster(Contact contact)
        {
            beginContactWithHero(contact);
        }

        protected void beginContactWithShip(Contact contact)
        {
            this.beginContactWithHero(contact);
        }
    }
}
